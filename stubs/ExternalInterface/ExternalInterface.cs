// Stand-in for ExternalInterface (the native app shell): callExtern records each call in Calls and, when the
// host set an answer for that id in Answers, hands it to the callback on the next engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExternalInterface
{
    public static readonly List<KeyValuePair<int, string>> Calls = new List<KeyValuePair<int, string>>();
    public static readonly Dictionary<int, string> Answers = new Dictionary<int, string>();

    public static void callExtern(int id, Action<string> callback, string data)
    {
        Calls.Add(new KeyValuePair<int, string>(id, data));
        string answer;
        if (callback != null && Answers.TryGetValue(id, out answer)) Engine.Post(() => callback(answer));
    }
}
