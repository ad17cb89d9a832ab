/*
 * End-of-day summary panel. On push it takes a GameProcessEntity from PushParams[0], fills the
 * cost and earning rows, grades the day's profit and shows the next day's tip. While shown it
 * subscribes to the coin push event so the money text follows coin changes, and it unsubscribes in
 * OnPop. Pressing any of its three buttons runs PlayChangeLive, which plays the day-change
 * animation and sets aniPlay once the clip has had time to finish. After that, the next left click
 * anywhere pops the panel and calls ReGame(true) to move on to the next day.
 */
using System;
using System.Collections;
using DG.Tweening;
using HotFix_Project.Logic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HotFix_Project
{
    class CloseDayPanel : BasePanel
    {
        RectTransform costContent;
        RectTransform earnContent;
        private Text _moneyText;

        //动画完毕状态
        private bool aniPlay;

        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.CloseDay;
            uiMgr.RegisterUI(this);
        }

        protected override void Update()
        {
            base.Update();
            // Any left mouse click counts, not just clicks on the panel. Clicks made before
            // aniPlay turns true are dropped, not queued.
            if (Input.GetMouseButtonDown(0))
            {
                if (!aniPlay) return;
                uiMgr.PopPanel();
                // ReGame(true) moves the day forward (wrapping after day 7) and builds a fresh
                // process entity for it.
                GameFacade.gameProcessMgr.ReGame(true);
            }
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);

            costContent = pb.GetObj<RectTransform>("CostContent");
            earnContent = pb.GetObj<RectTransform>("EarnContent");

            // CloseBtn, PanelBtn and StartBtn all do the same thing. Each press starts another run
            // of PlayChangeLive on the shared IEnumeratorTool instance.
            pb.GetObj<Button>("CloseBtn").onClick.AddListener(() =>
            {
                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(PlayChangeLive());
            });
            pb.GetObj<Button>("PanelBtn").onClick.AddListener(() =>
            {
                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(PlayChangeLive());
            });
            pb.GetObj<Button>("StartBtn").onClick.AddListener(() =>
            {
                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(PlayChangeLive());
            });

            _moneyText = pb.GetObj<Text>("MoneyText");
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            base.OnPop();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            EventHandler.CoinPushEvent -= OnCoinPush;
        }

        public override void OnResume()
        {
            base.OnResume();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        public override void OnPush()
        {
            base.OnPush();
            aniPlay = false;
            // Hidden on every push so the day-change animation only appears once a button starts
            // PlayChangeLive.
            pb.GetObj<Animation>("DayChangeAni").gameObject.SetActive(false);
            EventHandler.CallGameResetEventEvent();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            OnEnterAnimation();
            EventHandler.CoinPushEvent += OnCoinPush;
            // PushParams[0] must be a GameProcessEntity. With any other value `as` gives null, and
            // the text assignments below throw a NullReferenceException.
            GameProcessEntity gameProcessEntity = PushParams[0] as GameProcessEntity;
            // Row order is fixed by child index. CostContent is 0 staff, 1 alcohol, 2 rent, 3
            // event; EarnContent is 0 alcohol, 1 tips, 2 other.
            costContent.GetChild(0).gameObject.GetComponent<Text>().text = $"员工成本：{gameProcessEntity.StaffCost}";
            costContent.GetChild(1).gameObject.GetComponent<Text>().text = $"酒水成本：{gameProcessEntity.AlcoholCost}";
            costContent.GetChild(2).gameObject.GetComponent<Text>().text = $"租金：{gameProcessEntity.BasicCost}";
            costContent.GetChild(3).gameObject.GetComponent<Text>().text = $"事件：{gameProcessEntity.EventCost}";
            earnContent.GetChild(0).gameObject.GetComponent<Text>().text = $"酒水收入：{gameProcessEntity.AlcoholEarn}";
            earnContent.GetChild(1).gameObject.GetComponent<Text>().text = $"小费收入：{gameProcessEntity.TipEarn}";
            earnContent.GetChild(2).gameObject.GetComponent<Text>().text = $"其他收入：{gameProcessEntity.OtherEarn}";
            // Profit is read from the manager's current entity, not from the pushed parameter.
            var profit = GameFacade.gameProcessMgr.GameProcessEntity.Profit();
            pb.GetObj<Text>("Profit").text = $"利润：{profit}";
            //评级
            int T = 4;
            if (profit < -3000)
            {
                T = 4;
            }
            if (profit >= -3000 && profit <= 1000)
            {
                T = 3;
            }
            if (profit >= 1000 && profit < 3000)
            {
                T = 2;
            }
            if (profit >= 3000 && profit < 10000)
            {
                T = 1;
            }
            if (profit >= 10000)
            {
                T = 0;
            }
            GameLogger.LogError($"评级：{T}");
            // The grade picks its sprite by name; for example T = 2 loads "Happy_UI_T2".
            pb.GetObj<Image>("TImage").sprite = InventoryMgr.FindIconByName($"Happy_UI_T{T}");
            pb.GetObj<Animation>("TAnimation").Play();

            // From day 7 on, the tip announces a new cycle, which matches ReGame wrapping the day
            // back to 1. Earlier days show the description of day + 1; GetHappyDay throws if that
            // day is missing from the table, and a null description shows as empty text.
            if (GameFacade.playerDataMgr.PlayerBasicData.day >= 7)
            {
                pb.GetObj<Text>("DayTips").text = $"【开启新的周目！】";
            }
            else
            {
                pb.GetObj<Text>("DayTips").text = GameFacade.gameProcessMgr
                    .GetHappyDay(GameFacade.playerDataMgr.PlayerBasicData.day + 1).Description ?? "";
            }
        }

        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();
            PopEnterAnim(_panelObj.transform.Find("BG"));
        }

        //金币增加时回调
        private void OnCoinPush(int i, Transform transform)
        {
            // Both arguments are ignored; the label simply re-reads the stored coin total.
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        //检查游戏是否结束
        private void ChackGame()
        {
        }

        /// <summary>
        /// Turns on and plays DayChangeAni, waits for the clip's length, then sets aniPlay so
        /// Update will accept the closing click.
        /// </summary>
        private IEnumerator PlayChangeLive()
        {
            pb.GetObj<Animation>("DayChangeAni").gameObject.SetActive(true);
            pb.GetObj<Animation>("DayChangeAni").Play();
            float length = pb.GetObj<Animation>("DayChangeAni").clip.length;
            yield return new WaitForSeconds(length);
            aniPlay = true;
        }
    }
}
