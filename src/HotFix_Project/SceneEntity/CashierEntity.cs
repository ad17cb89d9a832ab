/*
 * Bar counter scene object. It exposes the spot where the bartender stands, and it keeps an
 * ordered list of waiting monster customers matched to standing slots. It also shows the remaining
 * beer, wine and whisky counts, refreshed whenever CoulmeAlcoholEvent fires. The constructor
 * subscribes to that event and OnDestroy unsubscribes. The first refresh happens in InitWithGo,
 * once the text meshes have been found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class CashierEntity : SceneEntityBase
    {
        private Vector2 _staffPos;
        private TextMesh beerCount;
        private TextMesh wineCount;
        private TextMesh whiskyCount;
        /// <summary>
        /// Arrival order of waiting customers. Index i corresponds to standing slot i in posQueue.
        /// </summary>
        List<Monster.MonsterEntity> MonsterQueue = new List<Monster.MonsterEntity>();
        /// <summary>
        /// Standing slots, filled from the CusPosList children in child order.
        /// </summary>
        List<Vector2> posQueue = new List<Vector2>();
        public CashierEntity()
        {
            EventHandler.CoulmeAlcoholEvent += OnCoulmeAlcoholEvent;
        }

        private void OnCoulmeAlcoholEvent()
        {
            // Reads the counts from player inventory data, so the labels always match the data at
            // the time of the event.
            beerCount.text = string.Format("剩 {0}", GameFacade.playerDataMgr.PlayerInvertoryData.beerCount);
            wineCount.text = string.Format("剩 {0}", GameFacade.playerDataMgr.PlayerInvertoryData.WineCount);
            whiskyCount.text = string.Format("剩 {0}", GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.CoulmeAlcoholEvent -= OnCoulmeAlcoholEvent;
        }

        public Vector2 StaffPos
        {
            get { return _staffPos;}
        }

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject obj)
        {
            base.InitWithGo(sceneEntityItem, obj);
            thisGO = obj;
            var listTrans = obj.transform.Find("CusPosList");
            // Fixed at init from the StaffPos child's world position. The enter state sends
            // bartenders there.
            _staffPos = obj.transform.Find("StaffPos").position;
            for (int i = 0; i < listTrans.childCount; i++)
            {
                posQueue.Add(listTrans.GetChild(i).position);
            }

            beerCount = obj.transform.Find("Tips/BeerCount").GetComponent<TextMesh>();
            wineCount = obj.transform.Find("Tips/WineCount").GetComponent<TextMesh>();
            whiskyCount = obj.transform.Find("Tips/WhiskyCount").GetComponent<TextMesh>();
            // Fills the labels now, without waiting for the first consume event.
            OnCoulmeAlcoholEvent();
        }

        public void AddInQueue(Monster.MonsterEntity monster)
        {
            MonsterQueue.Add(monster);
        }

        public void RemoveQueue(Monster.MonsterEntity monster)
        {
            // Removing a customer shifts everyone behind it forward one index, so GetCusPath then
            // returns the next slot up for them.
            MonsterQueue.Remove(monster);
        }

        /// <summary>
        /// 判断队伍中是否存在自己，以及能否前往点单
        /// </summary>
        public bool GetQueueState(Monster.MonsterEntity monster)
        {
            // Customers are matched by priviteID, not by reference. True only when the matching
            // entry sits at index 0, meaning that customer is first in line.
            for (int i = 0; i < MonsterQueue.Count; i++)
            {
                if (MonsterQueue[i].Data.UnitData.priviteID == monster.Data.UnitData.priviteID)
                {
                    if (i == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 获取队列位置的移动位置，根据index获取
        /// </summary>
        /// <param name="monster"></param>
        public Vector2 GetCusPath(Monster.MonsterEntity monster)
        {
            int index = 0;
            for (int i = 0; i < MonsterQueue.Count; i++)
            {
                if (MonsterQueue[i].Data.UnitData.priviteID == monster.Data.UnitData.priviteID)
                {
                    index = i;
                    // Example: the third customer in the list gets the third CusPosList slot.
                    return posQueue[index];
                }
            }

            // If the customer is not in the queue, the error is logged and slot 0 is returned. So
            // at least one CusPosList child is needed for this path.
            GameLogger.LogRed("【错误】" + monster.Data.UnitData.priviteID + "不存在于队列中");
            return posQueue[index];
        }
    }
}
