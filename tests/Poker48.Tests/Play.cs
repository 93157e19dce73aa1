using System;
using System.Collections.Generic;
using Poker48Host;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host's scenes in-process, as the README's start command does, against the game-server stand-in.
/// </summary>
public class Play
{
    public static readonly RedGiftServer.GameServer Server = new RedGiftServer.GameServer { Log = s => { } };
    private static Play current;

    public readonly Commands Host = new Commands();
    public readonly List<string> Log = new List<string>();

    static Play()
    {
        // Saved data of this test run only.
        Environment.SetEnvironmentVariable("POKER48_DATA", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "poker48-tests-" + Guid.NewGuid().ToString("N")));
        // The server stand-in on a free port of this machine, which the client's URL setting is pointed at.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        RedGiftServer.Program.Start(Server, port.ToString());
        Zalrevik.Env.ActiveProfiles = EnvCfg.GetProfiles(); // as Poker48Root does before the environment is first read
        var env = (Zalrevik.AbstractEnvironment)Zalrevik.Env.SharedInstance;
        env.propertySources.AddFirst(new Zalrevik.MapPropertySource("tests",
            new System.Collections.Hashtable { { RedGift.GameHttpService.ServerUrlKey, "http://127.0.0.1:" + port } }));
        EngineHost.OnLog += line => current?.Log.Add(line);
    }

    /// <summary>A new player: the saved data is wiped first.</summary>
    public static Play NewPlayer(string scene = "main")
    {
        PlayerPrefs.DeleteAll();
        return Restart(scene);
    }

    /// <summary>The game started again on the saved data, as after quitting.</summary>
    public static Play Restart(string scene = "main")
    {
        EngineHost.Reset();
        // A new process would start signed out, in the default locale, with no GM console listeners from an earlier run.
        RedGift.AccessTokenHolder.accessToken = null;
        Zalrevik.I18n.LocaleContextHolder.SetLocale(null);
        typeof(DebugLogView).GetField("GmCommandReceived", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, null);
        var play = new Play();
        current = play;
        Scenes.Build(scene);
        EngineHost.Step();
        return play;
    }

    /// <summary>Runs host commands; returns the output of the last.</summary>
    public string Do(params string[] lines)
    {
        string output = null;
        foreach (var line in lines) output = Host.Execute(line);
        return output;
    }

    public string Dump(string path = null) => Host.Execute(path == null ? "dump" : "dump " + path);

    public bool Logged(string fragment) => Log.Exists(line => line.Contains(fragment));

    public GameObject Find(string path) => Commands.Find(path);

    public PlayerData Player => StrangeIocUtils.GetInstance<PlayerManager>().Player;
}
