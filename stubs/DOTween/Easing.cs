// Working replacement of DOTween's ease curves (outside code, not served by NuGet): Penner's
// equations, t in 0..1 mapped to the eased fraction. Unset falls back to DOTween's default, OutQuad.
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        /// <summary>
        /// The Back overshoot is fixed here; DOTween lets SetEase pass an overshoot and uses this
        /// value only as the default.
        /// </summary>
        const float Back = 1.70158f;
        /// <summary>
        /// The elastic shape is fixed by this constant; DOTween takes amplitude and period from
        /// SetEase's extra arguments.
        /// </summary>
        const float Elastic = 2f * MathF.PI / 3f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(MathF.Max(0f, 1f - t * t));
                case Ease.OutCirc: return MathF.Sqrt(MathF.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc: return t < 0.5f ? Evaluate(Ease.InCirc, 2f * t) / 2f : (1f + Evaluate(Ease.OutCirc, 2f * t - 1f)) / 2f;
                case Ease.InElastic: return t <= 0f || t >= 1f ? Clamp(t) : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * Elastic);
                case Ease.OutElastic: return t <= 0f || t >= 1f ? Clamp(t) : MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * Elastic) + 1f;
                case Ease.InOutElastic: return t < 0.5f ? Evaluate(Ease.InElastic, 2f * t) / 2f : (1f + Evaluate(Ease.OutElastic, 2f * t - 1f)) / 2f;
                case Ease.InBack: return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2f * t) / 2f : (1f + Evaluate(Ease.OutBack, 2f * t - 1f)) / 2f;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                case Ease.OutQuad:
                default: return Out(t, 2);
            }
        }

        static float In(float t, int power) { return MathF.Pow(t, power); }

        static float Out(float t, int power) { return 1f - MathF.Pow(1f - t, power); }

        static float InOut(float t, int power)
        {
            return t < 0.5f ? MathF.Pow(2f, power - 1) * MathF.Pow(t, power) : 1f - MathF.Pow(2f - 2f * t, power) / 2f;
        }

        static float Clamp(float t) { return t <= 0f ? 0f : 1f; }

        /// <summary>A ball dropped from 1 that bounces three times, losing height each time.</summary>
        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
