/*
 * Turns the contents of the shaker slots owned by a RawController into a drink.
 * JudgeDevelopmentMetEnough checks that every shaker slot is filled. DevelopmentWine then averages
 * the ingredients' level and quality, destroys them, empties their slots and returns a randomly
 * picked drink entry stamped with those averages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Development
{
    /// <summary>
    /// 调酒相关系统
    /// </summary>
    public class MixCtrl
    {
        RawController _rawController;

        GameObject WineEntity;

        public MixCtrl(RawController rawController)
        {
            _rawController = rawController;

            WineEntity = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Invertory/WineItem.prefab");
        }

        /// <summary>
        /// 判断是否满足原料了解条件
        /// </summary>
        /// <returns></returns>
        public virtual bool JudgeDevelopmentMetEnough()
        {
            // With no shaker slots the loop never runs and the method returns true.
            foreach (GridItem grid in _rawController.GetShakerList())
            {
                if (grid.RawItem == null) return false;
            }
            return true;
        }

        /// <summary>
        /// 抽取道具
        /// </summary>
        /// <returns></returns>
        public virtual AlcoholData.ItemDetail DevelopmentWine()
        {
            var allRaw = new AlcoholMatch()
            {
                TasteTypes = new List<TasteType>()
            };
            int levelSum = 0; //等级总和
            int qualitySum = 0; //品质总和
            var shakerList = _rawController.GetShakerList();
            foreach (var grid in shakerList)
            {
                allRaw.TasteTypes.Add(grid.RawItem.RawData.TasteType);
                levelSum += grid.RawItem.Level;
                qualitySum += grid.RawItem.Quality;
            }
            // Integer division truncates: qualities 1, 2 and 2 sum to 5, and 5 / 3 gives 1.
            allRaw.Quality = qualitySum / shakerList.Count;
            allRaw.Level = levelSum / shakerList.Count;
            foreach (var grid in shakerList)
            {
                grid.RawItem.thisGO.AddComponent<DestoryLocal>().DoDestory();
                grid.RemoveFoodItem();
            }

            // Unity's integer Random.Range excludes its upper bound, so the ID falls in 10000 to
            // 10019.
            int alcoholID = Random.Range(10000, 10020);

            AlcoholData.ItemDetail wine = GameFacade.inventoryMgr.AlcoholData.itemDetails.Find(a => a.ID == alcoholID);
            wine.DynamicProp.Level = allRaw.Level;
            wine.DynamicProp.Rarity = allRaw.Quality;
            return wine;
        }
    }
}
