/*
 * Small, unrelated helpers for game code. They look up objects under a prefab by name and sprites
 * in an icon list by name, destroy a GameObject after a delay, write debug text, and switch UI
 * input off and on through the current EventSystem. A dictionary read gives the default value when
 * the key is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按名字取预制体里的物体或组件
/// </summary>
public class PrefabBinder : MonoBehaviour
{
    /// <summary>
    /// The search is depth-first and starts with this object itself, so the first match in child
    /// order wins. When nothing matches, it logs an error and returns null.
    /// </summary>
    public T GetObj<T>(string objName) where T : Object
    {
        var found = FindDeep(transform, objName);
        if (found == null)
        {
            GameLogger.LogError($"[PrefabBinder]{name}里没有{objName}");
            return null;
        }

        // When the caller asks for GameObject, it returns the found object itself; any other type
        // is read with GetComponent, so it is null when the found object lacks that component.
        if (typeof(T) == typeof(GameObject))
        {
            return found.gameObject as T;
        }

        return found.GetComponent(typeof(T)) as T;
    }

    private static Transform FindDeep(Transform parent, string objName)
    {
        if (parent.name == objName)
        {
            return parent;
        }

        foreach (Transform child in parent)
        {
            var found = FindDeep(child, objName);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}

/// <summary>
/// 延时销毁自身
/// </summary>
public class DestoryLocal : MonoBehaviour
{
    /// <summary>
    /// With the default delay of 0, the object is destroyed without waiting.
    /// </summary>
    public void DoDestory(float delay = 0)
    {
        Destroy(gameObject, delay);
    }
}

/// <summary>
/// 调试用的场景文字
/// </summary>
public class TestText : MonoBehaviour
{
    public void WriteText(string text)
    {
        GetComponent<TextMesh>().text = text;
    }
}

/// <summary>
/// 屏蔽/恢复玩家的UI输入
/// </summary>
public static class InputUtils
{
    public static void DisablePlayerInput()
    {
        if (EventSystem.current != null)
        {
            // While this is disabled, clicks sent by the player tool still advance frames but are
            // not delivered.
            EventSystem.current.enabled = false;
        }
    }

    public static void EnablePlayerInput()
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.enabled = true;
        }
    }
}

public static class DictionaryExtensions
{
    public static TValue TryGet<TKey, TValue>(this System.Collections.Generic.Dictionary<TKey, TValue> dict, TKey key)
    {
        // A missing key leaves value at the type's default, e.g. 0 for int and null for a class.
        dict.TryGetValue(key, out var value);
        return value;
    }
}

namespace SO
{
    /// <summary>
    /// 道具图标表
    /// </summary>
    public class GameIconSO : ScriptableObject
    {
        public System.Collections.Generic.List<Sprite> icons = new System.Collections.Generic.List<Sprite>();

        public Sprite Find(string iconName)
        {
            // Null entries in the list are skipped. A missing name logs a warning and returns
            // null.
            var icon = icons.Find(s => s != null && s.name == iconName);
            if (icon == null)
            {
                GameLogger.LogWarning("[GameIconSO]没有图标：" + iconName);
            }

            return icon;
        }
    }
}
