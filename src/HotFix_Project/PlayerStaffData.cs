/*
 * Saved staff list with an ID and an intimacy value per entry. FindStaffDataByID searches it for
 * an ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HotFix_Project
{
    /// <summary>
    /// 玩家员工数据
    /// </summary>
    public class PlayerStaffData
    {
        public List<ItemDetails> itemDetailsList { get; set; }

        /// <summary>
        /// Linear search that returns the first entry with a matching ID, or null if none matches.
        /// The list must not be null, or the foreach throws.
        /// </summary>
        public ItemDetails FindStaffDataByID(int id)
        {
            foreach (ItemDetails item in itemDetailsList)
            {
                if (item.ID.Equals(id))
                {
                    return item;
                }
            }

            return null;
        }
        public class ItemDetails
        {
            public int ID { get; set; }
            public int Intimacy { get; set; }
        }
    }
}
