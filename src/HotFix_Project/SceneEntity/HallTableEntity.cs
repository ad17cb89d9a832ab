/*
 * Turns a scene object into a hall table that customers can use. InitWithGo adds it to the
 * manager's hall entity list, the same list that EnterCusPath removes it from and ExitCustomer
 * re-adds it to. A click on a locked, level 0 table opens the decorate panel.
 */
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class HallTableEntity : SceneEntityBase
    {
        public HallTableEntity()
        {
            EventHandler.ClickEvent += OnClickEvent;
        }

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject busGO)
        {
            base.InitWithGo(sceneEntityItem, busGO);
            GameFacade.sceneEntityMgr.AddHallSceneEntity(this);
        }
        //判断是否解锁
        public bool IsUnLocked()
        {
            return sceneEntityItem.Level > 0;
        }
        //获取当前桌子最大就坐人数
        public override int GetMaxCount()
        {
            if (IsUnLocked())
            {
                // An unlocked table seats 4, while a locked one falls back to the maxCount field,
                // which this class does not assign.
                return 4;
            }
            else return maxCount;
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.ClickEvent -= OnClickEvent;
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
                EventHandler.CallrefeshFurnishEventEvent(false, sceneEntityItem.SceneTypeEnum, sceneEntityItem.SceneEntityTypeEnum, sceneEntityItem.Level);
                GameFacade.uiMgr.PushPanel(UIPanelType.Decorate);
            }
        }

    }
}
