using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene from host/MainScene.cs with its own PlayerPrefs file and drives it with host commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();
    protected readonly Host host = new Host();
    /// <summary>Where the connection check asks; a closed port (offline) unless a test serves one.</summary>
    protected string connectionUrl = "http://127.0.0.1:1/";
    HttpListener server;

    /// <summary>Serves the connection check on 127.0.0.1, so the next Start is online; Stop() goes offline.</summary>
    protected HttpListener Online()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        connectionUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = server = new HttpListener();
        listener.Prefixes.Add(connectionUrl);
        listener.Start();
        Task.Run(() => { try { while (true) listener.GetContext().Response.Close(); } catch { } });
        return listener;
    }

    /// <summary>Starts the game with these saved PlayerPrefs lines, waits for the menu and returns what it printed.</summary>
    protected string Start(params string[] savedPrefs)
    {
        File.WriteAllLines(prefs, savedPrefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", connectionUrl);
        Console.SetOut(output);
        int from = output.GetStringBuilder().Length;
        MainScene.Load();
        Run("wait 3");
        return output.ToString().Substring(from);
    }

    /// <summary>PlayerPrefs lines for normal levels 1..count finished with the given medals.</summary>
    protected static string[] Finished(int count, int medals = 3)
    {
        return Enumerable.Range(1, count).SelectMany(i => new[] { "Finish_Level" + i + "=1", "TotalStar_Level" + i + "=" + medals }).ToArray();
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) host.Run(command);
        return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
    }

    protected string Show(string name) { return Run("show " + name); }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    protected static GameObject Find(string name) { return Engine.Hierarchy().First(g => g.name == name); }

    public void Dispose()
    {
        Console.SetOut(console);
        server?.Close();
        File.Delete(prefs);
    }
}
