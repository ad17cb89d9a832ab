/*
 * Static hub that builds, initializes and ticks the game's managers. Init starts a coroutine that
 * sets the culture, configures logging and constructs each manager with the shared Instance. It
 * waits for player data to load, calls every Init in a set order and then reports completion to
 * HotFixMgr. Update, FixedUpdate and OnDestroy pass through to the managers and then to
 * EventHandler. The focus and quit hooks save player data and pause or resume time.
 */
using System.Collections;
using System.Globalization;
using System.Threading;
using HotFix_Project.Pool;
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 游戏门面，所有的Mgr管理类都由它创建，然后挂载到这个类的生命周期中。实现面向接口编程
    /// 其实就是一个统筹各个管理器的类
    /// 管理器对外的接口都应该在Facade中提供一份访问入口
    /// </summary>
    public class GameFacade
    {
        public static UIMgr uiMgr;

        public static CameraMgr cameraMgr;

        public static PlayerDataMgr playerDataMgr;

        public static SceneEntityMgr sceneEntityMgr;

        public static InventoryMgr inventoryMgr;

        public static MonsterMgr monsterMgr;

        public static StaffMgr staffMgr;

        public static AudioMgr audioMgr;

        public static RedDotMgr redDotMgr;

        public static GameObjectPoolMgr gameObjectPoolMgr;

        public static ActivitiesMgr activitiesMgr;

        public static GameProcessMgr gameProcessMgr;

        public static DevelopmentMgr developMgr;

        public static IAACtrl IAA_Ctrl;

        public static GameFacade Instance = new GameFacade();

        public static void Init()
        {
            IAA_Ctrl = new IAACtrl();
            // Setup runs as a coroutine on the IEnumeratorTool host, so Init returns before the
            // managers exist. The manager fields stay unassigned until the coroutine has gone past
            // each constructor.
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(GetInitCoroutine());
        }

        private static IEnumerator GetInitCoroutine()
        {
            // Forcing an English culture makes number and date formatting and parsing on this
            // thread the same on every device.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");

            I18N.instance.Init();

            UnitySingleton<LogCat>.Instance.SetOpenLogCat(HotConfig.openLogCat);
            GameLogger.s_debugLogEnable = HotConfig.s_debugLogEnable;
            GameLogger.s_warningLogEnable = HotConfig.s_warningLogEnable;
            GameLogger.s_errorLogEnable = HotConfig.s_errorLogEnable;

            GameLogger.LogYellow("[GameFacade]初始化Manager……");
            gameObjectPoolMgr = new GameObjectPoolMgr(Instance);//gameObjectPoolMgr实例初始化 

            uiMgr = new UIMgr(Instance);
            cameraMgr = new CameraMgr(Instance);
            playerDataMgr = new PlayerDataMgr(Instance);
            // Everything after this yield is built only once the player data coroutine finishes.
            // During the wait, uiMgr, cameraMgr and the pool manager already exist, but the later
            // managers are still null.
            yield return playerDataMgr.GetInitCoroutine();
            sceneEntityMgr = new SceneEntityMgr(Instance);
            inventoryMgr = new InventoryMgr(Instance);
            monsterMgr = new MonsterMgr(Instance);
            staffMgr = new StaffMgr(Instance);
            audioMgr = new AudioMgr(Instance);
            redDotMgr = new RedDotMgr(Instance);
            activitiesMgr = new ActivitiesMgr(Instance);
            gameProcessMgr = new GameProcessMgr(Instance);
            developMgr = new DevelopmentMgr(Instance);
            // Construction and Init are separate passes, so every manager object exists before any
            // Init runs. uiMgr.Init pushes the main menu here.
            uiMgr.Init();
            gameObjectPoolMgr.Init();
            cameraMgr.Init();
            audioMgr.Init();

            playerDataMgr.Init();
            sceneEntityMgr.Init();
            gameProcessMgr.Init();
            inventoryMgr.Init();
            monsterMgr.Init();
            staffMgr.Init();
            redDotMgr.Init();
            activitiesMgr.Init();
            developMgr.Init();

            // Reached only after every Init above has returned.
            UnitySingleton<HotFixMgr>.Instance.OnCompleteHotFix();
        }

        /// <summary>
        /// Calls each manager's Update and then raises the shared update event, so entity Update
        /// handlers run after all managers in the same frame. The init coroutine must have
        /// completed before this is called.
        /// </summary>
        public static void Update()
        {
            uiMgr.Update();
            playerDataMgr.Update();
            sceneEntityMgr.Update();
            inventoryMgr.Update();
            audioMgr.Update();
            redDotMgr.Update();
            activitiesMgr.Update();
            cameraMgr.Update();
            monsterMgr.Update();
            staffMgr.Update();
            gameProcessMgr.Update();
            developMgr.Update();

            EventHandler.CallUpdateEvent();
        }

        public static void FixedUpdate()
        {
            // Only the monster and staff managers take part in the fixed-step tick.
            monsterMgr.FixedUpdate();
            staffMgr.FixedUpdate();

            EventHandler.CallFixedUpdateEvent();
        }

        public static void LateUpdate()
        {
        }

        public static void OnDestroy()
        {
            uiMgr.OnDestroy();
            cameraMgr.OnDestroy();
            sceneEntityMgr.OnDestroy();
            inventoryMgr.OnDestroy();
            monsterMgr.OnDestroy();
            staffMgr.OnDestroy();
            audioMgr.OnDestroy();
            redDotMgr.OnDestroy();
            playerDataMgr.OnDestroy();
            activitiesMgr.OnDestroy();
            gameProcessMgr.OnDestroy();
            developMgr.OnDestroy();
        }

        public static event System.Action<bool> EApplicationFocus;

        public static void OnApplicationQuit()
        {
            // The save is skipped while isReGame is set.
            if (!PlayerDataMgr.isReGame)
            {
                playerDataMgr.SaveAllData();
            }
        }

        public static void OnApplicationFocus(bool focus)
        {
            // Losing focus saves first and then freezes time outside debug mode. Regaining focus
            // restores timeScale 1 and refreshes the main menu. Listeners receive the flag after
            // either branch.
            if (!focus)
            {
                playerDataMgr.SaveAllData();

                if (!AppConst.DebugMode)
                {
                    Time.timeScale = 0;
                }
            }
            else
            {
                if (!AppConst.DebugMode)
                {
                    Time.timeScale = 1;
                }

                EventHandler.CallUIRefreshEvent(UIPanelType.MainMenu);
            }

            GameFacade.EApplicationFocus?.Invoke(focus);
        }

        public static void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // 退到后台
            }
            else
            {
                // 前台
            }
        }
    }
}
