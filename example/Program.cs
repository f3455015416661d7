using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using I2.Loc;
using UnityEngine;

// The host's part, as Unity does it: the data paths, the scene's objects (the localisation source and
// the object holding the start component), then frames until the main Lua script has run, and on, about 60
// a second of real time, while the work it started is pending (Engine.Busy), for a minute at most.
class Program
{
    static int Main()
    {
        string data = FindData();
        if (data == null)
        {
            Console.Error.WriteLine("example/data/lua/game.lua not found");
            return 1;
        }
        Application.dataPath = data;
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = data;

        GameObject languages = new GameObject("I2Languages");
        languages.AddComponent<LanguageSource>().Import_CSV(string.Empty, File.ReadAllText(Path.Combine(data, "I2Languages.csv")));
        LuaMain main = new GameObject("Main").AddComponent<LuaMain>();

        if (!Engine.RunUntil(() => main.isDone, 600))
            return 1;
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; Engine.Busy; frame++)
        {
            if (clock.Elapsed.TotalSeconds > 60)
                return 1;
            Engine.Frame();
            TimeSpan wait = TimeSpan.FromSeconds(frame / 60.0) - clock.Elapsed;
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);
        }
        return 0;
    }

    // The folder holding lua/game.lua: data/ or example/data/ beside the program or the current
    // directory, or beside one of their parents.
    static string FindData()
    {
        foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                foreach (string data in new string[] { Path.Combine(dir.FullName, "data"), Path.Combine(dir.FullName, "example", "data") })
                {
                    if (File.Exists(Path.Combine(data, "lua", "game.lua")))
                        return data;
                }
            }
        }
        return null;
    }
}
