/*
 * Loads assets through AssetFiles and caches them by type name and path, so one path asked for as
 * two types is cached twice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理：按AssetsPackage下的路径加载并缓存
/// </summary>
public class ResMgr : UnitySingleton<ResMgr>
{
    private readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

    public T GetAssetCache<T>(string path) where T : Object
    {
        var key = typeof(T).Name + ":" + path;
        // A cached entry that compares equal to null, as a destroyed one does, is loaded again.
        if (_cache.TryGetValue(key, out var cached) && cached != null)
        {
            return cached as T;
        }

        var asset = AssetFiles.Load(path, typeof(T)) as T;
        // Failures are not cached, so a later call retries.
        if (asset == null)
        {
            GameLogger.LogError($"[ResMgr]找不到资源：{path}");
            return null;
        }

        _cache[key] = asset;
        return asset;
    }
}
