/*
 * Holds the UI object of one raw-material item together with its table row, level and quality.
 * Activation writes the level and quality into the child texts and sets the image. Destory hands
 * the object to DestoryLocal.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    public class RawItem
    {
        public  GameObject thisGO;

        public RawDatas.ItemDetail RawData { get; set; }

        public  int IndexData { get; set; }
        public int Level { get; set; }

        public int Quality { get; set; }
        
        public void Activation()
        {
            // The sprite name is built as "UI_" + Type + "_" + RawName, so RawData and thisGO must
            // be set before Activation is called.
            var spriteName = "UI_" + RawData.Type + "_" + RawData.RawName;
            GameLogger.Log("Activation spriteName：" + spriteName);
            thisGO.transform.Find("Level").GetComponent<Text>().text = $"Level:{Level}";
            thisGO.transform.Find("Quality").GetComponent<Text>().text = $"品质:{Quality}";
            thisGO.GetComponent<Image>().sprite = InventoryMgr.FindIconByName(spriteName);
            
        }

        public void Destory()
        {
            thisGO.AddComponent<DestoryLocal>().DoDestory();
        }
    }
}
