/*
 * Splits delimited config strings into int or string arrays and tests whether a config value means
 * "nothing". Only the int parser guards against bad input: on failure it logs an error and returns
 * an empty array instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace HotFix_Project
{
    public static class ConfigUtil
    {
        /// <summary>
        /// 解析字符串成int数组
        /// </summary>
        /// <param name="config">确定字符串</param>
        /// <param name="split">分割符</param>
        /// <returns></returns>
        public static int[] ParseIntArray(string config, char split = ',')
        {
            string[] configs;
            List<int> idList;
            // Any failure is caught below, including a null config or an empty piece from input
            // like "1,,2" or "1,". Callers therefore get every value or none, never a partial
            // array.
            try
            {
                configs = config.Split(split);
                idList = new List<int>();
                foreach (string str in configs)
                    idList.Add(int.Parse(str));
                return idList.ToArray();
            }
            catch (Exception)
            {
                GameLogger.LogError("Parse Config Failed " + config);
            }

            return Array.Empty<int>();
        }

        /// <summary>
        /// 解析字符串成string数组
        /// </summary>
        /// <param name="config">确定字符串</param>
        /// <param name="split">分割符</param>
        /// <returns></returns>
        public static string[] ParseStringArray(string config, char split = ',')
        {
            return config.Split(split);
        }

        /// <summary>
        /// 判断是否为空
        /// </summary>
        public static bool IsEmpty(string config)
        {
            // Lower-casing first makes "NULL", "None" and "none" all count as empty; a null config
            // stays null and is caught by IsNullOrEmpty.
            config = config?.ToLower();
            return string.IsNullOrEmpty(config) || config == "null" || config == "none";
        }
    }
}
