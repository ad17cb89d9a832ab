/*
 * Holds a list of scene object records and builds resource paths and a localized name from each
 * record's fields. The object type is stored as an enum behind a string property. The scene type
 * is stored as a string and parsed each time its enum view is read. The path builders join the
 * scene, the type and the level into prefab and icon locations.
 */
using System;
using System.Collections.Generic;


public class SceneEntityDatas
{
    public List<ItemDetails> itemDetails { get; set; }

    public class ItemDetails
    {
        public int ID { get; set; }

        public int Level { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        #region 场景物件类型
        /// <summary>
        /// Defaults to None, so the string property reads "None" until a value is set.
        /// </summary>
        private SceneEntityType seEnum = global::SceneEntityType.None;

        public string SceneEntityType
        {
            get { return seEnum.ToString(); }
            set
            {
                // Enum.Parse is case-sensitive and throws for null or for a name not in
                // SceneEntityType, which leaves the previous value in place.
                seEnum = (SceneEntityType)Enum.Parse(typeof(SceneEntityType), value);
            }
        }

        public SceneEntityType SceneEntityTypeEnum
        {
            get { return seEnum; }
            set { seEnum = value; }
        }

        #endregion

        public String SceneType { get; set; }


        public SceneType SceneTypeEnum
        {
            // Parses on every read, so it throws if SceneType is still null or holds a name that
            // is not in the enum.
            get { return (SceneType)(Enum.Parse(typeof(SceneType), SceneType)); }
            set { SceneType = value.ToString(); }
        }

        public double EnvironmentalScore { get; set; }

        public double VisitingSpeed { get; set; }


        #region 解锁

        public int UnlockNeedLevel { get; set; }

        public int UnlockNeedID { get; set; }

        public int UnlockNeedCoin { get; set; }

        #endregion


        #region 获取相关资源

        /// <summary>
        /// 获取物件预制体地址
        /// </summary>
        /// <returns></returns>
        public string GetPrefabsRoad()
        {
            // The type name appears twice, with a space before the level: scene X, type Y and
            // Level 2 give "SceneEntity/X/Y/Y 2.prefab".
            return "SceneEntity/" + SceneType + "/" + SceneEntityType + "/" + SceneEntityType + " " + Level + ".prefab";
        }

        /// <summary>
        /// The parameter hides the Level property, so this builds the path for any level without
        /// changing the record.
        /// </summary>
        public string GetPrefabsRoad(int Level)
        {
            return "SceneEntity/" + SceneType + "/" + SceneEntityType + "/" + SceneEntityType + " " + Level + ".prefab";
        }

        /// <summary>
        /// 获取物件图标地址
        /// </summary>
        /// <returns></returns>
        public string GetIconRoad()
        {
            // The icon path puts an underscore before the level, where the prefab path uses a
            // space: type Y at level 2 gives ".../Y/Y_2.png".
            return "Image/GUI/SceneEntityIcon/" + SceneEntityType + "/" + SceneEntityType + "_" + Level + ".png";
        }
        #endregion

        #region 获取相关信息

        public string GetName()
        {
            // ID 7 gives the key "seName_7". "Unknown" is passed as the second argument, where the
            // staff name lookup passes Name.
            return HotFix_Project.I18NUtils.GetText(string.Format("seName_{0}", ID), "Unknown");
        }
        #endregion
    }





}
