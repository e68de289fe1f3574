/*
 * Forwards Unity application lifecycle events to Umeng Analytics: pause and resume map to onPause
 * and onResume, and quit maps to onKillProcess. DontDestroyOnLoad keeps it reporting across scene
 * loads.
 */
using UnityEngine;

namespace Umeng
{
    public class UmengAndroidLifeCycleCallBack : MonoBehaviour
    {
        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject.transform.gameObject);
        }

        void OnApplicationPause(bool isPause)
        {
            if (isPause)            
                Umeng.Analytics.onPause();           
            else            
                Umeng.Analytics.onResume();           
        }

        void OnApplicationQuit()
        {
            Umeng.Analytics.onKillProcess();
        }
    }
}
