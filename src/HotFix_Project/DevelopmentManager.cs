/*
 * Declares pet-category, pet-grade, rarity and player-data enums, plus an interface that loads and
 * saves player data as strings keyed by name.
 */
using System;

public enum PetUIType
{
    Cat,
    Dog,
    Whole
}

/// <summary>
/// Same order as RarityType, so N to SP share values 0 to 4, and Whole takes 5.
/// </summary>
public enum PetGradeType
{
    N,
    R,
    SR,
    SSR,
    SP,
    Whole
}

public enum RarityType
{
    N,
    R,
    SR,
    SSR,
    SP
}

public enum PlayerDataType
{
    None,
    Basic,
    Invertory,
    SceneEntity,
    Staff,
    Monster,
    Setting
}

namespace HotFix_Project
{
    public interface IPlayerDataLoader
    {
        void InitAsync(Action onComplete);
        bool Exists(string name);
        string LoadData(string name);
        void SaveData(string name, string data);
        void ClearAllAsync(Action onComplete);
    }
}
