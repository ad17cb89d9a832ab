/*
 * Player drink stock counts and unit prices. InventoryMgr.CoulmeAlcohol and PreparePanel purchases
 * change the counts in place.
 */
using System.Collections.Generic;

public class PlayerInvertoryData
{
    //啤酒单价
    public int beerPrice { get; set; }
    //洋酒单价
    public int WinePrice { get; set; }
    //威士忌单价
    public int WhiskyPrice { get; set; }
    //啤酒库存
    public int beerCount { get; set; }
    //红酒库存
    public int WineCount { get; set; }
    //威士忌库存
    public int WhiskyCount { get; set; }
    //调酒原料库存
    public int CockTailRawCount { get; set; }


    /// <summary>
    /// A public field, not a property; each Raw pairs an ID with an index into the player's stock.
    /// </summary>
    public List<Raw> RawList;

    /// <summary>
    /// 设计有的原料，这些原料要吸用玩家的库存索引
    /// </summary>
    public class Raw
    {
        public int indexData { get; set; }
        public int ID { get; set; }
    }
}
