/*
 * Holds the player's save data and stores each part as a JSON file through an IPlayerDataLoader.
 * The parts are scene entities, inventory, basic data, staff, monsters, settings and a string
 * key-value store. GetInitCoroutine must finish before Init: it waits for the loader, then loads
 * each file or creates and saves defaults, then applies the saved language. Init reads
 * playerBasicData, which only exists after that load. Single parts are saved when
 * SavePlayerDataEvent fires, and SaveAllData writes every part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace HotFix_Project
{
    /**
     * 玩家数据管理器
     */
    public class PlayerDataMgr : BaseMgr
    {
        private PlayerInvertoryData _playerInvertoryData;

        private PlayerBasicData playerBasicData;

        private PlayerMonsterData _playerMonsterData;

        private PlayerSceneEntityData playerSceneEntityData;

        private PlayerStaffData playerStaffData;

        private PlayerSettingData playerSettingData;

        /// <summary>
        /// Free-form string store. It exists only after LoadPlayerData, so HasKey, GetValue and
        /// SetValue need the load to have run first.
        /// </summary>
        private Dictionary<string, string> _playerKvpData;

        /// <summary>
        /// Every read, write and clear goes through this loader. The constructor sets it to the
        /// local loader.
        /// </summary>
        private IPlayerDataLoader _dataLoader;

        public PlayerSceneEntityData PlayerSceneEntityData => playerSceneEntityData;

        public PlayerBasicData PlayerBasicData => playerBasicData;

         public PlayerStaffData PlayerStaffData => playerStaffData;

         public PlayerInvertoryData PlayerInvertoryData => _playerInvertoryData;
         public PlayerMonsterData PlayerMonsterData => _playerMonsterData;

        public PlayerSettingData PlayerSettingData => playerSettingData;

        public static bool isReGame = false;

        #region FileName

        public static readonly string PlayerSceneEntityDataName = "playerSceneEntityData.json";

        public static readonly string PlayerBasicDataName = "PlayerBasicData.json";

        public static readonly string PlayerStaffDataName = "playerStaffData.json";

        public static readonly string PlayerMonsterDataName = "playerMonsterData.json";

        public static readonly string PlayerSettingDataName = "playerSettingData.json";

        public static readonly string PlayerInvertoryDataName = "PlayerInvertoryData.json";


        public static readonly string PlayerMailDataName = "playerMailData.json";

        // Kvp存储 用于其他工具
        public static readonly string PlayerKvpDataName = "playerKvpData.json";

        #endregion

        

        public PlayerDataMgr(GameFacade facade) : base(facade)
        {
            _dataLoader = new LocalPlayerDataLoader();
        }

        /// <summary>
        /// WaitUntil checks the flag once per frame, so the coroutine waits for as long as the
        /// loader takes to call back. If the callback never comes, the coroutine never finishes.
        /// </summary>
        public IEnumerator GetInitCoroutine()
        {
            bool isComplete = false;
            // 初始化数据加载器
            _dataLoader.InitAsync(() => { isComplete = true; });
            // 等待初始化完成
            yield return new WaitUntil(()=> isComplete);
            // 加载数据
            LoadPlayerData();
            //加载语言数据			
            LanguageMgr.instance.ChangeLanguageType(PlayerSettingData.LanguageID);
        }

        
        /// <summary>
        /// Only the exact value 1 counts as registered. Freshly created basic data starts at 0.
        /// </summary>
        private bool FirstLoginToRegister()
        {
            return playerBasicData.isFirstRegistration==1;
        }

        /**
         * 保存所有数据
         */
        public void SaveAllData()
        {
            // Saves every part, including the key-value store. The key-value store is not handled
            // by OnSavePlayerData, so only this method writes it.
            SaveSceneEntityData();
            SaveBasicData();
            SaveStaffData();
            SavePetData();
            SaveSettingData();
            SaveKvpData();
            SaveInvertoryData();
            GameLogger.LogGreen("[PlayerData]保存数据");
        }

        /// <summary>
        /// 删除玩家数据
        /// </summary>
        public void DelAllDataAsync(Action onComplete)
        {
            // Clears only the stored files. The objects in memory stay as they are, so a later
            // SaveAllData would write them back.
            _dataLoader.ClearAllAsync(onComplete);
        }

        public bool HasKey(string key)
        {
            return _playerKvpData.ContainsKey(key);
        }

        public string GetValue(string key, string defaultValue = null)
        {
            if (HasKey(key))
                return _playerKvpData[key];
            return defaultValue;
        }

        public void SetValue(string key, string value)
        {
            // Overwrites any existing value. The change stays in memory until SaveAllData runs.
            _playerKvpData[key] = value;
        }

        /// <summary>
        /// A missing key returns the default without logging. A value that does not parse, such as
        /// "abc", is logged and also returns the default.
        /// </summary>
        public int GetIntValue(string key, int defaultValue = 0)
        {
            try
            {
                if (HasKey(key))
                {
                    return int.Parse(GetValue(key));
                }
            }
            catch (Exception error)
            {
                GameLogger.LogError($"Get Value failed {error}");
            }

            return defaultValue;
        }

        public void SetIntValue(string key, int value)
        {
            SetValue(key, value.ToString());
        }

        public override void Init()
        {
            base.Init();
            //注册数据存储事件
            EventHandler.SavePlayerDataEvent += OnSavePlayerData;
            
            
            GameLogger.Log("[PlayerData]用户数据加载结束,同步加载语言");
            // Fresh data has the value 0, so on first run the flag is set to 1 and the app version
            // is recorded. Both changes are in memory only until the basic data is saved. Once the
            // flag is 1, the version is not written again.
            if (!FirstLoginToRegister())
            {
                playerBasicData.isFirstRegistration = 1;
                playerBasicData.V = VersionMgr.instance.appVersion;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.SavePlayerDataEvent -= OnSavePlayerData;
        }

        public override void Update()
        {
            base.Update();
        }

        #region OnSaveData

        /// <summary>
        /// None, and any value not listed here, saves nothing.
        /// </summary>
        private void OnSavePlayerData(PlayerDataType playerDataType)
        {
            switch (playerDataType)
            {
                case PlayerDataType.None:
                    break;
                case PlayerDataType.Basic:
                    SaveBasicData();
                    break;
                case PlayerDataType.Invertory:
                    SaveInvertoryData();
                    break;
                case PlayerDataType.SceneEntity:
                    SaveSceneEntityData();
                    break;
                case PlayerDataType.Staff:
                    SaveStaffData();
                    break;
                case PlayerDataType.Monster:
                    SavePetData();
                    break;
                case PlayerDataType.Setting:
                    SaveSettingData();
                    break;
            }
        }

        #endregion

        #region Init

        /**
         * 初始化玩家场景数据
         */
        private void OnInitSceneEntityData()
        {
            // Builds one entry for each of the 20 listed entity types. Each entry uses the type's
            // integer value as its ID, level 0 and a bought list of {0}. The result is saved at
            // once, so the file exists from then on.
            playerSceneEntityData = new PlayerSceneEntityData();
            //初始化 游戏场景物体 array
            SceneEntityType[] sceneEntityTypeEnums = new SceneEntityType[]
            {
                SceneEntityType.OutDoor_CoreBuilding,
                SceneEntityType.OutDoor_Floor,
                SceneEntityType.Hall_Cashier,
                SceneEntityType.Hall_Floor,
                SceneEntityType.Hall_Table1,
                SceneEntityType.Hall_Table2,
                SceneEntityType.Hall_Table3,
                SceneEntityType.Hall_Table4,
                SceneEntityType.Hall_Stage,
                SceneEntityType.Hall_Billboard,
                SceneEntityType.Hall_Clock,
                SceneEntityType.Hall_Couch1,
                SceneEntityType.Hall_PottedPlant,
                SceneEntityType.Hall_TeaTable1,
                SceneEntityType.Hall_TeaTable2,
                SceneEntityType.Hall_Wall,
                SceneEntityType.Hall_WineCabinet,
                SceneEntityType.Hall_OrderScreen,
                SceneEntityType.Hall_Roof,
                SceneEntityType.Hall_Tablet,
            };
            //遍历物体
            foreach (var typeEnum in sceneEntityTypeEnums)
            {
                playerSceneEntityData.itemDetailsList.Add
                (
                    new PlayerSceneEntityData.ItemDetails
                    {
                        currentID = (int)typeEnum,
                        SceneEntityTypeEnum = typeEnum,
                        currentLevel = 0,
                        buyedList = new List<int> { 0 },
                    }
                );
            }
            //转json数据
            string playerSceneEntityDataJson = JsonMapper.ToJson(playerSceneEntityData);

            // Like the other OnInit methods, this one sets the field itself and saves the file.
            // LoadPlayerData relies on both.
            _dataLoader.SaveData(PlayerSceneEntityDataName, playerSceneEntityDataJson);
        }

        private void OnInitBasicData()
        {
            // Registration starts at 0, so Init marks it as registered on the same start-up.
            playerBasicData = new PlayerBasicData
            {
                V = "",
                isFirstRegistration = 0,
                day = 1,
                Perome = 1,
                coin = 10000,
            };

            string playerBasicDataJson = JsonMapper.ToJson(playerBasicData);
            _dataLoader.SaveData(PlayerBasicDataName, playerBasicDataJson);
        }

        private void OnInitStaffData()
        {
            playerStaffData = new PlayerStaffData()
            {
                itemDetailsList = new List<PlayerStaffData.ItemDetails>()
                {
                    new PlayerStaffData.ItemDetails()
                    {
                        ID = 10000,
                        Intimacy = 0,
                    }
                }
            };
            string playerStaffDataJson = JsonMapper.ToJson(playerStaffData);
            _dataLoader.SaveData(PlayerStaffDataName, playerStaffDataJson);
        }

        private void OnInitMonsterData()
        {
            // Starts with an empty list, not null, so later code can add to it directly.
            _playerMonsterData = new PlayerMonsterData()
            {
                itemDetailsList = new List<PlayerMonsterData.ItemDetails>()
            };
            string playerMonsterDataJson = JsonMapper.ToJson(_playerMonsterData);
            _dataLoader.SaveData(PlayerMonsterDataName, playerMonsterDataJson);
        }

        private void OnInitPlayerSettingData()
        {
            playerSettingData = new PlayerSettingData()
            {
                isPlayBgSound = true,
                isPlaySoundEffect = true,
                curPlayingBgMusic = 0,
            };
            
            //检测手机启动语言
            switch (Application.systemLanguage)
            {
                // Only Chinese and simplified Chinese system languages set LanguageID explicitly.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    playerSettingData.LanguageID = 0;
                    break;
            }
            


            string playerSettingDataJson = JsonMapper.ToJson(playerSettingData);
            _dataLoader.SaveData(PlayerSettingDataName, playerSettingDataJson);
        }
        
        
        
        private void OnInitInvertoryData()
        {
            // Starting stock is 10 of each drink, with fixed starting prices. Like the other
            // defaults, it is saved right away.
            _playerInvertoryData = new PlayerInvertoryData()
            {
                RawList = new List<PlayerInvertoryData.Raw>(),
                beerPrice = 98,
                WinePrice = 188,
                WhiskyPrice = 688,
                beerCount = 10,
                WineCount = 10,
                WhiskyCount = 10,
                CockTailRawCount = 10,
            };
            string playerInvertoryDataJson = JsonMapper.ToJson(_playerInvertoryData);
            _dataLoader.SaveData(PlayerInvertoryDataName, playerInvertoryDataJson);
        }


        #endregion

        #region Read

        /**
         * 读取玩家数据
         * @fileName 文件名
         * @onInit 无数据时的初始化
         * @target 读取到的数据
         */
        private void LoadPlayerData<T>(string fileName, Action onInit, ref T target)
        {
            // A file that is missing, empty or null sends the call to onInit. The ref target is
            // not assigned on that path, so onInit must itself set the field that matches target.
            // Malformed JSON is not caught here.
            if (_dataLoader.Exists(fileName))
            {
                // 读取数据
                var data = _dataLoader.LoadData(fileName);
                // 数据非空检查
                if (!string.IsNullOrEmpty(data))
                {
                    target = JsonMapper.ToObject<T>(data);
                    GameLogger.Log($"[PlayerData] Load Complete {fileName}");
                    return;
                }
            }

            GameLogger.Log($"[PlayerData] First Init {fileName}");
            // 第一次加载保存场景数据
            onInit.Invoke();
        }

        private void LoadPlayerData()
        {
            // Each part is loaded on its own, so one missing file resets only that part to its
            // defaults.
            LoadPlayerData(PlayerSceneEntityDataName, OnInitSceneEntityData, ref playerSceneEntityData);
            LoadPlayerData(PlayerInvertoryDataName, OnInitInvertoryData, ref _playerInvertoryData);
            LoadPlayerData(PlayerBasicDataName, OnInitBasicData, ref playerBasicData);
            LoadPlayerData(PlayerStaffDataName, OnInitStaffData, ref playerStaffData);
            LoadPlayerData(PlayerMonsterDataName, OnInitMonsterData, ref _playerMonsterData);
            LoadPlayerData(PlayerSettingDataName, OnInitPlayerSettingData, ref playerSettingData);
            // The key-value default is only created in memory. No file is written until
            // SaveAllData runs.
            LoadPlayerData(PlayerKvpDataName, () => { _playerKvpData = new Dictionary<string, string>(); }, ref _playerKvpData);
        }

        #endregion

        #region Save

        /**
         * 保存场景数据
         */
        public void SaveSceneEntityData()
        {
            // Before loading, the field is null and the save is skipped without any message. The
            // other Save methods follow the same guard.
            if (playerSceneEntityData != null)
            {
                var playerSceneEntityDataJson = JsonMapper.ToJson(playerSceneEntityData); //保存数据
                _dataLoader.SaveData(PlayerSceneEntityDataName, playerSceneEntityDataJson); //保存路径
            }
        }

        public void SaveBasicData()
        {
            if (playerBasicData != null)
            {
                var playerDataJson = JsonMapper.ToJson(playerBasicData); //保存数据
                _dataLoader.SaveData(PlayerBasicDataName, playerDataJson); //保存路径
            }
        }

        public void SaveStaffData()
        {
            if (playerStaffData != null)
            {
                var playerStaffDataJson = JsonMapper.ToJson(playerStaffData); //保存数据
                _dataLoader.SaveData(PlayerStaffDataName, playerStaffDataJson); //保存路径
            }
        }


        /**
         * 保存库存数据
         */
        public void SaveInvertoryData()
        {
            if (_playerInvertoryData != null)
            {
                var playerInvertoryDataJson = JsonMapper.ToJson(_playerInvertoryData); //保存数据
                _dataLoader.SaveData(PlayerInvertoryDataName, playerInvertoryDataJson); //保存路径
            }
        }

        public void SavePetData()
        {
            if (_playerMonsterData != null)
            {
                var playerMonsterDataJson = JsonMapper.ToJson(_playerMonsterData); //保存数据
                _dataLoader.SaveData(PlayerMonsterDataName, playerMonsterDataJson); //保存路径
            }
        }

        /**
         * 保存玩家设置数据
         */
        public void SaveSettingData()
        {
            if (playerSettingData != null)
            {
                var playerSettingDataJson = JsonMapper.ToJson(playerSettingData); //保存数据
                _dataLoader.SaveData(PlayerSettingDataName, playerSettingDataJson); //保存路径
            }
        }

        /**
         * 保存Kvp类型数据
         */
        private void SaveKvpData()
        {
            if (_playerKvpData != null)
            {
                var playerKvpDataJson = JsonMapper.ToJson(_playerKvpData); //保存数据
                _dataLoader.SaveData(PlayerKvpDataName, playerKvpDataJson); //保存路径
            }
        }

        #endregion
    }
}
