/*
 * Looks up localized text by key through I18N. It falls back to the caller's default when the
 * result is null or empty or the lookup throws, and logs only the thrown case.
 */
using System;

namespace HotFix_Project
{
    public static class I18NUtils
    {
        /// <summary>
        /// 获取文本
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defaultValue">读取失败时替代值</param>
        public static string GetText(string key, string defaultValue = "")
        {
            try
            {
                string res = I18N.GetStr(key);
                if (!string.IsNullOrEmpty(res)) return res;
            }
            catch (Exception e)
            {
                GameLogger.LogError($"Get Text Failed {key}: {e}");
            }

            return defaultValue;
        }
    }
}
