/*
 * Runs a callback after a delay by tweening a throwaway float from 0 to 1 and calling the action
 * on completion. A zero or negative delay runs the action at once and returns null.
 */
using DG.Tweening;

namespace HotFix_Project
{
    public static class DOTweenUtils
    {
        public static Tweener DispatchAfter(float time, TweenCallback action)
        {
            if (time <= 0.0)
            {
                action();
                return null;
            }

            var progress = 0f;
            var tween = DOTween.To(() => progress, x => progress = x, 1, time);
            tween.OnComplete(action);
            return tween;
        }
    }
}
