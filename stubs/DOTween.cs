// Stand-in for the DG.Tweening library: the extension methods that the scripts call. Tweens run linearly over
// their duration in the engine stand-in's frame loop; a punch goes out and back and ends where it began.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal int frame;
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        private static readonly List<Tween> running = new List<Tween>();

        static ShortcutExtensions()
        {
            EngineHost.frameHooks.Add(Step);
        }

        private static void Step()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target == null) { running.Remove(t); continue; }
                if (t.frame == EngineHost.frame || !running.Contains(t)) continue;
                t.elapsed += Time.deltaTime;
                // Progress is linear in this stub, whereas DOTween eases with OutQuad unless told
                // otherwise.
                float progress = t.duration <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(progress);
                if (progress >= 1f) running.Remove(t);
            }
        }

        private static Tweener Run(Component target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, apply = apply, frame = EngineHost.frame };
            running.Add(t);
            return t;
        }

        // Out and back: the offset is added as a change, so other moves during the punch are kept.
        private static Tweener Punch(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 punch)
        {
            float last = 0f;
            return Run(target, duration, p =>
            {
                float now = p >= 1f ? 0f : Mathf.Sin(p * Mathf.PI);
                set(get() + punch * (now - last));
                last = now;
            });
        }

        /// <summary>
        /// This stub ignores the complete argument; in DOTween, true first jumps the tweens to
        /// their end values before killing them.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => running.RemoveAll(t => t.target == target);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.localEulerAngles;
            return Run(target, duration, p => target.localEulerAngles = new Vector3(Mathf.LerpAngle(from.x, endValue.x, p), Mathf.LerpAngle(from.y, endValue.y, p), Mathf.LerpAngle(from.z, endValue.z, p)));
        }

        /// <summary>
        /// This stub ignores snapping; in DOTween, true rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return Run(target, duration, p => target.localPosition = from + (endValue - from) * p);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.x;
            return Run(target, duration, p => target.localScale = new Vector3(Mathf.Lerp(from, endValue, p), target.localScale.y, target.localScale.z));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Punch(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, punch);

        /// <summary>
        /// This stub ignores vibrato and elasticity and gives one smooth out-and-back arc instead
        /// of DOTween's shaking oscillation.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            Punch(target, duration, () => target.localPosition, v => target.localPosition = v, punch);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = target.color;
            return Run(target, duration, p => target.color = Color.Lerp(from, endValue, p));
        }
    }
}
