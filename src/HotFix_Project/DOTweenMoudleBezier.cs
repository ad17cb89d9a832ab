/*
 * Moves a Transform along a cubic Bezier arc using DOTween. DOFly and DOLocalFly work out two
 * control points from the start, the target and a height factor. They sample the curve into a
 * fixed 21-point polyline and pass it to DOPath or DOLocalPath with a linear ease. The quadratic
 * and cubic helpers are public so callers can use them directly.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace HotFix_Project
{
    public static class DOTweenMoudleBezier
    {
        public static Tweener DOFly(this Transform self, float duration, Vector3 target, float power)
        {
            GetControlPoints(self,self.position, target, power, out var c1, out var c2);
            var seq = DOJumpBezier(self, duration, target, c1, c2);
            seq.SetEase(Ease.Linear);
            return seq;
        }

        public static Tweener DOLocalFly(this Transform self, float duration, Vector3 target, float power)
        {
            GetControlPoints(self,self.localPosition, target, power, out var c1, out var c2);
            var seq = DOLocalJumpBezier(self, duration, target, c1, c2);
            seq.SetEase(Ease.Linear);
            return seq;
        }

        /// <summary>
        /// The arc is shaped in a unit frame where x runs from 0 at the start to 2 at the target
        /// and y is height. A matrix then puts from at the origin, turns x toward delta and scales
        /// by half the distance. Example: from (0,0,0), target (4,0,0), power 1 gives scale 2, no
        /// rotation, c1 = (0.6,2,0) and c2 = (3.2,1,0), and x = 2 maps onto (4,0,0). Height
        /// therefore grows with distance, and a zero delta collapses both points onto from.
        /// </summary>
        private static void GetControlPoints(Transform self,Vector3 from,Vector3 target,float power,out Vector3 c1,out Vector3 c2)
        {
            //定义两个控制点的位置 x决定水平方向的偏移，y控制弹出的高度
            var controlPoint1 = new Vector2(0, 0);
            var controlPoint2 = new Vector2(0.3f, power);
            var controlPoint3 = new Vector2(1.6f, power * 0.5f);
            var controlPoint4 = new Vector2(2, 0);
            // 计算两个点的相对位置，用于缩放控制点
            var delta = target - from;
            var scale = Vector3.one*(delta.magnitude / 2);
            
            // For a horizontal delta the rotation is about the y axis, so the arc still rises
            // along world y. A delta with a vertical part tilts the plane of the arc.
            var rotation = Quaternion.FromToRotation(Vector3.right, delta);
            var matrix = Matrix4x4.TRS(from,rotation,scale);
            c1 = matrix.MultiplyPoint3x4(controlPoint2);
            c2 = matrix.MultiplyPoint3x4(controlPoint3);
        }

        public static Tweener DOLocalJumpBezier(this Transform self, float duration, Vector3 target,Vector3 c1,Vector3 c2)
        {
            // DOLocalFly computed the control points from localPosition, so the start, controls
            // and target here are all in parent space.
            var startPos = self.localPosition;
            //计算三次贝塞尔曲线上的点位 P(t) = (1-t)^3 * P0 + 3t(1-t)^2 * P1 + 3t^2(1-t) * P2 + t^3 * P3
            var path = Bezier3Path(startPos, c1, c2, target);
            // PathType.Linear joins the sampled points with straight segments, so how smooth the
            // curve looks depends on _pointCount.
            var seq = self.DOLocalPath(path, duration, PathType.Linear, PathMode.Full3D);
            return seq;
        }

        public static Tweener DOJumpBezier(this Transform self, float duration, Vector3 target,Vector3 c1,Vector3 c2)
        {
            var startPos = self.position;
            //计算三次贝塞尔曲线上的点位 P(t) = (1-t)^3 * P0 + 3t(1-t)^2 * P1 + 3t^2(1-t) * P2 + t^3 * P3
            var path = Bezier3Path(startPos, c1, c2, target);
            var seq = self.DOPath(path, duration, PathType.Linear, PathMode.Full3D);
            return seq;
        }

        public static Vector3[] Bezier2Path(Vector3 startPos, Vector3 controlPos, Vector3 endPos)
        {
            return GetPath(t =>
            {
                return Bezier2(startPos, controlPos, endPos, t);
            });
        }

        public static Vector3 Bezier2(Vector3 startPos, Vector3 controlPos, Vector3 endPos,float t)
        {
            // Quadratic Bezier. At t = 0.5 the weights are 0.25, 0.5 and 0.25.
            return (1 - t)*(1-t)*startPos +2*t*(1-t)*controlPos + t*t*endPos; 
        }

        public static Vector3[] Bezier3Path(Vector3 startPos, Vector3 controlPos1, Vector3 controlPos2, Vector3 endPos)
        {
            return GetPath(t => Bezier3(startPos, controlPos1, controlPos2, endPos, t));
        }

        public static Vector3 Bezier3(Vector3 startPos, Vector3 controlPos1, Vector3 controlPos2, Vector3 endPos,float t)
        {
            var u = 1 - t;
            // Cubic weights at t = 0.5 are 0.125, 0.375, 0.375 and 0.125, which sum to 1.
            return u*u*u* startPos +3*t*u*u*controlPos1 + 3*t*t*u*controlPos2 +t*t*t*endPos;
        }

        private static int _pointCount = 20;

        private static Vector3[] GetPath(Func<float, Vector3> getter)
        {
            // With _pointCount 20 this gives 21 points at t = 0, 0.05, …, 1, so both endpoints are
            // hit exactly.
            var path = new Vector3[_pointCount + 1];
            for (int i = 0; i <= _pointCount; i++)
            {
                // Multiplying by 1f forces float division. Plain integer i / _pointCount would
                // give 0 until the last point.
                var t = i * 1f / _pointCount;
                path[i] = getter.Invoke(t);
            }

            return path;
        }
    }
}
