// Working replacement of DOTween's Tween, Tweener and Sequence (outside code, not served by NuGet):
// delay, loops, ease, play direction and callbacks over game time. DOTween (DOTween.cs) advances the
// tweens that are not nested in a sequence; a sequence moves its nested tweens itself.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public abstract class Tween
    {
        const float Epsilon = 0.0001f;

        public float timeScale = 1f;

        internal object target;
        internal Sequence sequenceParent;
        internal bool active = true, isPlaying = true, isBackwards, isRelative, autoKill = true;
        internal float duration, delay, elapsedDelay;
        internal double position; // double: forever-looping tweens keep their pace over long runs
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onStart, onUpdate, onComplete;
        bool startupDone, startFired, isComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>The time a nested tween takes in its sequence: its delay and all its loops.</summary>
        internal float TimeInSequence => delay + FullDuration;

        /// <summary>DOTween's safe mode: a tween on a destroyed UnityEngine.Object stops quietly.</summary>
        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        /// <summary>Reads the start values, the first time the tween plays.</summary>
        internal abstract void Startup();

        /// <summary>Applies the tween at a time within one loop.</summary>
        internal abstract void Render(int loop, float local, UpdateMode mode);

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && loops >= 0) Goto(FullDuration, UpdateMode.Goto);
            Die();
        }

        internal virtual void Die() { active = false; isPlaying = false; }

        public void Restart(bool includeDelay = true)
        {
            if (!active || sequenceParent != null) return;
            Goto(0f, UpdateMode.Goto);
            elapsedDelay = includeDelay ? 0f : delay;
            isBackwards = false;
            isPlaying = true;
        }

        public void PlayForward()
        {
            if (!active || sequenceParent != null) return;
            isBackwards = false;
            if (!isComplete) isPlaying = true;
        }

        /// <summary>Plays back to the start, where the tween pauses (it is not completed nor killed).</summary>
        public void PlayBackwards()
        {
            if (!active || sequenceParent != null) return;
            isBackwards = true;
            isPlaying = true;
        }

        public bool IsPlaying() { return active && isPlaying; }

        public float Duration(bool includeLoops = true) { return includeLoops ? FullDuration : duration; }

        /// <summary>One frame of a tween that is not nested: the delay first, then the tween itself.</summary>
        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            if (TargetDestroyed) { Die(); return; }
            float dt = deltaTime * timeScale;
            if (dt <= 0f && startupDone) return;
            if (isBackwards)
            {
                if (position > 0f) Goto(position - dt, UpdateMode.Update);
                if (position <= 0f) isPlaying = false;
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Epsilon) return;
                dt = Math.Max(0f, elapsedDelay - delay);
                elapsedDelay = delay;
            }
            Goto(position + dt, UpdateMode.Update);
            if (active && isComplete && !isBackwards)
            {
                isPlaying = false;
                if (autoKill) Die();
            }
        }

        /// <summary>Puts the tween at a time (loops included, delay not) and fires its callbacks.</summary>
        internal void Goto(double to, UpdateMode mode)
        {
            if (!active || TargetDestroyed) return;
            float full = FullDuration;
            if (to >= full - Epsilon) to = full;
            if (to < 0f) to = 0f;
            if (!startupDone)
            {
                if (mode == UpdateMode.Goto && to <= 0f) return;
                startupDone = true;
                Startup();
            }
            bool wasComplete = isComplete;
            position = to;
            isComplete = to >= full;
            if (mode == UpdateMode.Update && !startFired)
            {
                startFired = true;
                Fire(onStart);
                if (!active) return;
            }
            int loop = 0;
            float local = duration;
            if (duration > 0f)
            {
                loop = (int)(to / duration);
                local = (float)(to - (double)loop * duration);
                if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
            }
            else if (loops > 0) loop = loops - 1;
            Render(loop, local, mode);
            if (!active) return;
            if (mode == UpdateMode.Update) Fire(onUpdate);
            if (isComplete && !wasComplete) Fire(onComplete);
            if (to <= 0f && mode == UpdateMode.Goto) startFired = false;
        }

        /// <summary>Runs a callback; what it throws is logged as Unity logs it, and the tweens go on.</summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback is null) return;
            try { callback(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            UnityEngine.Player.Errors.Add(e);
            UnityEngine.Debug.LogException(e);
        }
    }

    /// <summary>A tween of one value: startup reads where it starts, setter applies start + change * k.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> setter;
        internal bool isPath;
        internal PathOptions pathOptions;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override void Startup() { startup(); }

        internal override void Render(int loop, float local, UpdateMode mode)
        {
            float t = duration > 0f ? local / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            float k = Easing.Evaluate(ease, t);
            if (loopType == LoopType.Incremental) k += loop;
            setter(k);
        }
    }

    /// <summary>Tweens, intervals and callbacks laid out on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public float local = -1f; // the item's own time; below 0 while not reached (a callback: not fired)
        }

        readonly List<Item> items = new List<Item>();
        float lastInsert, current;
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastInsert, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t is null || !t.active || t.sequenceParent != null || ReferenceEquals(t, this)) return this;
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            lastInsert = atPosition;
            Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.TimeInSequence);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastInsert = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null) Add(new Item { at = duration, callback = callback });
            return this;
        }

        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        internal override void Startup() { }

        internal override void Die()
        {
            base.Die();
            foreach (Item item in items) item.tween?.Die();
        }

        internal override void Render(int loop, float local, UpdateMode mode)
        {
            float t = ease == Ease.Linear || duration <= 0f ? local : Easing.Evaluate(ease, local / duration) * duration;
            if (loopType == LoopType.Yoyo)
            {
                if (loop % 2 == 1) t = duration - t;
            }
            else if (loop != lastLoop)
            {
                // Another loop plays the timeline again from its start: finish this pass, rewind it.
                Move(loop > lastLoop ? duration : 0f, mode);
                Move(loop > lastLoop ? 0f : duration, UpdateMode.Goto);
            }
            lastLoop = loop;
            Move(t, mode);
        }

        /// <summary>Moves the timeline to t, stepping the items it passes in order (reversed going back).</summary>
        void Move(float t, UpdateMode mode)
        {
            if (t >= current)
            {
                foreach (Item item in items.ToArray())
                {
                    if (item.at > t || !active) break;
                    if (item.callback is null) Step(item, Math.Min(t - item.at, item.tween.TimeInSequence), mode);
                    else if (item.local < 0f)
                    {
                        item.local = 0f;
                        if (mode == UpdateMode.Update) Fire(item.callback);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item item = items[i];
                    if (item.local < 0f) continue;
                    if (item.callback is null) Step(item, Math.Clamp(t - item.at, 0f, item.tween.TimeInSequence), mode);
                    else if (t < item.at || t <= 0f) item.local = -1f;
                }
            }
            current = t;
        }

        static void Step(Item item, float local, UpdateMode mode)
        {
            if (local == item.local || !item.tween.active) return;
            item.local = local;
            Tween t = item.tween;
            t.Goto(local - t.delay, local < t.delay ? UpdateMode.Goto : mode);
        }
    }
}
