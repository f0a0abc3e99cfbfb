// The start: does the engine's part. Sets the folders, registers the scenes, loads the first one and runs the frame loop,
// reading typed commands (Commands) from stdin between frames.
// Usage: Launcher [--assets <Assets folder>] [--data <persistent data folder>] [--fast] [--dt <seconds>]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string assets = null, data = null;
        bool fast = false;
        float dt = 1f / 30f;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--assets": assets = args[++i]; break;
                case "--data": data = args[++i]; break;
                case "--fast": fast = true; break;
                case "--dt": dt = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                default: Console.Error.WriteLine("usage: Launcher [--assets <Assets folder>] [--data <persistent data folder>] [--fast] [--dt <seconds>]"); return 2;
            }
        }
        assets = assets ?? FindAssets();
        if (assets == null)
        {
            Console.Error.WriteLine("Assets folder not found: give --assets <folder>");
            return 2;
        }
        Application.dataPath = Path.GetFullPath(assets);
        Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
        Application.persistentDataPath = Path.GetFullPath(data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", "persistent"));

        Scenes.Register();
        Engine.LoadScene(Scenes.First);

        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                input.Add(line);
            input.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Commands commands = new Commands();
        float waitUntil = 0f;
        while (!commands.Quit && !Application.quitting)
        {
            DateTime frameStart = DateTime.UtcNow;
            Engine.Tick(dt);
            string line;
            while (Time.realtimeSinceStartup >= waitUntil && input.TryTake(out line))
            {
                string output = commands.Execute(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
                // in unscaled time: a paused game (timeScale 0) still lets the wait run out
                waitUntil = Time.realtimeSinceStartup + commands.Wait;
                commands.Wait = 0f;
                if (commands.Quit)
                    break;
            }
            if (input.IsCompleted && Time.realtimeSinceStartup >= waitUntil)
                break;
            TimeSpan left = TimeSpan.FromSeconds(dt) - (DateTime.UtcNow - frameStart);
            Thread.Sleep(fast || left < TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : left);
        }
        return 0;
    }

    // the repo's Assets folder, searched upwards from the executable and from the current folder
    static string FindAssets()
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Assets", "Resources", "Version", "VersionInfo.txt")))
                    return Path.Combine(d.FullName, "Assets");
        return null;
    }
}
