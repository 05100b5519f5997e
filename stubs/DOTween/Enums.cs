// Working replacement of DOTween's enums and TweenCallback (outside code, not served by NuGet).
// Ease and LoopType are whole, in DOTween's order, because UITweener serializes them; the others
// hold the values the code names.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast = 0, FastBeyond360 = 1 }

    public enum PathType { Linear = 0 }

    public enum PathMode { Full3D = 1, TopDown2D = 2 }

    /// <summary>Axes a tween may change (None: all of them).</summary>
    [System.Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>How a tween reaches a position: played (all callbacks) or jumped to (OnComplete only).</summary>
    public enum UpdateMode { Update, Goto }
}
