/*
 * Staff manager: on construction it loads the staff definition table from a cached JSON asset into
 * a dictionary keyed by ID. On Init it creates a staff instance through StaffCtrl for every record
 * in the player's saved staff list. Further staff can be created by ID, either as regular staff
 * that are also added to that saved list, or through the controller's conditional path, which
 * leaves the list unchanged. It also keeps a registry of live staff entities and can drop a
 * temporary staff from the controller.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project
{
    public class StaffMgr : BaseMgr
    {
        Staff.StaffCtrl _staffController;
        List<Staff.StaffEntity> _staffList;
        private bool _autoStaff;
        private Dictionary<int, StaffDatas.ItemDetails> staffDataDic;

        public StaffMgr(GameFacade facade) : base(facade)
        {
            _staffController = new Staff.StaffCtrl(this);
            staffDataDic = new Dictionary<int, StaffDatas.ItemDetails>();
            _staffList = new List<Staff.StaffEntity>();

            // Runs last, after the dictionary exists; a duplicate ID in the JSON makes
            // Dictionary.Add throw and aborts construction.
            LoadStaffData();
        }

        /// <summary>
        /// 根据员工ID获取某员工数据
        /// </summary>
        public StaffDatas.ItemDetails GetStaffDataByID(int id)
        {
            StaffDatas.ItemDetails staffData;
            // An unknown ID leaves the result at the type's default value instead of throwing.
            staffDataDic.TryGetValue(id, out staffData);
            return staffData;
        }

        /// <summary>
        /// 获取所有员工数据
        /// </summary>
        public Dictionary<int, StaffDatas.ItemDetails>.ValueCollection GetAllStaffData()
        {
            return staffDataDic.Values;
        }

        /// <summary>
        /// ID是不是解锁
        /// </summary>
        public bool StaffIsUnlock(int staffId = 104)
        {
            // A staff counts as unlocked only if its ID appears in the player's saved staff list,
            // found by a linear scan.
            foreach (PlayerStaffData.ItemDetails i in GameFacade.playerDataMgr.PlayerStaffData.itemDetailsList)
            {
                if (i.ID.Equals(staffId))
                {
                    return true;
                }
            }
            return false;
        }

        #region 属性

        public bool AutoStaff
        {
            get { return _autoStaff; }
            set
            {
                _autoStaff = value;
            }
        }


        #endregion

        /// <summary>
        /// Duplicates are not checked, so the same entity can be registered twice, and the method
        /// always reports true.
        /// </summary>
        public bool RegisterStaff(Staff.StaffEntity se)
        {
            _staffList.Add(se);
            return true;
        }

        public bool RemoveStaff(Staff.StaffEntity se)
        {
            return _staffList.Remove(se);
        }

        public void PayWages()
        {
        }

        /// <summary>
        /// 控制台调用，拿到员工名生成员工
        /// </summary>
        /// <param name="staffID">员工ID</param>
        public void CreateConditionalStaffByID(int staffID)
        {
            if (GameFacade.staffMgr.StaffIsUnlock(staffID) == false)
            {
                // Indexing the table throws KeyNotFoundException for an ID missing from the staff
                // data.
                StaffDatas.ItemDetails staffData = staffDataDic[staffID];

                PlayerStaffData.ItemDetails playerStaffData = new PlayerStaffData.ItemDetails
                {
                    ID = staffDataDic[staffID].ID,
                    Intimacy = 0,
                };

                // Unlike CreateStaffByID, the new record is not added to the player's saved list,
                // so StaffIsUnlock stays false for this ID.
                _staffController.CreateConditional(playerStaffData);
            }
        }
        public void TemporaryStaffsDoExit(Staff.StaffEntity staffEntity)
        {
            foreach (Staff.StaffEntity item in _staffController.temporaryStaffs)
            {
                if (item == staffEntity)
                {
                    _staffController.temporaryStaffs.Remove(staffEntity);
                    // Returning right after the removal means the loop never continues over the
                    // collection it just modified.
                    return;
                }
            }
        }

        /// <summary>
        /// 控制台调用，拿到员工名生成员工
        /// </summary>
        /// <param name="staffID">员工ID</param>
        public void CreateStaffByID(int staffID)
        {
            if (GameFacade.playerDataMgr.PlayerStaffData.FindStaffDataByID(staffID) == null)
            {
                StaffDatas.ItemDetails staffData = staffDataDic[staffID];

                PlayerStaffData.ItemDetails playerStaffData = new PlayerStaffData.ItemDetails
                {
                    ID = staffDataDic[staffID].ID,
                    Intimacy = 0,
                };

                // The record is saved before the staff is generated, and the FindStaffDataByID
                // check above keeps a second call with the same ID from adding it again.
                GameFacade.playerDataMgr.PlayerStaffData.itemDetailsList.Add(playerStaffData);
                _staffController.GenerateStaff(playerStaffData);
            }
        }

        /// <summary>
        /// 游戏开始时初始化所有员工
        /// </summary>
        public void GameStartCreate()
        {
            foreach (PlayerStaffData.ItemDetails itemDetails in GameFacade.playerDataMgr.PlayerStaffData.itemDetailsList)
            {
                GameLogger.LogError("创建员工");
                _staffController.InitGenerateStaff(itemDetails);
            }
        }

        public override void Init()
        {
            base.Init();
            // Creation reads the player's saved staff list, so player data must already be loaded
            // when Init runs.
            GameStartCreate();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void Update()
        {
            base.Update();
        }

        //加载员工数据
        void LoadStaffData()
        {
            StaffDatas staffDatas = JsonMapper.ToObject<StaffDatas>(UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/StaffDatas.json").ToString());

            foreach (StaffDatas.ItemDetails i in staffDatas.itemDetails)
            {
                staffDataDic.Add(i.ID, i);
            }

        }
    }

}
