/*
 * Parses stored time text and measures how long ago a moment was, or whether it falls on today,
 * always against the local clock from DateTime.Now.
 */
using System;
namespace HotFix_Project
{
    /// <summary>
    /// 时间纪录类工具
    /// </summary>
    public static class DateTimeUnils
    {
        /// <summary>
        /// 获取时间类
        /// </summary>
        public static DateTime GetDateTime(string time)
        {
            // DateTime.Parse follows the current culture and throws on text it cannot read.
            return DateTime.Parse(time);
        }

        /// <summary>
        /// 计算离线时间
        /// </summary>
        /// <param name="dateTime">要传入离线时间类</param>
        /// <returns>离线时间（分钟）</returns>
        public static int CalculatingOfflineMinutes(DateTime dateTime)
        {        
            var timeSpans = DateTime.Now - dateTime;
            // The cast applies to TotalSeconds before the division, so fractional seconds are
            // dropped and then integer-divided: 150.9 s gives 150, then 2 minutes. A time in the
            // future gives a negative count.
            return (int)timeSpans.TotalSeconds / 60;
        }
        /// <summary>
        /// 计算离线时间
        /// </summary>
        /// <param name="dateTime">要传入离线时间类</param>
        /// <returns>离线时间（秒）</returns>
        public static int CalculatingOfflineSeconds(DateTime dateTime)
        {
            var timeSpans = DateTime.Now - dateTime;
            return (int)timeSpans.TotalSeconds;
        }

        /// <summary>
        /// 判断传入时间是否是今天
        /// </summary>
        /// <param name="dateTime"></param>
        public static bool DateTimeIsItToday(DateTime dateTime)
        {
            return dateTime.Date == DateTime.Now.Date;
        }
    }
}
