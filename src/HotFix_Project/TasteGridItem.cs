/*
 * One cell of the taste grid that may hold a TasteItem. SetTasteItem stores the item and activates
 * it, and RemoveTasteItem drops the reference while leaving the item's own object untouched.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class TasteGridItem
    {
        //格子应有的索引
        public int index;

        //占用该格子的TasteItem，若为null表示空
        public TasteItem tasteItem;

        //物体本身
        public GameObject thisGO;

        public void SetTasteItem(TasteItem tasteItem)
        {
            this.tasteItem = tasteItem;
            // Activation runs on every placement, so the item needs a thisGO with a Button and an
            // Image.
            tasteItem.Activation();
        }

        public void RemoveTasteItem()
        {
            if (tasteItem != null)
            {
                tasteItem = null;
            }
        }

        public void SetThisGO()
        {
        }
    }
}
