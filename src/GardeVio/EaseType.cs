/*
 * Declares the ease names Lua can pass: EaseType for the tween shortcuts and IEaseType in iTween
 * naming. Nothing here converts between the two.
 */
namespace GardeVio
{
    /// <summary>
    /// Ease curves for SC_LuaTween, in DOTween's order.
    /// </summary>
    public enum EaseType
    {
        /// <summary>
        /// Order matters, because SC_LuaTween casts the number straight to DOTween's Ease;
        /// inserting or moving a member changes the curve every caller gets.
        /// </summary>
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    /// <summary>
    /// The iTween-style ease names scripts use.
    /// </summary>
    public enum IEaseType
    {
        /// <summary>
        /// The order here differs from EaseType (quad comes before sine, and linear sits in the
        /// middle), so casting one enum to the other by number gives a different curve.
        /// </summary>
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch
    }
}
