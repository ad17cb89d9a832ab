/// <summary>
/// 触发的任务类别
/// </summary>
public enum TaskType
{
    StoreLevelSum,                          //店铺等级总和（例如1+1=2，2+2=4，4+4=8）                                  共享
    UnLockSpecifySceneEntity,               //解锁场景中特定的物体
    GoodsScoreSum,                          //消耗商品积分总量                                                        共享
    FractionScoreSum,                       //获得评分总量                                                            共享
    ServerScoreSum,                         //服务评分总量                                                            共享
    FoodMergeCount,                         //进行合成操作的次数（有合成就算一次，与合成数量无关）                    共享
    FoodMergeSum,                           //进行合成操作的数量总量（1+1=1，有合成就是1个）                          共享
    FoodRefreshCount,                       //进行刷新次数（进行1次刷新就算一次，与消耗数量无关）                     共享
    FoodRefreshSum,                         //进行刷新总量（刷新2个就是2，与刷新次数无关）                            共享
    StaffUnlockSpecifySum,                  //解锁特定员工（1 ，2，3，4等员工）
    StaffLevelUpSum,                        //员工卡牌升级总次数                                                      共享
    DevelopmentPetFoodCount,                // 投喂宠物的次数（不管投喂数量，投喂了算一次）                           共享
    DevelopmentPetFoodCountSum,             // 投喂宠物的数量总和（喂2个就是2，喂10个就是10，与次数无关）             共享
    PetFoodLevelSum,                        // 所拥有的的宠物粮等级总和（20个2级总和就是40）                          共享
    PetFoodLevelCount,                      // 所拥有的的宠物粮的数量（由1级变为2级数量不变，0级的数量清零）          共享
    FoodGotCount,                           // 获得食材的次数（不管获得数量，投喂了算一次）                           共享
    FoodGotSum,                             // 获得食材的总量（获得2个就是2，获得10个就是10，与次数无关）             共享
    MergeOneKeyCount,                       // 一键合成的次数（触发赠送宠物粮的数量）                                 共享
    FoodMergeSpecifyLevel,                  // 合成某种等级的食物                                                      共享
    UseDiamondCount,                        // 共消耗钻石的次数（不管消耗数量，消耗了算一次）                         共享
    UseDiamondSum,                          // 共消耗钻石的数量总和（消耗2个就是2，消耗10个就是10，与次数无关）       共享
    UseCoinCount,                           // 共消耗金币的次数（不管消耗数量，消耗了算一次）                         共享
    UseCoinSum,                             // 共消耗金币的数量总和（消耗2个就是2，消耗10个就是10，与次数无关）       共享
    UsePowerCount,                          // 共消耗活力的次数（不管消耗数量，消耗了算一次）                         共享
    UsePowerSum,                            // 共消耗活力的数量总和（消耗2个就是2，消耗10个就是10，与次数无关）       共享
    CustomerAdoptCount,                     // 接待领养顾客的次数（不管领养数量，领养了算一次）
    CustomerBuyCount,                       // 接待购买顾客的次数（不管购买数量，购买了算一次）
    CustomerShowerCount,                    // 接待洗澡顾客的次数（不管洗澡数量，洗澡了算一次）
    CustomerHairCount,                      // 接待美容顾客的次数（不管美容数量，美容了算一次）
    CustomerMidCount,                       // 接待社交顾客的次数（不管社交数量，社交了算一次）
    CustomerLabCount,                       // 接待医疗顾客的次数（不管医疗数量，医疗了算一次）
    CustomerAidCount,                       // 接待支援顾客的次数（不管支援数量，支援了算一次）
    CustomerCheckCount,                     // 接待检查顾客的次数（不管检查数量，检查了算一次）                       共享
    PetGotCountSum,                         // 共获得宠物的次数                                                       共享
    CatGotCountSum,                         // 共获得猫的次数                                                         共享
    DogGotCountSum,                         // 共获得狗的次数                                                         共享
    PetRankSum,                             // 不同的宠物卡牌的等级总和                                              
    PetLevelSum,                            // 同一种宠物卡牌的不同等级总和                                            共享
    MakeMoneyCount,                         // 开业赚钱的次数（不管获得数量，投喂了算一次）
    MakeMoneyCountSum,                      // 开业赚钱的数量总和（赚2个就是2，赚10个就是10，与次数无关）
    OwnPetFoodSum,                          // 拥有不同类型的宠物粮的总和（初始是6个宠物粮格子）
    CleanUpPetPoopSum,                      // 清理宠物粑粑的次数（不管次数，清理了算一次）                           共享
    ShoppingMallPropsSum,                   // 使用建议购买商品的数量总和                                             共享
    OpeningPrizeLuckyDrawSum,                 // 进行开业抽奖的次数                                                     共享
    TimesOfUsingPetFoodSum,                   // 共使用宠物粮的总和（所有类型加起来）
    NumberOfTimesToUseLuckyCatSum,            // 运用招财猫加成的总和（所有偷加成效果使用招财猫是共享的）               共享
    ClaimOfflineRewardsSum,                   // 领取离线奖励的次数                                                     共享
    ReceiveVIPCustomersSum,                   // 接待VIP客户的次数                                                      共享
    CleaningServiceDeskSum,                   // 清理服务台的次数                                                        共享
    BuyStaminaSum,                            // 购买体力的总次数
    BuyStamina,                               // 购买大量体力的次数（条件1000）                                          共享
    BuyBanknotesSum,                          // 购买钞票总和次数
    BuyBanknotes,                             // 购买5W钞票（条件10000）                                                 共享
    RandomTask,                               // 随机任务


}
