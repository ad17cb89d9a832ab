/*
 * One tween drives several float properties. DOPropertyBridges tweens a local time value linearly
 * and, on each update, passes it to every bridge. Each bridge's Apply runs its evaluate function
 * at that time and writes the result through its setter. DoTweenClip holds named curves and a
 * duration as asset data.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Carotaa.Code
{
    /// <summary>
    /// 一条属性曲线动画
    /// </summary>
    public class DoTweenClip : ScriptableObject
    {
        public DoTweenClipCurve[] Curves;
        public float Duration;
    }

    [Serializable]
    public class DoTweenClipCurve
    {
        public string PropertyName;
        public AnimationCurve Curve;
    }

    public interface IPropertyBridge
    {
        /// <summary>
        /// 按动画时间设置属性值
        /// </summary>
        void Apply(float time);
    }

    public static class DOTweenBezier
    {
        public class DynamicPropertyBridge : IPropertyBridge
        {
            private readonly Action<float> _setter;
            private readonly Func<float, float> _evaluate;

            public DynamicPropertyBridge(Func<float> getter, Action<float> setter, Func<float, float> evaluate)
            {
                _setter = setter;
                _evaluate = evaluate;
            }

            public void Apply(float time)
            {
                // The value depends only on the time, not on the property's previous value. For
                // example, evaluate t => 2 * t writes 1 at time 0.5.
                _setter(_evaluate(time));
            }
        }

        /// <summary>
        /// 在duration内按各自曲线驱动全部属性
        /// </summary>
        public static Tweener DOPropertyBridges(List<IPropertyBridge> bridges, float duration)
        {
            float time = 0;
            // The end value and the duration are both duration, so with linear ease time grows one
            // unit per second and t is the elapsed seconds; with duration 2, after 0.5 s every
            // bridge gets 0.5.
            return DOTween.To(() => time, t =>
            {
                time = t;
                foreach (var bridge in bridges)
                {
                    bridge.Apply(t);
                }
            }, duration, duration).SetEase(Ease.Linear);
        }
    }
}
