/*
 * One taste piece shown as a button. Activation gives it the sprite "UI_{TasteType}" and makes a
 * click hand this item to developMgr.GetOneTasteAndPushTasteGrid.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix_Project
{
    public class TasteItem
    {
        public GameObject thisGO;
        public TasteGridItem parentGrid;

        //当前位置索引
        public int indexData;

        public TasteType TasteType { get; set; }

        public int Quality { get; set; }

        public void Activation()
        {
            // AddListener appends, so each further Activation call adds another listener, and one
            // click then runs the handler once per call.
            thisGO.GetComponent<Button>().onClick.AddListener(() => GameFacade.developMgr.GetOneTasteAndPushTasteGrid(this));
            thisGO.GetComponent<Image>().sprite = InventoryMgr.FindIconByName($"UI_{this.TasteType}");
        }

        public void Destory()
        {
        }
    }
}
