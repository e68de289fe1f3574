// Stand-in for Umeng.Analytics and Umeng.GA (the Umeng analytics SDK): each call prints what would
// be reported, with its id, to the console.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng StartWithAppKeyAndChannelId appKey:" + appKey + " channelId:" + channelId);
        }

        public static void Event(string eventId)
        {
            Debug.Log("Umeng Event eventId:" + eventId);
        }

        public static void onPause()
        {
            Debug.Log("Umeng onPause");
        }

        public static void onResume()
        {
            Debug.Log("Umeng onResume");
        }

        public static void onKillProcess()
        {
            Debug.Log("Umeng onKillProcess");
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng GA StartLevel level:" + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng GA FinishLevel level:" + level);
        }
    }
}
