/*
 * Runs timed callbacks from one hidden component that is made on first use and kept across scene
 * loads. AddTime queues an item under a fresh id, remove drops it by that id, and Update counts
 * every item down by the frame time. _SC_API and CoroutineManager give the same kind of lazily
 * made, persistent object for coroutines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Calls an action after a delay, count times (0 or less: until removed), from the frame loop.
/// </summary>
public class FrameDelayCall : MonoBehaviour
{
    class DelayItem
    {
        public int id;
        public Action action;
        public float delay;
        public float left;
        public int count;
    }

    static FrameDelayCall instance;
    static int lastId;
    List<DelayItem> items = new List<DelayItem>();

    static FrameDelayCall Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("FrameDelayCall");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FrameDelayCall>();
            }
            return instance;
        }
    }

    public static int AddTime(Action action, float delay, int count)
    {
        DelayItem item = new DelayItem();
        item.id = ++lastId;
        item.action = action;
        item.delay = delay;
        item.left = delay;
        item.count = count;
        Instance.items.Add(item);
        return item.id;
    }

    public static void remove(int id)
    {
        if (instance != null)
        {
            instance.items.RemoveAll(item => item.id == id);
        }
    }

    void Update()
    {
        // Walking a copy lets an action add or remove items; the Contains check then skips items
        // removed earlier in this same frame.
        DelayItem[] current = items.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            DelayItem item = current[i];
            item.left -= Time.deltaTime;
            if (item.left > 0 || !items.Contains(item))
                continue;
            // Adding delay instead of resetting keeps the overshoot: with delay 1 and left at
            // -0.25, left becomes 0.75. A count of 0 or less goes negative and never hits 0, so
            // those items repeat until removed.
            item.left += item.delay;
            if (--item.count == 0)
                items.Remove(item);
            item.action();
        }
    }
}

/// <summary>
/// The object that runs SC_API's coroutines.
/// </summary>
public class _SC_API : MonoBehaviour
{
    static _SC_API instance;

    public static _SC_API GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("_SC_API");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<_SC_API>();
        }
        return instance;
    }
}

public class CoroutineManager
{
    public static MonoBehaviour pInstance
    {
        get { return _SC_API.GetInstance(); }
    }
}
