// Stand-in for LeanTween: linear tweens of local position, scale and sprite alpha, and delayed calls,
// advanced on the engine's frame loop (Engine.Tick, Time.deltaTime), with delays, update and complete callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, passed, waited;
    internal bool started, done;
    internal Action startup;
    internal Func<float, float> apply;
    Action onComplete;
    Action<object> onCompleteObject;
    object onCompleteParam;
    Action<float> onUpdate;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
    {
        onCompleteObject = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    // Returns false once finished or cancelled.
    internal bool Step(float dt)
    {
        if (done) return false;
        if (!ReferenceEquals(target, null) && target == null) return false;
        if (!started)
        {
            waited += dt;
            if (waited < delay) return true;
            dt = waited - delay;
            started = true;
            if (startup != null) startup();
        }
        passed += dt;
        float ratio = time <= 0f ? 1f : Math.Min(1f, passed / time);
        float value = apply(ratio);
        if (onUpdate != null) onUpdate(value);
        if (ratio < 1f || done) return !done;
        done = true;
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(onCompleteParam);
        return false;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.Tick += Update;
    }

    static void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            bool keep;
            // An exception from a tween's apply step or its callbacks is logged here and only that
            // tween is dropped, so the rest still advance this frame; LeanTween does not catch
            // such an exception, so there it ends that frame's update at that tween.
            try { keep = d.Step(dt); }
            catch (Exception e) { Debug.LogError(e.ToString()); keep = false; }
            if (!keep) tweens.Remove(d);
        }
    }

    static LTDescr Add(GameObject target, float time, Action startup, Func<float, float> apply)
    {
        LTDescr d = new LTDescr();
        d.target = target;
        d.time = time;
        d.startup = startup;
        d.apply = apply;
        tweens.Add(d);
        return d;
    }

    static float Lerp(float a, float b, float r)
    {
        return a + (b - a) * r;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (ReferenceEquals(d.target, gameObject))
            {
                d.done = true;
                tweens.Remove(d);
            }
        }
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        return Add(null, delayTime, null, r => r).setOnComplete(callback);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition, r =>
        {
            gameObject.transform.localPosition = new Vector3(Lerp(from.x, to.x, r), Lerp(from.y, to.y, r), Lerp(from.z, to.z, r));
            return r;
        });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition.x, r =>
        {
            Vector3 p = gameObject.transform.localPosition;
            p.x = Lerp(from, to, r);
            gameObject.transform.localPosition = p;
            return p.x;
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition.y, r =>
        {
            Vector3 p = gameObject.transform.localPosition;
            p.y = Lerp(from, to, r);
            gameObject.transform.localPosition = p;
            return p.y;
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localScale, r =>
        {
            gameObject.transform.localScale = new Vector3(Lerp(from.x, to.x, r), Lerp(from.y, to.y, r), Lerp(from.z, to.z, r));
            return r;
        });
    }

    // Fades the colour alpha of the SpriteRenderers on the object and its children, each from the alpha
    // it had when the tween started; UI graphics are left as they are. The value handed to onUpdate
    // runs from the first renderer's alpha (1 when there is none) to the target.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer[] sprites = null;
        float[] from = null;
        float start = 1f;
        return Add(gameObject, time, () =>
        {
            sprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
            from = new float[sprites.Length];
            for (int i = 0; i < sprites.Length; i++) from[i] = sprites[i].color.a;
            if (from.Length > 0) start = from[0];
        }, r =>
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                Color c = sprites[i].color;
                c.a = Lerp(from[i], to, r);
                sprites[i].color = c;
            }
            return Lerp(start, to, r);
        });
    }
}
