/*
 * Keeps the current language and looks up translated strings loaded from GameData/I18N.json
 * through ResMgr. The LanguageType names double as the inner JSON keys.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum LanguageType
{
    中文,
    English
}

/// <summary>
/// 当前语言
/// </summary>
public class LanguageMgr
{
    public static readonly LanguageMgr instance = new LanguageMgr();

    public LanguageType language = LanguageType.中文;

    public void ChangeLanguageType(int type)
    {
        // There is no range check: an int outside the enum, say 5, gives a value whose ToString is
        // "5", so every GetStr lookup misses.
        language = (LanguageType)type;
    }
}

/// <summary>
/// 多语言文本：GameData/I18N.json，key -> {语言名: 文本}
/// </summary>
public class I18N
{
    public static readonly I18N instance = new I18N();

    private Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();

    public void Init()
    {
        var asset = ResMgr.Instance.GetAssetCache<TextAsset>("GameData/I18N.json");
        // If the asset is missing, the table loaded before, empty at start, is kept.
        if (asset != null)
        {
            _texts = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text);
        }
    }

    public static string GetStr(string key)
    {
        // Both the key and the current language's name, such as "English", must be present.
        // Otherwise a warning is logged and an empty string is returned.
        if (instance._texts.TryGetValue(key, out var texts) &&
            texts.TryGetValue(LanguageMgr.instance.language.ToString(), out var text))
        {
            return text;
        }

        GameLogger.LogWarning("[I18N]没有文本：" + key);
        return string.Empty;
    }
}

public class VersionMgr
{
    public static readonly VersionMgr instance = new VersionMgr();

    public string appVersion = "1.0.0";
}
