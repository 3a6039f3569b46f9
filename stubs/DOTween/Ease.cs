// Stand-in for DOTween's Ease enum and its ease functions: the Ease values the game uses, evaluated with
// the standard Robert Penner formulas (Unset behaves like DOTween's default ease, OutQuad).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        OutQuart,
        OutQuint,
        InExpo,
        OutExpo,
        OutBack,
        InOutBack
    }

    internal static class EaseManager
    {
        private const float Overshoot = 1.70158f;

        // Maps linear progress t (0..1) to eased progress (may leave 0..1 for the Back eases).
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - Pow(1f - t, 3);
                case Ease.OutQuart:
                    return 1f - Pow(1f - t, 4);
                case Ease.OutQuint:
                    return 1f - Pow(1f - t, 5);
                case Ease.InExpo:
                    return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f;
                }
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    float u = t * 2f;
                    if (u < 1f)
                    {
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    }
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                default: // Unset and OutQuad
                    return 1f - (1f - t) * (1f - t);
            }
        }

        private static float Pow(float x, int n)
        {
            float r = 1f;
            for (int i = 0; i < n; i++)
            {
                r *= x;
            }
            return r;
        }
    }
}
