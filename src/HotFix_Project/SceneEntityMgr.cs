/*
 * Builds the static bar scenery and keeps the buildings (scene entities) that the player has
 * placed. The constructor instantiates background layers and hall lights and loads
 * SceneEntityDatas.json into a list and an ID-keyed dictionary. Init then spawns the player's
 * saved buildings through SceneEntityController, which calls back RegisterSceneEntity for each
 * one. After that, Init reads the walk positions and staff entrances into static fields and
 * subscribes ChangeLight to game-process changes. The static positions stay default (zero or null)
 * until Init has run, and OnDestroy removes the light subscription. UI methods update the player's
 * saved building records first and then swap the scene instance.
 */
using HotFix_Project.SceneEntity;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HotFix_Project
{
    public class SceneEntityMgr : BaseMgr
    {
        /// <summary>
        /// 场景物件数据表
        /// </summary>
        private readonly Dictionary<int, SceneEntityDatas.ItemDetails> _sceneEntityDatasDic = new Dictionary<int, SceneEntityDatas.ItemDetails>();

        /// <summary>
        /// 场景实体的 Json 数据
        /// </summary>
        private readonly Dictionary<int,SceneEntityDatas.ItemDetails> _sceneEntityHashLut = new Dictionary<int, SceneEntityDatas.ItemDetails>();
        /// <summary>
        /// 场景实体控制器
        /// </summary>
        private SceneEntityController sceneEntityController;
        /// <summary>
        /// 场景实体数据
        /// </summary>
        private List<SceneEntityDatas.ItemDetails> sceneEntityDatasList;
        /// <summary>
        /// 收银台实体
        /// </summary>
        private CashierEntity _cashierEntity;
        /// <summary>
        /// 场景中所有实体
        /// </summary>
        private List<SceneEntityBase> sceneEntitList;
        private List<SceneEntityBase> cosmeticCanUseList;

        /// <summary>
        /// 待机过道区域
        /// </summary>
        private List<SceneEntityBase> hallAvailableList;

        /// <summary>
        /// Parallax layers moved by ResetLocation; their starting Y values are stored alongside so
        /// that only X changes.
        /// </summary>
        private Transform lvhua;
        private Transform midBuild;
        private Transform sky;
        private float lvhuaY;
        private float midBuildY;
        private float skyY;
        /// <summary>
        /// Holds the showAnim value from the most recent RegisterSceneEntity call.
        /// </summary>
        public bool InitShowAnim = false;
        public SceneEntityMgr(GameFacade facade) : base(facade)
        {
            sceneEntityDatasList = new List<SceneEntityDatas.ItemDetails>();
            sceneEntitList = new List<SceneEntityBase>();
            sceneEntityController = new SceneEntityController();
            cosmeticCanUseList = new List<SceneEntityBase>();
            hallAvailableList = new List<SceneEntityBase>();
            var navmesh = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/NavMeshSurface.prefab");
            // The NavMesh instance is created at the prefab's own position and rotation and is not
            // kept.
            GameObject.Instantiate(navmesh, navmesh.transform.position, navmesh.transform.rotation);
            var sky = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/Outdoor_BackGround.prefab");
            // The local sky holds the prefab, and this.sky receives the instance's transform.
            this.sky = GameObject.Instantiate(sky, sky.transform.position, sky.transform.rotation).transform;
            var midBuild = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/Outdoor_MidBuild.prefab");
            GameObject.Instantiate(midBuild, midBuild.transform.position, midBuild.transform.rotation);
            var lvhua = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/Outdoor_FrontView.prefab");
            var go =GameObject.Instantiate(lvhua, lvhua.transform.position, lvhua.transform.rotation);
            // Transform.Find with a plain name searches direct children only, so the front-view
            // prefab needs a child named Lvhua; otherwise reading its position further down
            // throws.
            this.lvhua = go.transform.Find("Lvhua");
            var backBuild = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/Outdoor_BackBuild.prefab");
            var backGO = GameObject.Instantiate(backBuild, backBuild.transform.position, backBuild.transform.rotation);
            // The midBuild field holds the Outdoor_BackBuild instance, and this is the layer
            // ResetLocation moves at 0.28 of x. The Outdoor_MidBuild instance above is not kept.
            this.midBuild = backGO.transform;
            var halllight_d = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/HallLights_Dynamic.prefab");
            var d_go = GameObject.Instantiate(halllight_d, halllight_d.transform.position, halllight_d.transform.rotation);
            HallLights_Dynamic = d_go.transform;
            var hallight_s = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/HallLights_Static.prefab");
            var s_go = GameObject.Instantiate(hallight_s, hallight_s.transform.position, hallight_s.transform.rotation);
            HallLights_Static = s_go.transform;
            // Both light sets start hidden and stay hidden until ChangeLight receives Part1 or
            // Part2.
            HallLights_Static.gameObject.SetActive(false);
            HallLights_Dynamic.gameObject.SetActive(false);
            // The data table must be loaded in the constructor because Init's InitGenerateScene
            // looks up IDs in it.
            LoadSceneEntityData();
            // Base heights are read after instantiation so that ResetLocation can keep each layer
            // at its own Y.
            lvhuaY = this.lvhua.position.y;
            midBuildY = this.midBuild.position.y;
            skyY = this.sky.position.y;
        }
        /// <summary>
        /// These are static, shared by every instance, and set only in Init; until then the arrays
        /// are null and the positions are zero.
        /// </summary>
        private static Vector2[] _leftWordPos;
        private static Vector2[] _rightWordPos;
        
        private static Vector2 _hallEntrance;
        private static Vector2 _outDoorEntrance;
        private static Vector2 _salesmanEntrance;
        private static Vector2 _djEntrance;
        private static Vector2 _singerEntrance;
        private static Vector2 _auralEntrance;
        private static Vector2 _cleanerEntrance;
        private static Vector2 _bartenderEntrance;

        /// <summary>
        /// Picks a random element with an exclusive upper bound. Before Init, the array is null and
        /// this throws.
        /// </summary>
        public static Vector2 LeftWordPosRandom { get { return _leftWordPos[UnityEngine.Random.Range(0,_leftWordPos.Length)]; } }
        public static Vector2 RightWordPosRandom { get { return _rightWordPos[UnityEngine.Random.Range(0, _rightWordPos.Length)]; } }
        public static Vector2 HallEntrance { get { return _hallEntrance; } }
        public static Vector2 OutDoorEntrance { get { return _outDoorEntrance; } }

        /// <summary>
        /// None and HappyCat fall through to Vector2.zero, each staff job with an entrance returns
        /// its cached point, and any undefined enum value throws.
        /// </summary>
        public static Vector2 GetStaffEntrance(StaffJobType staffJobType)
        {
            switch (staffJobType)
            {
                case StaffJobType.None:
                case StaffJobType.HappyCat:
                    break;
                case StaffJobType.Bartender:
                    return _bartenderEntrance;
                case StaffJobType.Cleaner:
                    return _cleanerEntrance;
                case StaffJobType.Salesman:
                    return _salesmanEntrance;
                case StaffJobType.Singer:
                    return _singerEntrance;
                case StaffJobType.DJ:
                    return _djEntrance;
                case StaffJobType.Aural:
                    return _auralEntrance;
                default:
                    throw new ArgumentOutOfRangeException(nameof(staffJobType), staffJobType, null);
            }

            return Vector2.zero;
        }
        public CashierEntity CashierEntity
        {
            get {return _cashierEntity; }
        }
        /// <summary>
        /// 设置视觉差背景
        /// </summary>
        /// <param name="x"></param>
        public void ResetLocation(float x)
        {
            lvhua.position = new Vector2(x * -1.2f, lvhuaY);
            midBuild.position = new Vector2(x * 0.28f, midBuildY);
            sky.position = new Vector2(x * 0.95f, skyY);
        }
        /// <summary>
        /// 初始化场景
        /// </summary>
        public void InitGenerateScene()
        {
            // Each saved record names its active building by currentID. An ID missing from the
            // data table throws KeyNotFoundException from the dictionary.
            foreach (PlayerSceneEntityData.ItemDetails item in GameFacade.playerDataMgr.PlayerSceneEntityData.itemDetailsList)
            {
                SceneEntityDatas.ItemDetails itemDetails = _sceneEntityDatasDic[item.currentID];
                sceneEntityController.CreateSceneEntity(itemDetails,true);
            }
        }

        /// <summary>
        /// Matches by building type, not by ID, so any level of the same type is replaced by the
        /// new item.
        /// </summary>
        public void ChangeSceneEntity(SceneEntityDatas.ItemDetails sceneEntitysItem)
        {
            SceneEntityBase sceneEntity = sceneEntitList.Find(s => s.sceneEntityItem.SceneEntityTypeEnum == sceneEntitysItem.SceneEntityTypeEnum);
            if (sceneEntity != null)
            {
                // 原场景建筑存在， 推送新的场景实例
                sceneEntityController.PushSceneEntity(sceneEntity, sceneEntitysItem);
            }
            else
            {
                // Logged as an error, but the code still recovers by creating the entity fresh.
                GameLogger.LogError("[错误]切换场景实例时sceneEntityBase不应该为空");
                // 原场景建筑不存在，添加新场景实例
                sceneEntityController.CreateSceneEntity(sceneEntitysItem,false);
            }

        }

        /// <summary>
        /// 场景实体 创建完毕后调用: 删除旧场景实体对象, 添加新场景实体对象
        /// </summary>
        /// <param name="go"></param>
        /// <param name="sceneEntity"></param>
        /// <param name="sceneEntitysItem"></param>
        public bool RegisterSceneEntity(GameObject go, SceneEntityBase sceneEntity, SceneEntityDatas.ItemDetails sceneEntitysItem,bool showAnim)
        {
            InitShowAnim = showAnim;
            SceneEntityBase entity = sceneEntitList.Find(s => s.sceneEntityItem.SceneEntityTypeEnum == sceneEntitysItem.SceneEntityTypeEnum);
            if (entity == null)
            {
                sceneEntitList.Add(sceneEntity);
                sceneEntity.InitWithGo(sceneEntitysItem, go);
                if(sceneEntitysItem.SceneEntityTypeEnum == SceneEntityType.Hall_Cashier)
                {
                    _cashierEntity = sceneEntity as CashierEntity;
                }
            }
            else
            {
                entity.InitWithGo(sceneEntitysItem, go);
            }
            EventHandler.CallUIRefreshEvent(UIPanelType.MainMenu);
            return true;
        }

        /// <summary>
        /// 通过ID查找场景实体数据
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public SceneEntityDatas.ItemDetails GetSceneEntityDataByID(int ID)
        {
            // The dictionary indexer throws KeyNotFoundException for unknown IDs instead of
            // returning null.
            return _sceneEntityDatasDic[ID];
        }

        /// <summary>
        /// 通过类型查找场景实体
        /// </summary>
        /// <param name="setype"></param>
        /// <returns></returns>
        public SceneEntityBase GetSceneEntityByType(SceneEntityType setype)
        {
            SceneEntityBase sceneEntity = null;
            // Returns null when nothing of that type is registered; List.Find would also return
            // null on an empty list.
            if (sceneEntitList.Count > 0)
                sceneEntity = sceneEntitList.Find(s => s.sceneEntityItem.SceneEntityTypeEnum == setype);
            return sceneEntity;
        }

        /// <summary>
        /// 获取场景实体点位
        /// </summary>
        /// <param name="setype"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public Vector2 GetSceneEntityPointPos(SceneEntityType setype,string point)
        {
            // Throws NullReferenceException if no entity of that type is registered. The point is
            // a direct child name, and the returned position drops z.
            var entity = GetSceneEntityByType(setype);
            Transform trans = entity.thisGO.transform.Find(point);
            if(trans != null)
            {
                return trans.position;
            }
            else
            {
                GameLogger.LogError("没找到Point");
                return Vector2.zero;
            }
        }
        /// <summary>
        /// 检查特定场景是否已有购买
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool SceneEntityBuyedExists(int ID) 
        {
            if (ID <= 0) 
            {
                return true;
            }
            else 
            {
                SceneEntityDatas.ItemDetails itemDetails = GetSceneEntityDataByID(ID);
                foreach (var item in GameFacade.playerDataMgr.PlayerSceneEntityData.itemDetailsList)
                {
                    //同类型
                    if (item.SceneEntityType == itemDetails.SceneEntityType)
                    {
                        if (item.buyedList.Contains(itemDetails.Level))
                        {
                            //玩家有此建筑购买记录
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 通过场景实体类型获取当前等级
        /// </summary>
        /// <param name="setype"></param>
        /// <returns></returns>
        public int GetSceneEntityLevelByType(SceneEntityType setype)
        {
            foreach (var item in GameFacade.playerDataMgr.PlayerSceneEntityData.itemDetailsList)
            {
                // Record types are strings, so the enum is compared through ToString and must
                // match the stored name exactly.
                if (item.SceneEntityType == setype.ToString())
                {
                    GameLogger.LogWarning("已购买数量" + item.buyedList.Count);
                    // The level is the purchase count minus one. For buyedList [1,2,3] this
                    // returns 2, and for an empty list it returns -1. A type with no record
                    // returns 0.
                    return item.buyedList.Count - 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 寻找可用的场景
        /// </summary>
        /// <param name="customer"></param>
        /// <returns></returns>
        public SceneEntityOccupy FindAvailableSceneEntityForCustomer(HotFix_Project.Monster.MonsterEntity customer)
        {
            // Chooses a random hall entity and lets it assign a path to the customer. With none
            // available, it returns the default SceneEntityOccupy value.
            SceneEntityBase sceneEntityBase = FindShopSceneEntity();
            if (sceneEntityBase != null)
                return sceneEntityBase.EnterCusPath(customer);
            else
                return default(SceneEntityOccupy);
        }

        /// <summary>
        /// 添加待机过道列表
        /// </summary>
        /// <param name="se"></param>
        public bool AddHallSceneEntity(SceneEntityBase se)
        {

            // The Contains check keeps the list free of duplicates; the method returns true either
            // way.
            if (!hallAvailableList.Contains(se))
            {
                hallAvailableList.Add(se);
            }
            return true;
        }
        /// <summary>
        /// 移除待机过道列表
        /// </summary>
        /// <param name="se"></param>
        public bool RemoveHallSceneEntity(SceneEntityBase se)
        {
            // Removing something absent is ignored, and true is still returned.
            if (hallAvailableList.Contains(se))
            {
                hallAvailableList.Remove(se);
            }
            return true;
        }
        /// <summary>
        /// 寻找可用的商铺场景
        /// </summary>
        /// <returns></returns>
        public SceneEntityBase FindShopSceneEntity()
        {
            GameLogger.Log("hallAvailableList.Count:"+hallAvailableList.Count);
            // Random.Range with an exclusive maximum lets any index in the list be chosen.
            if(hallAvailableList.Count > 0)
            {
                return hallAvailableList[UnityEngine.Random.Range(0, hallAvailableList.Count)];
            }
            return null;
        }

        /// <summary>
        /// 更换场景建筑
        /// </summary>
        /// <param name="seData"></param>
        public void UIChangeSceneEntity(SceneEntityDatas.ItemDetails seData)
        {
            // Updates every saved record of that type, not just the first, before the scene
            // instance is swapped.
            foreach (var item in GameFacade.playerDataMgr.PlayerSceneEntityData.itemDetailsList)
            {
                if (item.SceneEntityType == seData.SceneEntityType)
                {
                    item.currentID = seData.ID;
                    item.currentLevel = seData.Level;
                }
            }
            ChangeSceneEntity(seData);
        }
        /// <summary>
        /// 获取场景数据列表
        /// </summary>
        /// <returns></returns>
        public List<SceneEntityDatas.ItemDetails> UIGetSceneEntityDatas()
        {
            return sceneEntityDatasList;
        }
        /// <summary>
        /// 解锁场景建筑
        /// </summary>
        /// <param name="sceneEntityType"></param>
        public void UIUnLockSceneEntity(SceneEntityType sceneEntityType)
        {
            var currentItem = GetSceneEntityByType(sceneEntityType);
            // Takes the next level's row to be the current ID plus one, so the data table must
            // give consecutive IDs to successive levels of a building type. Example: current ID 12
            // unlocks ID 13, and a missing 13 throws.
            var unlockID = currentItem.sceneEntityItem.ID + 1;
            var unlockSceneEntity = GetSceneEntityDataByID(unlockID);
        
            int needCoin = unlockSceneEntity.UnlockNeedCoin;
            // If CoulmeCoin returns false, nothing is unlocked and no UI changes.
            if (InventoryMgr.CoulmeCoin(needCoin, TradeType.Def))
            {
                // The purchase is recorded before UIChangeSceneEntity so that the saved record
                // holds the new level when the scene instance is swapped.
                UnlockSceneEntity(unlockSceneEntity);
                GameFacade.uiMgr.PopPanel(); 
                EventHandler.CallUIRefreshEvent(UIPanelType.MainMenu);
                UIChangeSceneEntity(unlockSceneEntity);
                // The tip shows the localized approval label followed by the unlocked row's
                // EnvironmentalScore.
                GameFacade.uiMgr.PiaoFenTips(string.Format("{0}/+{1}", I18N.GetStr("shopInformaUI_Approval"), unlockSceneEntity.EnvironmentalScore), 0.3f, false);
            }
        }
        /// <summary>
        /// 解锁场景建筑
        /// </summary>
        private void UnlockSceneEntity(SceneEntityDatas.ItemDetails unlockSceneEntity)
        {
            // 解锁场景建筑数据
            var playerSceneEntityData = GameFacade.playerDataMgr.PlayerSceneEntityData;
            // When the player has no record of this type, nothing is recorded and no hall-scene
            // event is raised. buyedList.Add does not check whether the level is already present.
            var sceneEntityItem = playerSceneEntityData.itemDetailsList.FirstOrDefault(i => i.SceneEntityType == unlockSceneEntity.SceneEntityType);
            if (sceneEntityItem != null)
            {
                sceneEntityItem.buyedList.Add(unlockSceneEntity.Level);
                EventHandler.CallHallSccenEvent(unlockSceneEntity.SceneTypeEnum);
            }
        }
        /// <summary>
        /// 家装相关跳转
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="sceneType"></param>
        /// <param name="sceneEntityType"></param>
        /// <param name="level"></param>
        public void UIJumpToSceneEntity(bool isOn, SceneType sceneType = SceneType.None, SceneEntityType sceneEntityType = SceneEntityType.None, int level = 1)
        {
            // The furnish event is raised before the Decorate panel is pushed, so subscribers see
            // the target before the panel opens.
            EventHandler.CallrefeshFurnishEventEvent(isOn, sceneType, sceneEntityType, level);
            GameFacade.uiMgr.PushPanel(UIPanelType.Decorate);
        }

        public override void Init()
        {
            base.Init();
            // Saved buildings are spawned first because the OutDoor_Floor lookup below needs that
            // entity registered. If it is missing, the as-cast gives null and the call throws.
            InitGenerateScene();
            // Argument 0 fills the left position set and 1 the right; both are stored statically
            // for LeftWordPosRandom and RightWordPosRandom.
            _leftWordPos = (GetSceneEntityByType(SceneEntityType.OutDoor_Floor) as OutDoorFloorEntity).GetLeftOrRightWordPos(0);
            _rightWordPos = (GetSceneEntityByType(SceneEntityType.OutDoor_Floor) as OutDoorFloorEntity).GetLeftOrRightWordPos(1);
            
            var teleGO = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("SceneEntity/AwakeLoad/Telept.prefab");
            // The teleport prefab must contain each named child directly, since Find returning
            // null makes the .transform access throw.
            var tele = GameObject.Instantiate(teleGO, teleGO.transform.position, teleGO.transform.rotation);
            _hallEntrance = tele.transform.Find("HallEntrance").transform.position;
            _outDoorEntrance = tele.transform.Find("OutDoorEntrance").transform.position;
            _salesmanEntrance = tele.transform.Find("SalesmanEntrance").transform.position;
            _cleanerEntrance = tele.transform.Find("CleanerEntrance").transform.position;
            _bartenderEntrance = tele.transform.Find("BartenderEntrance").transform.position;
            _auralEntrance = tele.transform.Find("AuralEntrance").transform.position;
            _singerEntrance = tele.transform.Find("SingerEntrance").transform.position;
            _djEntrance = tele.transform.Find("DJEntrance").transform.position;
            GameFacade.cameraMgr.ChangeScene(SceneType.OutDoor);
            // Subscribed once per Init; OnDestroy removes it, so each Init should be paired with
            // one OnDestroy.
            HotFix_Project.EventHandler.GameProcessEvent += ChangeLight;
        }


        /// <summary>
        /// 将游戏场景实体数据从本地 Json 读出
        /// </summary>
        private void LoadSceneEntityData()
        {
            SceneEntityDatas sceneEntityDatas = JsonMapper.ToObject<SceneEntityDatas>
                            (UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/SceneEntityDatas.json").ToString());
            foreach (SceneEntityDatas.ItemDetails item in sceneEntityDatas.itemDetails)
            {
                sceneEntityDatasList.Add(item);
                // The list keeps every row, while the dictionary keeps only the last row per ID.
                _sceneEntityDatasDic[item.ID] = item;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            HotFix_Project.EventHandler.GameProcessEvent -= ChangeLight;
        }
        private Transform HallLights_Dynamic;
        private Transform HallLights_Static;
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Part1 shows only the static lights and Part2 only the dynamic ones. GameOver and Prepare
        /// hide both, and any other value throws back through CallGameProcessPushEvent.
        /// </summary>
        private void ChangeLight(GameProcess gp)
        {
            switch (gp)
            {
                case GameProcess.Part1:
                    HallLights_Static.gameObject.SetActive(true);
                    HallLights_Dynamic.gameObject.SetActive(false);
                    break;
                case GameProcess.Part2:
                    HallLights_Static.gameObject.SetActive(false);
                    HallLights_Dynamic.gameObject.SetActive(true);
                    break;
                case GameProcess.GameOver:
                    HallLights_Static.gameObject.SetActive(false);
                    HallLights_Dynamic.gameObject.SetActive(false);
                    break;
                case GameProcess.Prepare:
                    HallLights_Static.gameObject.SetActive(false);
                    HallLights_Dynamic.gameObject.SetActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gp), gp, null);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls, including their argument evaluation, are left
        /// out of builds where DEBUG is not defined at the call site.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void LogEntityInfo(string name,string key,object value)
        {
            LogUtils.Log(string.Format("Evtenor: {0} {1} :{2}", name, key, value));
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void LogWithTag(string info)
        {
            LogUtils.Log("Evtenor: " + info);
        }
    }
}
