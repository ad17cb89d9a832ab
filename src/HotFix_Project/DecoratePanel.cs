/*
 * Decorate panel: both of its buttons pop it off the UI stack, and pushing it plays the shared
 * bounce animation on its BG child. It can also fill a container with one item per happy event
 * from the game process manager, each showing the event's name, its description and its selected
 * outcome.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    class DecoratePanel : BasePanel
    {
        RectTransform rect;
        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Decorate;
            uiMgr.RegisterUI(this);
        }

        public override void Init(GameObject obj)
        {
            base.Init(obj);

            pb.GetObj<Button>("StaffCloseBtn").onClick.AddListener(delegate ()
            {
                uiMgr.PopPanel();
            });

            pb.GetObj<Button>("StaffPanelBtn").onClick.AddListener(delegate ()
            {
                uiMgr.PopPanel();
            });
        }

        public override void OnPause()
        {
        }

        public override void OnPop()
        {
            base.OnPop();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPush()
        {
            base.OnPush();



            // Runs after base.OnPush, so the panel is already active when the animation starts.
            OnEnterAnimation();
        }
        public override void OnEnterAnimation()
        {
            base.OnEnterAnimation();
            PopEnterAnim(_panelObj.transform.Find("BG"));
        }

        System.Collections.IEnumerator InitStaffData()
        {
            // Builds every item within one frame, then yields once.
            foreach (HappyEvent.ItemDetail i in GameFacade.gameProcessMgr.GetAllHappyEvent())
            {
                PushLine(i);
            }

            yield return null;
        }

        /// <summary>
        /// 上推线路
        /// </summary>
        /// <param name="happyEvent">线路数据</param>
        public void PushLine(HappyEvent.ItemDetail happyEvent)
        {
            //实例化游戏物体
            GameObject prefGo = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/GameEventItem.prefab");
            GameObject go = GameObject.Instantiate(prefGo, rect);
            go.transform.localPosition = new Vector3();
            go.transform.localScale = Vector3.one;
            go.transform.Find("Name").GetComponent<Text>().text = happyEvent.Name;
            // The context text is the fixed prefix, the description, a line break and whatever
            // GetSelectByBool returns for this event.
            go.transform.Find("Context").GetComponent<Text>().text = "事件：" + happyEvent.Description + " \n " + happyEvent.GetSelectByBool();
            // Applied after the texts are set, so the new item uses the fonts for the current
            // language.
            UIMgr.SetAllTextFont(go.transform);
        }

        public void ClearStaffView()
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                // Each child is handed to a DestoryLocal component, which performs the removal.
                rect.GetChild(i).gameObject.AddComponent<DestoryLocal>().DoDestory();
            }
        }

  
   

    }
}
