/*
 * Drives the main in-game HUD panel. Init subscribes to game events and finds buttons and labels
 * by name through pb. It wires their clicks to pushing other panels or to the staff, day-process
 * and camera managers. The panel stack calls OnPush, OnPause, OnResume and OnPop to show or hide
 * the panel object, and OnPush and OnResume rerun ViewPush, which draws the two-digit day and
 * unlocks buttons by progress. Update polls the game process manager each frame for the day bar
 * and clock, and event handlers refresh the coin and score text.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    internal class MainMenuPanel : BasePanel
    {
        private GameObject menuListGame;
        private Button sceneChangeBtn;
        private GameObject TaskTipUI;
        private bool isCloseTaskTipUI = false;
        public Button closeBtn;
        public Button eventBtn;
        public Button staffBtn;
        public Button decorateBtn;
        public Button coin1Btn;
        public Button coin2Btn;
        public Button coin3Btn;
        public Button autoBtn;
        public Button nextBtn;
        public Button sceneSelectBtn;
        public Text moneyText;
        public Text scoreText;
        /// <summary>
        /// Fill image showing how much of the day is left; Update hides it once time runs out.
        /// </summary>
        private Image _daySlider;
        /// <summary>
        /// Clock label rewritten every frame in Update as mm:ss.
        /// </summary>
        private Text _time;

        protected override void Awake()
        {
            base.Awake();
            // The type is assigned before registering, so the manager sees this panel as MainMenu
            // when it is registered.
            UIPanelType = UIPanelType.MainMenu;
            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);
            // 事件注册
            EventHandler.UIRefreshEvent += OnUIRefreshEvent;
            // Each handler added here is removed again in OnDestroy, so the two lists of
            // subscriptions must stay in step.
            EventHandler.CoinPushEvent += OnCoinPushEvent;
            EventHandler.RefashScoreEvent += OnRefashScoreEvent;
            EventHandler.GameProcessEvent += OnGameProcessEvent;
            EventHandler.MonsetrWait += DotTipsForSceneChange;

            // 获取按钮
            if (pb == null)
            {
                GameLogger.LogError($"{UIPanelType}pb不能为空");
            }

            pb.GetObj<Button>("SettingBtn").onClick.AddListener(() =>
            {
                uiMgr.PushPanel(UIPanelType.Setting);
            });
            // The three coin buttons get empty click listeners; Coin2Btn and Coin3Btn are still
            // needed below as parents of the score and money labels.
            coin1Btn = pb.GetObj<Button>("Coin1Btn");
            coin1Btn.onClick.AddListener(() =>
            {
            });
            coin2Btn = pb.GetObj<Button>("Coin2Btn");
            coin2Btn.onClick.AddListener(() =>
            {
            });

            // 金币按钮
            coin3Btn = pb.GetObj<Button>("Coin3Btn");
            coin3Btn.onClick.AddListener(() =>
            {
            });
            // 事件-按钮
            eventBtn = pb.GetObj<Button>("EventBtn");
            eventBtn.onClick.AddListener(() =>
            {
                uiMgr.PushPanel(UIPanelType.GameEvent);
            });

            // 员工按钮
            staffBtn = pb.GetObj<Button>("MonsterBtn");
            // The staff button is looked up under the name MonsterBtn; ViewPush decides when it
            // becomes visible.
            staffBtn.onClick.AddListener(() =>
            {
                uiMgr.PushPanel(UIPanelType.Staff);
            });

            // 装修按钮
            decorateBtn = pb.GetObj<Button>("DecorateBtn");
            decorateBtn.onClick.AddListener(() =>
            {
                uiMgr.PushPanel(UIPanelType.Decorate);
            });

            //金币
            moneyText = coin3Btn.transform.Find("MoneyText").GetComponent<Text>();
            // The coin label sits under Coin3Btn and starts from the saved coin count; Refresh and
            // OnCoinPushEvent rewrite it later.
            moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            //评分
            scoreText = coin2Btn.transform.Find("ScoreText").GetComponent<Text>();
            // The score label sits under Coin2Btn and starts as the raw stored score;
            // OnRefashScoreEvent later reformats it as one decimal out of 5.
            scoreText.text = GameFacade.playerDataMgr.PlayerBasicData.StoreScore.ToString();
            //时间
            _daySlider = pb.GetObj<Image>("DaySlider");
            // Tens digit of the day, e.g. day 27 gives (27 % 100) / 10 = 2; ViewPush later sets
            // both digits.
            pb.GetObj<Image>("DayCount1").sprite = InventoryMgr.FindNumIcon((GameFacade.playerDataMgr.PlayerBasicData.day % 100) / 10);
            //自动按钮
            autoBtn = pb.GetObj<Button>("AutoBtn");
            autoBtn.onClick.AddListener(() =>
            {
                AutoBtnClick();
            });
            // Called once during setup, so AutoStaff flips from its current value and the button
            // label and indicator are brought in line with it.
            AutoBtnClick();

            //下一场景开始营业
            nextBtn = pb.GetObj<Button>("NextBtn");
            nextBtn.onClick.AddListener(() =>
            {
                NextBtnClick();
            });

            _time = pb.GetObj<Text>("Time");
            // 场景选择按钮
            sceneSelectBtn = pb.GetObj<Button>("SceneSelectBtn");
            sceneSelectBtn.onClick.AddListener(() =>
            {
                SceneSelectBtnClick();
            });
            // The icon starts as the hall picture; SceneSelectBtnClick later sets it from the
            // current camera region.
            sceneSelectBtn.transform.Find("Icon").GetComponent<Image>().sprite =
                InventoryMgr.FindIconByName($"UI_SceneSelect_Hall");
        }

        public override void OnPause()
        {
            // Pausing only hides the object, so fields and event subscriptions stay in place for
            // OnResume.
            _panelObj.SetActive(false);
        }

        public override void OnResume()
        {
            _panelObj.SetActive(true);
            ViewPush();
            // Refresh only rewrites coins, while ViewPush redraws the day digits and unlocked
            // buttons.
            Refresh();
            // Records this panel again as the manager's current panel type after returning to it.
            uiMgr.CurUIPanelType = UIPanelType;
        }

        public override void OnPop()
        {
            _panelObj.SetActive(false);
        }

        public override void OnPush()
        {
            _panelObj.SetActive(true);
            uiMgr.CurUIPanelType = UIPanelType;
            ViewPush();
        }

        protected override void Update()
        {
            base.Update();
            // Runs every frame; a fill value of 0 or less means the day timer has finished.
            var sliderValue = GameFacade.gameProcessMgr.GetSliderValue();
            _daySlider.fillAmount = sliderValue;
            // Timer time is truncated to whole seconds before formatting.
            _time.text = TimeChangeStr((int)GameFacade.gameProcessMgr.GameProcessEntity.TimerTools.time);
            var timeUp = sliderValue <= 0f;
            // Exactly one of the next button and the day bar is visible; at 0 the bar hides and
            // the next button appears, letting the player call NextGameProcess.
            nextBtn.gameObject.SetActive(timeUp);
            _daySlider.gameObject.SetActive(!timeUp);
        }

        /// <summary>
        /// 场景转换时，场景内点点点
        /// </summary>
        private void DotTipsForSceneChange()
        {
            // Dot tips are only switched on while the camera is outdoors; moving to the hall in
            // SceneSelectBtnClick hides them again.
            if (GameFacade.cameraMgr.CameraRegion == SceneType.OutDoor)
            {
                pb.GetObj<GameObject>("DotTips").SetActive(true);
            }
        }

        private string TimeChangeStr(int seconds)
        {
            // Only minutes and seconds are printed, so whole hours are dropped: 3725 seconds shows
            // as 02:05.
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.UIRefreshEvent -= OnUIRefreshEvent;
            EventHandler.CoinPushEvent -= OnCoinPushEvent;
            EventHandler.RefashScoreEvent -= OnRefashScoreEvent;
            EventHandler.GameProcessEvent -= OnGameProcessEvent;
            EventHandler.MonsetrWait -= DotTipsForSceneChange;
        }

        /// <summary>
        /// 观察员工UI变化
        /// </summary>
        private void ViewPush()
        {
            //天数
            var day = GameFacade.playerDataMgr.PlayerBasicData.day;
            // The day is split into two digits for the number sprites: day 7 gives 0 and 7, and
            // day 123 gives 2 and 3 because of the % 100.
            var day1 = (day % 100) / 10;
            var day2 = day % 10;
            pb.GetObj<Image>("DayCount1").sprite = InventoryMgr.FindNumIcon(day1);
            pb.GetObj<Image>("DayCount2").sprite = InventoryMgr.FindNumIcon(day2);
            pb.GetObj<Image>("DayCountStart1").sprite =
                InventoryMgr.FindNumIcon(day1);
            pb.GetObj<Image>("DayCountStart2").sprite =
                InventoryMgr.FindNumIcon(day2);
            // The start animation is hidden here and only shown again when the Part1 event plays
            // it.
            pb.GetObj<Animation>("StartAni").gameObject.SetActive(false);
            //员工
            if (GameFacade.playerDataMgr.PlayerBasicData.day >= 2 || GameFacade.playerDataMgr.PlayerBasicData.Perome > 1)
            {
                // These buttons are only switched on here, never off; staff unlocks at day 2 and
                // decorate at day 5, or earlier when Perome is above 1.
                staffBtn.gameObject.SetActive(true);
            }

            if (GameFacade.playerDataMgr.PlayerBasicData.day >= 5 || GameFacade.playerDataMgr.PlayerBasicData.Perome > 1)
            {
                decorateBtn.gameObject.SetActive(true);
            }

            // The auto button appears only once the player owns the staff with ID 10001.
            if (GameFacade.playerDataMgr.PlayerStaffData.FindStaffDataByID(10001) != null)
            {
                autoBtn.gameObject.SetActive(true);
            }
        }

        private Vector2 vCenter = new Vector2(500, 900);
        private GameObject coinGamePb = null;
        private GameObject diamoGamePb = null;

        /// <summary>
        /// 自动按钮
        /// </summary>
        private void AutoBtnClick()
        {
            // Each call toggles AutoStaff; the label on child 0 and the indicator on child 1 then
            // follow the new value.
            GameFacade.staffMgr.AutoStaff = !GameFacade.staffMgr.AutoStaff;
            if (GameFacade.staffMgr.AutoStaff)
                autoBtn.transform.GetChild(0).GetComponent<Text>().text = "自动服务";
            else autoBtn.transform.GetChild(0).GetComponent<Text>().text = "手动服务";
            autoBtn.transform.GetChild(1).gameObject
                .SetActive(GameFacade.staffMgr.AutoStaff);
        }

        private void NextBtnClick()
        {
            GameFacade.gameProcessMgr.NextGameProcess();
        }

        private void SceneSelectBtnClick()
        {
            // The icon is set from the region before the switch, so it names the scene being left,
            // e.g. UI_SceneSelect_OutDoor while moving to the hall.
            sceneSelectBtn.transform.Find("Icon").GetComponent<Image>().sprite =
                InventoryMgr.FindIconByName($"UI_SceneSelect_{GameFacade.cameraMgr.CameraRegion}");
            // Toggles between OutDoor and Hall; None does nothing and any other region throws.
            switch (GameFacade.cameraMgr.CameraRegion)
            {
                case SceneType.None:
                    break;
                case SceneType.OutDoor:
                    GameFacade.cameraMgr.ChangeScene(SceneType.Hall);
                    pb.GetObj<GameObject>("DotTips").SetActive(false);
                    break;
                case SceneType.Hall:
                    GameFacade.cameraMgr.ChangeScene(SceneType.OutDoor);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnGameProcessEvent(GameProcess gameProcess)
        {
            switch (gameProcess)
            {
                case GameProcess.Prepare:
                    break;
                case GameProcess.Part1:
                    GameLogger.LogError("开始营业");
                    // Part1 shows and plays the start animation that ViewPush hides.
                    pb.GetObj<Animation>("StartAni").gameObject.SetActive(true);
                    pb.GetObj<Animation>("StartAni").Play();
                    break;
                case GameProcess.Part2:
                    break;
                case GameProcess.GameOver:
                    break;
            }
        }

        /// <summary>
        /// 员工点击
        /// </summary>
        private void StaffClick()
        {
            uiMgr.PushPanel(UIPanelType.Staff);
        }

        /// <summary>
        /// 任务点击
        /// </summary>
        private void TaskClick()
        {
            // 关闭提示ui
            TaskTipUI.SetActive(false);
            isCloseTaskTipUI = true;
            uiMgr.PushPanel(UIPanelType.Task);
        }

        private void SceneChangeClick()
        {
            menuListGame.SetActive(!menuListGame.activeSelf);
        }

        //---------------菜单按钮大小变化----------------------------
        private void OnMenuButtonBigEvent(UIPanelType obj)
        {
            if (obj == UIPanelType && _panelObj.activeSelf)
            {
                MenuButtonBigClick();
            }
        }


        public void MenuButtonBigClick()
        {
            pb.GetObj<GameObject>("FurnishBG").transform.localScale = Vector3.one;
            pb.GetObj<GameObject>("PetBG").transform.localScale = Vector3.one;
            pb.GetObj<GameObject>("StaffBG").transform.localScale = Vector3.one;
            pb.GetObj<GameObject>("ShopBG").transform.localScale = Vector3.one;
        }

        //--------------数据刷新------------------------
        private void OnUIRefreshEvent(UIPanelType obj)
        {
            // Only refresh requests addressed to MainMenu are handled.
            if (obj == UIPanelType)
            {
                Refresh();
            }
        }

        //--------------------刷新---------------------
        public override void Refresh()
        {
            // 刷新当前金币数量
            moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        public int ArchitectureHead()
        {
            // Returns the bought count minus one for the first ExteriorWall entry, 0 when there is
            // no such entry, and -1 when that entry's bought list is empty.
            foreach (PlayerSceneEntityData.ItemDetails item in
                     GameFacade.playerDataMgr.PlayerSceneEntityData.itemDetailsList)
            {
                if ("ExteriorWall".Equals(item.SceneEntityType))
                {
                    return item.buyedList.Count - 1;
                }
            }

            return 0;
        }

        private void OnCoinPushEvent(int coin, Transform from)
        {
            // The pushed amount and source are ignored; the stored coin total is read again
            // instead.
            moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        private void OnRefashScoreEvent(float score)
        {
            scoreText.GetComponent<Animation>().Play();
            // A score of 4 shows as 4.0/5.
            scoreText.text = score.ToString("F1") + "/5";
        }
    }
}
