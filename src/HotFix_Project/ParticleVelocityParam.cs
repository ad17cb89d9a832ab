/*
 * Edits a particle system's velocity-over-lifetime curves so that particles drift from one
 * Transform to another. The constructor keeps the original x, y and z curves, and SetFormToCurve
 * builds working curves from those originals plus a constant velocity. Apply writes the working
 * curves back to the particle system. Static helpers shift the keys of an AnimationCurve, multiply
 * vectors component by component and integrate a curve with the trapezoid rule.
 */
using System;
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 用于抄公式指挥，参考资料：
    /// https://docs.unity3d.com/cn/current/Manual/PartSysVelocityModule.html
    /// </summary>
    public class ParticleVelocityParam
    {
        public ParticleSystem.MinMaxCurve CurveX;
        public ParticleSystem.MinMaxCurve CurveY;
        public ParticleSystem.MinMaxCurve CurveZ;
        /// <summary>
        /// Untouched copies of the original curves. SetFormToCurve always starts from these, so
        /// repeated calls replace the earlier offset instead of adding to it.
        /// </summary>
        ParticleSystem.MinMaxCurve _x;
        ParticleSystem.MinMaxCurve _y;
        ParticleSystem.MinMaxCurve _z;
        private ParticleSystem _particle;

        public ParticleVelocityParam(ParticleSystem particle)
        {
            var velocity = particle.velocityOverLifetime;
            _x = velocity.x;
            _y = velocity.y;
            _z = velocity.z;
            CurveX = _x;
            CurveY = _y;
            CurveZ = _z;
            _particle = particle;
            // The curves are captured before this check. Any space other than Local makes the
            // constructor throw, so no object is created.
            if (velocity.space != ParticleSystemSimulationSpace.Local)
            {
                throw new Exception("Current Support Local Space Only");
            }
        }

        /// <summary>
        /// Changes made by SetFormToCurve reach the particle system only when this method is
        /// called. Assigning to the module struct pushes the values to the system.
        /// </summary>
        public void Apply()
        {
            var velocity = _particle.velocityOverLifetime;
            velocity.x = CurveX;
            velocity.y = CurveY;
            velocity.z = CurveZ;
        }

        /// <summary>
        /// Adds the velocity that covers the distance between the two world positions in lifeTime.
        /// For example, an offset of (6,0,0) with a lifeTime of 2 adds 3 to x. A lifeTime of zero
        /// gives infinite or NaN components.
        /// </summary>
        public void SetFormToCurve(Transform from, Transform to, float lifeTime)
        {
            var offset = to.position - from.position;
            var addVelocity = offset / lifeTime;
            CurveX = AddOffsetMinMaxCurve(_x, addVelocity.x);
            CurveY = AddOffsetMinMaxCurve(_y, addVelocity.y);
            CurveZ = AddOffsetMinMaxCurve(_z, addVelocity.z);
        }

        /// <summary>
        /// Keys returns an array that is then edited and used to build a new curve. Only key values
        /// are shifted, so tangents and the curve's shape stay the same.
        /// </summary>
        static AnimationCurve AddOffsetAnimationCurve(AnimationCurve curve, float fOffset)
        {
            var keys = curve.keys;
            var keysLength = keys.Length;
            for (int i = 0; i < keysLength; i++)
            {
                var key = keys[i];
                key.value += fOffset;
                keys[i] = key;
            }

            return new AnimationCurve(keys);
        }

        static ParticleSystem.MinMaxCurve AddOffsetMinMaxCurve(ParticleSystem.MinMaxCurve origin, float offset)
        {
            switch (origin.mode)
            {
                case ParticleSystemCurveMode.Constant:
                    origin.constant += offset;
                    break;
                case ParticleSystemCurveMode.Curve:
                    {
                        // An evaluated curve is multiplied by curveMultiplier, so the offset is
                        // divided by it first. With a multiplier of 2 and an offset of 3, the keys
                        // rise by 1.5 and the result rises by 3.
                        origin.curve = AddOffsetAnimationCurve(origin.curve, offset / origin.curveMultiplier);
                    }
                    break;
                case ParticleSystemCurveMode.TwoConstants:
                    origin.constantMin += offset;
                    origin.constantMax += offset;
                    break;
                case ParticleSystemCurveMode.TwoCurves:
                    {
                        origin.curveMin = AddOffsetAnimationCurve(origin.curveMin, offset / origin.curveMultiplier);
                        origin.curveMax = AddOffsetAnimationCurve(origin.curveMax, offset / origin.curveMultiplier);
                    }
                    break;
                default:
                    // Any mode other than the four handled here throws.
                    throw new ArgumentOutOfRangeException();
            }

            return origin;
        }

        public static Vector3 Vector3Multiply(Vector3 a, Vector3 b)
        {
            var result = default(Vector3);
            for (int i = 0; i < 3; i++)
            {
                result[i] = a[i] * b[i];
            }

            return result;
        }

        public static float IntegrateCurve(AnimationCurve curve, float startTime = 0, float endTime = 1, int steps = 10)
        {
            return Integrate(curve.Evaluate, startTime, endTime, steps);
        }

        /// <summary>
        /// Trapezoid rule over N_steps equal intervals. For f(x)=x on [0,1] with 2 steps: h is 0.5,
        /// the sum is (0+1)/2 + 0.5 = 1, and the result is 0.5. N_steps must be positive.
        /// </summary>
        public static float Integrate(Func<float, float> f, float x_low, float x_high, int N_steps)
        {
            var h = (x_high - x_low) / N_steps;
            var sum = (f(x_low) + f(x_high)) / 2;
            for (int k = 1; k < N_steps; k++)
            {
                sum += f(x_low + k * h);
            }

            return h * sum;
        }
    }
}
