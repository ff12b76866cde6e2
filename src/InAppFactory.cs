/// <summary>
/// Maps a store product ID to the game behaviour that applies it. Swap and hint packs carry their
/// counts, "5_moves" gives moves, "noads" removes ads, and every other listed ID unlocks a level
/// group by a number. Promo IDs and the "purchasable_" IDs share the case of their regular product,
/// so they resolve to the same result. Each call returns a new object.
/// </summary>
public static class InAppFactory
{
    /// <summary>
    /// Matching is exact and case-sensitive, so "3_Swaps" or an ID with a trailing space returns
    /// null; a null ID also falls to default.
    /// </summary>
    public static IProductBehavior GetProduct(string productID)
    {
        switch(productID) 
        {
            // NoAdsInApp takes no quantity; its effect is turning ads off, not adding to a count.
            case "noads":
                return new NoAdsInApp();
            // For swap packs, the number passed is what Add grants, e.g. "25_swaps" gives
            // SwapInApp(25), whose Add calls IncreaseSwap(25).
            case "3_swaps":
                return new SwapInApp(3);
            case "5_swaps":
                return new SwapInApp(5);
            case "10_swaps":
                return new SwapInApp(10);
            case "15_swaps":
                return new SwapInApp(15);
            case "25_swaps":
                return new SwapInApp(25);
            case "40_swaps":
                return new SwapInApp(40);            
            case "50_swaps":
                return new SwapInApp(50);
            case "60_swaps":
                return new SwapInApp(60);
            case "150_swaps":
                return new SwapInApp(150);
            // Hint packs follow the same pattern with HintInApp.
            case "3_hints":
                return new HintInApp(3);
            case "15_hints":
                return new HintInApp(15);
            case "40_hints":
                return new HintInApp(40);
            case "90_hints":
                return new HintInApp(90);
            // Rewarded-video IDs reuse the pack classes with a quantity of 1.
            case "rewarded_swap":
                return new SwapInApp(1);
            case "rewarded_hint":
                return new HintInApp(1);
            // Five extra moves, applied through the moves-paid event when Add runs.
            case "5_moves":
                return new MovesInApp(5);

            // From here on, each case group returns a GroupPurchasableInApp with one integer.
            // Several IDs stacked on one return, including the "_promo" variant, unlock the same
            // group. For "group_" IDs the integer is the number that ends the ID, e.g.
            // "group_flora_classic_2100" gives 2100, while "purchasable_" IDs carry no number and
            // are assigned one here.
            case "purchasable_01":
            case "group_flora_classic_2100":
            case "group_flora_classic_2100_promo":
                return new GroupPurchasableInApp(2100);
            case "purchasable_02":
            case "group_flora_classic_2000":
            case "group_flora_classic_2000_promo":
                return new GroupPurchasableInApp(2000);
            // Four IDs share 2200 here: the "purchasable_03" pair and the group pair.
            case "purchasable_03":
            case "purchasable_03_promo":
            case "group_flora_classic_2200":
            case "group_flora_classic_2200_promo":
                return new GroupPurchasableInApp(2200);          
            case "group_and_classic_4100":
            case "group_and_classic_4100_promo":
                return new GroupPurchasableInApp(4100);
            case "group_have_fun_classic_4300":
            case "group_have_fun_classic_4300_promo":
                return new GroupPurchasableInApp(4300);
            case "group_good_classic_2":
            case "group_good_classic_2_promo":
                return new GroupPurchasableInApp(2);
            case "group_words_classic_3":
            case "group_words_classic_3_promo":
                return new GroupPurchasableInApp(3);
            case "group_are_classic_4":
            case "group_are_classic_4_promo":
                return new GroupPurchasableInApp(4);
            case "group_worth_classic_5":
            case "group_worth_classic_5_promo":
                return new GroupPurchasableInApp(5);
            case "group_much_classic_6":
            case "group_much_classic_6_promo":
                return new GroupPurchasableInApp(6);
            case "group_and_classic_7":
            case "group_and_classic_7_promo":
                return new GroupPurchasableInApp(7);
            case "group_cost_classic_8":
            case "group_cost_classic_8_promo":
                return new GroupPurchasableInApp(8);
            case "group_little_classic_9":
            case "group_little_classic_9_promo":
                return new GroupPurchasableInApp(9);
            // Both the "purchasable_04" pair and the riddles pair unlock 777777.
            case "purchasable_04":
            case "purchasable_04_promo":
            case "group_miscellaneous_riddles_777777":
            case "group_miscellaneous_riddles_777777_promo":
                return new GroupPurchasableInApp(777777);
            case "group_what_am_i_riddles_777778":
            case "group_what_am_i_riddles_777778_promo":
                return new GroupPurchasableInApp(777778);
            // The switch only compares whole strings; it never parses the number out of the ID.
            case "group_space_riddles_13022017":
            case "group_space_riddles_13022017_promo":
                return new GroupPurchasableInApp(13022017);
            case "group_history_trivia_21022017":
            case "group_history_trivia_21022017_promo":
                return new GroupPurchasableInApp(21022017);
            case "group_movies_trivia_20022017":
            case "group_movies_trivia_20022017_promo":
                return new GroupPurchasableInApp(20022017);
            case "group_music_trivia_23022017":
            case "group_music_trivia_23022017_promo":
                return new GroupPurchasableInApp(23022017);
            case "group_who_is_that_trivia_17022017":
            case "group_who_is_that_trivia_17022017_promo":
                return new GroupPurchasableInApp(17022017);
            case "group_sports_trivia_22022017":
            case "group_sports_trivia_22022017_promo":
                return new GroupPurchasableInApp(22022017);
            case "group_space_trivia_14022017":
            case "group_space_trivia_14022017_promo":
                return new GroupPurchasableInApp(14022017);
            case "group_tv_series_trivia_16022017":
            case "group_tv_series_trivia_16022017_promo":
                return new GroupPurchasableInApp(16022017);
            case "group_visual_arts_trivia_18022017":
            case "group_visual_arts_trivia_18022017_promo":
                return new GroupPurchasableInApp(18022017);
            case "group_visual_arts_trivia_19022017":
            case "group_visual_arts_trivia_19022017_promo":
                return new GroupPurchasableInApp(19022017);
            case "group_sports_trivia_1032017":
            case "group_sports_trivia_1032017_promo":
                return new GroupPurchasableInApp(1032017);
            case "group_music_trivia_4032017":
            case "group_music_trivia_4032017_promo":
                return new GroupPurchasableInApp(4032017);
            case "group_movies_trivia_3032017":
            case "group_movies_trivia_3032017_promo":
                return new GroupPurchasableInApp(3032017);
            case "group_history_trivia_2032017":
            case "group_history_trivia_2032017_promo":
                return new GroupPurchasableInApp(2032017);
            case "group_animals_trivia_3042017":
            case "group_animals_trivia_3042017_promo":
                return new GroupPurchasableInApp(3042017);


            // Classic groups 10 to 19 follow, each with one ID plus its promo.
            case "group_clothes_classic_10":
            case "group_clothes_classic_10_promo":
                return new GroupPurchasableInApp(10);
            case "group_fruits_classic_11":
            case "group_fruits_classic_11_promo":
                return new GroupPurchasableInApp(11);
            case "group_human_body_classic_12":
            case "group_human_body_classic_12_promo":
                return new GroupPurchasableInApp(12);
            case "group_minerals_classic_13":
            case "group_minerals_classic_13_promo":
                return new GroupPurchasableInApp(13);
            case "group_music_genres_classic_14":
            case "group_music_genres_classic_14_promo":
                return new GroupPurchasableInApp(14);
            case "group_countries_classic_15":
            case "group_countries_classic_15_promo":
                return new GroupPurchasableInApp(15);
            case "group_food_classic_16":
            case "group_food_classic_16_promo":
                return new GroupPurchasableInApp(16);
            case "group_animals_classic_17":
            case "group_animals_classic_17_promo":
                return new GroupPurchasableInApp(17);
            case "group_sports_terms_classic_18":
            case "group_sports_terms_classic_18_promo":
                return new GroupPurchasableInApp(18);
            case "group_family_classic_19":
            case "group_family_classic_19_promo":
                return new GroupPurchasableInApp(19);
            // Any ID not listed above returns null.
            default:
                return null;
        }
    }
}
