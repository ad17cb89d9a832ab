/*
 * Player settings saved as JSON: language, track index and the background-music and sound-effect
 * switches that AudioMgr checks before playing.
 */
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 玩家设置数据
    /// </summary>
    public class PlayerSettingData
    {
        public PlayerSettingData()
        {
        }
        //语言配置
        public int LanguageID { get; set; }
        public string StoreName { get; set; }

        public int Music { get; set; }

        public int Sound { get; set; }


        /// <summary>
        /// Index 0 to 2 of the background track. AudioMgr writes it and turns it into a path.
        /// </summary>
        public int curPlayingBgMusic { get; set; }

        public bool isPlayBgSound { get; set; }
        public bool isPlaySoundEffect { get; set; }
    }
}
