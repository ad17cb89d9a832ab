/*
 * Builds and runs the preparation screen. On each push it lists the game events passed in, then
 * adds one restock row for each of four drink types, each with a randomly rolled price and a buy
 * button that spends coins and adds one unit of stock. The coin label stays current through the
 * coin-change event, which is subscribed on push and dropped on pop. Every close button pops the
 * panel and advances the game process. Popping also destroys every row, so the next push starts
 * from an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MTFrameWork;
using DG.Tweening;
using LitJson;
using SO;

namespace HotFix_Project
{
    /// <summary>
    /// Init looks up controls and wires the buttons, OnPush fills the content list, and OnPop
    /// empties it again.
    /// </summary>
    class PreparePanel : BasePanel
    {
        /// <summary>
        /// Parent for both the event items and the drink rows; ClearStaffView removes all of its
        /// children.
        /// </summary>
        private RectTransform rect;
        private Text _moneyText;
        private Text _peromeText;
        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Prepare;

            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);
            rect = pb.GetObj<RectTransform>("Content");
            // The close, background and start buttons all do the same two steps: pop this panel,
            // then move the game process to its next step. Dismissing the screen by any of them
            // continues the game.
            pb.GetObj<Button>("CloseBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
                GameFacade.gameProcessMgr.NextGameProcess();
            });
            pb.GetObj<Button>("PanelBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
                GameFacade.gameProcessMgr.NextGameProcess();
            });
            pb.GetObj<Button>("StartBtn").onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
                GameFacade.gameProcessMgr.NextGameProcess();
            });

            _moneyText = pb.GetObj<Text>("MoneyText");
            // The coin text is set here and again on push, resume, pop and every coin-change
            // event, so it shows the current balance while the panel is up.
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            _peromeText = pb.GetObj<Text>("Perome");
        }

        public override void OnPause()
        {
        }



        /// <summary>
        /// Teardown before the next push: it refreshes the coin label, destroys all list rows and
        /// removes the coin-change handler added in OnPush.
        /// </summary>
        public override void OnPop()
        {
            base.OnPop();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            ClearStaffView();
            EventHandler.CoinPushEvent -= OnCoinPush;
            // Perome counts playthroughs. The label shows only from the second one on, e.g. Perome
            // 2 shows "(周目 2)", while 0 or 1 hides it.
            if (GameFacade.playerDataMgr.PlayerBasicData.Perome > 1)
            {
                _peromeText.gameObject.SetActive(true);
                _peromeText.text = $"(周目 {GameFacade.playerDataMgr.PlayerBasicData.Perome})";
            }
            else
            {
                _peromeText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the coin label is refreshed here; the rows built on push stay as they are, with
        /// their rolled prices.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }
        public override void OnPush()
        {
            base.OnPush();
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
            OnEnterAnimation();
            // Added on every push and removed in OnPop, so push and pop calls must alternate for
            // exactly one handler to stay attached.
            EventHandler.CoinPushEvent += OnCoinPush;
            // The first push parameter is expected to be a List<SelectData>. Any other type makes
            // datas null and the event items are skipped, while an empty parameter array throws at
            // index 0.
            List<SelectData> datas = PushParams[0] as List<SelectData>;

            if (datas != null)
            {
                foreach (var selectData in datas)
                {
                    {         
                        // One GameEventItem per SelectData, taken from the asset cache and
                        // parented under the content. Position and scale are reset so the layout
                        // can place it.
                        var itemObj = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/GameEventItem.prefab");
                        GameObject itemChild = UnityEngine.GameObject.Instantiate(itemObj, rect);
                        itemChild.transform.localPosition = Vector3.zero;
                        itemChild.transform.localScale = Vector3.one;

                        itemChild.transform.Find("Name").GetComponent<Text>().text = selectData.ActionTitle;
                        itemChild.transform.Find("Context").GetComponent<Text>().text = selectData.ActionTipsText;


                        // The foreach variable is a fresh copy on each pass, so each button's
                        // closure keeps its own selectData and item. A click opens the Select
                        // panel for that event and destroys the item so it cannot be chosen twice.
                        itemChild.AddComponent<Button>().onClick.AddListener(() =>
                        {
                            GameFacade.uiMgr.PushPanel(UIPanelType.Select, new object[] { selectData });
                            itemChild.AddComponent<DestoryLocal>().DoDestory();
                        });
                    };
                }
            }

            if (GameFacade.playerDataMgr.PlayerBasicData.Perome > 1)
            {
                _peromeText.gameObject.SetActive(true);
                _peromeText.text = $"(周目 {GameFacade.playerDataMgr.PlayerBasicData.Perome})";
            }
            else
            {
                _peromeText.gameObject.SetActive(false);
            }
            // The drink rows are added after the event items, so they come later in sibling order.
            PushLines();
        }
        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();

            PopEnterAnim(_panelObj.transform.Find("BG"));
        }
        /// <summary>
        /// Adds one row for each enum value 0 through 3, in that order. Each row's price is rolled
        /// once here and captured by its buy handler, so it stays the same for every click until
        /// the panel is pushed again.
        /// </summary>
        public void PushLines()
        {
            //遍历酒类型
            for (int i = 0; i < 4; i++)
            {
                // Any value from 0 to 3 that is not one of the four named cases reaches default
                // and throws ArgumentOutOfRangeException.
                AlcoholType type = (AlcoholType)i;
                
                var itemObj = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/AlcoholTagItem.prefab");
                GameObject itemChild = UnityEngine.GameObject.Instantiate(itemObj, rect);
                itemChild.transform.localPosition = Vector3.zero;
                itemChild.transform.localScale = Vector3.one;

                // The head icon is looked up by a name built from the type, e.g. Beer gives
                // "UI_AlcoholType_Beer", and is then resized to the sprite's native size.
                itemChild.transform.Find("Head").GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_AlcoholType_{type}");
                itemChild.transform.Find("Head").GetComponent<Image>().SetNativeSize();
                int price = 0;
                switch (type)
                {
                    case AlcoholType.Beer:
                        // Unity's integer Random.Range excludes its maximum, so beer costs 50 to
                        // 79. The rolls below give wine 100 to 199, whisky 400 to 899 and cocktail
                        // raw material 50 to 149.
                        price = UnityEngine.Random.Range(50, 80);
                        itemChild.transform.Find("Name").GetComponent<Text>().text = "啤酒";
                        itemChild.transform.Find("Context").GetComponent<Text>().text = "清爽可口的原浆小麦啤酒";
                        itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.beerCount}";
                        itemChild.transform.Find("BuyBtn/BuyText").GetComponent<Text>().text = $"{price}进货x1";
                        // CoulmeCoin returns false and changes nothing when the balance is below
                        // the price, so stock grows only after the coins are taken. On success the
                        // row's stock text is rewritten and a tip such as "-65" is shown. The coin
                        // label updates through the CoinPushEvent that CoulmeCoin raises.
                        itemChild.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
                            if (InventoryMgr.CoulmeCoin(price, TradeType.AlcoholCost))
                            {
                                GameFacade.playerDataMgr.PlayerInvertoryData.beerCount += 1;
                                itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.beerCount}";
                                GameFacade.uiMgr.Tips($"-{price}");
                            }
                            else
                            {
                                GameFacade.uiMgr.Tips("你没钱了！");
                            }
                           });
                        break;
                    case AlcoholType.Wine:
                        price = UnityEngine.Random.Range(100, 200);
                        itemChild.transform.Find("Name").GetComponent<Text>().text = "红酒";
                        itemChild.transform.Find("Context").GetComponent<Text>().text = "非常好喝的小红猫葡萄酒";
                        itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.WineCount}";
                        itemChild.transform.Find("BuyBtn/BuyText").GetComponent<Text>().text = $"{price}进货x1";
                        // Same purchase flow as beer, adding one to WineCount.
                        itemChild.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
                            if (InventoryMgr.CoulmeCoin(price, TradeType.AlcoholCost))
                            {
                                GameFacade.playerDataMgr.PlayerInvertoryData.WineCount += 1;
                                itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.WineCount}";
                                GameFacade.uiMgr.Tips($"-{price}");
                            }
                            else
                            {
                                GameFacade.uiMgr.Tips("你没钱了！");
                            }
                        });
                        break;
                    case AlcoholType.Whisky:
                        price = UnityEngine.Random.Range(400, 900);
                        itemChild.transform.Find("Name").GetComponent<Text>().text = "威士忌";
                        itemChild.transform.Find("Context").GetComponent<Text>().text = "18年雪梨桶珍藏";
                        itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount}";
                        itemChild.transform.Find("BuyBtn/BuyText").GetComponent<Text>().text = $"{price}进货x1";
                        // Same purchase flow, adding one to WhiskyCount.
                        itemChild.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
                            if (InventoryMgr.CoulmeCoin(price, TradeType.AlcoholCost))
                            {
                                GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount += 1;
                                itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyCount}";
                                GameFacade.uiMgr.Tips($"-{price}");
                            }
                            else
                            {
                                GameFacade.uiMgr.Tips("你没钱了！");
                            }
                        });
                        break;
                    case AlcoholType.CockTail:
                        price = UnityEngine.Random.Range(50, 150);
                        itemChild.transform.Find("Name").GetComponent<Text>().text = "调制鸡尾酒原料";
                        itemChild.transform.Find("Context").GetComponent<Text>().text = "用来调配鸡尾酒";
                        itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount}";
                        itemChild.transform.Find("BuyBtn/BuyText").GetComponent<Text>().text = $"{price}进货x1";
                        // Same purchase flow, adding one to CockTailRawCount.
                        itemChild.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
                            if (InventoryMgr.CoulmeCoin(price, TradeType.AlcoholCost))
                            {
                                GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount += 1;
                                itemChild.transform.Find("Count").GetComponent<Text>().text = $"库存：{GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount}";
                                GameFacade.uiMgr.Tips($"-{price}");
                            }
                            else
                            {
                                GameFacade.uiMgr.Tips("你没钱了！");
                            }
                        });
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            UIMgr.SetAllTextFont(itemChild.transform);
            }



        }

        /// <summary>
        /// Handler for CoinPushEvent. It ignores both arguments and re-reads the balance, so coins
        /// earned or spent anywhere update the label.
        /// </summary>
        private void OnCoinPush(int i, Transform transform)
        {
            _moneyText.text = GameFacade.playerDataMgr.PlayerBasicData.coin.ToString();
        }

        /// <summary>
        /// Destroys every child of the content, event items and drink rows alike, through the
        /// DestoryLocal component. OnPop calls it so that OnPush rebuilds the list from scratch.
        /// </summary>
        public void ClearStaffView()
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                rect.GetChild(i).gameObject.AddComponent<DestoryLocal>().DoDestory();
            }
        }

    }
}
