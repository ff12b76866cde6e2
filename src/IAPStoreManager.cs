/*
 * Sets up Unity IAP with a fixed catalog of consumable and non-consumable products, and reports
 * purchase outcomes to the rest of the game through two events. Init registers each product under
 * a game-side ID, maps it to its Apple App Store, Google Play and WinRT store IDs, and starts
 * asynchronous initialization with this object as the listener. Unity IAP then calls
 * OnInitialized, which stores the controller and extension provider. GetProduct, InitiatePurchase
 * and RestorePurchases depend on those two values, which stay null until that callback. Each
 * purchase reaches ProcessPurchase, which checks the receipt and then raises
 * OnStorePurchaseComplete or, through OnPurchaseFailed, OnStorePurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Implementing IStoreListener lets this component be passed to UnityPurchasing.Initialize. Unity
/// IAP then calls OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on it for
/// the life of the app.
/// </summary>
public class IAPStoreManager : AdvancedMonoBehaviour<IAPStoreManager>, IStoreListener
{
	/// <summary>
	/// Set only in OnInitialized, so it stays null before initialization finishes or after it
	/// fails. GetProduct and RestorePurchases check for null; InitiatePurchase uses it directly and
	/// so must not be called before initialization finishes.
	/// </summary>
	protected IStoreController controller;
	/// <summary>
	/// Assigned in the same callback as controller. RestorePurchases reads it to reach the
	/// Apple-specific extension.
	/// </summary>
	protected IExtensionProvider extensions;

	public delegate void StoreProductLoaded();

	/// <summary>
	/// Signature for handlers of OnStorePurchaseComplete. The Product passed is the purchased item
	/// whose receipt passed the check in ProcessPurchase.
	/// </summary>
	public delegate void StorePurchaseComplete(Product product);

	/// <summary>
	/// Signature for handlers of OnStorePurchaseFailed. The reason is the store's own reason, or
	/// PurchaseFailureReason.Unknown when the failure came from receipt validation in
	/// ProcessPurchase.
	/// </summary>
	public delegate void StorePurchaseFailed(Product product, PurchaseFailureReason reason);

	/// <summary>
	/// Raised from ProcessPurchase only when the receipt check raised no IAPSecurityException.
	/// Subscribers grant the content, because ProcessPurchase returns Complete straight after the
	/// event fires.
	/// </summary>
	public event StorePurchaseComplete OnStorePurchaseComplete;

	/// <summary>
	/// Raised through OnPurchaseFailed for two causes: failures that Unity IAP reports, and
	/// receipts that fail validation in ProcessPurchase.
	/// </summary>
	public event StorePurchaseFailed OnStorePurchaseFailed;

	/// <summary>
	/// Builds the product catalog and starts store initialization. The method returns before the
	/// store responds, so results arrive later through OnInitialized or OnInitializeFailed. Call it
	/// once, before any purchase or product lookup.
	/// </summary>
	public void Init()
	{
        // Keeps this GameObject across scene loads. The listener handed to
        // UnityPurchasing.Initialize is this component, so it has to survive scene changes to keep
        // receiving purchase callbacks.
        DontDestroyOnLoad(gameObject);
        // The standard module chooses the store implementation that matches the platform the app
        // is running on.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        // Each AddProduct takes a game-side ID (the string the rest of the code passes to
        // GetProduct and InitiatePurchase) and an IDs table keyed by store name. For example,
        // buying "3_swaps" on Google Play requests "sletters.iap.3.swaps", and on the Apple App
        // Store it requests "sletters.inapp.3.swaps". Consumable products can be bought again and
        // again, and each purchase arrives separately at ProcessPurchase.
        builder.AddProduct("3_swaps", ProductType.Consumable, new IDs { { "sletters.inapp.3.swaps", AppleAppStore.Name }, { "sletters.iap.3.swaps", GooglePlay.Name },{ "sletters.iap.3.swaps", WinRT.Name } });
        builder.AddProduct("3_hints", ProductType.Consumable, new IDs { { "sletters.inapp.3.hints", AppleAppStore.Name }, { "sletters.iap.3.hints", GooglePlay.Name },{ "sletters.iap.3.hints", WinRT.Name } });
        builder.AddProduct("15_swaps", ProductType.Consumable, new IDs { { "sletters.inapp.15.swaps", AppleAppStore.Name }, { "sletters.iap.15.swaps", GooglePlay.Name },{ "sletters.iap.15.swaps", WinRT.Name } });
        builder.AddProduct("15_hints", ProductType.Consumable, new IDs { { "sletters.inapp.15.hints", AppleAppStore.Name }, { "sletters.iap.15.hints", GooglePlay.Name },{ "sletters.iap.15.hints", WinRT.Name } });
        builder.AddProduct("40_swaps", ProductType.Consumable, new IDs { { "sletters.inapp.40.swaps", AppleAppStore.Name }, { "sletters.iap.40.swaps", GooglePlay.Name },{ "sletters.iap.40.swaps", WinRT.Name } });
        builder.AddProduct("40_hints", ProductType.Consumable, new IDs { { "sletters.inapp.40.hints", AppleAppStore.Name }, { "sletters.iap.40.hints", GooglePlay.Name },{ "sletters.iap.40.hints", WinRT.Name } });
        builder.AddProduct("90_hints", ProductType.Consumable, new IDs { { "sletters.inapp.90.hints", AppleAppStore.Name }, { "sletters.iap.90.hints", GooglePlay.Name },{ "sletters.iap.90.hints", WinRT.Name } });
        builder.AddProduct("5_moves", ProductType.Consumable, new IDs { { "sletters.inapp.5.moves", AppleAppStore.Name }, { "sletters.iap.5.moves", GooglePlay.Name },{ "sletters.iap.5.moves", WinRT.Name } });

        // NonConsumable products are owned once per account, and the store keeps a record of that
        // ownership. On Apple platforms that ownership comes back through RestorePurchases, which
        // delivers it to ProcessPurchase again.
        builder.AddProduct("noads", ProductType.NonConsumable, new IDs { { "sletters.inapp.noads", AppleAppStore.Name }, { "sletters.iap.noads", GooglePlay.Name },{ "sletters.iap.noads", WinRT.Name } });

		// Most of the products below come in pairs: a base ID and the same ID with a "_promo"
		// suffix. Each has its own store IDs, so the store treats the pair as two separate items.
		// The game-side ID is the key the rest of the code uses to look up or buy either one.
		builder.AddProduct("group_flora_classic_2100", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2100", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2100", GooglePlay.Name },{ "sletters.iap.purchasable.group.2100", WinRT.Name } });
		builder.AddProduct("group_flora_classic_2100_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2100.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2100.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.2100.promo", WinRT.Name } });
		builder.AddProduct("group_flora_classic_2000", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2000", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2000", GooglePlay.Name },{ "sletters.iap.purchasable.group.2000", WinRT.Name } });
		builder.AddProduct("group_flora_classic_2000_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2000.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2000.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.2000.promo", WinRT.Name } });
		builder.AddProduct("group_flora_classic_2200", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2200", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2200", GooglePlay.Name },{ "sletters.iap.purchasable.group.2200", WinRT.Name } });
		builder.AddProduct("group_flora_classic_2200_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2200.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2200.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.2200.promo", WinRT.Name } });
		builder.AddProduct("group_and_classic_4100", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4100", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4100", GooglePlay.Name },{ "sletters.iap.purchasable.group.4100", WinRT.Name } });
		builder.AddProduct("group_and_classic_4100_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4100.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4100.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.4100.promo", WinRT.Name } });
		builder.AddProduct("group_have_fun_classic_4300", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4300", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4300", GooglePlay.Name },{ "sletters.iap.purchasable.group.4300", WinRT.Name } });
		builder.AddProduct("group_have_fun_classic_4300_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4300.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4300.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.4300.promo", WinRT.Name } });
		builder.AddProduct("group_good_classic_2", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2", GooglePlay.Name },{ "sletters.iap.purchasable.group.2", WinRT.Name } });
		builder.AddProduct("group_good_classic_2_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.2.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.2.promo", WinRT.Name } });
		builder.AddProduct("group_words_classic_3", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3", GooglePlay.Name },{ "sletters.iap.purchasable.group.3", WinRT.Name } });
		builder.AddProduct("group_words_classic_3_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.3.promo", WinRT.Name } });
		builder.AddProduct("group_are_classic_4", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4", GooglePlay.Name },{ "sletters.iap.purchasable.group.4", WinRT.Name } });
		builder.AddProduct("group_are_classic_4_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.4.promo", WinRT.Name } });
		builder.AddProduct("group_worth_classic_5", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.5", AppleAppStore.Name }, { "sletters.iap.purchasable.group.5", GooglePlay.Name },{ "sletters.iap.purchasable.group.5", WinRT.Name } });
		builder.AddProduct("group_worth_classic_5_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.5.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.5.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.5.promo", WinRT.Name } });
		builder.AddProduct("group_much_classic_6", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.6", AppleAppStore.Name }, { "sletters.iap.purchasable.group.6", GooglePlay.Name },{ "sletters.iap.purchasable.group.6", WinRT.Name } });
		builder.AddProduct("group_much_classic_6_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.6.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.6.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.6.promo", WinRT.Name } });
		builder.AddProduct("group_and_classic_7", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.7", AppleAppStore.Name }, { "sletters.iap.purchasable.group.7", GooglePlay.Name },{ "sletters.iap.purchasable.group.7", WinRT.Name } });
		builder.AddProduct("group_and_classic_7_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.7.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.7.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.7.promo", WinRT.Name } });
		builder.AddProduct("group_cost_classic_8", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.8", AppleAppStore.Name }, { "sletters.iap.purchasable.group.8", GooglePlay.Name },{ "sletters.iap.purchasable.group.8", WinRT.Name } });
		builder.AddProduct("group_cost_classic_8_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.8.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.8.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.8.promo", WinRT.Name } });
		builder.AddProduct("group_little_classic_9", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.9", AppleAppStore.Name }, { "sletters.iap.purchasable.group.9", GooglePlay.Name },{ "sletters.iap.purchasable.group.9", WinRT.Name } });
		builder.AddProduct("group_little_classic_9_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.9.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.9.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.9.promo", WinRT.Name } });
		builder.AddProduct("group_clothes_classic_10", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.10", AppleAppStore.Name }, { "sletters.iap.purchasable.group.10", GooglePlay.Name },{ "sletters.iap.purchasable.group.10", WinRT.Name } });
		builder.AddProduct("group_clothes_classic_10_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.10.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.10.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.10.promo", WinRT.Name } });
		builder.AddProduct("group_fruits_classic_11", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.11", AppleAppStore.Name }, { "sletters.iap.purchasable.group.11", GooglePlay.Name },{ "sletters.iap.purchasable.group.11", WinRT.Name } });
		builder.AddProduct("group_fruits_classic_11_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.11.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.11.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.11.promo", WinRT.Name } });
		builder.AddProduct("group_human_body_classic_12", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.12", AppleAppStore.Name }, { "sletters.iap.purchasable.group.12", GooglePlay.Name },{ "sletters.iap.purchasable.group.12", WinRT.Name } });
		builder.AddProduct("group_human_body_classic_12_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.12.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.12.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.12.promo", WinRT.Name } });
		builder.AddProduct("group_minerals_classic_13", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.13", AppleAppStore.Name }, { "sletters.iap.purchasable.group.13", GooglePlay.Name },{ "sletters.iap.purchasable.group.13", WinRT.Name } });
		builder.AddProduct("group_minerals_classic_13_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.13.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.13.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.13.promo", WinRT.Name } });
		builder.AddProduct("group_music_genres_classic_14", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.14", AppleAppStore.Name }, { "sletters.iap.purchasable.group.14", GooglePlay.Name },{ "sletters.iap.purchasable.group.14", WinRT.Name } });
		builder.AddProduct("group_music_genres_classic_14_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.14.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.14.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.14.promo", WinRT.Name } });
		builder.AddProduct("group_countries_classic_15", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.15", AppleAppStore.Name }, { "sletters.iap.purchasable.group.15", GooglePlay.Name },{ "sletters.iap.purchasable.group.15", WinRT.Name } });
		builder.AddProduct("group_countries_classic_15_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.15.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.15.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.15.promo", WinRT.Name } });
		builder.AddProduct("group_food_classic_16", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.16", AppleAppStore.Name }, { "sletters.iap.purchasable.group.16", GooglePlay.Name },{ "sletters.iap.purchasable.group.16", WinRT.Name } });
		builder.AddProduct("group_food_classic_16_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.16.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.16.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.16.promo", WinRT.Name } });
		builder.AddProduct("group_animals_classic_17", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.17", AppleAppStore.Name }, { "sletters.iap.purchasable.group.17", GooglePlay.Name },{ "sletters.iap.purchasable.group.17", WinRT.Name } });
		builder.AddProduct("group_animals_classic_17_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.17.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.17.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.17.promo", WinRT.Name } });
		builder.AddProduct("group_sports_terms_classic_18", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.18", AppleAppStore.Name }, { "sletters.iap.purchasable.group.18", GooglePlay.Name },{ "sletters.iap.purchasable.group.18", WinRT.Name } });
		builder.AddProduct("group_sports_terms_classic_18_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.18.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.18.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.18.promo", WinRT.Name } });
		builder.AddProduct("group_family_classic_19", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.19", AppleAppStore.Name }, { "sletters.iap.purchasable.group.19", GooglePlay.Name },{ "sletters.iap.purchasable.group.19", WinRT.Name } });
		builder.AddProduct("group_family_classic_19_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.19.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.19.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.19.promo", WinRT.Name } });
		// The numeric parts of these IDs are copied as they are into each store ID. A store ID
		// must exactly match the product set up in that store, or the product will not load from
		// the store.
		builder.AddProduct("group_miscellaneous_riddles_777777", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.777777", AppleAppStore.Name }, { "sletters.iap.purchasable.group.777777", GooglePlay.Name },{ "sletters.iap.purchasable.group.777777", WinRT.Name } });
		builder.AddProduct("group_miscellaneous_riddles_777777_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.777777.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.777777.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.777777.promo", WinRT.Name } });
		builder.AddProduct("group_what_am_i_riddles_777778", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.777778", AppleAppStore.Name }, { "sletters.iap.purchasable.group.777778", GooglePlay.Name },{ "sletters.iap.purchasable.group.777778", WinRT.Name } });
		builder.AddProduct("group_what_am_i_riddles_777778_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.777778.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.777778.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.777778.promo", WinRT.Name } });
		builder.AddProduct("group_space_riddles_13022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.13022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.13022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.13022017", WinRT.Name } });
		builder.AddProduct("group_space_riddles_13022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.13022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.13022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.13022017.promo", WinRT.Name } });
		builder.AddProduct("group_history_trivia_21022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.21022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.21022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.21022017", WinRT.Name } });
		builder.AddProduct("group_history_trivia_21022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.21022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.21022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.21022017.promo", WinRT.Name } });
		builder.AddProduct("group_movies_trivia_20022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.20022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.20022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.20022017", WinRT.Name } });
		builder.AddProduct("group_movies_trivia_20022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.20022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.20022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.20022017.promo", WinRT.Name } });
		builder.AddProduct("group_music_trivia_23022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.23022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.23022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.23022017", WinRT.Name } });
		builder.AddProduct("group_music_trivia_23022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.23022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.23022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.23022017.promo", WinRT.Name } });
		builder.AddProduct("group_who_is_that_trivia_17022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.17022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.17022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.17022017", WinRT.Name } });
		builder.AddProduct("group_who_is_that_trivia_17022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.17022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.17022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.17022017.promo", WinRT.Name } });
		builder.AddProduct("group_sports_trivia_22022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.22022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.22022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.22022017", WinRT.Name } });
		builder.AddProduct("group_sports_trivia_22022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.22022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.22022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.22022017.promo", WinRT.Name } });
		builder.AddProduct("group_space_trivia_14022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.14022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.14022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.14022017", WinRT.Name } });
		builder.AddProduct("group_space_trivia_14022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.14022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.14022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.14022017.promo", WinRT.Name } });
		builder.AddProduct("group_tv_series_trivia_16022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.16022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.16022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.16022017", WinRT.Name } });
		builder.AddProduct("group_tv_series_trivia_16022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.16022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.16022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.16022017.promo", WinRT.Name } });
		builder.AddProduct("group_visual_arts_trivia_18022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.18022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.18022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.18022017", WinRT.Name } });
		builder.AddProduct("group_visual_arts_trivia_18022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.18022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.18022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.18022017.promo", WinRT.Name } });
		builder.AddProduct("group_visual_arts_trivia_19022017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.19022017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.19022017", GooglePlay.Name },{ "sletters.iap.purchasable.group.19022017", WinRT.Name } });
		builder.AddProduct("group_visual_arts_trivia_19022017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.19022017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.19022017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.19022017.promo", WinRT.Name } });
		builder.AddProduct("group_sports_trivia_1032017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.1032017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.1032017", GooglePlay.Name },{ "sletters.iap.purchasable.group.1032017", WinRT.Name } });
		builder.AddProduct("group_sports_trivia_1032017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.1032017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.1032017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.1032017.promo", WinRT.Name } });
		builder.AddProduct("group_music_trivia_4032017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4032017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4032017", GooglePlay.Name },{ "sletters.iap.purchasable.group.4032017", WinRT.Name } });
		builder.AddProduct("group_music_trivia_4032017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.4032017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.4032017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.4032017.promo", WinRT.Name } });
		builder.AddProduct("group_movies_trivia_3032017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3032017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3032017", GooglePlay.Name },{ "sletters.iap.purchasable.group.3032017", WinRT.Name } });
		builder.AddProduct("group_movies_trivia_3032017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3032017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3032017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.3032017.promo", WinRT.Name } });
		builder.AddProduct("group_history_trivia_2032017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2032017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2032017", GooglePlay.Name },{ "sletters.iap.purchasable.group.2032017", WinRT.Name } });
		builder.AddProduct("group_history_trivia_2032017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.2032017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.2032017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.2032017.promo", WinRT.Name } });
		builder.AddProduct("group_animals_trivia_3042017", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3042017", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3042017", GooglePlay.Name },{ "sletters.iap.purchasable.group.3042017", WinRT.Name } });
		builder.AddProduct("group_animals_trivia_3042017_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.group.3042017.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.group.3042017.promo", GooglePlay.Name },{ "sletters.iap.purchasable.group.3042017.promo", WinRT.Name } });
		// These products use a shorter pattern without "group" in their IDs, but are mapped to the
		// three stores in the same way as the rest.
		builder.AddProduct("purchasable_01", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.01", AppleAppStore.Name }, { "sletters.iap.purchasable.01", GooglePlay.Name },{ "sletters.iap.purchasable.01", WinRT.Name } });
		builder.AddProduct("purchasable_02", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.02", AppleAppStore.Name }, { "sletters.iap.purchasable.02", GooglePlay.Name },{ "sletters.iap.purchasable.02", WinRT.Name } });
		builder.AddProduct("purchasable_03", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.03", AppleAppStore.Name }, { "sletters.iap.purchasable.03", GooglePlay.Name },{ "sletters.iap.purchasable.03", WinRT.Name } });
		builder.AddProduct("purchasable_04", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.04", AppleAppStore.Name }, { "sletters.iap.purchasable.04", GooglePlay.Name },{ "sletters.iap.purchasable.04", WinRT.Name } });
		// Of the products in this last block, only "_03" and "_04" have "_promo" counterparts.
		builder.AddProduct("purchasable_03_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.03.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.03.promo", GooglePlay.Name },{ "sletters.iap.purchasable.03.promo", WinRT.Name } });
		builder.AddProduct("purchasable_04_promo", ProductType.NonConsumable, new IDs { { "sletters.inapp.purchasable.04.promo", AppleAppStore.Name }, { "sletters.iap.purchasable.04.promo", GooglePlay.Name },{ "sletters.iap.purchasable.04.promo", WinRT.Name } });


        // Starts asynchronous initialization with this object as listener. Unity IAP fetches
        // product data from the store and then calls OnInitialized or OnInitializeFailed.
        // Transactions left unfinished earlier may also be delivered to ProcessPurchase after
        // this.
        UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Exposes the controller so callers can check readiness. It returns null until OnInitialized
	/// has run.
	/// </summary>
	public IStoreController StoreController
	{
		get { return controller; }
	}

	/// <summary>
	/// Returns null until OnInitialized has run. After that it is the provider used to get
	/// store-specific extensions, such as IAppleExtensions in RestorePurchases.
	/// </summary>
	public IExtensionProvider ExtensionProvider
	{
		get { return extensions; }
	}

	/// <summary>
	/// Looks up a product by its game-side ID through the controller's product collection. It
	/// returns null whenever initialization has not finished, so callers must handle a null result.
	/// </summary>
	public Product GetProduct(string productID)
	{
		// The guard is needed because controller stays null before initialization and after a
		// failed initialization.
		if (controller != null)
		{
			return controller.products.WithID(productID);
		}
		else
		{
			return null;
		}

	}

	/// <summary>
	/// Only starts the store's purchase flow. The outcome arrives later, through ProcessPurchase on
	/// success or OnPurchaseFailed on failure. It needs OnInitialized to have run first, since it
	/// uses controller without checking it.
	/// </summary>
	public void InitiatePurchase(string productID)
	{
		controller.InitiatePurchase(productID);
	}

	/// <summary>
	/// Called by Unity IAP once the product data has loaded. The parameters have the same names as
	/// the fields, so "this." is needed to assign the fields rather than the parameters.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
	}

	/// <summary>
	/// Notification that initialize failed.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// After this, controller and extensions stay null, so GetProduct returns null and
		// RestorePurchases returns at once.
		Debug.LogError("Purchasing failed to initialize.");
	}

	/// <summary>
	/// Called by Unity IAP for each successful purchase, and again for unfinished or restored
	/// transactions. The receipt is validated first, and the return value tells Unity IAP whether
	/// the transaction is finished. Either way, exactly one of the two public events is raised.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Starts as true. Only an IAPSecurityException from Validate sets it to false.
		bool validPurchase = true;

		// Built on each call from the key data of GooglePlayTangle and AppleTangle, plus the app's
		// bundle identifier. Validation needs the receipt to match both the key data and this
		// identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
			Application.bundleIdentifier);

		try
		{
			// Validate signals a failed check by throwing, so the catch below decides the outcome.
			var result = validator.Validate(e.purchasedProduct.receipt);
		}
		catch (IAPSecurityException)
		{
			// Only IAPSecurityException is caught here. Any other exception from Validate leaves
			// this method without returning a result.
			Debug.Log("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		// Takes exactly one of the two branches, so each call raises exactly one event and returns
		// one result.
		if (validPurchase)
		{
			// Subscribers must grant the content inside this call. Returning Complete then closes
			// the transaction, so the store will not deliver it again.
			OnStorePurchaseComplete(e.purchasedProduct);
			return PurchaseProcessingResult.Complete;
		}
		else
		{
			// The failure goes through this class's own OnPurchaseFailed. That way store-reported
			// failures and validation failures reach subscribers by the same path, with the reason
			// set to Unknown.
			OnPurchaseFailed(e.purchasedProduct, PurchaseFailureReason.Unknown);
			// Pending leaves the transaction open, so Unity IAP can deliver it to ProcessPurchase
			// again later, for example on a later initialization. Each such redelivery repeats the
			// validation and, if it fails again, raises the failure event again.
			return PurchaseProcessingResult.Pending;
		}
	}

	/// <summary>
	/// Notification of a purchase failing for one reason or another.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		// Raised both when Unity IAP reports a failed purchase directly and when ProcessPurchase
		// rejects a receipt. Handlers receive the product and the reason.
		OnStorePurchaseFailed(product, reason);
	}

	/// <summary>
	/// Restores purchases for iOS and OS X devices.
	/// </summary>
	public void RestorePurchases()
	{
		// Restoring needs both values from OnInitialized. Before that, or after a failed
		// initialization, the call does nothing and gives no feedback.
		if (controller == null || extensions == null)
		{
			return;
		}


		// Gets the Apple-specific extension from the provider stored in OnInitialized.
		IAppleExtensions apple = extensions.GetExtension<IAppleExtensions>();
		// Asks the Apple store to resend the account's transactions. Owned items come back through
		// ProcessPurchase and its events, while this callback reports only whether the request as
		// a whole succeeded.
		apple.RestoreTransactions(OnTransactionsRestored);

	}

	/// <summary>
	/// Receives whether the restore request succeeded and logs which. Individual products arrive
	/// separately through ProcessPurchase.
	/// </summary>
	private void OnTransactionsRestored(bool success)
	{
		// The flag covers the whole request, not any single product.
		if (success)
		{
			Debug.Log("Transactions restored.");
		}
		else
		{
			Debug.LogError("Transactions restore failed.");
		}
	}
}
