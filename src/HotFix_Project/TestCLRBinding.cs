/*
 * Calls CLRBindingTestClass.DoSomeTest 100000 times, passing the loop index as both arguments.
 */
namespace HotFix_Project
{
    public class TestCLRBinding
    {
        public static void RunTest()
        {
            for (int i = 0; i < 100000; i++)
            {
                CLRBindingTestClass.DoSomeTest(i, i);
            }
        }
    }
}
