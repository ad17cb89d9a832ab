/*
 * Exposes global static switches: seven read-only flags that mirror AppConst.DebugMode on every
 * read, plus two writable battle settings.
 */
using UnityEngine;


namespace HotFix_Project
{
    public class HotConfig
    {
        /// <summary>
        /// Each getter re-reads DebugMode on every access, so none of these flags can be set on its
        /// own.
        /// </summary>
        public static bool enbTest { get { return AppConst.DebugMode; } }
        public static bool enbGoldFinger { get { return AppConst.DebugMode; } }
        public static bool s_debugLogEnable { get { return AppConst.DebugMode; } }
        public static bool s_warningLogEnable { get { return AppConst.DebugMode; } }
        public static bool s_errorLogEnable { get { return AppConst.DebugMode; } }
        public static bool openLogCat { get { return AppConst.DebugMode; } }
        public static bool shoppingGoleFiger { get { return AppConst.DebugMode; } }
        /// <summary>
        /// Plain static field, so any code may change it at runtime; it starts off.
        /// </summary>
        public static bool isUseObiectPool = false; //-- 是否使用对象池 对战必备 
        public static bool openMonsterGenerate = true; // -- 是否开启刷怪 对战必备
    }
}
