/*
 * Runs one customer monster. OnInit fetches its components, builds a state machine and starts a
 * per-frame coroutine that calls Update, which turns the sprite for the current action and ticks
 * the state machine. Movement and animation requests go through SetAction and SetTarget, and
 * ExecuteAction drains their queue. An order starts in GenteAlcoholNeeds and is served through
 * DrinkAlcohol or DrinkCockTail, which fill the drunkenness slider, pay out through ChackOut and
 * fire the Shop and Durnk transitions. CreateUI must run before GenteAlcoholNeeds or CloseUI.
 * OnCollect unhooks all of this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace HotFix_Project.Monster
{
    /// <summary>
    /// 怪物
    /// </summary>
    public class MonsterEntity : BaseEntity
    {
        private MonsterDatas.ItemDetails _data;//数据
        /// <summary>
        /// Taste demand for a cocktail order; entries 0 to 2 of TasteType feed the Select icons,
        /// and the whole object goes to ComparisonAlcohol.
        /// </summary>
        private AlcoholDemandData _alcoholDemandData;//需要的酒水数据
        private AlcoholData.ItemDetail _targetAlcoholData;
        private MonsterFSMSystem fsm;//状态机
        private SpriteRenderer _render;//怪物渲染
        public Animator animationCol;//动画组件
        /// <summary>
        /// Pending actions; SetAction fills it and ExecuteAction empties it.
        /// </summary>
        private Queue<MonsterAction> actionQueue = new Queue<MonsterAction>();//动作队列
        /// <summary>
        /// True while ExecuteAction is draining the queue; non-immediate SetAction checks it so it
        /// does not start a second drain.
        /// </summary>
        private bool inStateExecute = false;
        private bool lookLeft = false;
        private NavMeshAgent agent;//寻路组件
        private NavMeshObstacle nmObs;// 寻路阻碍器
        /// <summary>
        /// Last action taken from the queue; DoingAction reads it every frame and ExitCurrentAction
        /// resets it to None.
        /// </summary>
        private MonsterAction petAction;//怪物状态
        /// <summary>
        /// Last requested destination, kept even while the agent is disabled so the Move action can
        /// apply it again after enabling.
        /// </summary>
        private Vector2 target = Vector2.zero;//目标地点
        private Vector2 lastPos = Vector2.zero;
        private Vector2 cusSize = Vector2.zero;
        /// <summary>
        /// Seconds left before DialogueShowing hides the dialogue.
        /// </summary>
        private float showDialogueTime = 0;//剩余时间
        private bool showDialogue = false;
        /// <summary>
        /// Handle to the IUpdate loop, kept so OnCollect can stop it.
        /// </summary>
        private Coroutine _updateCoroutine;
        /// <summary>
        /// Holds only the most recent drink or slider-fill coroutine; OnCollect stops whichever one
        /// it holds.
        /// </summary>
        private Coroutine _drinkCoroutine;//喝酒协程
        public NeedsType NeedsType;
        /// <summary>
        /// Chosen by GenteAlcoholNeeds; it picks the icons, the serve path in OpenSelectUI and the
        /// price and fill amount in DrinkAlcohol.
        /// </summary>
        private AlcoholType _needAlcohol;
        public AlcoholType NeedAlcohol
        {
            get
            {
                return _needAlcohol;
            }
        }
        private SceneType _area = SceneType.OutDoor;

        private Transform _uiPoint;//碰撞点
        public Transform UIPoint
        {
            get
            {
                return _uiPoint;
            }
        }
        private GameObject _dialagueUI;
        private GameObject _monsterUI;
        private Transform _wineUI;
        /// <summary>
        ///  初始化
        /// </summary>
        public void OnInit(GameObject obj, MonsterDatas.ItemDetails data)
        {
            OnAwake(obj);
            base.OnInit(obj);
            _data = data;
            // OnCollect removes these same three handlers, so OnInit and OnCollect must come in
            // pairs or a reused monster gets duplicate handlers.
            EventHandler.ClickEvent += OnClickEvent;
            EventHandler.GameResetEvent += OnCollect;
            EventHandler.GameLoseEvent += OnCollect;
            obj.AddComponent<AudioSource>();
            animationCol = obj.GetComponent<Animator>();//获取动画组件
            _render = obj.GetComponent<SpriteRenderer>();//获取渲染
            nmObs = obj.GetComponent<NavMeshObstacle>();
            agent = obj.GetComponent<NavMeshAgent>();
            // Stops the agent from rotating the transform or realigning its up axis, so movement
            // only changes position and facing comes from flipX in DoingAction.
            agent.updateRotation = false;
            agent.updateUpAxis = false;
            InitFSM();
            _uiPoint = obj.transform.Find("UIPoint");
            cusSize = obj.transform.localScale;
            // A child named Wine must exist; its SpriteRenderer later shows the served drink.
            _wineUI = obj.transform.Find("Wine").transform;
            // CloseUI uses references that CreateUI fills in, so it runs here only when CreateUI
            // has already run for this instance.
            if (_monsterUI != null)
                CloseUI();
            // Integer Random.Range excludes the max, so the drunk threshold is 40 to 99; CreateUI
            // copies it into the slider's maxValue.
            _zonkendMaxValue = UnityEngine.Random.Range(40, 100);

            // Runs on the shared IEnumeratorTool host, not on the monster's own object.
            _updateCoroutine = IEnumeratorTool.instance.StartCoroutine(IUpdate());
        }
        private Slider _zokendSlider;
        private Transform _drunk;
        private Transform _drunkTap;
        public float _zonkendMaxValue=0;
        /// <summary>
        /// 初始化状态机
        /// </summary>
        private void InitFSM()
        {
            // Each state lists the transitions it accepts. WaitingShop is the hub, and Gaming and
            // Drinking can return to it. Durnking and ChackOuting accept only CloseShop, and Exit
            // accepts none.
            fsm = new MonsterFSMSystem();
            //路过
            MonsterFSMState passbyState = new MonsterPassbyState(fsm);
            passbyState.AddTransition(MonsterTransition.FindOccupy, MonsterStateID.FindOccupyTrans);
            fsm.AddState(passbyState);
            //发现可停留
            MonsterFSMState findOccupyTransState = new MonsterFindOccupyTransState(fsm);
            findOccupyTransState.AddTransition(MonsterTransition.WaitShop, MonsterStateID.WaitingShop);
            fsm.AddState(findOccupyTransState);
            //前往Check
            MonsterFSMState waitShopState = new MonsterWaitShopState(fsm);
            waitShopState.AddTransition(MonsterTransition.Shop, MonsterStateID.Drinking);
            waitShopState.AddTransition(MonsterTransition.CloseShop, MonsterStateID.Exit);
            waitShopState.AddTransition(MonsterTransition.ChackOut, MonsterStateID.ChackOuting);
            waitShopState.AddTransition(MonsterTransition.Play, MonsterStateID.Gaming);
            fsm.AddState(waitShopState);
            //游戏
            MonsterFSMState gamingState = new MonsterGameingState(fsm);
            gamingState.AddTransition(MonsterTransition.WaitShop, MonsterStateID.WaitingShop);
            fsm.AddState(gamingState);

            //喝酒
            MonsterFSMState drinkingState = new MonsterDrinkingState(fsm);
            drinkingState.AddTransition(MonsterTransition.ChackOut, MonsterStateID.ChackOuting);
            drinkingState.AddTransition(MonsterTransition.WaitShop, MonsterStateID.WaitingShop);
            drinkingState.AddTransition(MonsterTransition.CloseShop, MonsterStateID.Exit);

            drinkingState.AddTransition(MonsterTransition.Durnk, MonsterStateID.Durnking);
            fsm.AddState(drinkingState);

            //喝醉
            MonsterFSMState durnkState = new MonsterDurnkState(fsm);
            durnkState.AddTransition(MonsterTransition.CloseShop, MonsterStateID.Exit);
            fsm.AddState(durnkState);

            //结账
            MonsterFSMState chackOutState = new MonsterChackOutingState(fsm);
            chackOutState.AddTransition(MonsterTransition.CloseShop, MonsterStateID.Exit);
            fsm.AddState(chackOutState);

            //离开
            MonsterFSMState exitState = new MonsterExitState(fsm);
            fsm.AddState(exitState);

            // Starts the machine only after every state has been registered.
            fsm.Start(this);
        }
        /// <summary>
        /// 协程刷新
        /// </summary>
        private IEnumerator IUpdate()
        {
            // Calls Update once per frame at end of frame until OnCollect stops the handle.
            while (true)
            {
                Update();
                yield return new WaitForEndOfFrame();
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public override void Update()
        {
            base.Update();//父类更新

            // fsm is null after OnCollect, so a collected monster is no longer ticked even if the
            // loop runs one more frame.
            if (thisGO != null && fsm!=null)
            {
                DoingAction();

                if (_testText != null)
                    WriteTextForTest(string.Format("状态：{0} \n 运动状态：{1}", CurrentState, petAction));
                fsm.Update(this);//状态机刷新
            }
        }
        /// <summary>
        /// 回收
        /// </summary>
        public override void OnCollect()
        {
            base.OnCollect();
            // _sceneEntityOccupy starts as a real object, so only seEntity is checked; the
            // occupied scene entity is told this customer left.
            if (_sceneEntityOccupy.seEntity!=null)
            {
                _sceneEntityOccupy.seEntity.ExitCustomer(this);
            }
            EventHandler.ClickEvent -= OnClickEvent;
            EventHandler.GameResetEvent -= OnCollect;
            EventHandler.GameLoseEvent -= OnCollect;
            if (_updateCoroutine != null)
            {
                IEnumeratorTool.instance.StopCoroutine(_updateCoroutine);//关闭协程
                _updateCoroutine = null;
            }
            if (_drinkCoroutine != null)
            {
                IEnumeratorTool.instance.StopCoroutine(_drinkCoroutine);
                _drinkCoroutine = null;
            }
            GameFacade.monsterMgr.RemoveMonster(this);
            // With fsm null, Update and CompleGiveOrder do nothing, but CurrentState would throw
            // when read.
            fsm = null;
        }
        public bool isShow = false;
        public void CreateUI(GameObject monsterUI)
        {
            // Button listeners are added only on this instance's first CreateUI, so later calls
            // refresh the slider and icons without stacking handlers.
            if (_monsterUI == null)
            {
                // Reuses a MonsterUI child already under UIPoint before instantiating a new copy
                // of the prefab.
                Transform monsterUITF = _uiPoint.transform.Find("MonsterUI");
                if (monsterUITF == null)
                {
                    _monsterUI = GameObject.Instantiate(monsterUI, _uiPoint);
                    _monsterUI.name = "MonsterUI";
                }
                else
                {
                    _monsterUI = monsterUITF.gameObject;
                }

                // Point serves the order: beer, wine and whisky are served at once, and a cocktail
                // opens the taste selector.
                _monsterUI.transform.Find("Point").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        CloseUI();
                        OpenSelectUI();
                    }
                    );
                _monsterUI.transform.Find("FingerGuess").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        CloseUI();
                        GameFacade.uiMgr.PushPanel(UIPanelType.FingerGuess, this);
                        // Moves the state machine to Gaming, which WaitingShop accepts, while the
                        // finger-guess panel is open.
                        fsm.PerformTransition(MonsterTransition.Play, this);
                    }
                    );
                _monsterUI.transform.Find("Select/MixButton").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        CloseUI();
                        OpenPointUI();
                        // OnMixlick opens the point UI again and hands this monster to the
                        // drink-mixing manager.
                        OnMixlick();
                    }
                    );
            }
            // Runs on every call: it rebinds the slider and drunk markers and copies the current
            // threshold into maxValue.
            _zokendSlider = _monsterUI.transform.Find("ZokendSlider").GetComponent<Slider>();
            _zokendSlider.maxValue = _zonkendMaxValue;

            _drunk = _monsterUI.transform.Find("Drunk");
            _drunkTap = _monsterUI.transform.Find("Tap");
            // Uses whatever _needAlcohol holds now; GenteAlcoholNeeds sets the icon again after
            // choosing.
            _monsterUI.transform.Find("Point/Icon").GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_AlcoholType_{_needAlcohol}");
            _monsterUI.transform.Find("Point/Icon").GetComponent<Image>().SetNativeSize();
            switch (_needAlcohol)
            {
                case AlcoholType.Beer:
                    break;
                case AlcoholType.Wine:
                    break;
                case AlcoholType.Whisky:
                    break;
                case AlcoholType.CockTail:
                    // Needs _alcoholDemandData with at least three tastes, which GenteAlcoholNeeds
                    // builds for a CockTail order.
                    _monsterUI.transform.Find("Select/Wine1").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[0]}");
                    _monsterUI.transform.Find("Select/Wine2").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[1]}");
                    _monsterUI.transform.Find("Select/Wine3").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[2]}");
                    break;
            }
            // Leaves the whole UI hidden; callers open the part they need.
            CloseUI();
        }

        public void OpenPointUI()
        {
            _monsterUI.gameObject.SetActive(true);
            _monsterUI.transform.Find("Point").gameObject.SetActive(true);
            // Refreshes the icon because _needAlcohol can change after CreateUI.
            _monsterUI.transform.Find("Point/Icon").GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_AlcoholType_{_needAlcohol}");
            _monsterUI.transform.Find("Point/Icon").GetComponent<Image>().SetNativeSize();
        }
        public void OpenGameUI()
        {
            _monsterUI.gameObject.SetActive(true);
            _monsterUI.transform.Find("FingerGuess").gameObject.SetActive(true);
        }
        public void CloseUI()
        {
            // Every reference here comes from CreateUI. Each sub-panel is hidden, so the next Open
            // call shows only the panel it turns on.
            _monsterUI.gameObject.SetActive(false);
            _monsterUI.transform.Find("Point").gameObject.SetActive(false);
            _monsterUI.transform.Find("Select").gameObject.SetActive(false);
            _monsterUI.transform.Find("Coin").gameObject.SetActive(false);
            _monsterUI.transform.Find("Stars").gameObject.SetActive(false);
            _monsterUI.transform.Find("Face").gameObject.SetActive(false);
            _monsterUI.transform.Find("FingerGuess").gameObject.SetActive(false);
            _zokendSlider.gameObject.SetActive(false);
            _drunkTap.gameObject.SetActive(false);
            _drunk.gameObject.SetActive(false);
        }

        /// <summary>
        /// 普通喝酒
        /// </summary>
        private void OpenSelectUI()
        {
            // Plain drinks are served straight from stock; a cocktail only shows the three wanted
            // tastes and waits for the mix button.
            switch (_needAlcohol)
            {
                case AlcoholType.Beer:
                    DrinkAlcohol();
                    break;
                case AlcoholType.Wine:
                    DrinkAlcohol();
                    break;
                case AlcoholType.Whisky:
                    DrinkAlcohol();
                    break;
                case AlcoholType.CockTail:
                    _monsterUI.gameObject.SetActive(true);
                    _monsterUI.transform.Find("Select").gameObject.SetActive(true);
                    _monsterUI.transform.Find("Select/Wine1").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[0]}");
                    _monsterUI.transform.Find("Select/Wine2").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[1]}");
                    _monsterUI.transform.Find("Select/Wine3").GetComponent<Image>().sprite =
                        InventoryMgr.FindIconByName($"UI_{_alcoholDemandData.TasteType[2]}");
                    break;
            }
            // Tells the monster manager which monster opened its selection.
            GameFacade.monsterMgr.ReAllUIExitSelectMonster(this);
        }
        private void OnMixlick()
        {
            OpenPointUI();
            GameFacade.developMgr.MixDrinksForCustomers(this);
        }
        /// <summary>
        /// A child at index i is full when i is below star, half when star minus i is exactly 0.5,
        /// and empty otherwise. For star 3.5: children 0 to 2 are full, child 3 is half (3.5 - 3 =
        /// 0.5), and child 4 is empty.
        /// </summary>
        public void InitStar(float star)
        {
            Transform starTF = _monsterUI.transform.Find("Stars").transform;
            for (int i = 0; i < starTF.childCount; i++)
            {
                if (i < star)
                {
                    // The exact float compare works for scores in half steps such as 2.5 or 4.5.
                    if (star - i == 0.5f)
                    {
                        starTF.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Half");
                    }
                    else
                    {
                        starTF.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Full");
                    }
                }
                else
                {
                    starTF.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Null");
                }
            }
        }
        /// <summary>
        /// 随机酒水需求
        /// </summary>
        public void GenteAlcoholNeeds()
        {
            // The weights must hold at least four entries, in the order Beer, Wine, Whisky,
            // CockTail.
            List<float> weightList = GameFacade.gameProcessMgr.GetAlcoholWeight();
            Dictionary<AlcoholType, float> weightDic = new Dictionary<AlcoholType, float>();
            weightDic.Add(AlcoholType.Beer, weightList[0]);
            weightDic.Add(AlcoholType.Wine, weightList[1]);
            weightDic.Add(AlcoholType.Whisky, weightList[2]);
            weightDic.Add(AlcoholType.CockTail, weightList[3]);
            AlcoholType needAlcohol = RandomUtils.ChoiceFromDic(weightDic);
            switch (needAlcohol)
            {
                case AlcoholType.Beer:
                    break;
                case AlcoholType.Wine:
                    break;
                case AlcoholType.Whisky:
                    break;
                case AlcoholType.CockTail:
                    // Each taste is an int from 1 to 4 (the max is excluded) cast to TasteType, so
                    // tastes can repeat. For other drink types the previous demand object stays as
                    // it was.
                    _alcoholDemandData = new AlcoholDemandData()
                    {
                        LevelDemand = 0,
                        RarityDemand = 0,
                        TasteType = new List<TasteType>()
                        {
                            (TasteType)UnityEngine.Random.Range(1,5),(TasteType)UnityEngine.Random.Range(1,5),(TasteType)UnityEngine.Random.Range(1,5)
                        }
                    };
                    break;
            }
            _needAlcohol = needAlcohol;
            // Needs _monsterUI, so CreateUI must have run first.
            _monsterUI.transform.Find("Point/Icon").GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_AlcoholType_{_needAlcohol}");
        }
        public int price;
        public void DrinkAlcohol()
        {
            //判断库存
            int earn = 0;
            // CoulmeAlcohol's result decides between serving and the out-of-stock path.
            bool haveAlcohol = InventoryMgr.CoulmeAlcohol(_needAlcohol);
            if (haveAlcohol)
            {
                CloseUI();
                // Beer, wine and whisky add 10, 15 and 40 drunkenness with their stock price. A
                // CockTail leaves earn at 0 and starts no fill.
                switch (_needAlcohol)
                {
                    case AlcoholType.Beer:
                        earn = GameFacade.playerDataMgr.PlayerInvertoryData.beerPrice;
                        _drinkCoroutine = IEnumeratorTool.instance.StartCoroutine(DoZokendAni(10));
                        break;
                    case AlcoholType.Wine:
                        earn = GameFacade.playerDataMgr.PlayerInvertoryData.WinePrice;
                        _drinkCoroutine = IEnumeratorTool.instance.StartCoroutine(DoZokendAni(15));
                        break;
                    case AlcoholType.Whisky:
                        _drinkCoroutine = IEnumeratorTool.instance.StartCoroutine(DoZokendAni(40));
                        earn = GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyPrice;
                        break;
                }
                //设置酒图片
                _wineUI.GetComponent<SpriteRenderer>().sprite = InventoryMgr.FindIconByName($"UI_AlcoholType_{_needAlcohol}");

                // price accumulates, and ChackOut pays it out at once and resets it to 0.
                price += earn;
                ChackOut();
                // Moves WaitingShop to Drinking after paying, so a later Durnk transition from the
                // slider is accepted.
                CompleGiveOrder();

            }
            else
            {
                switch (_needAlcohol)
                {
                    case AlcoholType.Beer:
                        GameFacade.uiMgr.Tips("啤酒库存不足！");
                        break;
                    case AlcoholType.Wine:
                        GameFacade.uiMgr.Tips("红酒库存不足！");
                        break;
                    case AlcoholType.Whisky:
                        GameFacade.uiMgr.Tips("威士忌库存不足！");
                        break;
                }
                // Out of stock: the customer skips drinking and goes to checkout.
                fsm.PerformTransition(MonsterTransition.ChackOut, this);
            }
        }
        public void DrinkCockTail(AlcoholData.ItemDetail alcoholData)
        {
            // Switches to Drinking before anything else, because the Durnk transition fired at the
            // end of the slider fill is defined only from Drinking.
            CompleGiveOrder();
            _targetAlcoholData = alcoholData;
            // The star score drives InitStar now and the score record at the end of
            // DoDrinkCockTail.
            float star = InventoryMgr.ComparisonAlcohol(_alcoholDemandData, alcoholData);
            int rarity = alcoholData.DynamicProp.Rarity;
            InitStar(star);
            _monsterUI.transform.Find("Face").GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_face_{rarity}");
            _wineUI.GetComponent<SpriteRenderer>().sprite = InventoryMgr.FindIconByName("Alcohol_" + alcoholData.AlcoholType);
            // The cocktail's price is added now, but it is paid only when DoDrinkCockTail calls
            // ChackOut after about 5.1 seconds.
            price += alcoholData.Price;
            _drinkCoroutine = IEnumeratorTool.instance.StartCoroutine(DoDrinkCockTail(star, alcoholData.Vol));
        }

        /// <summary>
        /// Timeline: 2 s, then the face shows; 1 s, then star 0; after 0.1, 0.2, 0.3 and 0.5 s
        /// stars 1 to 4 appear; after 1 s more both hide. That totals 5.1 s before the fill starts
        /// and payment happens.
        /// </summary>
        private IEnumerator DoDrinkCockTail(float star, int vol)
        {
            CloseUI();
            _monsterUI.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            _monsterUI.transform.Find("Face").gameObject.SetActive(true);
            _monsterUI.transform.Find("Face").GetComponent<Animation>().Play();
            yield return new WaitForSeconds(1f);
            _monsterUI.transform.Find("Stars").gameObject.SetActive(true);
            // Stars needs at least five children; InitStar has already set their sprites.
            _monsterUI.transform.Find("Stars").GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            _monsterUI.transform.Find("Stars").GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            _monsterUI.transform.Find("Stars").GetChild(2).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            _monsterUI.transform.Find("Stars").GetChild(3).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            _monsterUI.transform.Find("Stars").GetChild(4).gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            _monsterUI.transform.Find("Face").gameObject.SetActive(false);
            _monsterUI.transform.Find("Stars").gameObject.SetActive(false);
            // Replaces the handle of this running coroutine, so OnCollect then stops the fill, not
            // the reveal.
            _drinkCoroutine = IEnumeratorTool.instance.StartCoroutine(DoZokendAni(vol));
            ChackOut();
            InventoryMgr.PushScoreByNewScore(star);

        }
        IEnumerator DoZokendAni(int add)
        {
            // The fill raises the slider one unit every 0.02 s, add times. For example, add 40
            // takes 0.8 s and then holds 1 s before the slider hides.
            _monsterUI.SetActive(true);
            if (_zokendSlider.value < 100)
            {
                _zokendSlider.gameObject.SetActive(true);
                for (int i = 0; i < add; i++)
                {
                    _zokendSlider.gameObject.SetActive(true);
                    // Unity's Slider clamps value at maxValue. With max 60 and value 55, a whisky
                    // reaches 60 after 5 steps and stays there for the other 35.
                    _zokendSlider.value += 1;
                    _zokendSlider.transform.Find("Count").GetComponent<Text>().text = $"{_zokendSlider.value}/{_zonkendMaxValue}";
                    yield return new WaitForSeconds(0.02f);
                }
                yield return new WaitForSeconds(1f);
            }
            _zokendSlider.gameObject.SetActive(false);
            // Reaching the threshold shows the drunk markers and fires Durnk, which only the
            // Drinking state accepts.
            if (_zokendSlider.value >= _zonkendMaxValue)
            {
                _drunk.gameObject.SetActive(true);
                _drunkTap.gameObject.SetActive(true);
                fsm.PerformTransition(MonsterTransition.Durnk, this);
            }
        }
        public void ChackOut()
        {
            // Does nothing when price is 0, so calling it twice does not pay twice.
            if (price > 0)
            {
                InventoryMgr.IncreaseCoin(price, TradeType.AlcoholEarn);
                GameFacade.gameProcessMgr.GameProcessEntity.Allrevenue += price;
                _monsterUI.SetActive(true);
                InventoryMgr.CreateCoinAniObj(UIPoint);
                _monsterUI.transform.Find("Coin/CoinNum").GetComponent<Text>().text = price.ToString();
                _monsterUI.transform.Find("Coin").gameObject.SetActive(true);
                _monsterUI.transform.Find("Coin").GetComponent<Animation>().Play();
                // Reset after payment so the next drink starts a new total.
                price = 0;
            }
        }
        public MonsterDatas.ItemDetails Data
        {
            get
            {
                return _data;
            }
        }
        public MonsterStateID CurrentState
        {
            get
            {
                // Throws after OnCollect has set fsm to null.
                return fsm.CurrentStateID;
            }
        }
        public bool GetDurnkState()
        {
            // Uses the same test as the end of DoZokendAni.
            return _zokendSlider.value >= _zonkendMaxValue;
        }
        public SceneEntityOccupy SEOccupy
        {
            get
            {
                return _sceneEntityOccupy;
            }
            set
            {
                _sceneEntityOccupy = value;
            }
        }
        public void CompleGiveOrder()
        {
            // Does nothing on a collected monster and fires Shop only from WaitingShop, so repeat
            // calls while drinking are ignored.
            if (thisGO != null && fsm != null)
            {
                if (CurrentState == MonsterStateID.WaitingShop)
                {
                    fsm.PerformTransition(MonsterTransition.Shop, this);
                }
            }
        }
        /// <summary>
        /// 传送
        /// </summary>
        /// <param name="pos"></param>
        public void Teleport(Vector2 pos)
        {
            // The agent is disabled while the transform moves, so it does not keep the monster at
            // its old navmesh position; re-enabling starts it from the new spot.
            SetAgentEnabled(false);
            thisGO.transform.position = pos;
            SetAgentEnabled(true);
        }
        /// <summary>
        /// 设置区域
        /// </summary>
        /// <param name="area"></param>
        public void SetArea(SceneType area)
        {
            _area = area;
        }
        /// <summary>
        /// 设置寻路组件状态
        /// </summary>
        /// <param name="enabled"></param>
        public void SetAgentEnabled(bool enabled)
        {
            agent.enabled = enabled;
        }
        /// <summary>
        /// 设置寻路目标坐标
        /// </summary>
        /// <param name="targetPos"></param>
        public void SetTarget(Vector2 targetPos)
        {
            // The target is stored even when the agent is off; the Move action applies it again
            // after enabling the agent.
            target = targetPos;
            if (agent != null && agent.enabled)
            {
                agent.destination = target;
                // A new destination also clears any earlier stop.
                StopAgentStop(false);
            }
        }
        /// <summary>
        /// 设置速度
        /// </summary>
        /// <param name="speed"></param>
        public void SetSpeed(float speed)
        {
            // Calls made while the agent is disabled are dropped, not stored.
            if (agent != null && agent.enabled)
            {
                agent.speed = speed;
            }
        }
        /// <summary>
        /// 使得寻路组件启用时能停止
        /// </summary>
        /// <param name="enable"></param>
        public void StopAgentStop(bool enable)
        {
            if (agent != null)
            {
                // True halts the agent, and false lets it move again.
                agent.isStopped = enable;
            }
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="action">状态</param>
        /// <param name="immediate">立即</param>
        /// <param name="lookLeft">看向左</param>
        public void SetAction(MonsterAction action, bool immediate = true, bool lookLeft = false)
        {
            // Immediate mode drops queued actions and starts a new drain. The non-immediate mode
            // appends, and starts a drain only if none is running.
            this.lookLeft = lookLeft;
            if (immediate)
            {
                ExitCurrentAction();
                if (actionQueue.Count > 0)
                {
                    actionQueue.Clear();
                }
                actionQueue.Enqueue(action);
                IEnumeratorTool.instance.StartCoroutine(ExecuteAction());
            }
            else
            {
                actionQueue.Enqueue(action);
                // ExecuteAction drains the queue before its first yield, so this check is normally
                // false and the drain runs right away.
                if (!inStateExecute)
                {
                    IEnumeratorTool.instance.StartCoroutine(ExecuteAction());
                }
            }
        }
        /// <summary>
        ///  设置状态
        /// </summary>
        /// <param name="actions">状态</param>
        /// <param name="immediate">立即</param>
        /// <param name="lookLeft">看向左</param>
        public void SetAction(List<MonsterAction> actions, bool immediate = true, bool lookLeft = false)
        {
            this.lookLeft = lookLeft;
            if (immediate)
            {
                ExitCurrentAction();
                if (actionQueue.Count > 0)
                {
                    actionQueue.Clear();
                }
                foreach (var item in actions)
                {
                    actionQueue.Enqueue(item);
                }
                IEnumeratorTool.instance.StartCoroutine(ExecuteAction());
            }
            else
            {
                foreach (var item in actions)
                {
                    actionQueue.Enqueue(item);
                }
                if (!inStateExecute)
                {
                    IEnumeratorTool.instance.StartCoroutine(ExecuteAction());
                }
            }
        }

        /// <summary>
        ///  执行动作
        /// </summary>
        /// <returns></returns>
        private IEnumerator ExecuteAction()
        {
            // The loop has no yield, so the whole queue is handled within the StartCoroutine call
            // and petAction ends as the last action. For example, Move then Idle enables the agent
            // and sets the target, then disables it and triggers Drink.
            inStateExecute = true;

            while (actionQueue.Count > 0)
            {
                // Peek and Dequeue return the same element; petAction records it for DoingAction.
                petAction = actionQueue.Peek();
                MonsterAction actionData = actionQueue.Dequeue();
                switch (actionData)
                {
                    case MonsterAction.Idle:
                        SetAgentEnabled(false);
                        animationCol.SetBool("Walk", false);
                        animationCol.SetTrigger("Drink");
                        break;
                    // Enables the agent before SetTarget, since SetTarget pushes the destination
                    // only to an enabled agent.
                    case MonsterAction.Move:
                        SetAgentEnabled(true);
                        SetTarget(target);
                        animationCol.SetBool("Walk", true);
                        break;
                    case MonsterAction.Following:
                        SetAgentEnabled(false);
                        break;
                    case MonsterAction.Cry:
                        SetAgentEnabled(false);
                        animationCol.SetBool("Walk", false);
                        animationCol.SetTrigger("Cry");
                        break;
                    case MonsterAction.Sitting:
                        SetAgentEnabled(false);
                        break;
                    case MonsterAction.Sleep:
                        SetAgentEnabled(false);
                        break;
                    // Durnk changes only the animation and leaves the agent as it is.
                    case MonsterAction.Durnk:
                        animationCol.SetBool("Walk", false);
                        animationCol.SetTrigger("DurnkCry");
                        break;
                    case MonsterAction.None:
                        break;
                }
            }
            inStateExecute = false;
            yield return null;
        }
        /// <summary>
        /// 动作执行中
        /// </summary>
        private void DoingAction()
        {
            switch (petAction)
            {
                case MonsterAction.None:
                    break;
                case MonsterAction.Idle:
                    break;
                case MonsterAction.Move:
                    // The sprite flips when the target lies to the right. For target.x = 5 and
                    // position x = 3, the difference 2 > 0 gives flipX true.
                    if (_render) _render.flipX = target.x - thisGO.transform.position.x > 0;  //用目标x坐标 减去现在坐标为正 则翻转
                    break;
                case MonsterAction.Following:
                    break;
                case MonsterAction.Cry:
                    break;
                case MonsterAction.Sitting:
                    break;
                case MonsterAction.Sleep:
                    break;
                case MonsterAction.Durnk:
                    break;
            }
        }
        /// <summary>
        /// 退出当前动作
        /// </summary>
        private void ExitCurrentAction()
        {
            IEnumeratorTool.instance.StopCoroutine(ExecuteAction());
            switch (petAction)
            {
                case MonsterAction.None:
                    break;
                case MonsterAction.Idle:
                    break;
                case MonsterAction.Move:
                    break;
                case MonsterAction.Following:
                    break;
                case MonsterAction.Cry:
                    break;
                case MonsterAction.Sitting:
                    break;
                case MonsterAction.Sleep:
                    break;
                case MonsterAction.Durnk:
                    break;
            }
            // With the action set to None, DoingAction stops turning the sprite until a new action
            // is taken.
            petAction = MonsterAction.None;
        }
        /// <summary>
        ///  获取当前怪物距离目标的距离
        /// </summary>
        /// <returns></returns>
        public float GetTargetDistance()
        {
            // Logs and returns 0 when the game object is missing.
            if (thisGO == null)
            {
                GameLogger.LogRed("宠物GetTargetDistance出错了！", null);
                return 0;
            }
            // Measures to the stored target even while the agent is disabled.
            return Vector2.Distance(thisGO.transform.position, target);
        }
        /// <summary>
        /// 显示怪物的信息
        /// </summary>
        public void ShowDialogue(float time)
        {
            showDialogue = true;
            // For example, time 3 keeps the dialogue open for about 3 seconds of DialogueShowing
            // ticks.
            showDialogueTime = time;
            _dialagueUI.SetActive(true);
        }
        /// <summary>
        /// 显示中
        /// </summary>
        private void DialogueShowing()
        {
            if (!showDialogue)
                return;

            // Counts down by frame time and hides the dialogue once the time reaches 0 or below.
            showDialogueTime -= Time.deltaTime;
            if (showDialogueTime <= 0)
            {
                HideDialogue();
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        private void HideDialogue()
        {
            showDialogue = false;
            _dialagueUI.SetActive(false);
        }
        /// <summary>
        /// 事件监听
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickEvent(GameObject obj)
        {
            // ClickEvent reaches every monster, so each one filters for its own object.
            if (obj == thisGO)
            {
                // Only a drunk customer pays a tip: 10 coins per click, with startTap set.
                if (CurrentState == MonsterStateID.Durnking)
                {
                    startTap = true;
                    InventoryMgr.IncreaseCoin(10, TradeType.TipEarn);
                    InventoryMgr.CreateCoinAniObj(UIPoint);
                }
            }
        }
        public bool isFollowing = false;//是否跟随
        public int birthPoint = -1;

        /// <summary>
        /// Starts as a real object with seType None, so OnCollect can check seEntity without a null
        /// check on the object itself.
        /// </summary>
        private SceneEntityOccupy _sceneEntityOccupy = new SceneEntityOccupy()
        {
            seType = SceneEntityType.None
        };
        public bool inGaming = false;
        public bool startTap = false;
    }
}
