/*
 * A slot on the ingredient grid that holds at most one RawItem and parents that item's object
 * under its own.
 */
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 地块显示的数据
    /// </summary>
    public class GridItem
    {
        public int index;
        public RawItem RawItem;
        public GameObject thisGO;

        ///  <summary>
        ///  设置食物
        ///  </summary>
        ///  <param name="rawItem"></param>
       public void SetFoodItem(RawItem rawItem)
        {
            RawItem = rawItem;
            // The item's object is reparented and moved onto the slot's position.
            AttachToParent(rawItem.thisGO.transform, thisGO.transform);
        }
        
        ///  <summary>
        ///  移除食物
        ///  </summary>
       public void RemoveFoodItem()
        {
            // Only the reference is cleared; the item's object stays where it is.
            if (RawItem!=null)
            {
                RawItem = null;
            }
        }

        /// <summary>
        /// 挂到父节点下并对齐父节点位置
        /// </summary>
        internal static void AttachToParent(Transform trans, Transform parent)
        {
            // SetParent keeps the world position by default, so the position is set afterwards to
            // snap onto the parent.
            trans.SetParent(parent);
            trans.position = parent.position;
        }
    }
}
