/*
 * Holds what the C# side shares with Lua: the main LuaState, which LuaMain stores in env, and a
 * string-keyed event table. Each event name maps to one multicast delegate. AddListener2 combines
 * into it, RemoveListener2 takes out and drops the key when nothing is left, and Broadcast calls
 * whatever is stored at that moment. The timer and cipher calls pass straight to FrameDelayCall
 * and SC_API.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using SLua;

public delegate void Callback<T>(T arg);

/// <summary>
/// Base of SC_API: the main Lua state, loaded bundles, events and timers shared by the C# side.
/// </summary>
[CustomLuaClass]
public class API
{
    public static LuaState env;
    public static Hashtable BundleTable = new Hashtable();
    public static bool usingDebug = false;

    static Dictionary<string, Callback<object>> listeners = new Dictionary<string, Callback<object>>();

    public static string AssetRoot
    {
        get { return Util.GetDataPath(); }
    }

    public static string GetTargetPlatform
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
                return "android";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return "ios";
            return "pc";
        }
    }

    public static void AddListener2(string eventType, Callback<object> handler)
    {
        Callback<object> old;
        listeners.TryGetValue(eventType, out old);
        // Combining with a null old value gives the handler alone, so the first listener needs no
        // special case; adding the same handler twice makes it run twice per Broadcast.
        listeners[eventType] = old + handler;
    }

    public static void RemoveListener2(string eventType, Callback<object> handler)
    {
        Callback<object> old;
        if (listeners.TryGetValue(eventType, out old))
        {
            old -= handler;
            if (old == null)
                listeners.Remove(eventType);
            else
                listeners[eventType] = old;
        }
    }

    public static void Broadcast(string eventType, object arg = null)
    {
        Callback<object> handler;
        if (listeners.TryGetValue(eventType, out handler))
        {
            handler(arg);
        }
    }

    public static int AddTimer(float seconds, System.Action callback)
    {
        // A count of 1 makes the timer fire once and then drop itself; the returned id is what
        // KillTimer takes.
        return FrameDelayCall.AddTime(callback, seconds, 1);
    }

    public static void KillTimer(int timer)
    {
        FrameDelayCall.remove(timer);
    }

    public static void EncryptAll(ref byte[] input)
    {
        SC_API.RC4(ref input);
    }
}

public class Lua
{
    public static LuaState main
    {
        get { return API.env; }
    }
}
