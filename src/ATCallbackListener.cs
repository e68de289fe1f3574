/*
 * Receives AnyThink rewarded-video callbacks and turns them into two plain delegates for game
 * code. A successful load fires OnRewardedVideoAdNotify. Load and play failures send false through
 * OnRewardNotify, and closing the ad sends the SDK's reward flag. The remaining callbacks only
 * log, except onReward, which records an analytics event.
 */
using AnyThinkAds.Api;
using System;

public class ATCallbackListener : ATRewardedVideoListener
{
  /// <summary>
  /// Fired only when an ad finishes loading.
  /// </summary>
  public Action OnRewardedVideoAdNotify;
  /// <summary>
  /// Receives false on any failure, and on close receives whether the reward was earned.
  /// </summary>
  public Action<bool> OnRewardNotify;

  public void onRewardedVideoAdLoaded(string placementId)
  {
    Tools.Notify(OnRewardedVideoAdNotify);
    UnityEngine.Debug.Log("Developer onRewardedVideoAdLoaded------");
  }

  public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
  {
    UnityEngine.Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
    Tools.Notify<bool>(OnRewardNotify, false);
  }

  public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
  {
    UnityEngine.Debug.Log("Developer onRewardedVideoAdPlayStart------");
  }

  public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
  {
    UnityEngine.Debug.Log("Developer onRewardedVideoAdPlayEnd------");
  }

  public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
  {
    UnityEngine.Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
    Tools.Notify<bool>(OnRewardNotify, false);
  }

  public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
  {
    UnityEngine.Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);

    // isReward comes from the SDK, so an ad closed before the reward condition is met reports
    // false.
    Tools.Notify<bool>(OnRewardNotify, isReward);
  }

  public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
  {
    UnityEngine.Debug.Log("Developer onRewardVideoAdPlayClicked------");
  }

  public void onReward(string placementId, ATCallbackInfo callbackInfo)
  {
    UnityEngine.Debug.Log("Developer onReward------");
    // This records the view event separately from the close notification that callers act on.
    SingleDataMgr<AD_Umeng_Manager>.Instance.Event(AD_Umeng_Manager.EventID.ViewAD);
  }

}
