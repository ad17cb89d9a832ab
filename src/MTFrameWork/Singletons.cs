/*
 * Gives components a lazy global instance. Instance returns the cached one, else the first found
 * in the scene, else a new persistent GameObject carrying T. The static field exists once per T,
 * and MonoBehaviourInstance<T> reads the same one.
 */
using UnityEngine;

/// <summary>
/// 懒加载的MonoBehaviour单例：场景里找不到就新建一个挂着它的GameObject
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Only the first awakened instance is stored, and later ones leave _instance as it is. Types
    /// deriving from MonoBehaviourInstance, such as IEnumeratorTool, never run this, so they are
    /// reached only through Instance.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
    }
}

/// <summary>
/// 同上，小写instance的写法
/// </summary>
public class MonoBehaviourInstance<T> : MonoBehaviour where T : Component
{
    public static T instance => UnitySingleton<T>.Instance;
}

/// <summary>
/// 给热更层跑协程用的MonoBehaviour
/// </summary>
public class IEnumeratorTool : MonoBehaviourInstance<IEnumeratorTool>
{
}

/// <summary>
/// 主工程里演示协程的单例
/// </summary>
public class CoroutineDemo : UnitySingleton<CoroutineDemo>
{
    public void DoCoroutine(System.Collections.IEnumerator coroutine)
    {
        StartCoroutine(coroutine);
    }
}
