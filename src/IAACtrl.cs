/*
 * Wraps rewarded video ads. On Android the constructor hooks six ad events. Each reward request
 * stores a reward bundle plus success and failure callbacks, which those events later use. When a
 * reward is earned, the coin amount is credited and the success callback runs once and is cleared,
 * so the close event that follows does not report failure. Off Android a request succeeds at once;
 * on Android the request method shows a tip and does not call ShowRewardedAd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HotFix_Project;
using LitJson;
using MTFrameWork;
using UnityEngine;


/// <summary>
/// 游戏整体IAA控制器
/// </summary>
#region  IAA部分

/// <summary>
/// IAA奖励类
/// </summary>
public class IAARewardData
{

    public int ID { get; set; }
    /// <summary>
    /// 金币
    /// </summary>
    public int CoinCount { get; set; }
    /// <summary>
    /// 钻石
    /// </summary>
    public int DiamondsCount { get; set; }
    /// <summary>
    /// 体力
    /// </summary>
    public int PowerCount { get; set; }


}
#endregion
public class IAACtrl
{
    /// <summary>
    /// Reward amounts and both callbacks for the latest request; each new request overwrites all
    /// three.
    /// </summary>
    private IAARewardData _iaaRewardData;
    private Action _onRewardSuccess;
    private Action _onRewardFaild;
    /// <summary>
    /// Handlers are hooked only on Android, so on other platforms none of the handlers below run.
    /// </summary>
    public IAACtrl()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        EventHandler.OnAdLoadedEvent += EventHandler_OnAdLoadedEvent;
        EventHandler.OnAdFailedToLoadEvent += EventHandler_OnAdFailedToLoadEvent;
        EventHandler.OnAdOpeningEvent += EventHandler_OnAdOpeningEvent;
        EventHandler.OnAdFailedToShowEvent += EventHandler_OnAdFailedToShowEvent;
        EventHandler.OnUserEarnedRewardEvent += EventHandler_OnUserEarnedRewardEvent;
        EventHandler.OnAdClosedEvent += EventHandler_OnAdClosedEvent;
    }

    private IEnumerator  InitVideo()
    {
        yield return new WaitForSeconds(1f);
        RequestAndLoadRewardedAd();
    }

    /// <summary>
    /// Removes the same six handlers. Removing a handler that was never added leaves an event
    /// unchanged, so this also runs off Android.
    /// </summary>
    public void OnDestory()
    {
        EventHandler.OnAdLoadedEvent -= EventHandler_OnAdLoadedEvent;
        EventHandler.OnAdFailedToLoadEvent -= EventHandler_OnAdFailedToLoadEvent;
        EventHandler.OnAdOpeningEvent -= EventHandler_OnAdOpeningEvent;
        EventHandler.OnAdFailedToShowEvent -= EventHandler_OnAdFailedToShowEvent;
        EventHandler.OnUserEarnedRewardEvent -= EventHandler_OnUserEarnedRewardEvent;
        EventHandler.OnAdClosedEvent -= EventHandler_OnAdClosedEvent;
    }

    /// <summary>
    /// A close with _onRewardSuccess still set means no reward was earned, since the earned handler
    /// clears it, so the failure callback runs. Another ad is requested first so one is loading for
    /// the next request.
    /// </summary>
    private void EventHandler_OnAdClosedEvent()
    {
        GameLogger.LogRed("EventHandler_OnAdClosedEvent");
        RequestAndLoadRewardedAd();
        if (_onRewardSuccess != null)
        {
            _onRewardFaild?.Invoke();
        }
    }

    /// <summary>
    /// Credits only coins, with TradeType.OtherEarn; the diamond and power amounts are only logged.
    /// If no reward data is stored, only the success callback runs.
    /// </summary>
    private void EventHandler_OnUserEarnedRewardEvent()
    {
        GameLogger.LogRed("EventHandler_OnUserEarnedRewardEvent");
        if (_iaaRewardData != null )
        {
            if (_iaaRewardData.DiamondsCount > 0)
            {
                GameLogger.LogYellow($"iaa领取钻石成功");
            }

            if (_iaaRewardData.CoinCount > 0)
            {
                GameLogger.LogYellow($"iaa领取金币成功");
                InventoryMgr.IncreaseCoin(_iaaRewardData.CoinCount, TradeType.OtherEarn, null);
            }
            if (_iaaRewardData.PowerCount > 0)
            {
                GameLogger.LogYellow($"iaa领取体力");
            }
        }

        // Cleared after the call so it runs once per request, and so the close event that follows
        // skips the failure callback.
        _onRewardSuccess?.Invoke();
        _onRewardSuccess = null;

    }

    /// <summary>
    /// Shows a tip and runs the failure callback without clearing either callback.
    /// </summary>
    private void EventHandler_OnAdFailedToShowEvent()
    {
        GameLogger.LogRed("EventHandler_OnAdFailedToShowEvent");
        GameFacade.uiMgr.Tips("广告加载失败");
        _onRewardFaild?.Invoke();
    }

    /// <summary>
    /// Starts loading the next ad as soon as one opens.
    /// </summary>
    private void EventHandler_OnAdOpeningEvent()
    {
        RequestAndLoadRewardedAd();
        GameLogger.Log("[IAA]打开广告ing");

    }

    private void EventHandler_OnAdFailedToLoadEvent()
    {
        GameLogger.LogRed("[IAA]广告加载失败");
        GameFacade.uiMgr.Tips("广告加载失败");
    }

    private void EventHandler_OnAdLoadedEvent()
    {
        GameLogger.LogGreen("[IAA]广告加载回调Over");
    }



    public void RequestAndLoadRewardedAd()
    {
        UnionIAACtrl.Instance.LoadRewardVideoAd();
    }


    public void ShowRewardedAd()
    {
        UnionIAACtrl.Instance.ShowRewardVideoAd();
    }

    /// <summary>
    /// 打开广告奥
    /// </summary>
    /// <param name="IAARewardData"></param>
    /// <param name="onSuccess"></param>
    /// <param name="onFaild"></param>
    public void OpenRewardVideoAndSetShoppingMallData(IAARewardData IAARewardData, Action onSuccess = null, Action onFaild = null)
    {
        // Callbacks and reward are stored before the platform check, so the ad event handlers can
        // use them later.
        _onRewardSuccess = onSuccess;
        _onRewardFaild = onFaild;

        _iaaRewardData = IAARewardData;

        // Off Android, success is reported at once. The reward bundle is stored but no coins are
        // credited, because only the earned-reward handler credits them.
        if (Application.platform != RuntimePlatform.Android)
            _onRewardSuccess?.Invoke();
        else
        {
            GameFacade.uiMgr.Tips("恰饭设计还没搞定，敬请期待~ \n (.手动狗头)");
        }
    }
}
