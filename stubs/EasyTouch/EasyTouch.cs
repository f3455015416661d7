// Stand-in for HedgehogTeam EasyTouch: one-finger touch events (touch start and up, swipe, swipe end)
// raised from touches the host part feeds in with EasyTouch.FeedTouchStart/FeedTouchMove/FeedTouchEnd.
using UnityEngine;

public class Gesture
{
    public Vector2 startPosition;
    public Vector2 position;
    public GameObject pickedUIElement;

    // Whether the finger's current position lies in the rect on screen. UI sits on a screen-space
    // overlay canvas, so world units are screen pixels; the rect is centred on the transform.
    public bool IsOverRectTransform(RectTransform tr, Camera camera = null)
    {
        if (tr == null) return false;
        Vector3 c = tr.position, s = tr.lossyScale;
        Rect r = tr.rect;
        return Mathf.Abs(position.x - c.x) <= Mathf.Abs(r.width * s.x) / 2 && Mathf.Abs(position.y - c.y) <= Mathf.Abs(r.height * s.y) / 2;
    }
}

public class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchUpHandler On_TouchUp;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;

    public static readonly EasyTouch instance = new EasyTouch();

    bool enable = true;
    public bool enableUIMode = true;

    static Gesture current;
    static bool swiping;

    public static void SetEnabled(bool enable)
    {
        instance.enable = enable;
    }

    static Gesture Make(Vector2 position, GameObject picked)
    {
        Gesture g = new Gesture();
        g.startPosition = current.startPosition;
        g.position = position;
        g.pickedUIElement = instance.enableUIMode ? picked : null;
        current = g;
        return g;
    }

    // Host part: a finger goes down at position over the UI element picked (may be null).
    public static void FeedTouchStart(Vector2 position, GameObject picked = null)
    {
        if (!instance.enable) return;
        current = new Gesture();
        current.startPosition = position;
        swiping = false;
        Gesture g = Make(position, picked);
        if (On_TouchStart != null) On_TouchStart(g);
    }

    // Host part: the finger moves; On_Swipe is raised once it has left the start position.
    public static void FeedTouchMove(Vector2 position, GameObject picked = null)
    {
        if (!instance.enable || current == null) return;
        Gesture g = Make(position, picked);
        if (position.x != g.startPosition.x || position.y != g.startPosition.y) swiping = true;
        if (swiping && On_Swipe != null) On_Swipe(g);
    }

    // Host part: the finger lifts; On_SwipeEnd after a swipe, then On_TouchUp.
    public static void FeedTouchEnd(Vector2 position, GameObject picked = null)
    {
        if (!instance.enable || current == null) return;
        Gesture g = Make(position, picked);
        current = null;
        if (swiping && On_SwipeEnd != null) On_SwipeEnd(g);
        swiping = false;
        if (On_TouchUp != null) On_TouchUp(g);
    }
}
