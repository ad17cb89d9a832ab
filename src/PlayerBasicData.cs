/// <summary>
/// Player's core progress: level, day, playthrough count, coins, store score and first-registration
/// flag, changed in place by InventoryMgr and shown by PreparePanel.
/// </summary>
public class PlayerBasicData
{
    public string V { get; set; }
    public int level { get; set; }
    public int day { get; set; }
    //周目数
    public int Perome { get; set; }
    public int coin { get; set; }
    //综合评分
    public double StoreScore { get; set; }
    //是否首次注册
    public int isFirstRegistration { get; set; }
}
