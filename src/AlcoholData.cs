/*
 * Data shapes for drinks: AlcoholData holds the item list that InventoryMgr maps from a JSON
 * asset. Each ItemDetail carries requirements, a price and a comma-separated synthesis string that
 * is mirrored as a list. AlcoholDemandData is what ComparisonAlcohol scores an ItemDetail against.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MTFrameWork;
using UnityEngine;

public class AlcoholData
{
    public List<ItemDetail> itemDetails { get; set; }

    public class ItemDetail
    {
        public ItemDetail()
        {
            // DynamicProp is created here, so Level and Rarity can be used on a new item without a
            // null check.
            DynamicProp=new DynamicProperties();
        }
        public int ID { get; set; }
        public string AlcoholType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Vol { get; set; }
        public int NeedLevel { get; set; }
        public int NeedRarity { get; set; }
        public int Price { get; set; }

        public string _synthesi
        {
            get;
            set;
        }

        public string Synthesi
        {
            get
            {
                return _synthesi;
            }
            set
            {
                _synthesi = value;

                /*
                 把数据同时保存到两个字段里
                 这里就是对Synthesi传入的string数据分割成List数据保存在_synthesiList里
                 */

                string[] vs = value.Split(',');
                // Each set rebuilds the list from a split on commas with no trimming: "1, 2" gives
                // "1" and " 2", an empty string gives one empty entry, and null throws at Split.
                List<string> list = new List<string>();
                foreach (var item in vs)
                {
                    list.Add(item);
                }

                _synthesiList = list;
            }
        }


        public List<string> _synthesiList {get;
            set;
        }


        /// <summary>
        /// Returns the same list instance the Synthesi setter built, or null if Synthesi has not
        /// been set.
        /// </summary>
        public List<string> SynthesiList { get { return (_synthesiList); } }

        public DynamicProperties DynamicProp { get; set; }

        public class DynamicProperties
        {
            public int Level { get; set; }
            public int Rarity { get; set; }

        }

    }




}

public class AlcoholDemandData
{

    public int LevelDemand { get; set; }
    public int RarityDemand { get; set; }
    //需求的口感类型

    public List<TasteType> TasteType { get; set; }




}
