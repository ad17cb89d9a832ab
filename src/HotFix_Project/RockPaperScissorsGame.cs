using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 猜拳小游戏
    /// </summary>
    public class RockPaperScissorsGame
    {
    }
}
