// Stand-in for AnyThinkAds.Api (the AnyThink ad SDK): ATSDKAPI, ATRewardedVideo,
// ATRewardedVideoListener and ATCallbackInfo. There is no ad network here: a load made after
// initSDK and setListener succeeds a frame later (onRewardedVideoAdLoaded), otherwise it fails
// (onRewardedVideoAdLoadFail); showing a loaded ad plays it out a frame per step: play start,
// reward, closed with isReward true. A hidden "[AnyThinkAds]" GameObject, kept with
// DontDestroyOnLoad, runs the steps as coroutines.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public class ATSDKAPI
    {
        internal static bool initialized;

        /// <summary>
        /// Only appId is logged and a flag is set; appKey is not used, whereas the AnyThink SDK
        /// passes both to its ad service.
        /// </summary>
        public static void initSDK(string appId, string appKey)
        {
            Debug.Log("ATSDKAPI initSDK appId:" + appId);
            initialized = true;
        }
    }

    public class ATCallbackInfo
    {
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo
    {
        static readonly ATRewardedVideo instance = new ATRewardedVideo();

        ATRewardedVideoListener listener;
        readonly HashSet<string> loaded = new HashSet<string>();
        MonoBehaviour runner;

        public static ATRewardedVideo Instance => instance;

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The extra settings are ignored here, whereas the AnyThink SDK forwards them with the
        /// load request.
        /// </summary>
        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            bool ready = ATSDKAPI.initialized && listener != null;
            Run(Load(placementId, ready));
        }

        public void showAd(string placementId)
        {
            Run(Show(placementId));
        }

        IEnumerator Load(string placementId, bool ready)
        {
            yield return null;
            if (!ready)
            {
                if (listener != null) listener.onRewardedVideoAdLoadFail(placementId, "-1", "load before initSDK/setListener");
                else Debug.Log("ATRewardedVideo load failed, no listener: " + placementId);
                yield break;
            }
            loaded.Add(placementId);
            listener.onRewardedVideoAdLoaded(placementId);
        }

        IEnumerator Show(string placementId)
        {
            yield return null;
            if (!loaded.Remove(placementId))
            {
                listener?.onRewardedVideoAdPlayFail(placementId, "-1", "no ad loaded");
                yield break;
            }
            var info = new ATCallbackInfo();
            listener?.onRewardedVideoAdPlayStart(placementId, info);
            yield return null;
            // onRewardedVideoAdPlayEnd and onRewardedVideoAdPlayClicked are never raised here,
            // unlike the AnyThink SDK, which reports the end of playback before the close.
            listener?.onReward(placementId, info);
            yield return null;
            listener?.onRewardedVideoAdPlayClosed(placementId, true, info);
        }

        void Run(IEnumerator steps)
        {
            if (runner == null)
            {
                var go = new GameObject("[AnyThinkAds]");
                runner = go.AddComponent<ATRunner>();
                Object.DontDestroyOnLoad(go);
            }
            runner.StartCoroutine(steps);
        }

        class ATRunner : MonoBehaviour
        {
        }
    }
}
