using System;
using System.IO;
using System.Threading;
using LuaInterface;
using UnityEngine;

// What a test does in the host's place: a fresh engine, the data paths in a new temporary folder,
// and the main Lua state created and bound as the start component does.
static class TestHost
{
    static string last;

    public static string Start()
    {
        Engine.Reset();
        if (last != null && Directory.Exists(last))
            Directory.Delete(last, true);
        string root = Path.Combine(Path.GetTempPath(), "gametest_" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = Path.Combine(root, "data");
        Application.dataPath = Path.Combine(root, "app");
        Application.streamingAssetsPath = Path.Combine(root, "streaming");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.dataPath);
        Directory.CreateDirectory(Application.streamingAssetsPath);
        last = root;
        if (API.env == null)
        {
            API.env = new LuaState();
            API.env.Start();
            LuaBinder.Bind(API.env);
        }
        return root;
    }

    // Runs frames, with a little real time between them for work on other threads, until done.
    public static bool WaitFor(Func<bool> done, int timeoutMs = 10000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
        while (!done())
        {
            if (DateTime.Now > end)
                return false;
            Engine.Frame();
            Thread.Sleep(1);
        }
        return true;
    }
}
