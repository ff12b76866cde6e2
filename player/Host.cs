/*
 * Drives the game from typed text. Start registers each scene with EngineHost, loads Bootstrap and
 * steps the engine once. After that, Execute turns each line into an action: tapping a button,
 * dragging, pressing escape, waiting, or printing state. Commands find their target among
 * EngineHost's live components by short type name and optional index, and check with Unreachable
 * that a finger could touch it. Then they fire the events directly and run the engine for a second
 * so the effects settle. Start must run before any command, and all output goes to the single
 * writer passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: registers the scenes with their root controllers, loads
/// Bootstrap, runs frames and carries out the player's typed commands.
/// </summary>
public class Host
{
    /// <summary>
    /// Every reply, listing and error message is written here; Host only writes to it and never
    /// closes it.
    /// </summary>
    private readonly TextWriter _out;

    public Host(TextWriter output)
    {
        _out = output;
    }

    /// <summary>
    /// Covers that the scenes and prefabs lay over a component's buttons while shown: "Type.Field".
    /// </summary>
    private static readonly string[] Covers = { "LevelSelectionButton.PaidCover" };

    /// <summary>
    /// Each scene with the root objects it holds, one entry per object: the component types on it;
    /// objects whose fields carry values (product buttons, gift days, tutorial screens) are copies
    /// of prefab assets in the data. Then what the scene sets beyond them: the fields it leaves
    /// empty, objects under others, and its buttons with the methods they are wired to (the
    /// buttons that the code wires itself are not listed).
    /// </summary>
    public static void RegisterScenes()
    {
        // Bootstrap is the only scene with two root objects besides Gameplay: one carries
        // Background, the other Bootstrap.
        EngineHost.RegisterScene("Bootstrap", new[] { typeof(Background) }, new[] { typeof(Bootstrap) });
        EngineHost.RegisterScene("Home", new[] { typeof(GUIHomeManager) });
        // Button names are "Type.Method" for a method of the root component, or
        // "Type.Field.Method" for a method of the object held in that field.
        EngineHost.RegisterSceneButtons("Home", "GUIHomeManager.Gift.OnGiftButtonClickHandler");
        EngineHost.RegisterScene("MainMenu", new[] { typeof(GUIMainMenuManager) });
        EngineHost.RegisterSceneButtons("MainMenu", "GUIMainMenuManager.OnButtonBackClickHandler", "GUIMainMenuManager.OnButtonClassicClickHandler",
            "GUIMainMenuManager.OnButtonTriviaClickHandler", "GUIMainMenuManager.OnButtonRiddleClickHandler");
        EngineHost.RegisterScene("GroupsMenu", new[] { typeof(GUIGroupMenuManager) });
        EngineHost.RegisterSceneButtons("GroupsMenu", "GUIGroupMenuManager.InitialWordsPanel.OnPlayLevelButtonClick", "GUIGroupMenuManager.OnHomeButtonClick");
        // Gameplay has three root objects, one per manager, so each is found by its own type.
        EngineHost.RegisterScene("Gameplay", new[] { typeof(GUIGameplayManager) }, new[] { typeof(GUIGameplayMenuManager) }, new[] { typeof(GUIGameplayFaceManager) });
        // HintButton stays unset in the scene, so the value read from that field is null, not a
        // button.
        EngineHost.RegisterSceneEmptyFields("Gameplay", "GUIGameplayManager.HintButton");
        // BoardPanel names an object placed under the one held by GUIGameplayManager's field,
        // carrying BoardPanel and a GridLayoutGroup.
        EngineHost.RegisterSceneChild("Gameplay", "GUIGameplayManager.BoardPanel", typeof(BoardPanel), typeof(GridLayoutGroup));
        EngineHost.RegisterSceneButtons("Gameplay", "GUIGameplayManager.MenuButton.OnMenuButtonClick", "GUIGameplayManager.OnGameplayButtonClick",
            "GUIGameplayManager.OnHomeButtonClick", "GUIGameplayManager.OnSettingsButtonCLick", "GUIGameplayManager.OnResetButtonClick",
            "GUIGameplayManager.WordsPanelBtnContentHolder.OnWordsButtonClick", "GUIGameplayMenuManager.ButtonSound");
        EngineHost.RegisterScene("FinishLevel", new[] { typeof(GUIFinishLevelManager) });
        EngineHost.RegisterSceneButtons("FinishLevel", "GUIFinishLevelManager.NextButton.OnNextButtonClick", "GUIFinishLevelManager.ShareButton.OnShareButtonClick",
            "GUIFinishLevelManager.OnHomeButtonClick");
        EngineHost.RegisterScene("FinishLevelShare", new[] { typeof(GUIFinishLevelShareManager) });
        EngineHost.RegisterScene("FinishGroup", new[] { typeof(GUIFinishGroupManager) });
        EngineHost.RegisterSceneEmptyFields("FinishGroup", "GUIFinishGroupManager.AuthorText");
        EngineHost.RegisterSceneButtons("FinishGroup", "GUIFinishGroupManager.NextButton.OnNextButtonClick", "GUIFinishGroupManager.ShareButton.OnShareButtonClick",
            "GUIFinishGroupManager.OnHomeButtonClick");
        EngineHost.RegisterScene("FinishGroupShare", new[] { typeof(GUIFinishGroupShareManager) });
        EngineHost.RegisterScene("FinishFreePaid", new[] { typeof(GUIFinishFreePaid) });
        EngineHost.RegisterSceneButtons("FinishFreePaid", "GUIFinishFreePaid.OnButtonNextClickHandler");
        EngineHost.RegisterScene("LevelStar", new[] { typeof(GUILevelStarManager) });
        EngineHost.RegisterSceneButtons("LevelStar", "GUILevelStarManager.OnNextButtonClick", "GUILevelStarManager.OnShareButtonClick");
        EngineHost.RegisterScene("LevelStarShare", new[] { typeof(GUILevelStarShareManager) });
        EngineHost.RegisterScene("Words", new[] { typeof(GUIWordsManager) });
        EngineHost.RegisterSceneButtons("Words", "GUIWordsManager.OnButtonPlayClick");
        EngineHost.RegisterScene("Like", new[] { typeof(GUILikeManager) });
        EngineHost.RegisterSceneButtons("Like", "GUILikeManager.OnButtonLikeClickHandler", "GUILikeManager.OnButtonDislikeClickHandler");
        EngineHost.RegisterScene("Settings", new[] { typeof(GUISettingsManager) });
        EngineHost.RegisterSceneButtons("Settings", "GUISettingsManager.OnGoBackButtonClickHandler", "GUISettingsManager.OnGoToTutorialButtonClickHandler",
            "GUISettingsManager.btnRestore.OnRestore", "GUISettingsManager.SoundButton.ButtonSound", "GUISettingsManager.NotificationButton.ButtonNotification",
            "GUISettingsManager.RateButton");
        EngineHost.RegisterScene("Shop", new[] { typeof(GUIShopManager) });
        EngineHost.RegisterScenePrefabs("Shop", "ShopButton3Swaps", "ShopButton3Hints", "ShopButtonNoAds", "ShopRewardVideoButton");
        EngineHost.RegisterSceneButtons("Shop", "GUIShopManager.OnBackButtonClick");
        EngineHost.RegisterScene("Gift", new[] { typeof(GUIGiftManager) });
        EngineHost.RegisterScenePrefabs("Gift", "GiftButtonDay1", "GiftButtonDay2", "GiftButtonDay3", "GiftButtonDay4", "GiftButtonDay5");
        EngineHost.RegisterSceneButtons("Gift", "GUIGiftManager.OnGoBackButtonClickHandler");
        EngineHost.RegisterScene("Tutorial", new[] { typeof(GUITutorialManager) });
        EngineHost.RegisterScenePrefabs("Tutorial", "TutorialScreens");
        EngineHost.RegisterSceneButtons("Tutorial", "GUITutorialManager.GoBack");
        EngineHost.RegisterScene("Editor", new[] { typeof(GUIEditorLevelManager) });
        EngineHost.RegisterSceneButtons("Editor", "GUIEditorLevelManager.OnGoBackButtonClickHandler", "GUIEditorLevelManager.OnGoEditorLevelLinkButtonClickHandler");
    }

    public void Start()
    {
        // Registration must come before the load, because the load names Bootstrap, which only
        // exists once registered.
        RegisterScenes();
        SceneManager.LoadScene("Bootstrap");
        EngineHost.Step();
    }

    /// <summary>
    /// Carries out one command line; false once the player quits.
    /// </summary>
    public bool Execute(string line)
    {
        // Splitting on runs of spaces and tabs lets "tap   X" work. A blank or whitespace-only
        // line yields no words, so it is skipped and reading continues.
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }

        try
        {
            // Command names are matched exactly and case-sensitively; each command checks its own
            // argument count.
            switch (words[0])
            {
                // This is the only path that returns false, which ends Program's read loop.
                case "quit":
                    return false;
                case "wait":
                    Wait(words);
                    break;
                case "tap":
                    Tap(words);
                    break;
                case "drag":
                    Drag(words);
                    break;
                case "key":
                    Key(words);
                    break;
                case "show":
                    Show(words);
                    break;
                case "screen":
                    Screen();
                    break;
                default:
                    _out.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (CommandException e)
        {
            // Usage errors and refusals are printed as their bare message, without the command
            // name.
            _out.WriteLine(e.Message);
        }
        catch (Exception e)
        {
            // Reflection calls such as GetValue wrap exceptions from game code in
            // TargetInvocationException, so the inner one is reported. A game-side null
            // dereference prints, for example, "tap failed: NullReferenceException: ...".
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            _out.WriteLine(words[0] + " failed: " + inner.GetType().Name + ": " + inner.Message);
        }
        // A failing command still returns true, so one error never ends the session.
        return true;
    }

    private void Wait(string[] words)
    {
        float seconds;
        // The invariant culture makes "0.5" parse on any locale. Zero is accepted, and a negative
        // or missing value gives the usage message.
        if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
        {
            throw new CommandException("usage: wait SECONDS");
        }
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// Presses a button as a finger does: the one wired to the method Member, or the one held in
    /// the field Member; refused when no finger reaches it.
    /// </summary>
    private void Tap(string[] words)
    {
        // The last dot separates member from reference, so "GUIHomeManager#1.OnClick" gives
        // reference "GUIHomeManager#1" and member "OnClick". A result of -1 (no dot) or 0 (leading
        // dot) is refused, as is a wrong word count.
        int dot = words.Length == 2 ? words[1].LastIndexOf('.') : -1;
        if (dot <= 0)
        {
            throw new CommandException("usage: tap Type[#N].Member");
        }
        Component target = FindComponent(words[1].Substring(0, dot));
        string member = words[1].Substring(dot + 1);

        KeyValuePair<Component, UnityEventBase> button;
        // Only a public, parameterless instance method counts. The method is never called
        // directly; a live event must be wired to it, so unwired methods cannot be tapped.
        if (target.GetType().GetMethod(member, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
        {
            button = WiredButton(target, member);
        }
        else
        {
            // Fields are looked up including non-public ones, properties only when public. An
            // indexer is rejected because it cannot be read without arguments.
            FieldInfo field = target.GetType().GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo property = target.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            if (field == null && (property == null || property.GetIndexParameters().Length > 0))
            {
                throw new CommandException(target.GetType().Name + " has no public method or field " + member);
            }
            button = HeldButton(field != null ? field.GetValue(target) : property.GetValue(target), target, member);
        }
        // Reachability is judged on the component that owns the event: the Button, the holder, or
        // the component carrying Action.
        string refusal = Unreachable(button.Key, true);
        if (refusal != null)
        {
            throw new CommandException("tap refused: " + refusal);
        }
        ((UnityEvent)button.Value).Invoke();
        EngineHost.Run(1f);
    }

    /// <summary>
    /// The first reachable button whose event calls that method of target (else the first one).
    /// </summary>
    private static KeyValuePair<Component, UnityEventBase> WiredButton(Component target, string method)
    {
        // Every field of every live component is scanned. Fields that are not events become null
        // through the cast, and EngineHost.Calls decides whether the event calls the method.
        List<KeyValuePair<Component, UnityEventBase>> wired = new List<KeyValuePair<Component, UnityEventBase>>();
        foreach (Component owner in EngineHost.LiveComponents(typeof(Component)))
        {
            foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                UnityEventBase e = f.GetValue(owner) as UnityEventBase;
                if (EngineHost.Calls(e, target, method))
                {
                    wired.Add(new KeyValuePair<Component, UnityEventBase>(owner, e));
                }
            }
        }
        if (wired.Count == 0)
        {
            throw new CommandException("tap refused: no button is wired to " + target.GetType().Name + "." + method);
        }
        // When no wired button is reachable, the first one is returned anyway, so Tap reports that
        // button's refusal reason.
        return wired.FirstOrDefault(w => Unreachable(w.Key, true) == null, wired[0]);
    }

    /// <summary>
    /// The button held in a field: a Button, a UnityEvent of the component itself, or the Action
    /// of a component (the slide buttons).
    /// </summary>
    private static KeyValuePair<Component, UnityEventBase> HeldButton(object held, Component holder, string member)
    {
        // UnityEngine.Object overloads == so destroyed objects compare equal to null. The cast
        // catches those, and the last test catches plain nulls; && binds before ||.
        if (held is UnityEngine.Object && (UnityEngine.Object)held == null || held == null)
        {
            throw new CommandException(member + " holds nothing");
        }
        if (held is Button)
        {
            return new KeyValuePair<Component, UnityEventBase>((Button)held, ((Button)held).onClick);
        }
        if (held is UnityEvent)
        {
            return new KeyValuePair<Component, UnityEventBase>(holder, (UnityEvent)held);
        }
        // A component exposing a public UnityEvent field named Action counts as a button, with
        // reachability checked on that component.
        FieldInfo action = held.GetType().GetField("Action", BindingFlags.Public | BindingFlags.Instance);
        if (held is Component && action != null && action.GetValue(held) is UnityEvent)
        {
            return new KeyValuePair<Component, UnityEventBase>((Component)held, (UnityEvent)action.GetValue(held));
        }
        throw new CommandException(member + " holds no button, event or action");
    }

    /// <summary>
    /// Why no finger reaches the component's object, or null: it is hidden, its button is
    /// disabled or not interactable (a tap only), a cover lies over it, or a shown overlay canvas
    /// lies between it and the player.
    /// </summary>
    private static string Unreachable(Component touched, bool tap)
    {
        // activeInHierarchy is false when the object or any ancestor is inactive, so a hidden
        // parent hides the button.
        GameObject go = touched.gameObject;
        if (!go.activeInHierarchy)
        {
            return go.name + " is not shown";
        }
        List<Component> live = EngineHost.LiveComponents(typeof(Component)).ToList();
        // Only taps check the Selectable on the object itself. A drag on a disabled or
        // non-interactable control still proceeds.
        if (tap && live.OfType<Selectable>().Any(s => s.gameObject == go && (!s.enabled || !s.interactable)))
        {
            return go.name + " is disabled";
        }
        // order becomes the sortingOrder of the nearest Canvas on the object or its ancestors, and
        // stays 0 when none is found.
        int order = 0;
        bool ordered = false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            // A CanvasGroup on any ancestor with interactable off blocks a tap, matching how such
            // groups block input to everything below them.
            if (tap && live.OfType<CanvasGroup>().Any(g => g.gameObject == t.gameObject && !g.interactable))
            {
                return go.name + " is not interactable";
            }
            Canvas canvas = live.OfType<Canvas>().FirstOrDefault(c => c.gameObject == t.gameObject);
            if (canvas != null && !ordered)
            {
                order = canvas.sortingOrder;
                ordered = true;
            }
            foreach (string cover in Covers)
            {
                string[] parts = cover.Split('.');
                foreach (Component holder in live.Where(c => c.gameObject == t.gameObject && c.GetType().Name == parts[0]))
                {
                    // The cover field is read by name from each matching component on the path. A
                    // shown cover blocks the object unless the object lies inside the cover
                    // itself.
                    Component shown = holder.GetType().GetField(parts[1]).GetValue(holder) as Component;
                    if (shown != null && shown.gameObject.activeInHierarchy && !IsUnder(go.transform, shown.transform))
                    {
                        return go.name + " is covered by " + parts[1];
                    }
                }
            }
        }
        // Any enabled, shown raycaster whose canvas sorts strictly higher blocks the object,
        // wherever on screen it is. A button on order 0 beneath a popup canvas of order 10 is
        // refused, while equal orders do not block.
        foreach (GraphicRaycaster raycaster in live.OfType<GraphicRaycaster>())
        {
            Canvas canvas = live.OfType<Canvas>().FirstOrDefault(c => c.gameObject == raycaster.gameObject);
            if (raycaster.enabled && raycaster.gameObject.activeInHierarchy && canvas != null && canvas.sortingOrder > order && !IsUnder(go.transform, raycaster.transform))
            {
                return go.name + " is behind " + raycaster.gameObject.name;
            }
        }
        return null;
    }

    private static bool IsUnder(Transform transform, Transform ancestor)
    {
        // The walk starts at transform itself, so an object counts as under itself.
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (t == ancestor)
            {
                return true;
            }
        }
        return false;
    }

    private void Drag(string[] words)
    {
        float dx, dy;
        if (words.Length != 4
            || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
            || !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
        {
            throw new CommandException("usage: drag Type[#N] DX DY");
        }
        Component target = FindComponent(words[1]);
        string refusal = Unreachable(target, false);
        if (refusal != null)
        {
            throw new CommandException("drag refused: " + refusal);
        }
        // Only components on the target's own object receive the drag; handlers on parents are not
        // called.
        List<Component> handlers = EngineHost.LiveComponents(typeof(Component)).Where(c => c.gameObject == target.gameObject).ToList();
        if (!handlers.Any(h => h is IBeginDragHandler || h is IDragHandler || h is IEndDragHandler))
        {
            throw new CommandException(words[1] + " has no drag handlers");
        }

        // The world position is cast to Vector2, dropping z. For "drag X 120 -30" the begin event
        // carries delta (1,-1), then one drag and the end event carry delta (120,-30) at start
        // plus (120,-30).
        Vector2 start = target.transform.position;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = start;
        // As a finger's first move past the drag threshold, the begin-drag event carries the
        // drag's direction.
        eventData.delta = new Vector2(Math.Sign(dx), Math.Sign(dy));
        // The handlers are called directly rather than through the EventSystem, so raycasting and
        // the drag threshold play no part.
        foreach (IBeginDragHandler handler in handlers.OfType<IBeginDragHandler>())
        {
            handler.OnBeginDrag(eventData);
        }
        eventData.delta = new Vector2(dx, dy);
        eventData.position = start + eventData.delta;
        foreach (IDragHandler handler in handlers.OfType<IDragHandler>())
        {
            handler.OnDrag(eventData);
        }
        foreach (IEndDragHandler handler in handlers.OfType<IEndDragHandler>())
        {
            handler.OnEndDrag(eventData);
        }
        EngineHost.Run(1f);
    }

    private void Key(string[] words)
    {
        // Escape is the only key accepted.
        if (words.Length != 2 || words[1] != "escape")
        {
            throw new CommandException("usage: key escape");
        }
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(1f);
    }

    private void Show(string[] words)
    {
        if (words.Length != 2)
        {
            throw new CommandException("usage: show Type");
        }
        Type type = FindType(words[1]);
        // The #N printed below is the position in this listing, the same listing FindComponent
        // indexes for "Type#N".
        List<Component> live = EngineHost.LiveComponents(type).ToList();
        if (live.Count == 0)
        {
            _out.WriteLine("no live " + words[1]);
        }
        for (int i = 0; i < live.Count; i++)
        {
            // Only public instance fields of primitive, enum, string or decimal type are printed;
            // properties and object fields are left out.
            IEnumerable<string> values = live[i].GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => IsSimple(f.FieldType))
                .Select(f => f.Name + "=" + Format(f.GetValue(live[i])));
            // Each component prints on its own line, as in "Type#0 a=1 b=True".
            _out.WriteLine(words[1] + "#" + i + " " + string.Join(" ", values));
        }
    }

    private void Screen()
    {
        List<string> scenes = new List<string>();
        // All loaded scenes are listed, including ones loaded additively over others.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            scenes.Add(SceneManager.GetSceneAt(i).name);
        }
        _out.WriteLine("scenes: " + string.Join(", ", scenes));
        // Only enabled, shown Text components with non-empty text are printed, each with its
        // hierarchy path so equal labels can be told apart.
        foreach (Text text in EngineHost.LiveComponents(typeof(Text)).Cast<Text>())
        {
            if (text.enabled && text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
            {
                _out.WriteLine(PathOf(text.transform) + ": " + text.text);
            }
        }
    }

    private static string PathOf(Transform transform)
    {
        string path = transform.gameObject.name;
        // Names are prefixed parent by parent, giving a path from the scene root such as
        // "Root/Panel/Label".
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }
        return path;
    }

    private static bool IsSimple(Type type)
    {
        // These are the types whose values print readably on one line through Convert.ToString.
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
    }

    private static string Format(object value)
    {
        if (value == null)
        {
            return "null";
        }
        // Invariant formatting keeps decimal points as "." whatever the machine's locale.
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The N-th live component of a type, for "Type" or "Type#N".
    /// </summary>
    private static Component FindComponent(string reference)
    {
        // "Type" gives index 0, and "Type#2" the third live one. "A#1#2" and "A#x" are bad
        // references, while "A#-1" parses and then fails the range check.
        string[] parts = reference.Split('#');
        int index = 0;
        if (parts.Length > 2 || parts.Length == 2 && !int.TryParse(parts[1], out index))
        {
            throw new CommandException("bad reference: " + reference);
        }
        List<Component> live = EngineHost.LiveComponents(FindType(parts[0])).ToList();
        if (index < 0 || index >= live.Count)
        {
            // The live count is included so the player can see which indexes are valid.
            throw new CommandException("no live " + reference + " (" + live.Count + " live)");
        }
        return live[index];
    }

    private static Type FindType(string name)
    {
        // Only the game's assembly and the one holding Component are searched. The first type with
        // that short name wins, and it must derive from Component.
        Type type = new[] { typeof(Bootstrap).Assembly, typeof(Component).Assembly }
            .SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        if (type == null)
        {
            throw new CommandException("no component type " + name);
        }
        return type;
    }

    /// <summary>
    /// Marks expected errors, whose message Execute prints as it is; any other exception is
    /// reported with the command name and exception type.
    /// </summary>
    private class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
