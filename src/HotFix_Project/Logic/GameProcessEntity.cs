/*
 * Holds one day of the bar's run: its phase, a ledger of earnings and costs, a timer and the day's
 * table row. InitProcess loads that row and either starts Prepare at once or, on day 1, seeds coin
 * and score and waits for the opening dialog. StartProcess sets the phase and raises the phase
 * event, then does that phase's setup: event popups and rent in Prepare, timers in Part1 and
 * Part2, and charging the day's cost, with bankruptcy handling, at GameOver. Processing is the
 * per-tick entry that advances the timer.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project.Logic
{
    public class GameProcessEntity
    {
        private TimerTools _timerTools;
        public GameProcessEntity(int currentDay)
        {
            // The phase starts as Prepare without calling StartProcess, so no panel or event fires
            // until InitProcess runs.
            CurrentDay = currentDay;
            _gameProcess = GameProcess.Prepare;
            _timerTools = new TimerTools();
            overByTime = false;

        }
        /// <summary>
        /// 当前日期（天数）
        /// </summary>
        public int CurrentDay { get; set; }
        /// <summary>
        /// 员工工资
        /// </summary>
        public int StaffCost { get; set; }
        /// <summary>
        /// 酒水成本
        /// </summary>
        public int AlcoholCost { get; set; }
        /// <summary>
        /// 基础成本
        /// </summary>
        public int BasicCost { get; set; }
        /// <summary>
        /// 事件成本
        /// </summary>
        public int EventCost { get; set; }
        /// <summary>
        /// 酒水收益
        /// </summary>
        public int AlcoholEarn { get; set; }
        /// <summary>
        /// 小费收益
        /// </summary>
        public int TipEarn { get; set; }
        /// <summary>
        /// 其他数据（主要用作事件类数据）
        /// </summary>
        public int OtherEarn { get; set; }
        //收益（钱）增加
        private float _revenueMarkup;
        private int _revenue;
        private int _allrevenue;
        /// <summary>
        /// The amount is added to the bucket named by tradeType; Def and any other value are
        /// ignored. Costs are recorded as positive numbers and subtracted only in Profit.
        /// </summary>
        public void AddEarnOrCost(int coin, TradeType tradeType = TradeType.Def)
        {
            switch (tradeType)
            {
                case TradeType.Def:
                    break;
                case TradeType.StaffCost:
                    StaffCost += coin;
                    break;
                case TradeType.AlcoholCost:
                    AlcoholCost += coin;
                    break;
                case TradeType.BasicCost:
                    BasicCost += coin;
                    break;
                case TradeType.EventCost:
                    EventCost += coin;
                    break;
                case TradeType.AlcoholEarn:
                    AlcoholEarn += coin;
                    break;
                case TradeType.TipEarn:
                    TipEarn += coin;
                    break;
                case TradeType.OtherEarn:
                    OtherEarn += coin;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 通过当天的所有收益结算支出
        /// </summary>
        /// <returns></returns>
        public int Profit()
        {
            // Example: AlcoholEarn 500, TipEarn 50 and OtherEarn 0 against StaffCost 200 and
            // BasicCost 300 give 50; the result goes negative when costs outweigh earnings.
            return OtherEarn + TipEarn + AlcoholEarn - EventCost - AlcoholCost - BasicCost - StaffCost;
        }
        /// <summary>
        /// 计时器类
        /// </summary>
        public TimerTools TimerTools { get { return _timerTools; } }
        /// <summary>
        /// 当前阶段(私有，不能直接修改)
        /// </summary>
        private GameProcess _gameProcess { get; set; }
        /// <summary>
        /// 获取当前阶段
        /// </summary>
        public GameProcess GameProcess { get { return _gameProcess; } }

        /// <summary>
        /// Set to true when Part1 or Part2 starts its timer and to false in the constructor;
        /// nothing here reads it.
        /// </summary>
        public bool overByTime { get; set; }
        /// <summary>
        /// 本日收益
        /// </summary>
        public int Allrevenue { get => _allrevenue; set => _allrevenue = value; }
        /// <summary>
        /// 当日表数据
        /// </summary>
        public HappyDay.ItemDetail HappyDayData { get; set; }
        /// <summary>
        /// Timer lengths for Part1 and Part2, supplied by InitProcess and used when StartProcess
        /// enters those phases.
        /// </summary>
        float stateOneTime;
        float stateTwoTime;
        public void InitProcess(float stateOneTime, float stateTwoTime)
        {
            // HappyDayData must be loaded before StartProcess runs, since Prepare and GameOver
            // read BasicSpend from it.
            HappyDayData = GameFacade.gameProcessMgr.GetHappyDay(CurrentDay);

            _allrevenue = 0;
            this.stateOneTime = stateOneTime;
            this.stateTwoTime = stateTwoTime;
            // On day 1 the player starts with 10000 coins and score 3, and Prepare begins only
            // when the opening dialog is confirmed; later days enter Prepare at once.
            if (CurrentDay == 1)
            {
                InventoryMgr.InitPlayerCoin(10000);
                InventoryMgr.InitStoreScore(3);
                GameFacade.uiMgr.PushPanel(UIPanelType.Select, new SelectData(
                    yesDo: () => { StartProcess(GameProcess.Prepare); },
                    noDo: null,
                    yesText: "开业！喵~",
                    noText: "",
                    isStartUI: true,
                    title: "开张",
                    content: $"{HappyDayData.Description} \n 【当日成本：{HappyDayData.BasicSpend}】", dayIconImage: $"UI_StaffbyDay{CurrentDay}"
                ));
                GameFacade.audioMgr.PlayBgSound(AudioMgr.BG_SOUND_0);
            }
            else
            {
                StartProcess(GameProcess.Prepare);
            }
            //更新分数UI
            EventHandler.CallRefashScoreEvent((float)GameFacade.playerDataMgr.PlayerBasicData.StoreScore);
            EventHandler.CallUIRefreshEvent(UIPanelType.MainMenu);
        }
        //获取信息提示面板
        private List<SelectData> GetEventByDay(int day)
        {
            var list = new List<SelectData>();
            // Staff offers come on days 2, 4, 6, 10 and 14 and sit before the day's event; every
            // day also gets one random event from the day's stage-1 pool.
            switch (day)
            {
                case 2: list.Add(AddStaffSelectData(10001)); break;
                case 4: list.Add(AddStaffSelectData(10004)); break;
                case 6: list.Add(AddStaffSelectData(10002)); break;
                case 10: list.Add(AddStaffSelectData(10003)); break;
                case 14: list.Add(AddStaffSelectData(10005)); break;
                default: break;
            }
            // The random pick happens each time the list is built, so each StartProcess(Prepare)
            // may draw a different event.
            var eventItem1 = GameFacade.gameProcessMgr.GetRandomHappyEvent(HappyDayData.Stage1Events);
            list.Add(new SelectData(
                    yesDo: () =>
                    {
                        DisposeGameEventAndShowTips(eventItem1, "A");
                    },
                    noDo: () =>
                    {
                        DisposeGameEventAndShowTips(eventItem1, "B");
                    },
                    yesText: eventItem1.SelectAButtonText,
                    noText: eventItem1.SelectBButtonText,
                    isStartUI: false,
                    title: eventItem1.Name,
                    content: $"(前夜){eventItem1.Description}",
                    dayIconImage: ""
                ));
            return list;
        }

        private SelectData AddStaffSelectData(int staffID)
        {
            StaffDatas.ItemDetails staffData = GameFacade.staffMgr.GetStaffDataByID(staffID);
            // Declining calls StartProcess(Prepare), which pushes the Prepare panel again with a
            // freshly built event list.
            return new SelectData(
                yesDo: () =>
                {
                    // Hiring spends the unlock price as a staff cost and creates the staff member
                    // only when the spend succeeds.
                    if (InventoryMgr.CoulmeCoin(staffData.UnLockNeedCoin, TradeType.StaffCost))
                    {
                        GameFacade.staffMgr.CreateStaffByID(staffID);
                        GameFacade.uiMgr.Tips("成功招募" + staffData.Name);
                    }
                    else
                    {
                        GameFacade.uiMgr.Tips("没钱想给我画饼没门！");
                    }
                },
                noDo: () => { StartProcess(GameProcess.Prepare); },
                yesText: "雇佣",
                noText: "没钱，走开！",
                isStartUI: false,
                title: "求职信息",
                content: $"喵~我是{staffData.Name},酒吧还招人不？喵~ \n 【招募价格：{staffData.UnLockNeedCoin}】",
                dayIconImage: $"UI_Staff{staffID}"
            );

        }


        //选择，处理好酒事件 (1,4==>关掉弹窗，改变参数) (2==>给钱)
        public void DisposeGameEventAndShowTips(HappyEvent.ItemDetail eventItem, string choice) //A或B
        {
            // The choice is "A" or "B"; any other string does nothing. The chosen option's result
            // is shown in brackets after its tip, the choice is stored as true for A and false for
            // B, and the event is handed back to the process manager.
            switch (choice)
            {
                case "A":
                    var resA = GameFacade.gameProcessMgr.DisposeGameEvent(eventItem.SelectA);
                    //显示Tips
                    GameFacade.uiMgr.PushPanel(UIPanelType.Tips, eventItem.SelectATipsText + "【" + resA + "】");
                    eventItem.SelecrtAorB = true;
                    GameFacade.gameProcessMgr.AddNewHappyEvent(eventItem);
                    break;
                case "B":
                    var resB = GameFacade.gameProcessMgr.DisposeGameEvent(eventItem.SelectB);
                    //显示Tips
                    GameFacade.uiMgr.PushPanel(UIPanelType.Tips, eventItem.SelectBTipsText + "【" + resB + "】");
                    eventItem.SelecrtAorB = false;
                    GameFacade.gameProcessMgr.AddNewHappyEvent(eventItem);
                    break;
                default:
                    break;
            }
        }

        public void StartProcess(GameProcess gameProcess)
        {
            // The phase is stored and announced before the per-phase work, so listeners see the
            // new phase even when GameOver ends in bankruptcy.
            _gameProcess = gameProcess;
            GameLogger.LogError("开始一个阶段：" + gameProcess.ToString());
            EventHandler.CallGameProcessPushEvent(gameProcess);
            switch (gameProcess)
            {
                //准备阶段
                case GameProcess.Prepare:
                    GameFacade.uiMgr.PushPanel(UIPanelType.Prepare, GetEventByDay(CurrentDay));
                    // Rent is the day's base spend plus 2000 for each Perome above 1: BasicSpend
                    // 1000 with Perome 3 gives 1000 + 2 * 2000 = 5000.
                    var rent = HappyDayData.BasicSpend + (GameFacade.playerDataMgr.PlayerBasicData.Perome - 1) * 2000;
                    (GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.OutDoor_CoreBuilding) as SceneEntity.OutDoorCoreBuildingEntity).SetRent(rent);
                    break;
                //经营阶段（1）（1.5）
                case GameProcess.Part1:
                    // Part1 raises the alcohol-consume event and then starts its timer.
                    EventHandler.CallCoulmeAlcoholEvent();
                    //设置一开始生成的调酒数量
                    _timerTools.SetTime(stateOneTime);
                    overByTime = true;
                    break;
                //经营阶段（2）
                case GameProcess.Part2:
                    _timerTools.SetTime(stateTwoTime);
                    overByTime = true;
                    break;
                //结算阶段
                case GameProcess.GameOver:
                    // GameOver charges the same sum that Prepare set as rent, booked as BasicCost.
                    var needCoin = HappyDayData.BasicSpend + (GameFacade.playerDataMgr.PlayerBasicData.Perome - 1) * 2000;
                    if (InventoryMgr.CoulmeCoin(needCoin, TradeType.BasicCost))
                    {
                        _gameProcess = GameProcess.GameOver;
                        GameFacade.uiMgr.PushPanel(UIPanelType.CloseDay, this);
                    }
                    else//玩家无法支出就自动破产
                    {
                        GameFacade.audioMgr.PlayBgSound(AudioMgr.BG_LOSE);
                        _gameProcess = GameProcess.GameOver;
                        // Bankruptcy offers a restart or a reward video. Success of the video pays
                        // the cost and opens the close-day panel; failure also restarts.
                        GameFacade.uiMgr.PushPanel(UIPanelType.Select, new SelectData(
                            yesDo: () => { GameFacade.gameProcessMgr.ReGame(); },
                            noDo: () => {
                                GameFacade.IAA_Ctrl.OpenRewardVideoAndSetShoppingMallData(new IAARewardData() { CoinCount = needCoin + 5000},
                                    onSuccess : () =>
                                    {
                                        InventoryMgr.CoulmeCoin(needCoin, TradeType.BasicCost);
                                        GameFacade.uiMgr.PushPanel(UIPanelType.CloseDay, this);
                                    },
                                    onFaild: () =>
                                    {
                                        ////破产；
                                        GameFacade.gameProcessMgr.ReGame();
                                    });
                            },
                            yesText: "猫生大不了重投再来",
                            noText: "看广告复活",
                            isStartUI: true,
                            title: "破产",
                            content: $"你破产了！主人回家后把你变成了小太监",
                            dayIconImage: ""
                        ));
                        // The camera switches to the outdoor scene while the dialog is shown.
                        GameFacade.cameraMgr.ChangeScene(SceneType.OutDoor);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 执行对应阶段的操作
        /// </summary>
        private void UpdateProcess()
        {

            switch (_gameProcess)
            {
                case GameProcess.Prepare:
                    break;
                case GameProcess.Part1:
                    break;
                case GameProcess.Part2:
                    break;
                case GameProcess.GameOver:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 推进计时器，并执行当前阶段的操作
        /// </summary>
        public void Processing()
        {
            // The timer advances before the phase dispatch on every call.
            _timerTools.Run();
            UpdateProcess();
        }
    }
}
