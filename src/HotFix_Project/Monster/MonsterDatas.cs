/*
 * Stores monster records as a list of ItemDetails. Each record keeps its rarity as a string, which
 * two read-only properties parse into RarityType or PetGradeType on every read. Prices are kept as
 * strings and speeds as doubles. SetUnitData creates the nested Unit on first use before storing
 * the id in it.
 */
using System;
using System.Collections.Generic;

namespace HotFix_Project.Monster
{
    /// <summary>
    /// 怪物数据
    /// </summary>
    public class MonsterDatas
    {
        /// <summary>
        /// 怪物数据结构
        /// </summary>
        public class ItemDetails
        {

            public class Unit
            {
                public int priviteID;
            }
            public Unit unitData;

            public Unit UnitData { get => unitData;}

            /// <summary>
            /// Creates Unit only when it is missing, so later calls just overwrite priviteID on the
            /// same object.
            /// </summary>
            public void SetUnitData(int pID)
            {
                if (unitData == null)
                    unitData = new Unit();
                unitData.priviteID = pID;
            }

            // Json文件里的数据 怪物ID（和Item里的ID不同，虽然都是ID，但是含义不同，怪物ID不是物体ID）
            public int ID;
            public string demandList;
            public string dialogueList;
            public string Type { get; set; }
            //怪物稀有度  字符串和枚举的转换
            public string rarity { get; set; }
            /// <summary>
            /// Parsed on every read, so rarity must hold a RarityType member name; Enum.Parse
            /// throws on null or an unknown name.
            /// </summary>
            public RarityType EnumRarity { get => (RarityType)Enum.Parse(typeof(RarityType), rarity); }

            public PetGradeType rarityTypeEnum
            {
                get { return (PetGradeType)Enum.Parse(typeof(PetGradeType), rarity); }
                // Writes the enum's name back into rarity, so EnumRarity parses this same string,
                // but against RarityType.
                set { this.rarity = value.ToString(); }
            }
            // 中文名
            public string cn_Name { get; set; }
            // 怪物的各种价格的数据
            public string BathPrice { get; set; }

            public string ShearingPrice { get; set; }

            public string MedicalPrice { get; set; }

            public double MoveSpeed { get; set; }

            public double MoveTimeScale { get; set; }

            public double VisitorSpeed { get; set; }

            public double CheckoutSpeed { get; set; }

            public string UpLevelCoin { get; set; }
        }

        public List<ItemDetails> itemDetails
        {
            get;
            set;
        }
    }

}
