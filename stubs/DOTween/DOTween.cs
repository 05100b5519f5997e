// Working replacement of DOTween's DOTween class and its hidden manager component (outside code,
// not served by NuGet). The first tween makes a "[DOTween]" GameObject (DontDestroyOnLoad) whose
// Update advances every tween not nested in a sequence by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent instance;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null) continue;
                try { t.Advance(deltaTime); }
                catch (Exception e) { Tween.Report(e); t.Die(); }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        /// <summary>Kills the tweens (not nested ones) whose target is the given object.</summary>
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.sequenceParent == null && ReferenceEquals(t.target, target)) { t.Kill(complete); count++; }
            return count;
        }

        /// <summary>The manager is gone (Player.Reset destroyed it): its tweens go with it.</summary>
        internal static void Clear(DOTweenComponent component)
        {
            if (!ReferenceEquals(component, instance)) return;
            foreach (Tween t in tweens) t.Die();
            tweens.Clear();
            instance = null;
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }

        void OnDestroy() { DOTween.Clear(this); }
    }
}
