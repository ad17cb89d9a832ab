/*
 * Keeps each player data section as a text file under Unity's persistent data path, named by that
 * section's name constant. InitAsync must run first: it fills the list of allowed names that
 * Exists, LoadData and ClearAllAsync use. It then calls its callback at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalPlayerDataLoader : IPlayerDataLoader
{
    private string _rootPath;
    private List<string> _legalNames;

    /// <summary>
    /// onComplete is called with Invoke, not ?.Invoke, so a null callback throws here, unlike in
    /// ClearAllAsync.
    /// </summary>
    public void InitAsync(Action onComplete)
    {
        GameLogger.Log("[PlayerData]持久化路径：" + Application.persistentDataPath);
        _rootPath = Application.persistentDataPath;

        _legalNames = new List<string>();
        _legalNames.Add(PlayerDataMgr.PlayerSceneEntityDataName);
        _legalNames.Add(PlayerDataMgr.PlayerBasicDataName);
        _legalNames.Add(PlayerDataMgr.PlayerStaffDataName);
        _legalNames.Add(PlayerDataMgr.PlayerMonsterDataName);
        _legalNames.Add(PlayerDataMgr.PlayerSettingDataName);
        _legalNames.Add(PlayerDataMgr.PlayerMailDataName);
        _legalNames.Add(PlayerDataMgr.PlayerInvertoryDataName);
        _legalNames.Add(PlayerDataMgr.PlayerKvpDataName);
        onComplete.Invoke();
    }

    public bool Exists(string name)
    {
        // An unknown name reports false instead of throwing, unlike LoadData.
        if (!_legalNames.Contains(name))
            return false;

        return File.Exists(ToPath(name));
    }

    public string LoadData(string name)
    {
        if (!_legalNames.Contains(name))
            throw new Exception("Illegal name " + name);
        return File.ReadAllText(ToPath(name));
    }

    public void SaveData(string name, string data)
    {
        File.WriteAllText(ToPath(name), data);
    }

    public void ClearAllAsync(Action onComplete)
    {
        string rootDir = Application.persistentDataPath;
        if (Directory.Exists(rootDir))
        {
            foreach (var name in _legalNames)
            {
                // File.Delete does not throw for a missing file, so a save with only some sections
                // present clears without error.
                File.Delete(Path.Combine(rootDir, name));
            }
        }

        onComplete?.Invoke();
    }

    private string ToPath(string name)
    {
        return Path.Combine(_rootPath, name);
    }
}
