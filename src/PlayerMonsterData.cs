/*
 * Pet ownership record: unlocked pet IDs, per-pet adoption details, unlock entries, and which pets
 * fill the showroom slots. The helper methods read only unlockPetDataList, which starts as an
 * empty list, so they work before any data is added.
 */
using System.Collections.Generic;

public class PlayerMonsterData
{
    /// <summary>
    /// 解锁的萌宠ID
    /// </summary>
    public List<int> unlockPetList { get; set; }

    /// <summary>
    /// 萌宠收养情况
    /// </summary>
    public List<ItemDetails> itemDetailsList { get; set; }
    /// <summary>
    /// Returns the petID of each unlock entry in list order, duplicates included; an empty list
    /// gives an empty result.
    /// </summary>
    public List<int> ExistsPetID()
    {
        //读取存在的petID
        List<int> petIDs = new List<int>();
        foreach (var unlockPetData in unlockPetDataList)
        {
            petIDs.Add(unlockPetData.petID);
        }
        return petIDs;
    }
    //按petID查找解锁过的萌宠数据
    public UnLockPetData ReturnPetData(int petID)
    {
        // Linear search that returns the first entry with that petID, or null when none matches.
        foreach (UnLockPetData unLockPetData in unlockPetDataList)
        {
            if (unLockPetData.petID == petID)
            {
                return unLockPetData;
            }
        }
        return null;
    }
    //解锁过的宠物数据
    public List<UnLockPetData> unlockPetDataList = new List<UnLockPetData>();
    public UnLockPetData[] GetAllUnLockPets()
    {
        // ToArray gives a new array, so adding to or removing from the result leaves the stored
        // list unchanged, though the entries are the same objects.
        return unlockPetDataList.ToArray();
    }

    //展示位置的萌宠真实存在的ID，展位索引的下标

    public List<int> showRoomBoolList = new List<int>();

    /// <summary>
    /// 萌宠收养情况
    /// </summary>
    public class ItemDetails
    {
        public int petPrivateID { get; set; }
        public int petID { get; set; }


        public int natureID { get; set; }
        //萌宠的稀有度
        public int rarity { get; set; }
        //是否收养萌宠true/false
        public bool adopt { get; set; }
        //与顾客有关参数，单个萌宠有对应的顾客偏好，进而产生的增益程度不同
        public int satiate { get; set; }
        /// <summary>
        /// 萌宠是否解锁，0属于没解锁，1属于解锁
        /// </summary>
        public int unlock { get; set; }
        /// <summary>
        /// 在商店里显示的位置
        /// </summary>
        public int DisplayBooth = 0;

    }



    //解锁萌宠后产生的数据
    public class UnLockPetData
    {
        public int petID { get; set; }
        public int Level { get; set; }
        public bool whetherBool { get; set; }
        public int replacementID { get; set; }

    }
}
