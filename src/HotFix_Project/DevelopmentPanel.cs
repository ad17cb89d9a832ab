/*
 * Mixing screen: pushing it zooms the main camera to the Development close-up, and popping it
 * restores the earlier view and hides the result pane. Init looks up its child objects by name,
 * wires the close, make, drop and continue buttons, and asks the development manager to build the
 * grid, raw-list and shaker slots under them. The make button checks that enough ingredients are
 * placed, takes a result from the manager and shows it. Continue gives that drink to the waiting
 * monster and closes the panel. Update rewrites the ingredient count text every frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace HotFix_Project
{
    public class DevelopmentPanel : BasePanel
    {
        /// <summary>
        /// 存储Grids的交互格子
        /// </summary>
        private RectTransform gridParent;

        private RectTransform rawList;
        private RectTransform shakerList;

        /// <summary>
        /// 背包物品
        /// </summary>
        private Transform storageItemsRect;


        private GameObject developmentInfromGame;
        private Text timeText; //记录时间
        private GameObject cookerTap, cooker, fire, fire1; //厨具
        private InputField goldFinger;
        private Text formulaTipsText; //配方提示
        private Text vegetablesTimeText, fruitsTimeText, fishTimeText, meatTimeText; //倒计时显示
        private Button closeBtn, makeBtn; //关闭按钮和制作药水按钮

        private TasteType _tasteTypeEnum; //研脸所收到的属性
        private GameObject MeatGame, FishGame, FruitsGame, VegetablesGame; //粉碎游戏
        private ParticleSystem _composeParticle;
        public ParticleSystem _baoParticle;

        public int[] MaxLevelFloatOrder = new int[4];

        /// <summary>
        /// Largest of the four entries; all start at 0, so this is 0 until something writes to the
        /// array.
        /// </summary>
        public int MaxOrder => MaxLevelFloatOrder.Max();

        //预制网格
        private GameObject grid1, grid2, grid3, grid4;
        public bool IsOneClickMerge = false;

        //结果界面
        private GameObject resultPanel;

        private Button dropBtn;
        private Button continueBtn;
        private Image alcohol;
        private Text alcoholName;
        private Text alcoholDes;
        private AlcoholData.ItemDetail _alcoholData;

        //刷新消耗
        public static int RefreshConsume = 10;
        private bool isDevelopmenting = false;

        private Text rawCount;

        public override void OnPush()
        {
            base.OnPush();
            // The camera zoom happens on every push; ExitPanelView in OnPop is its pair.
            GameFacade.cameraMgr.EnterPanelView(UIPanelType);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            OnUIRefreshEvent(UIPanelType);
        }

        public override void OnPop()
        {
            base.OnPop();
            GameFacade.cameraMgr.ExitPanelView(UIPanelType);
            // The result pane is hidden on pop, so it is not showing the next time the panel
            // opens.
            CloseResultPanel();
        }

        private void OnUIRefreshEvent(UIPanelType obj)
        {
        }

        protected override void Awake()
        {
            base.Awake();
            
            UIPanelType = UIPanelType.Development;
            uiMgr.RegisterUI(this); // 组件化设计, 实现Panel生命周期与Unity生命周期对接
        }


        /// <summary>
        /// 初始化 常态化数据
        /// </summary>
        /// <param name="obj"></param>
        public override void Init(GameObject obj)
        {
            base.Init(obj);
            EventHandler.UIRefreshEvent += OnUIRefreshEvent;
            // Gives the panel object its own audio source, which is the target of the success
            // sound in OnClickDevelopment.
            uiMgr.GetPanelGameObject(UIPanelType).AddComponent<AudioSource>().playOnAwake = false;
            storageItemsRect = pb.GetObj<RectTransform>("StorageItemsRect");
            // The manager keeps this rect and returns it from GetTopRectTrans.
            GameFacade.developMgr.RegisterTopRectTrans(storageItemsRect);
            //跳转按钮
            closeBtn = pb.GetObj<Button>("CloseBtn");
            closeBtn.onClick.AddListener(() =>
            {
                uiMgr.PopPanel();
            });
            makeBtn = pb.GetObj<Button>("MakeBtn");
            makeBtn.onClick.AddListener(() => { OnClickDevelopment(); });
            gridParent = pb.GetObj<RectTransform>("GridPanels");
            // Slot creation depends on the manager's Init having built its controller.
            GameFacade.developMgr.GridInstance(gridParent);

            //原材料列表
            rawList = pb.GetObj<RectTransform>("RawListPanels");
            GameFacade.developMgr.RawListInstance(rawList);
            //摇晶列表
            shakerList = pb.GetObj<RectTransform>("ShakerGridPanels");
            GameFacade.developMgr.ShakerGridInstance(shakerList);
            //结果界面
            resultPanel = pb.GetObj<GameObject>("ResultPanel");
            dropBtn = pb.GetObj<Button>("DropBtn");
            dropBtn.onClick.AddListener(() => CloseResultPanel());
            continueBtn = pb.GetObj<Button>("ContinueBtn");
            continueBtn.onClick.AddListener(() => ContinueResultPanel());
            alcohol = pb.GetObj<Image>("Alcohol");
            alcoholName = pb.GetObj<Text>("AlcoholName");
            alcoholDes = pb.GetObj<Text>("AlcoholDes");
            
            rawCount = pb.GetObj<Text>("RawCount");
            //厨具
            cookerTap = pb.GetObj<GameObject>("CookerTap");
            cooker = pb.GetObj<GameObject>("Cooker");
            fire = pb.GetObj<GameObject>("Fire");
            fire1 = pb.GetObj<GameObject>("Fire1");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.UIRefreshEvent -= OnUIRefreshEvent;
        }

        protected override void Update()
        {
            RefashPowerTime();
        }


        private void RefeshFuction()
        {
            //先将食物全部回收到背包
            GameFacade.developMgr.RemoveAllFoods();
            // All foods are removed before one food is generated per inventory entry, each placed
            // under the storage rect.
            foreach (var p in GameFacade.playerDataMgr.PlayerInvertoryData.RawList)
            {
                GameFacade.developMgr.GenerationFood(p.indexData, p.ID, storageItemsRect);
            }
        }

        //刷新体力时间
        private void RefashPowerTime()
        {
            // Runs every frame from Update, so the text follows the inventory count.
            rawCount.text = GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount.ToString();
        }

        private void OnClickDevelopment()
        {
            // The manager's check must pass before a result is taken; otherwise a tip is shown and
            // GetDevelopmentResult is not called.
            if (!GameFacade.developMgr.JudgeDevelopmentMetEnough())
            {
                GameFacade.uiMgr.Tips("需要三件原料！");
                return;
            }

            isDevelopmenting = true;

            AlcoholData.ItemDetail alcoholData = GameFacade.developMgr.GetDevelopmentResult();
            // A null result is only logged; no result pane opens.
            if (alcoholData != null)
            {
                GameLogger.LogGreen("[Development]研发成功");
                
                //播放声音
                GameFacade.audioMgr.PlayEntitySound(uiMgr.GetPanelGameObject(UIPanelType),AudioMgr.SYNTHESISSUCCESS_SOUND);
                
                OpenResultPanel(alcoholData);
            }
            else
            {
                GameLogger.LogError("[Development]研发失败");
            }
            isDevelopmenting = false;
        }


        //厨具控制
        public void SetCookerActive(bool isShow = true)
        {
            // All four cooker parts share one visibility flag, and the default shows them.
            cookerTap.SetActive(isShow);
            cooker.SetActive(isShow);
            fire.SetActive(isShow);
            fire1.SetActive(isShow);
        }


        #region 研发结果界面

        public void OpenResultPanel(AlcoholData.ItemDetail alcoholData)
        {
            // The result is kept so ContinueResultPanel can hand it to the waiting monster.
            _alcoholData = alcoholData;
            // The icon is looked up by a name built from the type, so type X gives "Alcohol_X";
            // SetNativeSize then sizes the image to that sprite.
            alcohol.sprite = InventoryMgr.FindIconByName("Alcohol_" + alcoholData.AlcoholType);
            alcohol.SetNativeSize();
            alcoholName.text = alcoholData.Name;
            alcoholDes.text = alcoholData.Description;
            resultPanel.SetActive(true);
        }

        public void CloseResultPanel()
        {
            // Clears the texts but keeps the stored result and the icon.
            alcoholName.text = "";
            alcoholDes.text = "";
            resultPanel.SetActive(false);
        }

        public void ContinueResultPanel()
        {
            // If no monster is waiting, the drink is skipped, but the panel still closes.
            GameFacade.monsterMgr.WaitWineMonster?.DrinkCockTail(_alcoholData);
            uiMgr.PopPanel();
        }

        #endregion
    }
}
