/*
 * Shows current drink prices on a TextMesh. InitWithGo finds the Context child and fills it right
 * away, and each later CoulmeAlcoholEvent rewrites the text from the player's inventory data until
 * OnDestroy unsubscribes.
 */
using UnityEngine;

namespace HotFix_Project.SceneEntity
{
    public class HallOrderScreenEntity : SceneEntityBase
    {
        private TextMesh context;

        public HallOrderScreenEntity()
        {
            EventHandler.CoulmeAlcoholEvent += OnCoulmeAlcoholEvent;
        }

        private void OnCoulmeAlcoholEvent()
        {
            // The first three lines come from beerPrice, WinePrice and WhiskyPrice, while the last
            // line is a fixed 1000~2400 range.
            context.text = $"啤酒：{GameFacade.playerDataMgr.PlayerInvertoryData.beerPrice} \n " +
                            $"红酒：{GameFacade.playerDataMgr.PlayerInvertoryData.WinePrice} \n " +
                            $"威士忌：{GameFacade.playerDataMgr.PlayerInvertoryData.WhiskyPrice} \n " +
                            "鸡尾酒：1000~2400";
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.CoulmeAlcoholEvent -= OnCoulmeAlcoholEvent;
        }

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject obj)
        {
            base.InitWithGo(sceneEntityItem, obj);
            thisGO = obj;
            //初始化UI
            context = obj.transform.Find("Context").GetComponent<TextMesh>();
            OnCoulmeAlcoholEvent();
        }
    }
}
