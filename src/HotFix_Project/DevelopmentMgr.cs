/*
 * Loads the ingredient table from a cached JSON asset into one list per taste at construction, and
 * hands out random ingredients of a requested taste. Grid, storage and mixing work is passed
 * through to a RawController and a MixCtrl built in Init, so those calls need Init to have run
 * first. The constructor subscribes to the game-lose event, which clears the grid, and OnDestroy
 * unsubscribes. MixDrinksForCustomers records which monster is waiting for a drink before opening
 * the Development panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using HotFix_Project.Development;
using HotFix_Project.Monster;


namespace HotFix_Project
{
    public class DevelopmentMgr : BaseMgr
    {
        public const int LevelInterval = 4; //阶数间隔

        #region DevelopmentManage

        private RawController _rawController;
        private MixCtrl _mixCtrl;

        private bool[] _tickLast;

        #region ref

        private Button vegetablesBtn;
        private Button meatBtn;
        private GameObject developmentInfromGame;
        private Transform topRectTrans;

        #endregion

        private ParticleSystem _composeParticle;

        #endregion


        //生肉数据
        private List<RawDatas.ItemDetail> _sourList;
        private List<RawDatas.ItemDetail> _sweetList;
        private List<RawDatas.ItemDetail> _spicyList;
        private List<RawDatas.ItemDetail> _seasoningList;

        public DevelopmentMgr(GameFacade facade) : base(facade)
        {
            _sourList = new List<RawDatas.ItemDetail>();
            _sweetList = new List<RawDatas.ItemDetail>();
            _spicyList = new List<RawDatas.ItemDetail>();
            _seasoningList = new List<RawDatas.ItemDetail>();
            LoadRawData();

            EventHandler.GameLoseEvent += GameLose;
        }

        public void MixDrinksForCustomers(MonsterEntity monsterEntity)
        {
            // The monster is stored on the monster manager before the panel opens, so the panel's
            // continue button can serve it later.
            GameFacade.monsterMgr.WaitWineMonster = monsterEntity;
            GameFacade.uiMgr.PushPanel(UIPanelType.Development);//打开实验界面
        }
        public RawDatas.ItemDetail GetRandomRawData(TasteType tasteType)
        {
            switch (tasteType)
            {
                case TasteType.None:
                    break;
                case TasteType.Sour:
                    // Random.Range with int arguments excludes the maximum, so any index from 0 to
                    // Count - 1 can be picked; an empty list gives index 0, and the lookup throws.
                    return _sourList[UnityEngine.Random.Range(0, _sourList.Count)];
                case TasteType.Sweet:
                    return _sweetList[UnityEngine.Random.Range(0, _sweetList.Count)];
                case TasteType.Spicy:
                    return _spicyList[UnityEngine.Random.Range(0, _spicyList.Count)];
                case TasteType.Seasoning:
                    return _seasoningList[UnityEngine.Random.Range(0, _seasoningList.Count)];
                default:
                    throw new ArgumentOutOfRangeException(nameof(tasteType), tasteType, null);
            }

            // Reached only for None, which returns null rather than an ingredient.
            return null;
        }
        #region DevelopmentManage Methods

        public bool JudgeDevelopmentMetEnough()
        {
            return _mixCtrl.JudgeDevelopmentMetEnough();
        }

        public void RegisterTopRectTrans(Transform rt)
        {
            topRectTrans = rt;
        }

        public Transform GetTopRectTrans()
        {
            return topRectTrans;
        }

        #endregion

        private void GameLose()
        {
            // Only the grid is cleared on loss; the per-taste lists stay loaded.
            _rawController.ClearnGrid();
        }


        /// <summary>
        /// push之后，拿到AlcholData生成界面，并且扣三个食材
        /// </summary>
        /// <returns></returns>
        public AlcoholData.ItemDetail GetDevelopmentResult()
        {
            // Delegates to MixCtrl; the panel treats a null result as a failed mix and opens no
            // result pane.
            return _mixCtrl.DevelopmentWine();
        }

        /// <summary>
        /// 移除所有食物
        /// </summary>
        public void RemoveAllFoods()
        {
            _rawController.RemoveAllFoods();
        }

        public List<GridItem> GetAllGrid()
        {
            return _rawController.GetAllGrid();
        }

        public void GetOneTasteAndPushTasteGrid(TasteItem tasteItem)
        {
            _rawController.GetOneTasteAndPushTasteGrid(tasteItem);
        }

        /// <summary>
        /// 实例化网格
        /// </summary>
        public void GridInstance(Transform gridParent)
        {
            // Slot counts are fixed: 24 grid slots here, 6 raw-list slots and 3 shaker slots
            // below.
            _rawController.GridInstance(gridParent, 24);
        }


        /// <summary>
        /// 实例化原材料列表网格
        /// </summary>
        public void RawListInstance(Transform tasteParent)
        {
            _rawController.RawListInstance(tasteParent, 6);
        }

        /// <summary>
        /// 实例化投掷网格
        /// </summary>
        public void ShakerGridInstance(Transform shakerParent)
        {
            _rawController.ShakerGridInstance(shakerParent, 3);
        }
        /// <summary>
        /// 生成食物，塞进师塞贼格子里
        /// </summary>
        /// <param name="indexData"></param>
        /// <param name="id"></param>
        /// <param name="storageItemsRect"></param>
        public void GenerationFood(int indexData, int id, Transform storageItemsRect)
        {
            _rawController.UIGenerationFood(indexData, id, storageItemsRect);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            // The controller must exist before MixCtrl, which is built on top of it.
            _rawController = new RawController(this);
            _rawController.OnInit();
            _mixCtrl = new MixCtrl(_rawController);
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            _rawController.OnDestory();
            // Removes the handler added in the constructor, so a destroyed manager is no longer
            // called on loss.
            EventHandler.GameLoseEvent -= GameLose;
        }

        void LoadRawData()
        {
            // Parsing goes through LitJson; the Type setter on each entry turns the taste name
            // into the enum.
            var rawDatas = JsonMapper.ToObject<RawDatas>(ResMgr.Instance.GetAssetCache<TextAsset>("GameData/RawDatas.json").ToString());
            //添加到对应List
            foreach (var detail in rawDatas.itemDetails)
            {
                // None entries are dropped, and any enum value not listed here throws.
                switch (detail.TasteType)
                {
                    case TasteType.None:
                        break;
                    case TasteType.Sour:
                        _sourList.Add(detail);
                        break;
                    case TasteType.Sweet:
                        _sweetList.Add(detail);
                        break;
                    case TasteType.Spicy:
                        _spicyList.Add(detail);
                        break;
                    case TasteType.Seasoning:
                        _seasoningList.Add(detail);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
