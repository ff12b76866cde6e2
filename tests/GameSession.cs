using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One run of the game through the player's host, on a fresh data folder of its own; the server is
/// unreachable unless a test points GAME_HOST_MAP elsewhere before starting.
/// </summary>
public sealed class GameSession : IDisposable
{
    public const string Offline = "game-backend.example=http://127.0.0.1:9";

    private readonly StringWriter _output = new StringWriter();

    public string DataDir { get; private set; }
    public Host Host { get; private set; }

    public GameSession(string dataDir = null, string hostMap = Offline)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_HOST_MAP", hostMap);
        EngineHost.Reset();
        Host = new Host(_output);
    }

    /// <summary>
    /// Loads Bootstrap and runs until Home is up.
    /// </summary>
    public GameSession Start(float seconds = 10f)
    {
        Host.Start();
        EngineHost.Run(seconds);
        return this;
    }

    /// <summary>
    /// Carries out the commands, one a line, and gives what the host printed for them.
    /// </summary>
    public string Run(string commands)
    {
        _output.GetStringBuilder().Clear();
        foreach (string line in commands.Split('\n'))
        {
            Host.Execute(line);
        }
        return _output.ToString();
    }

    /// <summary>
    /// Taps the button that shows that text (a popup's), as a player picks it on the screen.
    /// </summary>
    public string TapButton(string text)
    {
        List<Component> buttons = EngineHost.LiveComponents(typeof(Button)).ToList();
        Component label = EngineHost.LiveComponents(typeof(Text)).Last(t => ((Text)t).text == text);
        return Run("tap Button#" + buttons.FindIndex(b => b.gameObject == label.gameObject || b.transform == label.transform.parent) + ".onClick");
    }

    public T Live<T>(int index = 0) where T : Component
    {
        return (T)EngineHost.LiveComponents(typeof(T)).ElementAt(index);
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }
}
