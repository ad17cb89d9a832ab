/*
 * Runs the flow of one bar day. The constructor loads HappyDay.json and HappyEvent.json into
 * dictionaries keyed by Day and ID. Init and both ReGame paths build a GameProcessEntity from the
 * current day's Part1Time and Part2Time, and Update ticks it every frame. NextGameProcess moves
 * Prepare to Part1, then to Part2 from day 5 on, and finally to GameOver. ReGame(true) advances
 * the day, while ReGame(false) wipes all saved data, reloads it and recreates the staff. The
 * manager also picks weighted random events and reads each day's drink weights.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix_Project.Logic;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

namespace HotFix_Project
{
    /// <summary>
    /// 游戏流程管理
    /// </summary>
    public class GameProcessMgr : BaseMgr
    {
        //快乐日Data
        private Dictionary<int, HappyDay.ItemDetail> _happyDayDic;

        //事件Data
        private Dictionary<int, HappyEvent.ItemDetail> _happyEventDic;

        //当前过程管理实例
        private GameProcessEntity _gameProcessEntity;

        //事件控制器
        private GameEventCtrl _gameEventCtrl;

        //触发的具体事件
        private List<HappyEvent.ItemDetail> _happyEvents;

        /// <summary>
        /// Both tables are read here, before Init, because Init and ReGame index _happyDayDic by
        /// the player's day.
        /// </summary>
        public GameProcessMgr(GameFacade facade) : base(facade)
        {
            _happyDayDic = new Dictionary<int, HappyDay.ItemDetail>();
            _happyEventDic = new Dictionary<int, HappyEvent.ItemDetail>();
            _happyEvents = new List<HappyEvent.ItemDetail>();
            _gameEventCtrl=new GameEventCtrl();
            LoadHappyDayDatas();
            LoadHappyEventDatas();
        }

        public override void Init()
        {
            base.Init();
            var day = GameFacade.playerDataMgr.PlayerBasicData.day;
            _gameProcessEntity = new GameProcessEntity(day);
            // Throws KeyNotFoundException if the saved day has no row in HappyDay.json. The double
            // phase times are narrowed to float.
            _gameProcessEntity.InitProcess((float)_happyDayDic[day].Part1Time, (float)_happyDayDic[day].Part2Time);
        }

        public override void Update()
        {
            base.Update();
            _gameProcessEntity.Processing();
        }
        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="eventStr"></param>
        /// <returns></returns>
        public string DisposeGameEvent(string eventStr)
        {
            return _gameEventCtrl.DisposeGameEvent(eventStr);
        }

        public void AddNewHappyEvent(HappyEvent.ItemDetail happyEvent)
        {
            _happyEvents.Add(happyEvent);
        }
        /// <summary>
        /// 获取所有事件
        /// </summary>
        /// <returns></returns>
        public List<HappyEvent.ItemDetail> GetAllHappyEvent()
        {
            // Returns the live list, not a copy, so entries added later through AddNewHappyEvent
            // show up in it.
            return _happyEvents;
        }

        public HappyDay.ItemDetail GetHappyDay(int day)
        {
            // Throws for a day that is not in the table; CloseDayPanel only asks for day + 1 while
            // day is below 7.
            return _happyDayDic[day];
        }

        //获取随机的事件
        public HappyEvent.ItemDetail GetRandomHappyEvent(string stageEvents)
        {
            Dictionary<int, float> randomDic = new Dictionary<int, float>();
            // The expected format is "id#weight" pairs, for example "3#0.5,7#1.5". A repeated id
            // makes Add throw ArgumentException.
            string[] events = stageEvents.Split(',');

            foreach (var str in events)
            {
                string[] strs = str.Split('#');
                int id = int.Parse(strs[0]);
                float weight = float.Parse(strs[1]);
                randomDic.Add(id, weight);
            }

            var eventID = RandomUtils.ChoiceFromDic(randomDic);
            // Serializing and deserializing through JSON yields a separate object, so fields set
            // during the night, such as SelecrtAorB, never change the shared table entry.
            return JsonMapper.ToObject<HappyEvent.ItemDetail>(JsonMapper.ToJson(_happyEventDic[eventID]));//每晚一份事件副本
        }

        public List<float> GetAlcoholWeight()
        {
            var str = _happyDayDic[GameFacade.playerDataMgr.PlayerBasicData.day].MonsterNeedsWineWeights;
            // Needs at least four comma-separated numbers; any extra values are ignored, and fewer
            // make the indexing throw.
            string[] strs = str.Split(',');
            List<float> weight = new List<float>()
            {
                float.Parse(strs[0]),
                float.Parse(strs[1]),
                float.Parse(strs[2]),
                float.Parse(strs[3])
            };
            GameLogger.LogError($"四种酒的权重{weight[0]}{weight[1]}{weight[2]}{weight[3]}");
            return weight;
        }

        //当前游戏进程
        public GameProcessEntity GameProcessEntity
        {
            get { return _gameProcessEntity; }
        }

        /// <summary>
        /// 下一步
        /// </summary>
        public void NextGameProcess()
        {
            // Starts as GameOver, so the GameOver case keeps the entity in GameOver.
            GameProcess nextProcess = GameProcess.GameOver;

            switch (GameProcessEntity.GameProcess)
            {
                case GameProcess.Prepare:
                    nextProcess = GameProcess.Part1;
                    break;
                case GameProcess.Part1:
                    // Days 1 to 4 go straight from Part1 to GameOver; Part2 only runs from day 5
                    // on.
                    nextProcess = GameFacade.playerDataMgr.PlayerBasicData.day >= 5
                        ? GameProcess.Part2
                        : GameProcess.GameOver;
                    break;
                case GameProcess.Part2:
                    nextProcess = GameProcess.GameOver;
                    break;
                case GameProcess.GameOver:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            GameProcessEntity.StartProcess(nextProcess);
        }

        //获取当前进度条值
        public float GetSliderValue()
        {
            return _gameProcessEntity.TimerTools.TimerValue;
        }

        //随机挑客方法
        public bool GetRanDomSorceInf()
        {
            // Compares StoreScore + 1 with an integer roll from 0 to 5. A score of 2 gives 3,
            // which beats rolls 0, 1 and 2 for a 3-in-6 chance. A score of 5 or more passes every
            // roll.
            var scoreChance = GameFacade.playerDataMgr.PlayerBasicData.StoreScore + 1;
            var roll = Random.Range(0, 6);
            return scoreChance > roll;
        }

        public void ReGame(bool win = false)
        {
            if (win)
            {
                //循环
                if (GameFacade.playerDataMgr.PlayerBasicData.day >= 7)
                {
                    // After day 7 a new cycle begins: Perome goes up by one and the day returns to
                    // 1.
                    GameFacade.playerDataMgr.PlayerBasicData.Perome += 1;
                    GameFacade.playerDataMgr.PlayerBasicData.day = 1;
                }
                else
                {
                    GameFacade.playerDataMgr.PlayerBasicData.day += 1;
                }

                // The entity is rebuilt for the new day before listeners get the reset event.
                var day = GameFacade.playerDataMgr.PlayerBasicData.day;
                _gameProcessEntity = new GameProcessEntity(day);
                _gameProcessEntity.InitProcess((float)_happyDayDic[day].Part1Time, (float)_happyDayDic[day].Part2Time);
                //清除当前状态
                EventHandler.CallGameResetEventEvent();
            }
            else
            {
                //清零再来
                PlayerDataMgr.isReGame = true;
                // isReGame stays true from here until IReGame has reloaded the data. ReGameSync
                // runs once the asynchronous deletion completes.
                GameFacade.playerDataMgr.DelAllDataAsync(ReGameSync);
            }
        }

        private void ReGameSync()
        {
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(IReGame());
        }

        private IEnumerator IReGame()
        {
            // The lose event is raised before the reload. The day is read only after
            // GetInitCoroutine finishes, so it comes from the freshly initialised data.
            EventHandler.CallGameLoseEventEvent();
            //跑协程
            yield return GameFacade.playerDataMgr.GetInitCoroutine();
            PlayerDataMgr.isReGame = false;
            var day = GameFacade.playerDataMgr.PlayerBasicData.day;
            _gameProcessEntity = new GameProcessEntity(day);
            _gameProcessEntity.InitProcess((float)_happyDayDic[day].Part1Time, (float)_happyDayDic[day].Part2Time);
            // Staff are recreated only after the new process entity exists.
            GameFacade.staffMgr.GameStartCreate();
        }

//两个Json导表初始化
        private void LoadHappyDayDatas()
        {
            HappyDay happyDayData =
                JsonMapper.ToObject<HappyDay>(
                    UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/HappyDay.json").ToString());

            foreach (var happyDay in happyDayData.itemDetails)
            {
                // A repeated Day (or a repeated ID in the event table) makes Add throw, which
                // stops the constructor.
                _happyDayDic.Add(happyDay.Day, happyDay);
            }
        }

        private void LoadHappyEventDatas()
        {
            HappyEvent happyEventData =
                JsonMapper.ToObject<HappyEvent>(
                    UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/HappyEvent.json").ToString());
            foreach (var happyEvent in happyEventData.itemDetails)
            {
                _happyEventDic.Add(happyEvent.ID, happyEvent);
            }
        }
    }
}
