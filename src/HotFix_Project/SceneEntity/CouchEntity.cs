/*
 * Makes a couch scene object react to clicks: the constructor subscribes to the global click
 * event, InitWithGo binds and places the object, and OnDestroy unsubscribes. A click on this
 * object while the couch is at level 0 opens the decorate panel on its furnish tab. Once upgraded,
 * it reports room for two.
 */
using DG.Tweening;
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class CouchEntity : SceneEntityBase
    {
        public CouchEntity()
        {
            EventHandler.ClickEvent += OnClickEvent;
        }

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject busGO)
        {
            base.InitWithGo(sceneEntityItem, busGO);
            //设置z轴
            thisGO = busGO;
            // Keeps the prefab's x and y but forces z to -0.001 whatever z the prefab had.
            thisGO.transform.position = new Vector3(thisGO.transform.position.x, thisGO.transform.position.y, -0.001f);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.ClickEvent -= OnClickEvent;
        }
        public override int GetMaxCount()
        {
            if (sceneEntityItem.Level > 0)
            {
                return 2;
            }
            else return base.GetMaxCount();
        }
        void OnClickEvent(GameObject obj)
        {
            if (obj == thisGO)
            {
                OnClick();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (sceneEntityItem.Level == 0)
            {
                // Builds a road such as Furnish/<type>_tog from the item's type name before the
                // panel is pushed.
                GameFacade.uiMgr.SetPushRoad("Furnish/" + sceneEntityItem.SceneEntityType + "_tog");
                EventHandler.CallrefeshFurnishEventEvent(false, sceneEntityItem.SceneTypeEnum, sceneEntityItem.SceneEntityTypeEnum, sceneEntityItem.Level);
                GameFacade.uiMgr.PushPanel(UIPanelType.Decorate);
            }

        }


    }
}
