/*
 * Base for hot-fix UI panels. Awake takes the shared UI manager from GameFacade and registers the
 * panel with it. Init stores the panel GameObject and its PrefabBinder, which is used for child
 * lookups. The default OnPush and OnPop show or hide whichever GameObject the UI manager maps to
 * this panel's UIPanelType. Subclasses assign UIPanelType and override the push, pop, pause and
 * resume hooks.
 */
using DG.Tweening;
using UnityEngine;

namespace HotFix_Project
{
    public abstract class BasePanel : HotFixMonoBehaviour
    {
        protected UIMgr uiMgr;
        protected PrefabBinder pb;
        protected GameObject _panelObj;
        /// <summary>
        /// Arguments supplied for the current push; subclasses read them in OnPush, so they must be
        /// set before that runs.
        /// </summary>
        public object[] PushParams;
        public int SortingOrder;

        public virtual UIPanelType UIPanelType { get; set; }

        protected override void Awake()
        {
            base.Awake();
            uiMgr = GameFacade.uiMgr;
            uiMgr.RegisterUI(this);
        }

        public LanguageType languageType = LanguageType.中文;
        public bool isfirstOpen = true;

        public virtual void Init(GameObject gameObject)
        {
            _panelObj = gameObject;
            pb = _panelObj.GetComponent<PrefabBinder>();
        }

        public virtual void OnPush() { GameFacade.uiMgr.GetPanelGameObject(UIPanelType).SetActive(true); }
        public virtual void OpenRoad(string[] strings) { }
        public virtual void OnPop() { GameFacade.uiMgr.GetPanelGameObject(UIPanelType).SetActive(false); }
        public virtual void OnPause() { }
        public virtual void OnResume() { }
        public GameObject GetPanelObj { get { return _panelObj; } }
        public virtual void Refresh()
        {
            // Fonts are reapplied only on the first call or when the language has changed since
            // the last one; for example, a second call with the same language skips the work.
            if (languageType != LanguageMgr.instance.language || isfirstOpen==true)
            {
                isfirstOpen = false;
                //ui自动调整字体
                languageType = LanguageMgr.instance.language;
                UIMgr.SetAllTextFont(uiMgr.GetPanelGameObject(UIPanelType).transform);

            }
        }
        public virtual void BaiscButtonClick()
        {
            GameFacade.audioMgr.PlayUISound(AudioMgr.UICLICK_SOUND, 1, false);
        }


        /// <summary>
        /// 进入战斗界面动画
        /// </summary>
        public virtual void OnEnterAnimation() { }


        protected override void Update()
        {
            base.Update();

        }


        /// <summary>
        /// 不同界面Push、Pop时dotween动效处理
        /// </summary>
        /// <param name="panelType">界面类型</param>
        public virtual void OnDOTween(UIPanelType panelType)
        {

        }



        /// <summary>
        /// 面板退出动画
        /// </summary>
        public virtual void OnExitAnimation()
        {

        }

        /// <summary>
        /// 弹窗进场动效
        /// </summary>
        /// <param name="bg"></param>
        public static void PopEnterAnim(Transform bg)
        {
            // Starts at half size, overshoots to 1.02 in 0.15 s, settles back to 0.98 in 0.05 s,
            // then reaches 1 in 0.03 s, a bounce of 0.23 s in total.
            bg.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            bg.DOScale(new Vector3(1.02f, 1.02f, 1f), 0.15f).OnComplete(() => bg.DOScale(new Vector3(0.98f, 0.98f, 0.95f), 0.05f).OnComplete(() => bg.DOScale(new Vector3(1f, 1f, 1f), 0.03f)));
        }

    }
}
