/*
 * Main-project types for hot-fix code: an abstract base with virtual and abstract members, and a
 * static helper that returns int plus float.
 */
using UnityEngine;

/// <summary>
/// 热更层继承用的主工程抽象类
/// </summary>
public abstract class TestClassBase
{
    public virtual int Value { get; set; }

    public abstract void TestAbstract(int gg);

    public virtual void TestVirtual(string str)
    {
        Debug.Log("!! TestClassBase.TestVirtual str = " + str);
    }
}

/// <summary>
/// 热更层大量调用的主工程方法
/// </summary>
public static class CLRBindingTestClass
{
    public static float DoSomeTest(int a, float b)
    {
        return a + b;
    }
}
