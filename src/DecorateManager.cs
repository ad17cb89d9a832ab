public enum SceneType
{
    None,
    OutDoor,
    Hall
}

public enum SceneEntityType
{
    None = 0,

    #region OutDoor

    OutDoor_CoreBuilding = 10000, // 核心建筑
    OutDoor_Floor = 10100, // 外部地板
    OutDoor_Billboard = 10101, // 外部人物广告牌
    OutDoor_GreenPlants = 10102, // 外部绿化

    #endregion

    #region Hall

    Hall_Cashier = 20000, // 收银台

    Hall_Floor = 20100, // 地板
    Hall_Table1 = 20200, // 桌子1
    Hall_Table2 = 20300, // 桌子2
    Hall_Table3 = 20400, // 桌子3
    Hall_Table4 = 20500, // 桌子4
    Hall_Stage = 20600, // 舞台
    Hall_Billboard = 20700, // 厅内人物广告牌
    Hall_Clock = 20800, // 时钟
    Hall_Couch1 = 20900, // 椅子1
    Hall_PottedPlant = 21000, // 盆栽
    Hall_TeaTable1 = 21100, // 茶几1
    Hall_TeaTable2 = 21200, // 茶几2
    Hall_Wall = 21300, // 墙
    Hall_WineCabinet = 21400, // 酒柜
    Hall_OrderScreen = 21500, // 订单屏幕
    Hall_Roof = 21600, // 顶棚
    Hall_Tablet = 21700 // 手写板

    #endregion
}

public enum SceneEntityLockState
{
    UnLevel,
    Jump,
    Lock,
    UnLock,
}
