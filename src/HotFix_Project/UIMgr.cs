/*
 * Manages UI panels as a stack. The constructor reads UIConfig.json into a map from panel type to
 * prefab path, panels register themselves in panelDict, and a panel is instantiated under the
 * Canvas on first use. PushPanel pauses the top panel, shows the new one and gives it a sorting
 * order from the stack depth. PopPanel hides the top panel and resumes the one below, but never
 * removes the last panel. The class also tracks a slash-separated push route, disables player
 * input on a timer and spawns floating tip texts.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using HotFix_Project.SceneEntity;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace HotFix_Project
{
    public class UIMgr : BaseMgr
    {
        private Transform canvasTransform;

        /// <summary>
        /// Each stack level gets its own band of 100 sorting orders. A child canvas or renderer
        /// keeps its own order modulo 100 inside that band.
        /// </summary>
        public const int PanelSortingOrderInterval = 100;

        private EventSystem _eventSystem;

        public UIMgr(GameFacade facade) : base(facade)
        {
            //解析本地json数据
            LoadUIData();
            // panelDict starts empty; entries come from RegisterUI.
            panelDict = new Dictionary<UIPanelType, BasePanel>();
        }

        public Transform CanvasTransform
        {
            get
            {
                // The "Canvas" object is found by name once and then cached. A destroyed canvas
                // compares equal to null in Unity, which triggers a fresh lookup.
                if (canvasTransform == null)
                {
                    canvasTransform = GameObject.Find("Canvas").transform;
                }

                return canvasTransform;
            }
        }

        public static void SetAllTextFont(Transform parent)
        {
            var children = FindAllTextChildren(parent);
            foreach (var item in children)
            {
            }
        }

        /// <summary>
        /// Walks all descendants depth-first, leaving out parent itself and including inactive
        /// children. Each Text is listed before the Texts beneath it; for example, parent → A(Text)
        /// → B(Text) gives [A, B].
        /// </summary>
        public static List<Text> FindAllTextChildren(Transform parent)
        {
            List<Text> children = new List<Text>();
            foreach (Transform transform in parent)
            {   
                Text component = transform.GetComponent<Text>();
                if (component != null)
                {
                    children.Add(component);
                }

                if (transform.childCount > 0)
                {
                    children.AddRange(FindAllTextChildren(transform));
                }
            }

            return children;
        }

        /// <summary>
        /// After Init the bottom entry is MainMenu, and PopPanel always leaves at least one panel
        /// here.
        /// </summary>
        Stack<BasePanel> panelStack = new Stack<BasePanel>();

        private Dictionary<UIPanelType, string> panelPathDict; //存储所有面板SO文件路径

        private Dictionary<UIPanelType, BasePanel> panelDict; //保存所有实例化面板游戏物体身上的BasePanel组件

        /// <summary>
        /// Set on every real push and left unchanged by pops.
        /// </summary>
        private UIPanelType currentUIPanelType = UIPanelType.None;

        public BasePanel GetPanelStackPeek()
        {
            if (panelStack.Count > 0)
            {
                return panelStack.Peek();
            }
            else
            {
                GameLogger.LogWarning("栈中没有对象");
                return null;
            }
        }

        public UIPanelType CurUIPanelType { get => currentUIPanelType; set => currentUIPanelType = value; }

        public GameObject GetPanelGameObject(UIPanelType uiPanelType)
        {
            BasePanel bp;
            // A type that was never registered leaves bp null and takes the warning branch.
            panelDict.TryGetValue(uiPanelType, out bp);
            if (bp != null)
            {
                return bp.GetPanelObj;
            }
            else
            {
                GameLogger.LogWarning(uiPanelType.ToString() + "获取不到panel");
                return null;
            }
        }

        /// <summary>
        /// 注册UI
        /// </summary>
        public void RegisterUI(BasePanel basePanel)
        {
            // The indexer assignment means registering the same type again replaces the earlier
            // panel.
            panelDict[basePanel.UIPanelType] = basePanel;
            GameLogger.LogCyan("[UI]注册UI：" + panelDict[basePanel.UIPanelType].UIPanelType.ToString());
        }

        /// <summary>
        /// 压面板入栈
        /// </summary>
        public BasePanel PushPanel(UIPanelType panelType, params object[] args)
        {
            if (panelStack == null)
                panelStack = new Stack<BasePanel>();

            //判断一下栈里面是否有页面
            if (panelStack.Count > 0)
            {
                BasePanel topPanel = panelStack.Peek();
                // If the requested type is already on top, the method only raises a refresh event
                // and returns that panel; the new args are not applied.
                if (topPanel.UIPanelType == panelType)
                {
                    EventHandler.CallUIRefreshEvent(panelType);
                    return topPanel;
                }
                // The covered panel is paused but stays on the stack and keeps its sorting order.
                topPanel.OnPause();
            }

            BasePanel panel = GetPanel(panelType);
            panelStack.Push(panel);
            panel.PushParams = args;
            panel.OnPush();

            // Runs after Push, so the stack count already includes the new panel; for example, the
            // second panel gets order 200.
            ProcessPanelPush(panel);
            currentUIPanelType = panelType;
            // Every push clears the route, so GetPushRoad() returns type None until SetPushRoad is
            // called again.
            pushRoad = "";

            EventHandler.UIPush?.Invoke(panelType);
            EventHandler.CallUIRefreshEvent(panelType);

            panel.Refresh();
            return panel;
        }

        // 当前面板打开流程的追踪
        private string pushRoad = "SceneEntity";
        private PushRoad pushRoadS = new PushRoad();

        // 获取该面板的打开流程
        public PushRoad GetPushRoad(string str = "")
        {
            // The value returned when there is no route: type None and a null road array.
            var roadS = new PushRoad
            {
                type = UIPanelType.None,
                road = null
            };
            if (str == "")
            {
                if (pushRoad != "")
                {
                    var roadSs = pushRoad.Split('/');
                    // The first segment must name a UIPanelType member, or Enum.Parse throws.
                    // Example: "Decorate/Hall_tog" gives type Decorate and road ["Decorate",
                    // "Hall_tog"].
                    var type = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), roadSs[0]);
                    roadS.type = type;
                    roadS.road = roadSs;
                }
            }
            else
            {
                var roadSs = str.Split('/');
                var type = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), roadSs[0]);
                roadS.type = type;
                roadS.road = roadSs;
            }

            return roadS;
        }

        public void SetPushRoad(string str = "")
        {
            // With an empty str this parses the route already stored, and the assignment below
            // then clears it.
            pushRoadS = GetPushRoad(str);
            if (pushRoadS.type == UIPanelType.Decorate)
            {
                // A Decorate route needs a second segment, which selects the camera scene. Names
                // other than the two cases change nothing.
                switch (pushRoadS.road[1])
                {
                    case "OutDoor_tog":
                        GameFacade.cameraMgr.ChangeScene(SceneType.OutDoor);
                        break;
                    case "Hall_tog":
                        GameFacade.cameraMgr.ChangeScene(SceneType.Hall);
                        break;
                }
            }

            pushRoad = str;
            GameLogger.LogGreen("Set pushRoad: " + str);
        }

        public void PopPanel()
        {
            if (panelStack == null)
                panelStack = new Stack<BasePanel>();
            //判断一下栈内是否有两个页面，因为要把自己弹出去
            if (panelStack.Count <= 1) return;
            //关闭栈顶页面的显示
            BasePanel topPanel = panelStack.Pop();
            topPanel.OnPop();
            ProcessPanelPop(topPanel);
            if (panelStack.Count <= 0) return;
            //获取新的栈顶页面
            BasePanel newTopPanel = panelStack.Peek();
            // The revealed panel only gets OnResume; its sorting order is not recomputed.
            newTopPanel.OnResume();
        }

        public BasePanel[] GetAllStackPanel()
        {
            return panelStack.ToArray();
        }

        public void PopGuidePanel()
        {
            // Hides the guide panel directly without popping the stack. It deactivates the panel
            // before calling OnPop, the reverse of PopPanel's order.
            BasePanel panel = GetPanel(UIPanelType.Guide);
            ProcessPanelPop(panel);
            panel.OnPop();
        }

        /// <summary>
        /// 获得面板对象
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        private BasePanel GetPanel(UIPanelType panelType)
        {
            if (panelDict == null)
            {
                panelDict = new Dictionary<UIPanelType, BasePanel>();
            }

            //尝试从字典中获取实例化对象
            BasePanel panel = panelDict.TryGet(panelType);
            // Only a type with no registered panel reaches the prefab load.
            if (panel == null) //如果获取为空，就加载预制体
            {
                //找到对应的路径
                string path = panelPathDict.TryGet(panelType);
                // The path comes from UIConfig.json with ".prefab" appended; a Road of "GUI/X"
                // loads "GUI/X.prefab".
                GameObject prefab = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>($"{path}.prefab");
                GameObject obj = Object.Instantiate(prefab, CanvasTransform, false);
                Canvas canvas = obj.GetComponent<Canvas>();
                // A prefab without its own Canvas gets one, plus a GraphicRaycaster so it still
                // receives UI raycasts.
                if (!canvas)
                {
                    canvas = obj.AddComponent<Canvas>();
                    obj.AddComponent<GraphicRaycaster>();
                }

                // overrideSorting lets this canvas use the per-panel order from UpdatePanelOrder
                // instead of inheriting the root canvas's order.
                canvas.overrideSorting = true;
                BasePanel basePanel = panelDict.TryGet(panelType);
                basePanel.Init(obj);
                return basePanel;
            }
            else
            {
                return panel;
            }
        }

        public bool IsVisible(UIPanelType panelType)
        {
            // Checks whether the panel is on the stack, not whether it is active, so a paused
            // panel below the top still counts.
            return panelStack.FirstOrDefault(x => x.UIPanelType == panelType) != null;
        }

        public T GetPanel<T>(UIPanelType panelType) where T : BasePanel
        {
            // The as cast returns null when the panel is not of type T.
            return GetPanel(panelType) as T;
        }

        public void DisablePlayerInput(float time)
        {
            InputUtils.DisablePlayerInput();
            GameFacade.cameraMgr.EnableInput = false;
            GameLogger.Log("Pelltor Disable Input");
            // Killing the pending timer means only the latest call re-enables input. Example:
            // Disable(2) at 0 s and then Disable(1) at 1.5 s re-enables input at 2.5 s, not 2 s. A
            // time of 0 or less runs the callback at once, so input is re-enabled immediately.
            _tweener?.Kill();
            _tweener = DOTweenUtils.DispatchAfter(time, () =>
            {
                _tweener = null;
                EnablePlayerInput();
            });
        }

        private Tweener _tweener;

        public void EnablePlayerInput()
        {
            GameLogger.Log("Pelltor Enable Input");

            InputUtils.EnablePlayerInput();
            GameFacade.cameraMgr.EnableInput = true;
        }


        public void Tips(string tipsText)
        {
            var tipsPrefab =
                UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/Tips.prefab");
            var tipsItem = Object.Instantiate(tipsPrefab, canvasTransform);
            tipsItem.transform.Find("TipsText").GetComponent<Text>().text = tipsText;
            // The tip rises to local y 350 over 0.5 s, then runs a 1.5 s scale tween to (1,1,1).
            // After that ends, the prefab's own DestoryLocal removes it.
            tipsItem.transform
                .DOLocalMoveY(350, 0.5f).OnComplete(() =>
                {
                    tipsItem.transform
                        .DOScale(new Vector3(1, 1, 1), 1.5f)
                        .OnComplete(() => { tipsItem.GetComponent<DestoryLocal>().DoDestory(); });
                });
        }

        public void PiaoFenTips(string tipsText, float delay = 0, bool isDigit = false)
        {
            // Everything below runs after the delay; a delay of 0 or less runs it immediately.
            DOTweenUtils.DispatchAfter(delay, () =>
            {
                var tipsPrefab = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/Piaofen.prefab");
                GameObject tipsItem = null;

                // With isDigit the tip is created without a parent at a fixed position and uses
                // child 1 with the "coin" text. Otherwise it goes under the canvas and uses child
                // 0 with "dianpu".
                if (isDigit)
                {
                    tipsItem = Object.Instantiate(tipsPrefab);
                    tipsItem.transform.localPosition = new Vector3(2.43f, 3.82f, 0f);
                }
                else
                {
                    tipsItem = Object.Instantiate(tipsPrefab, canvasTransform);
                }

                var canvas = tipsItem.GetComponent<Canvas>();
                canvas.sortingOrder = 1200;
                var trans = tipsItem.transform;
                Text money = null, subText = null;
                if (isDigit)
                {
                    tipsItem.transform.GetChild(1).gameObject.SetActive(true);
                    money = tipsItem.transform.Find("coin").GetComponent<Text>();
                    subText = money.transform.GetChild(0).GetComponent<Text>();
                }
                else
                {
                    tipsItem.transform.GetChild(0).gameObject.SetActive(true);
                    money = tipsItem.transform.Find("dianpu").GetComponent<Text>();
                    subText = money.transform.GetChild(0).GetComponent<Text>();
                }

                // Text before the first slash is the main line and the next part is the sub line.
                // Example: "500/x2" shows "500" and "x2", while "500" alone hides the sub line.
                var textParts = tipsText.Split('/');
                money.text = textParts[0];
                if (textParts.Length > 1)
                {
                    subText.transform.gameObject.SetActive(true);
                    subText.text = textParts[1];
                }
                else
                {
                    subText.transform.gameObject.SetActive(false);
                }

                // After a 0.5 s pause the tip scales to 1.2, rises 5 units and fades both texts,
                // all in parallel over 0.8 s. Then it is destroyed.
                var seq = DOTween.Sequence();
                seq.AppendInterval(0.5f)
                    .Append(trans.DOScale(1.2f, 0.8f))
                    .Join(trans.DOMoveY(trans.position.y + 5, 0.8f).SetEase(Ease.OutQuad))
                    .Join(money.DOFade(0, 0.8f))
                    .Join(subText.DOFade(0, 0.8f))
                    .OnComplete(() => { tipsItem.AddComponent<DestoryLocal>().DoDestory(); });
            });
        }

        private void ProcessPanelPush(BasePanel panel)
        {
            var go = panelDict[panel.UIPanelType].GetPanelObj;
            UpdatePanelOrder(panel);
            go.SetActive(true);
        }

        private void ProcessPanelPop(BasePanel panel)
        {
            var go = panelDict[panel.UIPanelType].GetPanelObj;
            go.SetActive(false);
        }

        private void UpdatePanelOrder(BasePanel panel)
        {
            var go = panelDict[panel.UIPanelType].GetPanelObj;
            // Example: the third panel on the stack gets order 300.
            panel.SortingOrder = panelStack.Count * PanelSortingOrderInterval;
            var layerID = MainUILayer;
            // The canvas changes are applied through a 0.001 s tween, so they happen on a later
            // tween update rather than during the push. The panel and layer are captured for that
            // update.
            DOTweenUtils.DispatchAfter(0.001f, () =>
            {
                var canvas = go.GetComponent<Canvas>();
                //把层级和图层传值给Canvas组件
                canvas.sortingOrder = panel.SortingOrder;
                canvas.sortingLayerID = layerID;
                var canvases = go.GetComponentsInChildren<Canvas>(true);
                foreach (var c in canvases)
                {
                    if (c.overrideSorting)
                    {
                        // Example: a child canvas at order 105 inside a panel now at 300 becomes
                        // 305. Only overriding canvases are changed; the others follow their
                        // parent.
                        c.sortingOrder = c.sortingOrder % PanelSortingOrderInterval + panel.SortingOrder;
                    }
                }

                //遍历所有的渲染器，改变图层和顺序，但是不会改变父Canvas里面gameObject身上card类型的图层
                var renderers = go.GetComponentsInChildren<Renderer>(true);
                foreach (var r in renderers)
                {
                    // Every renderer is moved to the MainUI layer and given the same banding.
                    r.sortingLayerID = layerID;
                    r.sortingOrder = r.sortingOrder % PanelSortingOrderInterval + panel.SortingOrder;
                }
            });
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            // MainMenu becomes the bottom panel of the stack.
            this.PushPanel(UIPanelType.MainMenu);
        }

        /// <summary>
        /// 读取OJbect面板数据
        /// </summary>
        private void LoadUIData()
        {
            //读取完整的UIConfig
            panelPathDict = new Dictionary<UIPanelType, string>();
            // Parsed with LitJson. Each entry pairs a UIPanelType name with a prefab path that has
            // no extension.
            var uiConfig = JsonMapper.ToObject<UIConfig>(
                UnitySingleton<ResMgr>.Instance.GetAssetCache<TextAsset>("GameData/UIConfig.json").ToString());
            //读取里面的列表
            foreach (var item in uiConfig.itemDetails)
            {
                UIPanelType type = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), item.UIPanelType);
                GameLogger.LogGreen($"加载UI{type}");
                // Add throws if a type is listed twice, and Enum.Parse throws on an unknown name,
                // so the config must match the enum.
                panelPathDict.Add(type, item.Road);
            }
        }

        /// <summary>
        /// Resolved once, when the class is initialized.
        /// </summary>
        private static int MainUILayer = SortingLayer.NameToID("MainUI");
    }
}
