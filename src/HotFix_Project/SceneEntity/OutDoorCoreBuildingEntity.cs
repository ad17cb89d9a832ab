/*
 * Drives the outdoor main building's star rating display. The constructor subscribes to
 * RefashScoreEvent. InitWithGo looks up the sign, the rent text and the Stars row, then draws
 * stars from the stored StoreScore. Each later score event redraws them until OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project.SceneEntity
{
    public class OutDoorCoreBuildingEntity : SceneEntityBase
    {
        private TextMesh signName;
        private Text coin;
        private Transform Stars;

        public OutDoorCoreBuildingEntity()
        {
            EventHandler.RefashScoreEvent += OnStoreScore;
        }

        public override void InitWithGo(SceneEntityDatas.ItemDetails sceneEntityItem, GameObject go)
        {
            //初始化父类的组件
            base.InitWithGo(sceneEntityItem, go);
            thisGO = go;
            //初始化标识牌的名字
            signName = go.transform.Find("SignName").GetComponent<TextMesh>();
            //初始化UI
            coin = go.transform.Find("BuildUI/Tips/Context").GetComponent<Text>();
            Stars = go.transform.Find("BuildUI/Stars");

            OnStoreScore((float)GameFacade.playerDataMgr.PlayerBasicData.StoreScore);
        }

        //初始化店铺评分
        public void InitStar(float star)
        {
            for (int i = 0; i < Stars.childCount; i++)
            {
                if (i < star)
                {
                    // With a score of 3.5 and five stars, children 0 to 2 get full and child 3
                    // leaves exactly 0.5, so it gets half. Child 4 fails i < star and gets empty.
                    // With 3.3, child 3 gets full, because only an exact 0.5 remainder shows a
                    // half star.
                    if (star - i == 0.5f) //判断半星
                    {
                        Stars.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Half");
                    }
                    else
                    {
                        Stars.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Full");
                    }
                }
                else
                {
                    Stars.GetChild(i).GetComponent<Image>().sprite = InventoryMgr.FindIconByName("UI_Star_Null");
                }
            }
        }

        public void SetRent(int rent)
        {
            // Puts the rent value on the line after the label.
            coin.text = string.Format("今日店租： \n {0}", rent);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHandler.RefashScoreEvent -= OnStoreScore;
        }

        void OnStoreScore(float score)
        {
            if (GameFacade.playerDataMgr == null)
                return;

            InitStar(score);
        }
    }

}
