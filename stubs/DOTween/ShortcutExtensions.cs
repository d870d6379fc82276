// Replacement for DOTween written for this project: the DO shortcuts that tween a Transform.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        /// <summary>Moves only the local X; the other axes stay free for other tweens.</summary>
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(endValue, 0f, 0f), duration);
        }

        /// <summary>Moves only the local Y; the other axes stay free for other tweens.</summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        /// <summary>Turns the world rotation to these euler angles.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            // Only RotateMode.Fast is reachable for world rotation here: unlike DOTween, whose
            // DORotate takes an optional RotateMode argument, this one has no mode argument.
            return Rotate(t, false, endValue, duration, RotateMode.Fast);
        }

        /// <summary>Turns the local rotation to these euler angles, or by them with LocalAxisAdd.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        /// <summary>Moves to endValue in numJumps hops of jumpPower height (local space).</summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The snapping argument is ignored, so positions are never rounded, unlike DOTween,
            // where snapping true rounds the tweened values to whole numbers.
            Tweener tw = new Tweener(t, duration);
            Vector3 from = Vector3.zero, to = endValue;
            int jumps = Math.Max(1, numJumps);
            tw.setup = () =>
            {
                from = t.localPosition;
                to = tw.relative ? from + endValue : endValue;
            };
            tw.apply = p =>
            {
                if (p == 1f)
                {
                    t.localPosition = to;
                    return;
                }
                Vector3 v = from + (to - from) * p;
                double phase = (double)p * jumps;
                phase -= Math.Floor(phase);
                v.y += jumpPower * (float)(4.0 * phase * (1.0 - phase));
                t.localPosition = v;
            };
            return DOTween.Add(tw);
        }

        /// <summary>Shakes the local scale by punch and back to where it started.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        }

        /// <summary>Shakes the local position by punch and back to where it started.</summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity);
        }

        static Tweener To(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            Tweener tw = new Tweener(t, duration);
            Vector3 from = Vector3.zero, to = endValue;
            tw.setup = () =>
            {
                from = get();
                to = tw.relative ? from + endValue : endValue;
            };
            tw.apply = p => set(p == 1f ? to : p == 0f ? from : from + (to - from) * p);
            return DOTween.Add(tw);
        }

        static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Tweener tw = new Tweener(t, duration);
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                tw.setup = () => start = t.localRotation;
                tw.apply = p => t.localRotation = start * Quaternion.Euler(endValue * p);
                return DOTween.Add(tw);
            }
            Vector3 from = Vector3.zero, to = endValue, delta = Vector3.zero;
            tw.setup = () =>
            {
                from = local ? t.localEulerAngles : t.eulerAngles;
                to = tw.relative ? from + endValue : endValue;
                delta = new Vector3(Shortest(to.x - from.x), Shortest(to.y - from.y), Shortest(to.z - from.z));
            };
            tw.apply = p =>
            {
                Vector3 e = p == 1f ? to : from + delta * p;
                if (local)
                {
                    t.localEulerAngles = e;
                }
                else
                {
                    t.eulerAngles = e;
                }
            };
            return DOTween.Add(tw);
        }

        // An angle difference brought into -180..180.
        static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        static Tweener Punch(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Tweener tw = new Tweener(t, duration);
            Vector3 from = Vector3.zero;
            int halves = Math.Max(0, vibrato) + 1;
            float back = Math.Max(0f, Math.Min(1f, elasticity));
            tw.setup = () => from = get();
            tw.apply = p =>
            {
                if (p == 0f || p == 1f)
                {
                    set(from);
                    return;
                }
                // Half-waves out and back; swings back past the start are scaled by the elasticity,
                // and with any vibrato the swing fades to nothing at the end.
                double w = Math.Sin(Math.PI * p * halves);
                if (w < 0.0)
                {
                    w *= back;
                }
                if (vibrato > 0)
                {
                    w *= 1.0 - p;
                }
                set(from + punch * (float)w);
            };
            return DOTween.Add(tw);
        }
    }
}
