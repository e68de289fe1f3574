using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game server stand-in, started on a free loopback port; the game is pointed at it.</summary>
public sealed class Server : IDisposable
{
    public const string Secret = "TestSecret123456";
    readonly Process m_Process;
    readonly string m_Clock = Path.GetTempFileName();
    public readonly string Url;

    /// <param name="clock">An offset of the server's clock (libfaketime's, e.g. "-1d"); SetClock changes it while it runs.</param>
    public Server(string version = "1.0.0", string clock = null)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/bin", config, "net10.0/GameServer.dll"));
        var start = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false };
        start.Environment["GAME_SECRET"] = Secret;
        start.Environment["GAME_VERSION"] = version;
        if (clock != null)
        {
            SetClock(clock);
            // The thread-safe variant: the plain one, read by several threads at once, now and then gives the real time.
            start.Environment["LD_PRELOAD"] = "/usr/$LIB/faketime/libfaketimeMT.so.1";
            start.Environment["FAKETIME_TIMESTAMP_FILE"] = m_Clock;
            start.Environment["FAKETIME_NO_CACHE"] = "1";
            start.Environment["FAKETIME_DONT_FAKE_MONOTONIC"] = "1";
        }
        m_Process = Process.Start(start);
        string line;
        while ((line = m_Process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
        // The rest of its output is drained so it never blocks on a full pipe.
        m_Process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        Url = "http://127.0.0.1:" + port + "/app/game/v1/user/";
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
        Environment.SetEnvironmentVariable("GAME_SECRET", Secret);
    }

    public void SetClock(string offset) => File.WriteAllText(m_Clock, offset);

    public void Dispose()
    {
        m_Process.Kill();
        m_Process.WaitForExit();
        File.Delete(m_Clock);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
    }
}
