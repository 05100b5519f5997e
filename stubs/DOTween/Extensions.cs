// Working replacement of DOTween's TweenSettingsExtensions and ShortcutExtensions (outside code, not
// served by NuGet): the settings and callbacks the code chains on tweens, and the Transform shortcuts
// it calls. Start values are read when a tween first plays, as DOTween does.
using System;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t is not null) t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t is not null) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            if (t?.sequenceParent != null && t.loops < 0) t.loops = 1;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t is not null) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t is not null) t.delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t is not null) t.isRelative = isRelative;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t is not null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>Fired once the tween first plays, after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t is not null) t.onStart = action;
            return t;
        }

        /// <summary>Fired on every update while the tween plays.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t is not null) t.onUpdate = action;
            return t;
        }

        /// <summary>Fired when the tween reaches its end, all loops included.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t is not null) t.onComplete = action;
            return t;
        }

        /// <summary>Path tweens: the target looks lookAhead (a fraction of the path) ahead of itself.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            if (t is null || !t.isPath) return t;
            t.pathOptions.orientToPath = true;
            t.pathOptions.lookAhead = Mathf.Max(lookAhead, PathPlugin.MinLookAhead);
            t.pathOptions.up = up ?? Vector3.up;
            t.pathOptions.forward = forwardDirection is Vector3 f && f != Vector3.zero
                ? Quaternion.Inverse(Quaternion.LookRotation(f, t.pathOptions.up)) : Quaternion.identity;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, AxisConstraint.None, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, AxisConstraint.None, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, AxisConstraint.None, false);
        }

        /// <summary>Fast takes the shortest way to the end angles (unless relative); FastBeyond360 turns the full difference.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, start => endValue, duration, mode == RotateMode.Fast);
        }

        /// <summary>Turns the target to face a point (read at start); a constraint limits the turn to those axes.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            return Rotate(target, false, start =>
            {
                Vector3 dir = towards - target.position;
                if (dir == Vector3.zero) return start;
                Vector3 end = Quaternion.LookRotation(dir, up ?? Vector3.up).eulerAngles;
                if (axisConstraint == AxisConstraint.None) return end;
                return new Vector3((axisConstraint & AxisConstraint.X) != 0 ? end.x : start.x,
                    (axisConstraint & AxisConstraint.Y) != 0 ? end.y : start.y,
                    (axisConstraint & AxisConstraint.Z) != 0 ? end.z : start.z);
            }, duration, true);
        }

        /// <summary>Moves along the waypoints from the target's position at constant speed (the ease acts on the distance).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] waypoints = (Vector3[])path.Clone();
            Tweener t = new Tweener(target, duration) { isPath = true };
            // The mode is stored, but PathPlugin.Orientation turns the target in full 3D for every
            // mode, whereas DOTween uses the path mode to work out the look-at orientation.
            t.pathOptions.mode = pathMode;
            Vector3[] points = null;
            float[] lengths = null;
            t.startup = () =>
            {
                Vector3 start = target.position;
                points = new Vector3[waypoints.Length + 1];
                points[0] = start;
                for (int i = 0; i < waypoints.Length; i++) points[i + 1] = t.isRelative ? start + waypoints[i] : waypoints[i];
                lengths = PathPlugin.Lengths(points);
            };
            t.setter = k =>
            {
                target.position = PathPlugin.GetPoint(points, lengths, k);
                if (t.pathOptions.orientToPath && PathPlugin.Orientation(points, lengths, k, t.pathOptions) is Quaternion q) target.rotation = q;
            };
            return t;
        }

        /// <summary>Moves by an amount, adding only its own change each frame so other tweens on the position blend in.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, duration);
            Vector3 applied = Vector3.zero;
            t.startup = () => applied = Vector3.zero;
            t.setter = k =>
            {
                Vector3 to = byValue * k;
                if (snapping) to = Snap(to);
                target.localPosition += to - applied;
                applied = to;
            };
            return t;
        }

        /// <summary>Kills the tweens whose target is this component (tweens nested in sequences excepted).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, AxisConstraint axes, bool snapping)
        {
            Tweener t = new Tweener(target, duration);
            Vector3 start = Vector3.zero, change = Vector3.zero;
            t.startup = () =>
            {
                start = get();
                change = (t.isRelative ? start + endValue : endValue) - start;
            };
            t.setter = k =>
            {
                Vector3 v = start + change * k;
                if (axes != AxisConstraint.None)
                {
                    Vector3 now = get();
                    if ((axes & AxisConstraint.X) == 0) v.x = now.x;
                    if ((axes & AxisConstraint.Y) == 0) v.y = now.y;
                    if ((axes & AxisConstraint.Z) == 0) v.z = now.z;
                }
                set(snapping ? Snap(v) : v);
            };
            return t;
        }

        /// <summary>A rotation tween on Euler angles; shortest wraps each axis' change into -180..180.</summary>
        static Tweener Rotate(Transform target, bool local, Func<Vector3, Vector3> endFromStart, float duration, bool shortest)
        {
            Tweener t = new Tweener(target, duration);
            Vector3 start = Vector3.zero, change = Vector3.zero;
            t.startup = () =>
            {
                start = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 end = endFromStart(start);
                change = t.isRelative ? end : end - start;
                if (shortest && !t.isRelative) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            };
            t.setter = k =>
            {
                Quaternion q = Quaternion.Euler(start + change * k);
                if (local) target.localRotation = q; else target.rotation = q;
            };
            return t;
        }

        static float Shortest(float delta) { return Mathf.Repeat(delta + 180f, 360f) - 180f; }

        static Vector3 Snap(Vector3 v) { return new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)); }
    }
}
