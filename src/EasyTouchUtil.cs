/*
 * Forwards EasyTouch's touch-start and touch-up events to two static delegates that Lua can set
 * outright, or add to and remove from. Init subscribes once, and Release unsubscribes and clears
 * both delegates, so handlers must be added again after the next Init.
 */
using UnityEngine;
using SLua;

/// <summary>
/// Hands EasyTouch's touch down and up to handlers that Lua sets or adds.
/// </summary>
[CustomLuaClass]
public class EasyTouchUtil
{
    public delegate void EasyTouchHandler(Gesture gesture);

    public static EasyTouchHandler onTouchUp;
    public static EasyTouchHandler onTouchDown;
    static bool inited;

    public static void Init()
    {
        // Without this guard a second Init would subscribe TouchDown and TouchUp twice, and every
        // gesture would reach the handlers twice.
        if (inited)
            return;
        inited = true;
        EasyTouch.On_TouchStart += TouchDown;
        EasyTouch.On_TouchUp += TouchUp;
    }

    public static void Release()
    {
        inited = false;
        EasyTouch.On_TouchStart -= TouchDown;
        EasyTouch.On_TouchUp -= TouchUp;
        onTouchUp = null;
        onTouchDown = null;
    }

    public static void AddTouchUp(EasyTouchHandler handler)
    {
        onTouchUp += handler;
    }

    public static void RemoveTouchUp(EasyTouchHandler handler)
    {
        onTouchUp -= handler;
    }

    public static void AddTouchDown(EasyTouchHandler handler)
    {
        onTouchDown += handler;
    }

    public static void RemoveTouchDown(EasyTouchHandler handler)
    {
        onTouchDown -= handler;
    }

    static void TouchDown(Gesture gesture)
    {
        if (onTouchDown != null)
            onTouchDown(gesture);
    }

    static void TouchUp(Gesture gesture)
    {
        if (onTouchUp != null)
            onTouchUp(gesture);
    }
}
