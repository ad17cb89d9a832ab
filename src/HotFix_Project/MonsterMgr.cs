/*
 * Keeps the customer (monster) entities currently in the scene and the customer data table used to
 * spawn them. The constructor loads the shared UI prefab and parses MonsterData.json, and Init
 * then hands control to MonsterCtrl, which receives this manager as its owner. Entities add and
 * remove themselves through RegisterMonster and RemoveMonster. The query methods scan that list in
 * registration order, so the earliest registered match wins.
 */
using DG.Tweening;
using HotFix_Project;
using HotFix_Project.Monster;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project
{
    public class MonsterMgr : BaseMgr 
    {
        /// <summary>
        /// Created with a back-reference to this manager; its Init runs only when this manager's
        /// Init runs.
        /// </summary>
        private MonsterCtrl _monsterCtrl;
        /// <summary>
        /// Registered entities in insertion order; RegisterMonster does not check for duplicates.
        /// </summary>
        private List<MonsterEntity> _monsterList;
        /// <summary>
        /// Filled once by LoadMonsterData in the constructor; GetRandomCusData picks from it.
        /// </summary>
        private List<MonsterDatas.ItemDetails> _monsterDatas;
        private MonsterEntity _waitWineMonster;

        /// <summary>
        /// Loaded once from the ResMgr cache and reused by CreateMonsterUI for every entity.
        /// </summary>
        private GameObject monsterUI;

        public MonsterMgr(GameFacade facade) : base(facade) 
        {
            _monsterList = new List<MonsterEntity>();
            _monsterDatas = new List<MonsterDatas.ItemDetails>();
            _monsterCtrl = new MonsterCtrl(this);
            monsterUI = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("Charactors/Monster/UI/MonsterUI.prefab");
            LoadMonsterData();
        }

        public void CreateMonsterUI(HotFix_Project.Monster.MonsterEntity monsterEntity)
        {
            monsterEntity.CreateUI(monsterUI);
        }
        /// <summary>
        /// For every other monster still in WaitingShop, closes its UI and reopens its need
        /// indicator. Alcohol reopens the point UI and Game reopens the game UI. Any other
        /// NeedsType is left closed. The passed entity itself is not touched.
        /// </summary>
        public void ReAllUIExitSelectMonster(MonsterEntity monsterEntity)
        {

            foreach (var monster in _monsterList)
            {
                if (monster.CurrentState == MonsterStateID.WaitingShop && monster != monsterEntity)
                {
                    monster.CloseUI();
                    switch (monster.NeedsType)
                    {
                        case NeedsType.Alcohol:
                            monster.OpenPointUI();
                            break;
                        case NeedsType.Game:
                            monster.OpenGameUI();
                          break;
                    }
                }
            }
        }
        public MonsterEntity WaitWineMonster
        {
            get { return _waitWineMonster; }
            set { _waitWineMonster = value; }
        }

        /// <summary>
        /// Returns the first WaitingShop monster whose needed alcohol is anything but CockTail, or
        /// null when none matches.
        /// </summary>
        public MonsterEntity FindWaitSettleMonster()
        {
            foreach(var monster in _monsterList)
            {
                if (monster.CurrentState == MonsterStateID. WaitingShop && monster.NeedAlcohol != AlcoholType.CockTail)
                {
                    return monster;
                }
            }
            return null;
        }

        public MonsterEntity[] GetAllHallCustomer()
        {
            // Returns a new array, so callers can iterate it while monsters register or remove
            // themselves without changing the snapshot.
            return _monsterList.ToArray();
        }

        public MonsterDatas.ItemDetails GetRandomCusData()
        {
            // The integer Random.Range excludes its upper bound, so every index from 0 to Count-1
            // can be picked. With an empty table, Range(0,0) returns 0 and the indexer throws
            // ArgumentOutOfRangeException.
            return _monsterDatas[UnityEngine.Random.Range(0, _monsterDatas.Count)];
        }
        /// <summary>
        /// Always returns true, even if the entity is already in the list.
        /// </summary>
        public bool RegisterMonster(MonsterEntity entity)
        {
            _monsterList.Add(entity);
            GameLogger.LogCyan("monster register:" + entity.Data.UnitData.priviteID);
            return true;
        }
        public bool RemoveMonster(MonsterEntity entity)
        {
            // List.Remove drops only the first occurrence and returns false when the entity was
            // not registered, in which case nothing is logged.
            if (!_monsterList.Remove(entity))
            {
                return false;
            }
            LogUtils.Log("_monsterList Count:" + _monsterList.Count);
            return true;
        }
        public MonsterEntity GetMonsterByID(int id)
        {
            // Returns the first entity with that priviteID, or null when none has it.
            return _monsterList.Find(a => a.Data.UnitData.priviteID == id);
        }
        public override void Init()
        {
            base.Init();
            _monsterCtrl.Init();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }
        public override void Update()
        {
            base.Update();
        }
        private void LoadMonsterData()
        {
            // Parses the cached JSON text with LitJson; a missing asset or malformed JSON throws
            // here, during construction.
            MonsterDatas monsterDatas = JsonMapper.ToObject<MonsterDatas>
                            (UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/MonsterData.json").ToString());
            foreach (MonsterDatas.ItemDetails item in monsterDatas.itemDetails)
            {
                _monsterDatas.Add(item);
            }
        }

    }
}
