/*
 * Scene entity that keeps its bound game object after base initialization, subscribes to click
 * events in InitWithGo and unsubscribes on destroy.
 */
using DG.Tweening;
using HotFix_Project.Monster;
using HotFix_Project.SceneEntity;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project.SceneEntity
{
    class MonsterAreEntity : SceneEntityBase
    {
        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject busGO)
        {
            base.InitWithGo(sceneEntityItem, busGO);
            thisGO = busGO;
            EventHandler.ClickEvent += OnClickEvent;
        }
        void OnClickEvent(GameObject obj)
        {

        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Pairs with the subscription in InitWithGo, so a destroyed entity stops receiving
            // clicks.
            EventHandler.ClickEvent -= OnClickEvent;
        }
    }
}
