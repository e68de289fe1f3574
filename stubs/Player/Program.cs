// Stand-in for the Unity player (the host's part): starts the first scene, runs frames in real time and
// delivers the commands read from standard input, one a line:
//   tap PATH | drag PATH X Y | key K | wait SECONDS | screen | focus false|true | quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        var host = new Host();
        host.Start(args.Length > 0 && args[0] == "main" ? "Main" : "Login");
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double next = 0;
        while (!host.Quit)
        {
            if (!host.Busy && lines.TryTake(out string command))
            {
                try { host.Command(command); }
                catch (Exception e) { Console.WriteLine("command failed: " + command + ": " + e.Message); }
            }
            host.Frame(FrameTime);
            next += FrameTime;
            double wait = next - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        return 0;
    }
}
