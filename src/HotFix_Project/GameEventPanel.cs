/*
 * Shows the list of events triggered so far in the run. On push, a coroutine adds one
 * GameEventItem row under Content for each entry from GetAllHappyEvent, showing the event's name,
 * description and the option the player chose. On pop, every row is destroyed so the list is
 * rebuilt from scratch on the next push.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    class GameEventPanel : BasePanel
    {
        private RectTransform rect;

        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.GameEvent;
            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);
            rect = pb.GetObj<RectTransform>("Content");
            pb.GetObj<Button>("StaffCloseBtn").onClick.AddListener(() => { uiMgr.PopPanel(); });
            pb.GetObj<Button>("StaffPanelBtn").onClick.AddListener(() => { uiMgr.PopPanel(); });
        }

        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            base.OnPop();
            ClearStaffView();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPush()
        {
            // All rows are created in one go before the coroutine's single yield, so the list is
            // filled within the frame of the push.
            MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(InitStaffData());
            base.OnPush();
            OnEnterAnimation();
        }

        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();
            PopEnterAnim(_panelObj.transform.Find("BG"));
        }

        private IEnumerator InitStaffData()
        {
            foreach (var item in GameFacade.gameProcessMgr.GetAllHappyEvent())
            {
                PushLine(item);
            }

            yield return null;
        }

        /// <summary>
        /// 添加一条新事件
        /// </summary>
        public void PushLine(HappyEvent.ItemDetail happyEvent)
        {
            GameObject go = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/GameEventItem.prefab");
            // The prefab comes from the ResMgr asset cache. Each copy is parented to Content, and
            // its local position and scale are reset.
            GameObject item = Object.Instantiate(go, rect);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.Find("Name").GetComponent<Text>().text = happyEvent.Name;
            // GetSelectByBool supplies the option text for whichever choice SelecrtAorB recorded.
            item.transform.Find("Context").GetComponent<Text>().text = "事件：" + happyEvent.Description + " \n " +
                                                                       happyEvent.GetSelectByBool();
            UIMgr.SetAllTextFont(item.transform);
        }

        public void ClearStaffView()
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                // Each child present when the loop runs gets a DestoryLocal component and
                // DoDestory is called on it.
                rect.GetChild(i).gameObject.AddComponent<DestoryLocal>().DoDestory();
            }
        }
    }
}
