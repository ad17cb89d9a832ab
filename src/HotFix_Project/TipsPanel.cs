/*
 * Simple message popup: pushing it shows PushParams[0] as text and moves the panel to the end of
 * its parent's children, and its close button pops it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    class TipsPanel : BasePanel
    {
      
        protected override void Awake()
        {
            base.Awake();
            UIPanelType = UIPanelType.Tips;
            uiMgr.RegisterUI(this);
        }
        public override void Init(GameObject obj)
        {
            base.Init(obj);


            pb.GetObj<Button>("CloseBtn").onClick.AddListener(delegate ()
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

        public override void OnPush()
        {
            base.OnPush();
            // Needs at least one non-null push argument; any object works, since only its ToString
            // result is shown.
            pb.GetObj<Text>("ContentText").text = PushParams[0].ToString();
            // In Unity UI the last sibling is drawn over its siblings, which keeps the tip in
            // front.
            GameFacade.uiMgr.GetPanelGameObject(UIPanelType.Tips)?.transform.SetAsLastSibling();

        }

        public override void OnResume()
        {
        }
 
    }
}
