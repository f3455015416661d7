/*
 * Extension methods that start DOTween tweens on a GameObject's transform or CanvasGroup and pass
 * each one through Setup. Setup sets the ease and hooks an optional Lua callback. Each returns the
 * Tweener, so callers can chain further settings.
 */
using UnityEngine;
using DG.Tweening;
using GardeVio;
using LuaInterface;

/// <summary>
/// DOTween shortcuts on a GameObject for Lua and C# callers. onComplete, when given, is a Lua
/// function called when the tween ends.
/// </summary>
public static class SC_LuaTween
{
    public static void DOKill(this GameObject go)
    {
        // Killing by the transform stops only tweens whose target is the transform; fades target
        // the CanvasGroup, so they need their own Kill.
        go.transform.DOKill();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null)
            DOTween.Kill(group);
    }

    public static Tweener DOLocalMoveX(this GameObject go, float endValue, float duration, bool snapping = false, EaseType ease = EaseType.OutQuad, LuaFunction onComplete = null)
    {
        return Setup(go.transform.DOLocalMoveX(endValue, duration, snapping), ease, onComplete);
    }

    public static Tweener DOLocalMoveY(this GameObject go, float endValue, float duration, bool snapping = false, EaseType ease = EaseType.OutQuad, LuaFunction onComplete = null)
    {
        return Setup(go.transform.DOLocalMoveY(endValue, duration, snapping), ease, onComplete);
    }

    public static Tweener DOLocalMove(this GameObject go, Vector3 endValue, float duration, bool snapping = false, EaseType ease = EaseType.OutQuad, LuaFunction onComplete = null)
    {
        return Setup(go.transform.DOLocalMove(endValue, duration, snapping), ease, onComplete);
    }

    public static Tweener DOScale(this GameObject go, Vector3 endValue, float duration, EaseType ease = EaseType.OutQuad, LuaFunction onComplete = null)
    {
        return Setup(go.transform.DOScale(endValue, duration), ease, onComplete);
    }

    /// <summary>
    /// Fades the object's CanvasGroup.
    /// </summary>
    public static Tweener DOFade(this GameObject go, float endValue, float duration, bool snapping = false, EaseType ease = EaseType.OutQuad, LuaFunction onComplete = null)
    {
        return Setup(go.GetComponent<CanvasGroup>().DOFade(endValue, duration), ease, onComplete);
    }

    static Tweener Setup(Tweener t, EaseType ease, LuaFunction onComplete)
    {
        // This cast relies on EaseType matching DOTween's Ease member by member; the default
        // OutQuad maps by its number to Ease.OutQuad.
        t.SetEase((Ease)(int)ease);
        if (onComplete != null)
        {
            // The Lua function is called with no arguments, and the lambda keeps it referenced for
            // as long as the tween holds the callback.
            t.OnComplete(() => onComplete.Call());
        }
        return t;
    }
}
