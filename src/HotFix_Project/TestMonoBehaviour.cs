/*
 * Adds MonoBehaviour components to a given GameObject from static calls. RunTest adds
 * SomeMonoBehaviour. RunTest2 adds SomeMonoBehaviour2, reads it back with GetComponent, logs it
 * and calls its Test2.
 */
using UnityEngine;

namespace HotFix_Project
{
    internal class SomeMonoBehaviour2 : MonoBehaviour
    {
        public GameObject TargetGO;
        public Texture2D Texture;

        public void Test2()
        {
            GameLogger.Log("!!! SomeMonoBehaviour2.Test2");
        }
    }
    public class TestMonoBehaviour
    {
        /// <summary>
        /// 通过gameObject的AddComponent增加热更的MonoBehaviour
        /// </summary>
        public static void RunTest(GameObject go)
        {
            go.AddComponent<SomeMonoBehaviour>();
        }

        /// <summary>
        /// 通过GetComponent获取热更层定义的MonoBehaviour
        /// </summary>
        public static void RunTest2(GameObject go)
        {
            go.AddComponent<SomeMonoBehaviour2>();

            // GetComponent returns the first SomeMonoBehaviour2 on the object, which is an earlier
            // one if RunTest2 already ran on it.
            var mb = go.GetComponent<SomeMonoBehaviour2>();
            GameLogger.Log("!!!TestMonoBehaviour.RunTest2 mb= " + mb);
            mb.Test2();
        }
    }
}
