/*
 * Loads the hot-fix assembly by name on first use and starts it in Start by calling the static
 * GameFacade.Init. After OnCompleteHotFix has been called, it forwards Unity's per-frame and
 * application callbacks to public static methods of the same names on GameFacade. Until then,
 * _isCompleteHotFix stays false and those forwards do nothing.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 热更入口：加载热更程序集，调用GameFacade.Init，热更完成后转发生命周期
/// （ILRuntime的位置由.NET反射代替）
/// </summary>
public class HotFixMgr : UnitySingleton<HotFixMgr>
{
    public const string HotFixAssemblyName = "HotFix_Project";

    private Assembly _hotFixAssembly;
    private Type _facade;
    private bool _isCompleteHotFix;

    public Assembly HotFixAssembly
    {
        get
        {
            if (_hotFixAssembly == null)
            {
                // Assembly.Load resolves by name, so HotFix_Project must be loadable in the
                // running app domain or this throws. The result is kept after the first success.
                _hotFixAssembly = Assembly.Load(HotFixAssemblyName);
            }

            return _hotFixAssembly;
        }
    }

    private void Start()
    {
        _facade = HotFixAssembly.GetType("HotFix_Project.GameFacade");
        CallFacade("Init");
    }

    /// <summary>
    /// GameFacade初始化完毕时回调
    /// </summary>
    public void OnCompleteHotFix()
    {
        _isCompleteHotFix = true;
        GameLogger.LogGreen("[HotFixMgr]热更初始化完成");
    }

    /// <summary>
    /// 创建热更层的类
    /// </summary>
    public object CreateHotFixInstance(string className)
    {
        // className must be the type's full name, and a missing type throws. The second true lets
        // a non-public parameterless constructor be used.
        return Activator.CreateInstance(HotFixAssembly.GetType(className, true), true);
    }

    private void CallFacade(string method, params object[] args)
    {
        // The named method must be public and static, with parameters matching args. If the name
        // is absent, GetMethod gives null and Invoke throws.
        _facade.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    private void Update()
    {
        if (_isCompleteHotFix) CallFacade("Update");
    }

    private void FixedUpdate()
    {
        if (_isCompleteHotFix) CallFacade("FixedUpdate");
    }

    private void LateUpdate()
    {
        if (_isCompleteHotFix) CallFacade("LateUpdate");
    }

    private void OnApplicationQuit()
    {
        if (_isCompleteHotFix) CallFacade("OnApplicationQuit");
    }

    private void OnApplicationFocus(bool focus)
    {
        if (_isCompleteHotFix) CallFacade("OnApplicationFocus", focus);
    }
}
