/*
 * Wraps a rewarded-video ad SDK in a singleton. InitData starts the SDK and attaches one listener:
 * when a video finishes loading it is shown at once, and the reward callback goes to OnResult.
 * PlayReward stores the caller's callback and asks for a video, or, when BattleManager's IsPlayAds
 * is false, reports true straight away without any ad. OnResult passes the SDK's result to the
 * stored callback through a 0.5-second TimeMgr task. InitData has to run before PlayReward,
 * because it attaches the listener and fills the user fields that loadVideo sends.
 */
using AnyThinkAds.Api;
using Core;
using UnityEngine;
using System;
using System.Collections.Generic;
public class AD_CSJ_Manager : SingleDataMgr<AD_CSJ_Manager>
{
    /// <summary>
    /// 播放广告
    /// </summary>
    public enum RewardADType
    {
        Reward1 = 101,
        Reward2 = 102,
        Reward3 = 103,
        Reward4 = 104,
        Reward5 = 105,
        Reward6 = 106,
        Reward7 = 107,
        Reward8 = 108,
    }

    public enum BannerType
    {
        Banner1,
        Banner2,
    }

    public readonly static string APPID_FruitHead = "YOUR_APPID_FRUITHEAD";
    public readonly static string APPID_PlayDragon = "YOUR_APPID_PLAYDRAGON";
    public readonly static string APPKEY = "YOUR_APPKEY";
    public static string USERID = "";
    public static string USER_EXTRA_DATA = "";
    
    public ATCallbackListener callbackListener;
    public Action<bool> ResultNotify;

    public void InitData()
    {
        USERID = SystemInfo.deviceUniqueIdentifier;
        USER_EXTRA_DATA = SystemInfo.deviceModel;
        ATSDKAPI.initSDK(APPID_PlayDragon, APPKEY);
        callbackListener = new ATCallbackListener();

        // The same placement id is used both here and in loadVideo, so each load that completes is
        // followed by a show of that video.
        callbackListener.OnRewardedVideoAdNotify += () =>
        {
            ATRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
        }; //video load
        callbackListener.OnRewardNotify += OnResult;//激励视频播放完成
        ATRewardedVideo.Instance.setListener(callbackListener);
    }

    public void PlayReward(RewardADType reward, Action<bool> callBack)
    {
        if (Singleton<BattleManager>.Instance.IsPlayAds)
        {
            // Only one callback is held, so a second PlayReward call before the first reward
            // arrives replaces the earlier callback.
            ResultNotify = callBack;
            loadVideo();
        }
        else 
        {
            ResultNotify = callBack;
            // With ads turned off, the callback runs synchronously inside PlayReward with true, as
            // if the reward had been earned.
            Tools.Notify(ResultNotify, true);
        }
    }

    private void OnResult(bool result)
    {
        string str = "";
        string str1 = "";
        foreach (var item in ResultNotify.GetInvocationList())
        {
            if (item != null)
            {
                str += item.Target?.ToString();
                str1 += item.Method.Name;
            }
        }
        // The stored callback runs from a 0.5-second TimeMgr task, not inside the SDK's reward
        // event, and it reads ResultNotify when the task fires.
        Singleton<TimeMgr>.Instance.AddTask(0.5f, false, () =>
        {
            Tools.Notify(ResultNotify, result);
        }, false);
    }

    public string mPlacementId_rewardvideo_all = "YOUR_PLACEMENT_ID";
    public void PlayBanner(BannerType banner1)
    {

    }

    public void Do_DisposedBannerAD()
    {

    }

    public void loadVideo()
    {
        Debug.Log("Developer init video....placementId:" + mPlacementId_rewardvideo_all);
        Dictionary<string, string> info = new Dictionary<string, string>();
        // Keys are the labels and the values are the device values; InitData must have run first
        // to fill them.
        info.Add("USERID", USERID);
        info.Add("USERDEVICE", USER_EXTRA_DATA);
        ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, info);
    }
}
