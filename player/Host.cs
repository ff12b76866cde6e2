using System;
using System.Collections;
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
    private readonly TextWriter _out;

    public Host(TextWriter output)
    {
        _out = output;
    }

    /// <summary>
    /// Each scene with the root objects it holds, one entry per object: the component types on it;
    /// objects whose fields carry values (product buttons, gift days, tutorial screens) are copies
    /// of prefab assets in the data.
    /// </summary>
    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("Bootstrap", new[] { typeof(Bootstrap) }, new[] { typeof(Background) });
        EngineHost.RegisterScene("Home", new[] { typeof(GUIHomeManager) });
        EngineHost.RegisterScene("MainMenu", new[] { typeof(GUIMainMenuManager) });
        EngineHost.RegisterScene("GroupsMenu", new[] { typeof(GUIGroupMenuManager) });
        EngineHost.RegisterScene("Gameplay", new[] { typeof(GUIGameplayManager) }, new[] { typeof(BoardPanel) }, new[] { typeof(GUIGameplayMenuManager) }, new[] { typeof(GUIGameplayFaceManager) });
        EngineHost.RegisterScene("FinishLevel", new[] { typeof(GUIFinishLevelManager) });
        EngineHost.RegisterScene("FinishLevelShare", new[] { typeof(GUIFinishLevelShareManager) });
        EngineHost.RegisterScene("FinishGroup", new[] { typeof(GUIFinishGroupManager) });
        EngineHost.RegisterScene("FinishGroupShare", new[] { typeof(GUIFinishGroupShareManager) });
        EngineHost.RegisterScene("FinishFreePaid", new[] { typeof(GUIFinishFreePaid) });
        EngineHost.RegisterScene("LevelStar", new[] { typeof(GUILevelStarManager) });
        EngineHost.RegisterScene("LevelStarShare", new[] { typeof(GUILevelStarShareManager) });
        EngineHost.RegisterScene("Words", new[] { typeof(GUIWordsManager) });
        EngineHost.RegisterScene("Like", new[] { typeof(GUILikeManager) });
        EngineHost.RegisterScene("Settings", new[] { typeof(GUISettingsManager) });
        EngineHost.RegisterScene("Shop", new[] { typeof(GUIShopManager) });
        EngineHost.RegisterScenePrefabs("Shop", "ShopButton3Swaps", "ShopButton3Hints", "ShopButtonNoAds", "ShopRewardVideoButton");
        EngineHost.RegisterScene("Gift", new[] { typeof(GUIGiftManager) });
        EngineHost.RegisterScenePrefabs("Gift", "GiftButtonDay1", "GiftButtonDay2", "GiftButtonDay3", "GiftButtonDay4", "GiftButtonDay5");
        EngineHost.RegisterScene("Tutorial", new[] { typeof(GUITutorialManager) });
        EngineHost.RegisterScenePrefabs("Tutorial", "TutorialScreens");
        EngineHost.RegisterScene("Editor", new[] { typeof(GUIEditorLevelManager) });
    }

    public void Start()
    {
        RegisterScenes();
        SceneManager.LoadScene("Bootstrap");
        EngineHost.Step();
    }

    /// <summary>
    /// Carries out one command line; false once the player quits.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }

        try
        {
            switch (words[0])
            {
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
            _out.WriteLine(e.Message);
        }
        catch (Exception e)
        {
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            _out.WriteLine(words[0] + " failed: " + inner.GetType().Name + ": " + inner.Message);
        }
        return true;
    }

    private void Wait(string[] words)
    {
        float seconds;
        if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
        {
            throw new CommandException("usage: wait SECONDS");
        }
        EngineHost.Run(seconds);
    }

    private void Tap(string[] words)
    {
        int dot = words.Length == 2 ? words[1].LastIndexOf('.') : -1;
        if (dot <= 0)
        {
            throw new CommandException("usage: tap Type[#N].Member");
        }
        Component target = FindComponent(words[1].Substring(0, dot));
        string member = words[1].Substring(dot + 1);

        FieldInfo field = target.GetType().GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        PropertyInfo property = target.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
        MethodInfo method = target.GetType().GetMethod(member, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
        if (method != null)
        {
            method.Invoke(target, null);
        }
        else if (field != null)
        {
            Press(field.GetValue(target), member);
        }
        else if (property != null && property.GetIndexParameters().Length == 0)
        {
            Press(property.GetValue(target), member);
        }
        else
        {
            throw new CommandException(target.GetType().Name + " has no public method or field " + member);
        }
        EngineHost.Run(1f);
    }

    /// <summary>
    /// Invokes what a tap on the thing held in a field starts: a Button, a UnityEvent, a delegate
    /// or the Action of a component.
    /// </summary>
    private static void Press(object held, string member)
    {
        if (held is UnityEngine.Object && (UnityEngine.Object)held == null || held == null)
        {
            throw new CommandException(member + " holds nothing");
        }
        if (held is Button)
        {
            ((Button)held).onClick.Invoke();
            return;
        }
        if (held is UnityEvent)
        {
            ((UnityEvent)held).Invoke();
            return;
        }
        if (held is Delegate)
        {
            ((Delegate)held).DynamicInvoke();
            return;
        }
        FieldInfo action = held.GetType().GetField("Action", BindingFlags.Public | BindingFlags.Instance);
        if (held is Component && action != null)
        {
            Press(action.GetValue(held), member + ".Action");
            return;
        }
        throw new CommandException(member + " holds no button, event or action");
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
        List<Component> handlers = EngineHost.LiveComponents(typeof(Component)).Where(c => c.gameObject == target.gameObject).ToList();
        if (!handlers.Any(h => h is IBeginDragHandler || h is IDragHandler || h is IEndDragHandler))
        {
            throw new CommandException(words[1] + " has no drag handlers");
        }

        Vector2 start = target.transform.position;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = start;
        // As a finger's first move past the drag threshold, the begin-drag event carries the
        // drag's direction.
        eventData.delta = new Vector2(Math.Sign(dx), Math.Sign(dy));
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
        List<Component> live = EngineHost.LiveComponents(type).ToList();
        if (live.Count == 0)
        {
            _out.WriteLine("no live " + words[1]);
        }
        for (int i = 0; i < live.Count; i++)
        {
            IEnumerable<string> values = live[i].GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => IsSimple(f.FieldType))
                .Select(f => f.Name + "=" + Format(f.GetValue(live[i])));
            _out.WriteLine(words[1] + "#" + i + " " + string.Join(" ", values));
        }
    }

    private void Screen()
    {
        List<string> scenes = new List<string>();
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            scenes.Add(SceneManager.GetSceneAt(i).name);
        }
        _out.WriteLine("scenes: " + string.Join(", ", scenes));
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
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }
        return path;
    }

    private static bool IsSimple(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
    }

    private static string Format(object value)
    {
        if (value == null)
        {
            return "null";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The N-th live component of a type, for "Type" or "Type#N".
    /// </summary>
    private static Component FindComponent(string reference)
    {
        string[] parts = reference.Split('#');
        int index = 0;
        if (parts.Length > 2 || parts.Length == 2 && !int.TryParse(parts[1], out index))
        {
            throw new CommandException("bad reference: " + reference);
        }
        List<Component> live = EngineHost.LiveComponents(FindType(parts[0])).ToList();
        if (index < 0 || index >= live.Count)
        {
            throw new CommandException("no live " + reference + " (" + live.Count + " live)");
        }
        return live[index];
    }

    private static Type FindType(string name)
    {
        Type type = new[] { typeof(Bootstrap).Assembly, typeof(Component).Assembly }
            .SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        if (type == null)
        {
            throw new CommandException("no component type " + name);
        }
        return type;
    }

    private class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
