using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 对话类型
/// </summary>
public enum DialogueType
{
    Up,
    Down,
    Left,
    Right
}

/// <summary>
/// 经营事件类型
/// </summary>
public enum BusinessType
{
    None,
    shoppingIncome, //营业收入
    otherIncome,    //其他收入
    EmployeeWages,  //员工工资
    BuildingUpgrading,//升级费用
}
/// <summary>
/// 顾客类型：
/// 通用型
/// 随机订单
/// 随机需要宠物
/// </summary>
public enum CustomerType
{
    common,
    accompanying,
    randomTask,
    needPets,
    noDemand,
    conditional
}
/// <summary>
/// 特殊事件类型
/// </summary>
public enum CustomerEventType
{
    None,
    Type1,//不指定
    Type2,
    Type3,//货币为：宠物
}
/// <summary>
/// 开发结果（成功or失败）
/// </summary>
public enum DevelopmentState
{
    Success = 0, Fail = 1,
}

/// <summary>
/// 用于设置改家具的显示状态,分为:已使用;可以购买;已持有;未解锁
/// </summary>
public enum FurnishInformType
{
    Used, Buy, Available, Lock
}
