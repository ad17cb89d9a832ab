/*
 * Bridges a Unity component to a plain object from the hot-fix assembly. Awake asks HotFixMgr to
 * create the class named in hotFixClassName, and each Unity callback is then forwarded to it by
 * name through reflection.
 */
using System.Reflection;
using UnityEngine;

namespace MTFrameWork
{
    /// <summary>
    /// 挂在面板预制体根上：Awake时创建hotFixClassName指定的热更类，并转发它的生命周期
    /// </summary>
    public class HotFixBehaviourAdapter : MonoBehaviour
    {
        public string hotFixClassName;

        public object HotFixObject { get; private set; }

        private void Awake()
        {
            HotFixObject = HotFixMgr.Instance.CreateHotFixInstance(hotFixClassName);
            Call("Awake");
        }

        private void Start()
        {
            Call("Start");
        }

        private void Update()
        {
            Call("Update");
        }

        private void FixedUpdate()
        {
            Call("FixedUpdate");
        }

        /// <summary>
        /// Looks up an instance method of that name, public or not. If the class has none, the call
        /// is skipped. DoNotWrapExceptions lets the method's exceptions surface as they are.
        /// </summary>
        private void Call(string method)
        {
            HotFixObject.GetType()
                .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(HotFixObject, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
