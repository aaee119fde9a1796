using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through the scenes that the example builds, from a clean start: no objects and
/// no saved prefs, which the tests keep in a folder of their own.
/// </summary>
public abstract class Play
{
    [ModuleInitializer]
    internal static void OwnPrefs() =>
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ColorHanoiTowerTests"));

    // The game server's stand-in, started once for all the tests.
    static readonly string Live = Serve(FreePort());

    protected Play()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Host.Server = Live;
    }

    protected static string Serve(int port)
    {
        GameServer.Start(port);
        return "http://127.0.0.1:" + port;
    }

    protected static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;
}
