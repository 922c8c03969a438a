using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GamePlayer;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the Player plays it: the Player's builders and commands, the engine's
/// frames, and a server stand-in on a loopback port with the given script. The game keeps its
/// state in statics, so each run starts them afresh.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly ScriptServer Server;

    public GameRun(string script, string scene = Program.FirstScene)
    {
        Fresh();
        Environment.SetEnvironmentVariable("SERVER_IP", "127.0.0.1");
        Server = new ScriptServer(0, script);
        Server.Start();
        SceneManager.LoadScene(scene);
        Frames(0.1f);
    }

    /// <summary>Chooses the first server, whose port is then the stand-in's.</summary>
    public void ChooseServer()
    {
        Do("click ServerChoose OnChoose222");
        StaticData.ServerPort = Server.Port;
    }

    /// <summary>The game as a new start finds it: no objects, statics and PlayerPrefs anew.</summary>
    public static void Fresh()
    {
        MNet.Get().DisConnect();
        Engine.Reset();
        if (initial == null)
            initial = typeof(StaticData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
        foreach (var field in initial) field.Key.SetValue(null, Copy(field.Value));
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(prefs);
        Engine.PrefsPath = prefs;
        Builders.Register();
    }

    static Dictionary<FieldInfo, object> initial;

    /// <summary>A copy of a static's first value that the game's changes to it don't reach.</summary>
    static object Copy(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        if (value is ICollection && ((ICollection)value).Count == 0) return Activator.CreateInstance(value.GetType());
        return value;
    }

    /// <summary>A Player command (click, press, type, touch, key, wait, show).</summary>
    public void Do(string command)
    {
        Frames(Math.Max(Commands.Run(command), Program.CommandFrames * Program.FrameTime));
    }

    public void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += Program.FrameTime) Frame();
    }

    /// <summary>Runs frames until the condition holds; fails after ten seconds of game time.</summary>
    public void Until(Func<bool> condition, string what)
    {
        for (int i = 0; i < 300 && !condition(); i++) Frame();
        Assert.True(condition(), "never happened: " + what + "\n" + Commands.Show());
    }

    void Frame()
    {
        Engine.Frame(Program.FrameTime);
        Thread.Sleep(2);
    }

    /// <summary>The payloads of the messages with this id that the server stand-in received.</summary>
    public byte[][] Sent(short id)
    {
        return Server.Received().Where(m => m.Id == id).Select(m => m.Payload).ToArray();
    }

    public string Screen { get { return Commands.Show(); } }

    /// <summary>The text of box id in DataTable_System_Msg.</summary>
    public static string Box(int id)
    {
        return XmlHelper.GetInstance().ReadFile("DataTable_System_Msg")["card_" + id]["context"];
    }

    /// <summary>The live component of that type, without making one.</summary>
    public static T Find<T>() where T : Component
    {
        return Engine.Live.SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
    }

    public void Dispose()
    {
        MNet.Get().DisConnect();
        Server.Dispose();
    }
}
