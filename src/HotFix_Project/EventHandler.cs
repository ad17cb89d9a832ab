/*
 * Holds static events, mostly with matching Call methods, that let game systems signal each other
 * without direct references. Each Call method raises its event with the null-conditional operator,
 * so raising an event with no subscribers does nothing. Subscribers run in the order they
 * attached. An exception in one subscriber propagates to the caller of the Call method and skips
 * any later subscribers. Some Call methods log before raising, and the ad callbacks take key and
 * value strings but raise parameterless events.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HotFix_Project
{
    class EventHandler
    {
        /// <summary>
        /// A public delegate field rather than an event, so any code can replace or invoke it
        /// directly; it has no Call wrapper here.
        /// </summary>
        public static Action<UIPanelType> UIPush;
        /// <summary>
        /// 顾客坐好喝酒
        /// </summary>
        public static event Action MonsetrWait;
        public static void CallMonsetrWaitEvent()
        {
            MonsetrWait?.Invoke();
        }
        /// <summary>
        /// 游戏进度切换通知
        /// </summary>
        public static event Action<GameProcess> GameProcessEvent;
        /// <summary>
        /// Passes the new game process to every subscriber, for example SceneEntityMgr.ChangeLight,
        /// which switches the hall lights.
        /// </summary>
        public static void CallGameProcessPushEvent(GameProcess gp)
        {
            GameProcessEvent?.Invoke(gp);
        }

        /// <summary>
        /// 游戏重置
        /// </summary>
        public static event Action GameResetEvent;
        public static void CallGameResetEventEvent()
        {
            GameResetEvent?.Invoke();
        }
        /// <summary>
        /// Raised only through CallGameLoseEventEvent; subscribers receive no arguments.
        /// </summary>
        public static event Action GameLoseEvent;
        public static void CallGameLoseEventEvent()
        {
            GameLoseEvent?.Invoke();
        }
        /// <summary>
        /// 存储玩家数据
        /// </summary>
        public static event Action<PlayerDataType> SavePlayerDataEvent;
        /// <summary>
        /// 存储玩家数据
        /// </summary>
        public static void CallSavePlayerDataEvent(PlayerDataType playerDataType)
        {
            SavePlayerDataEvent?.Invoke(playerDataType);
        }
        public static event Action CoulmeAlcoholEvent;
        public static void CallCoulmeAlcoholEvent()
        {
            CoulmeAlcoholEvent?.Invoke();
        }
        /// <summary>
        /// unity update委托
        /// </summary>
        public static event Action UpdateEvent;
        /// <summary>
        /// Lets code without its own MonoBehaviour receive per-frame ticks, as long as some caller
        /// invokes this once per Unity Update.
        /// </summary>
        public static void CallUpdateEvent()
        {
            UpdateEvent?.Invoke();
        }
        /// <summary>
        /// unity fixedupdate委托
        /// </summary>
        public static event Action FixedUpdateEvent;
        /// <summary>
        /// Same pattern as CallUpdateEvent, but tied to the physics step when called from
        /// FixedUpdate.
        /// </summary>
        public static void CallFixedUpdateEvent()
        {
            FixedUpdateEvent?.Invoke();
        }
        /// <summary>
        /// 刷新UI
        /// </summary>
        public static event Action<UIPanelType> UIRefreshEvent;
        /// <summary>
        /// 刷新UI
        /// </summary>
        public static void CallUIRefreshEvent(UIPanelType uIPanelType)
        {
            UIRefreshEvent?.Invoke(uIPanelType);
        }

        /// <summary>
        /// 过场淡入淡出事件
        /// </summary>
        public static event Action<SceneType,int> ButtonFadeEvent;
        /// <summary>
        /// 过场淡入淡出事件
        /// </summary>
        public static void CallButtonFadeEvent(SceneType sceneType,int arrow)
        {
            // sceneType and arrow are forwarded unchanged. The meaning of arrow is left to the
            // subscribers.
            ButtonFadeEvent?.Invoke(sceneType,arrow);
        }

        public static event Action<GameObject> ClickEvent;
        public static void CallClickEvent(GameObject go)
        {
            ClickEvent?.Invoke(go);
        }
        
        /// <summary>
        /// 金币飘飞
        /// </summary>
        public static event Action<int, Transform> CoinPushEvent;
        /// <summary>
        /// 金币飘飞
        /// </summary>
        public static void CallCoinPushEvent(int coin, Transform from = null)
        {
            CoinPushEvent?.Invoke(coin, from);
        }
        /// <summary>
        /// 评分变动
        /// </summary>
        public static event Action<float> RefashScoreEvent;
        public static void CallRefashScoreEvent(float score)
        {
            RefashScoreEvent?.Invoke(score);
        }

        /// <summary>
        /// 钻石飘飞
        /// </summary>
        public static event Action<int, Transform> DiamondPushEvent;
        /// <summary>
        /// 钻石飘飞
        /// </summary>
        public static void CallDiamondPushEvent(int diamond, Transform from = null)
        {
            DiamondPushEvent?.Invoke(diamond, from);
        }

        /// <summary>
        /// 体力飘飞
        /// </summary>
        public static event Action<int> PowerPushEvent;
        /// <summary>
        /// 体力飘飞
        /// </summary>
        public static void CallPowerPushEvent(int power)
        {
            // The log is written before the event is raised, so it appears even when nothing is
            // subscribed.
            GameLogger.LogYellow("[Event]体力:" + power);
            PowerPushEvent?.Invoke(power);
        }

        public static event Action<List<int>> StaffPropPushEvent;
        public static void CallStaffPowerPushEvent(List<int> staffPropList)
        {
            StaffPropPushEvent?.Invoke(staffPropList);
        }

        /// <summary>
        /// 是否锁定摄像机移动,roleid,手指位置,状态. 0开 1关 2获取
        /// </summary>
        public static event Action<int,Vector2,int> SetCameraEvent;
        /// <summary>
        /// The Vector2 parameter is named id but is passed through as the event's second argument
        /// without change.
        /// </summary>
        public static void CallSetCameraEvent(int moveLock,Vector2 id,int touchPhase)
        {
            SetCameraEvent?.Invoke(moveLock, id, touchPhase);
        }

        public static event Action<GameObject, PointerEventData> ObjDragEvent;
        /// <summary>
        /// Drag and end-drag are separate events, so a subscriber that needs both must attach to
        /// each.
        /// </summary>
        public static void CallObjDragEvent(GameObject go, PointerEventData eventData)
        {
            ObjDragEvent?.Invoke(go, eventData);
        }
        public static event Action<GameObject, PointerEventData> ObjEndDragEvent;
        public static void CallObjEndDragEvent(GameObject go, PointerEventData eventData)
        {
            ObjEndDragEvent?.Invoke(go, eventData);
        }

        public static event Action<string> TaskEvent;

        public static void CallTaskEvent(string parm)
        {
            TaskEvent?.Invoke(parm);
        }

        /// <summary>
        /// 检测任务
        /// </summary>
        public static event Action<bool> ChackTaskEvent;

        public static void CallChackTaskEvent(bool parm)
        {
            ChackTaskEvent?.Invoke(parm);
        }

        /// <summary>
        /// 家装相关跳转事件
        /// </summary>
        public static event Action<bool, SceneType, SceneEntityType,int> RefeshFurnishEvent;
        /// <summary>
        /// The defaults None, None and 1 let a caller open the decorate flow without choosing a
        /// target. SceneEntityMgr.UIJumpToSceneEntity forwards its own arguments here.
        /// </summary>
        public static void CallrefeshFurnishEventEvent(bool isOn, SceneType sceneType = SceneType.None, SceneEntityType sceneEntityType = SceneEntityType.None, int level = 1)
        {
            RefeshFurnishEvent?.Invoke(isOn, sceneType, sceneEntityType, level);
        }

        /// <summary>
        /// 场景自动滚动出场通知
        /// </summary>
        public static event Action<SceneType> HallSccenEvenet;
        /// <summary>
        /// SceneEntityMgr raises this after recording a newly unlocked building level, passing that
        /// building's scene type.
        /// </summary>
        public static void CallHallSccenEvent(SceneType sceneType)
        {
            HallSccenEvenet?.Invoke(sceneType);
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        public static event Action<int> OnChangeLanguageTypeEvent;
        /// <summary>
        /// 语言切换
        /// </summary>
        public static void CallOnChangeLanguageTypeEvent(int type)
        {
            OnChangeLanguageTypeEvent?.Invoke(type);
        }
        public static event Action<GameObject, GameObject, Transform> OnEndDragEvent;
        /// <summary>
        /// Unlike the other methods here, this one has no Call prefix but still only raises
        /// OnEndDragEvent with its three arguments in order.
        /// </summary>
        public static void OnEndDrag(GameObject thisGo, GameObject endDragGo,Transform originalParent)
        {
            OnEndDragEvent?.Invoke(thisGo,endDragGo,originalParent);
        }

        /// <summary>
        /// 广告加载完成事件
        /// </summary>
        public static event Action OnAdLoadedEvent;
        /// <summary>
        /// 广告加载完成事件(key,value)
        /// </summary>
        public static void CallOnAdLoadedEvent(string key, string value)
        {
            OnAdLoadedEvent?.Invoke();
        }
        public static event Action OnAdFailedToLoadEvent;
        public static void CallOnAdFailedToLoadEvent(string key, string value)
        {
            OnAdFailedToLoadEvent?.Invoke();
        }
        public static event Action OnAdOpeningEvent;
        public static void CallOnAdOpeningEvent(string key, string value)
        {
            OnAdOpeningEvent?.Invoke();
        }
        public static event Action OnAdFailedToShowEvent;
        public static void CallOnAdFailedToShowEvent(string key, string value)
        {
            OnAdFailedToShowEvent?.Invoke();
        }
        public static event Action OnUserEarnedRewardEvent;
        public static void CallOnUserEarnedRewardEvent(string key, string value)
        {
            OnUserEarnedRewardEvent?.Invoke();
        }
        public static event Action OnAdClosedEvent;
        public static void CallOnAdClosedEvent(string key, string value)
        {
            OnAdClosedEvent?.Invoke();
        }

        public static event Action<bool,string> IAPConsumablesEvent;
        public static void CallIAPConsumablesEvent(bool isSuccess,string id)
        {
            // Logs the product id before raising, whether the purchase succeeded or not.
            GameLogger.LogYellow("[Event]IAP商品ID:" + id);
            IAPConsumablesEvent?.Invoke(isSuccess,id);
        }
    }
}
