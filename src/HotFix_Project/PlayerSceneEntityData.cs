/*
 * Saved record of scene entities, with one ItemDetails per entity holding its ID, level and list
 * of bought items. Enum values are stored as strings, and the enum properties convert on each get
 * and set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 玩家场景数据
    /// </summary>
    public class PlayerSceneEntityData
    {
        public PlayerSceneEntityData()
        {
            itemDetailsList = new List<ItemDetails>();
        }

        /// <summary>
        /// The constructor creates the list, so a new instance can be filled without a null check.
        /// </summary>
        public List<ItemDetails> itemDetailsList { get; set; }

        public class ItemDetails
        {
            public SceneType SceneTypeEnum
            {
                // Enum.Parse throws if the stored string is null or is not a SceneType name.
                get => (SceneType)Enum.Parse(typeof(SceneType), sceneType);
                set => sceneType = value.ToString();
            }

            public string sceneType { get; set; }

            public SceneEntityType SceneEntityTypeEnum
            {
                // The string property SceneEntityType has the same name as the enum type. That is
                // why the string is reached through this, and the enum through global:: in the
                // constructor.
                get => (SceneEntityType)Enum.Parse(typeof(SceneEntityType), this.SceneEntityType);
                set => this.SceneEntityType = value.ToString();
            }

            public string SceneEntityType { get; set; }

            /// <summary>
            /// 当前Entity ID
            /// </summary>
            public int currentID { get; set; }

            /// <summary>
            /// 当前Entity 等级
            /// </summary>
            public int currentLevel { get; set; }

            /// <summary>
            /// 已购买列表 需要存储
            /// </summary>
            public List<int> buyedList { get; set; }

            public ItemDetails()
            {
                // Sets both strings to "None", so a new item can be read through its enum
                // properties before anything else is assigned.
                SceneTypeEnum = SceneType.None;
                SceneEntityTypeEnum = global::SceneEntityType.None;
            }
        }
    }
}
