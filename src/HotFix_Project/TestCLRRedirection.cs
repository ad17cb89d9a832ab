/*
 * Writes one fixed line through Debug.Log when RunTest is called.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class TestCLRRedirection
    {
        public static void RunTest()
        {
            Debug.Log("看看这行的详细Log信息");
        }
    }
}
