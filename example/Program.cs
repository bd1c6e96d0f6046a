/*
 * Runs the game in real time from the command line: the flags set the save folder and the camera
 * aspect before the host is built. A background thread copies stdin lines into a blocking queue.
 * The main loop steps as many 1/60 s frames as the wall clock calls for, then runs queued commands
 * through Run. It ends when Run returns false or input has ended after the game started.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

/// <summary>
/// dotnet run --project example -- [--data DIR] [--aspect 0.75]
/// Runs the game at 60 frames a second and takes commands from stdin once the game has started:
/// click TYPE [N], screen, pause, resume, quit (end of input quits too).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = null;
        float aspect = 0.5625f;
        // Flags are read in pairs, so an unknown flag and its value are skipped, and so is a lone
        // last argument.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") { data = args[i + 1]; }
            else if (args[i] == "--aspect") { aspect = float.Parse(args[i + 1], CultureInfo.InvariantCulture); }
        }

        SmashHost host = new SmashHost(data, aspect);
        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) { commands.Add(line); }
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        while (true)
        {
            // Catches up on wall time: after 0.05 s, frames goes 0, 1, 2 while below 3, giving
            // three Step calls, so a late pass steps several frames at once.
            for (; frames < clock.Elapsed.TotalSeconds / SmashHost.Frame; frames++) { host.Step(SmashHost.Frame); }
            string command;
            while (host.Started && commands.TryTake(out command))
            {
                if (!Run(host, command.Split(' ', StringSplitOptions.RemoveEmptyEntries))) { return; }
            }
            if (host.Started && commands.IsCompleted)
            {
                host.Quit();
                return;
            }
            Thread.Sleep(5);
        }
    }

    static bool Run(SmashHost host, string[] words)
    {
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "click":
                if (words.Length < 2 || !host.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0)) { Console.WriteLine("no such button"); }
                break;
            case "screen": Console.WriteLine(host.Screen()); break;
            case "pause": host.Pause(); break;
            case "resume": host.Resume(); break;
            // Returning false ends Main at once, so commands still queued behind quit are never
            // run.
            case "quit": host.Quit(); return false;
            case "": break;
            default: Console.WriteLine("commands: click TYPE [N], screen, pause, resume, quit"); break;
        }
        return true;
    }
}
