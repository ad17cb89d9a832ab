/*
 * Holds a debug-only logging wrapper, plus a helper that spawns the TestText prefab from the
 * resource cache under a given transform at its local origin.
 */
using System.Diagnostics;
using UnityEngine;

namespace HotFix_Project
{
    public static class LogUtils
    {
        /// <summary>
        /// When DEBUG is not defined, calls to Log and the evaluation of their arguments are
        /// removed at compile time.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            GameLogger.Log(message);
        }
        
        public static TestText CreateTestTextInView(Transform t)
        {
            var go = Object.Instantiate(
                UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Invertory/TestText.prefab"), t);
            go.transform.localPosition = Vector3.zero;
            return go.GetComponent<TestText>();
        }
    }
}
