// Plain stand-in for the ad SDK wrapper UnionIAACtrl: there is no ad service, so no reward video
// ever loads and none is shown (and no ad callback is ever raised).
public class UnionIAACtrl
{
    public static UnionIAACtrl Instance { get; } = new UnionIAACtrl();

    public void LoadRewardVideoAd()
    {
    }

    public void ShowRewardVideoAd()
    {
    }
}
