/*
 * Supports tests by giving each SceneTest a fresh temporary data folder, published through
 * GAME_DATA_PATH, and by clearing a fixed set of environment variables when a test starts and
 * ends. Its helpers pass through to Host and Engine to run lines, find objects and search the log.
 * LocalWeb serves canned pages from a path-to-body dictionary on a background thread, one request
 * per connection. Environment variables are process-wide, and test parallelization is disabled for
 * the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own data folder and a fresh engine; settings it changes are undone.</summary>
public abstract class SceneTest : IDisposable
{
    static readonly string[] Settings = { "GAME_VERSION", "GAME_DEVICE_ID", "GAME_INSTALLED_APPS", "GAME_VERSION_URL", "GAME_APK_URL", "GAME_PLAYER_NAME", "GAME_RANDOM_SEED", "http_proxy" };
    /// <summary>
    /// The "N" format is 32 hex digits with no hyphens, so each instance gets its own folder name.
    /// </summary>
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Directory.CreateDirectory(Data);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Data);
        // Clearing here as well as in Dispose means a test never starts with values left over from
        // an earlier one.
        foreach (var s in Settings) Environment.SetEnvironmentVariable(s, null);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var l in lines) Host.Run(l);
    }

    protected static GameObject Obj(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static bool Logged(string text) => Engine.Log.Exists(l => l.Contains(text));

    public virtual void Dispose()
    {
        foreach (var s in Settings) Environment.SetEnvironmentVariable(s, null);
        // Only an IOException is swallowed, so a folder that cannot be deleted does not fail the
        // test.
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}

/// <summary>A plain HTTP server on 127.0.0.1 that also serves requests sent to it as a proxy: it
/// answers by the path of the request line (absolute or not); an unknown path gets 404.</summary>
public sealed class LocalWeb : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, and Port reads it back after Start.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Dictionary<string, string> pages;
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public string Url => "http://127.0.0.1:" + Port;

    public LocalWeb(Dictionary<string, string> pages)
    {
        this.pages = pages;
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                // The target is the second space-separated token of the request line, or "/" if
                // the client sent no line.
                var target = reader.ReadLine()?.Split(' ')[1] ?? "/";
                // This reads headers up to the blank line, and any request body is left unread.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                var path = Uri.TryCreate(target, UriKind.Absolute, out var u) ? u.AbsolutePath : target;
                var found = pages.TryGetValue(path, out var body);
                var bytes = Encoding.UTF8.GetBytes(found ? body : "");
                var head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                    "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head); stream.Write(bytes);
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    /// <summary>
    /// Stopping the listener makes the pending accept throw, and the catches in Serve turn that
    /// into the end of the thread.
    /// </summary>
    public void Dispose() => listener.Stop();
}
