/*
 * Derives from TestClassBase and overrides Value and two methods. The abstract override only logs
 * its argument. The virtual override runs the base version before logging. NewObject creates an
 * instance from a static call.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class TestInheritance : TestClassBase
    {
        public override int Value { get; set; }

        public override void TestAbstract(int gg)
        {
            Debug.Log("!! TestInheritance.TestAbstract gg =" + gg);
        }

        public override void TestVirtual(string str)
        {
            base.TestVirtual(str);
            Debug.Log("!! TestInheritance.TestVirtual str =" + str);
        }

        public static TestInheritance NewObject()
        {
            return new TestInheritance();
        }
    }
}
