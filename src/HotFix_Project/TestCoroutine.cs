/*
 * Starts a coroutine through CoroutineDemo.Instance. The coroutine logs Time.time, waits three
 * seconds of scaled game time, then logs the time again.
 */
using System.Collections;
using UnityEngine;

namespace HotFix_Project
{
    public class TestCoroutine
    {
        public static void RunTest()
        {
            CoroutineDemo.Instance.DoCoroutine(Coroutine());
        }

        static IEnumerator Coroutine()
        {
            GameLogger.Log("开始协程,t=" + Time.time);
            yield return new WaitForSeconds(3.0f);
            GameLogger.Log("等待了3秒,t=" + Time.time);
        }
    }
}
