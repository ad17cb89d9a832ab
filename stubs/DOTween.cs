// Plain stand-in for DOTween (DG.Tweening): tweens and sequences advanced on the engine's frames by
// a hidden runner behaviour, with their duration, ease and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// The hidden runner: advances every playing tween by the frame's delta time.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Advance(Time.deltaTime);
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Ignore,
        Full3D
    }

    public abstract class Tween
    {
        internal Ease ease;
        internal float duration;
        internal float elapsed;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool active = true;
        internal bool nested;

        /// <summary>
        /// Stops the tween where it is.
        /// </summary>
        public void Kill()
        {
            // Unlike DOTween's Kill, which takes an optional complete flag that first jumps the
            // tween to its end, this stub has no such flag and only clears active. The tween is
            // then dropped at the runner's next step, and its OnComplete never runs.
            active = false;
        }

        /// <summary>
        /// Moves the time on by dt; true when the tween is over (ended, killed or its target gone).
        /// </summary>
        internal bool Advance(float dt)
        {
            return MoveTo(elapsed + dt);
        }

        internal bool MoveTo(float time)
        {
            if (!active || TargetGone())
            {
                active = false;
                return true;
            }

            elapsed = Math.Min(time, duration);
            var done = elapsed >= duration;
            Goto(done ? duration : EaseManager.Evaluate(ease, elapsed / duration) * duration);
            DOTween.Call(onUpdate);
            if (done && active)
            {
                active = false;
                DOTween.Call(onComplete);
            }

            return done;
        }

        /// <summary>
        /// Shows the state at the eased time `position` in [0, duration].
        /// </summary>
        internal abstract void Goto(float position);

        internal abstract bool TargetGone();
    }

    /// <summary>
    /// A tween of values from what they are on its first frame to their end values: `startup` reads
    /// the start values and gives the setter for a progress in [0, 1].
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly bool _hasTarget;
        private Func<Action<float>> _startup;
        private Action<float> _apply;

        internal Tweener(UnityEngine.Object target, Func<Action<float>> startup, float duration)
        {
            _target = target;
            _hasTarget = !ReferenceEquals(target, null);
            _startup = startup;
            this.duration = duration;
            ease = Ease.OutQuad;
        }

        internal override bool TargetGone()
        {
            return _hasTarget && _target == null;
        }

        internal override void Goto(float position)
        {
            if (_apply == null)
            {
                _apply = _startup();
                _startup = null;
            }

            _apply(position >= duration ? 1f : position / duration);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
        private float _lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(_lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            _lastStart = duration;
            duration += interval;
            return this;
        }

        private Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            _lastStart = at;
            _items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override bool TargetGone()
        {
            foreach (var item in _items)
            {
                if (item.Value.TargetGone())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Brings each nested tween that `position` has reached to its own time there.
        /// </summary>
        internal override void Goto(float position)
        {
            foreach (var item in _items)
            {
                if (position >= item.Key && item.Value.active)
                {
                    item.Value.MoveTo(position >= duration ? float.MaxValue : position - item.Key);
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static DOTweenComponent _runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Play(new Tweener(null, () =>
            {
                var a = getter();
                return t => setter(EaseManager.Lerp(a, endValue, t));
            }, duration));
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }

            Tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// One runner step: the tweens playing at its start (nested ones run inside their sequence).
        /// </summary>
        internal static void Advance(float dt)
        {
            foreach (var tween in Tweens.ToArray())
            {
                bool over;
                try
                {
                    over = tween.nested || tween.Advance(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.active = false;
                    over = true;
                }

                if (over)
                {
                    Tweens.Remove(tween);
                }
            }
        }

        /// <summary>
        /// Callbacks run as in DOTween's safe mode: an exception is logged and the tweens go on (a
        /// tween whose own update fails is killed).
        /// </summary>
        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    internal static class EaseManager
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                default:
                    return t * (2f - t);
            }
        }

        internal static float Lerp(float a, float b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Vector(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter,
            Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, () =>
            {
                var a = getter();
                return t => setter(EaseManager.Lerp(a, endValue, t));
            }, duration));
        }

        /// <summary>
        /// Tweens one axis (0 x, 1 y) of a vector, leaving the others as they are at each step.
        /// </summary>
        private static Tweener Axis(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, int axis,
            float endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, () =>
            {
                var a = axis == 0 ? getter().x : getter().y;
                return t =>
                {
                    var v = getter();
                    var x = EaseManager.Lerp(a, endValue, t);
                    setter(axis == 0 ? new Vector3(x, v.y, v.z) : new Vector3(v.x, x, v.z));
                };
            }, duration));
        }

        private static Tweener Fade(UnityEngine.Object target, Func<Color> getter, Action<Color> setter, float endValue,
            float duration)
        {
            return DOTween.Play(new Tweener(target, () =>
            {
                var a = getter().a;
                return t =>
                {
                    var c = getter();
                    c.a = EaseManager.Lerp(a, endValue, t);
                    setter(c);
                };
            }, duration));
        }

        /// <summary>
        /// Moves along the polyline from the start position through the waypoints at even speed.
        /// </summary>
        private static Tweener Path(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] path,
            float duration)
        {
            return DOTween.Play(new Tweener(target, () =>
            {
                var points = new List<Vector3> { getter() };
                points.AddRange(path);
                var length = 0f;
                for (int i = 1; i < points.Count; i++)
                {
                    length += Vector3.Distance(points[i - 1], points[i]);
                }

                return t =>
                {
                    var left = length * t;
                    for (int i = 1; i < points.Count && t < 1f; i++)
                    {
                        var segment = Vector3.Distance(points[i - 1], points[i]);
                        if (left < segment)
                        {
                            setter(Vector3.Lerp(points[i - 1], points[i], left / segment));
                            return;
                        }

                        left -= segment;
                    }

                    setter(points[points.Count - 1]);
                };
            }, duration));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType and pathMode are ignored here, so the target always moves along straight
            // segments between points. In DOTween, pathMode affects how the target is oriented
            // when a look-at is set.
            return Path(target, () => target.position, v => target.position = v, path, duration);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}
