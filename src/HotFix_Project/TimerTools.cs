/*
 * Frame-driven countdown: SetTime arms it, and Run, called once per frame, subtracts
 * Time.deltaTime and reports whether time is still left, restarting when looping.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class TimerTools
    {
        public bool isTimeExist; //是否（时间）
        public bool isLoop; //是否循环
        public float time; //剩余时间
        public float maxTime;

        public TimerTools()
        {
            time = 0;
            maxTime = 1;
            isTimeExist = false;
            isLoop = false;
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        /// <param name="maxTime">时间长度</param>
        /// <param name="isLoop">是否循环</param>
        public void SetTime(float maxTime, bool isLoop = false)
        {
            isTimeExist = true;
            this.maxTime = maxTime;
            time = maxTime;
            this.isLoop = isLoop;
        }

        /// <summary>
        /// 跑时间
        /// </summary>
        public bool Run()
        {
            // With maxTime 1 and 0.4 s frames, Run returns true, true, then false at -0.2. Later
            // calls stay false unless looping, in which case the next call resets time to 1.
            if (time <= 0 && !isLoop)
                return false;
            if (time <= 0 && isLoop)
            {
                isTimeExist = true;
                time = maxTime;
            }

            time -= Time.deltaTime;
            if (time <= 0)
            {
                isTimeExist = false;
            }

            return isTimeExist;
        }

        /// <summary>
        /// 获取当前值 （值在0-1之间）
        /// </summary>
        public float TimerValue => time / maxTime;
    }
}
