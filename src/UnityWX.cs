/*
 * Bridges to the Android activity for WeChat login and sharing. Awake keeps the object across
 * scene loads and fetches the current UnityPlayer activity. LoginWX calls the activity's WXlogin
 * and stores the callback. WXCODE passes a received code string to that callback. WXshare forwards
 * the URL, title and image to the activity's WXShare.
 */
using Core;
using System;
using UnityEngine;
public class UnityWX : Singleton<UnityWX> {
    public string Secret;
    Action<string> WxLoginNotify;
    AndroidJavaClass m_GameHelperJavaClass;
    AndroidJavaObject _javaObject;
    AndroidJavaClass androidJavaClass;
    AndroidJavaObject androidJavaObject;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");//调用Activity的静态字段  中的currentActivity属性
    }

    public void TestLoginWX()
    {
        // Reuses whatever callback is already stored, so it only reports to a caller that has
        // already used LoginWX.
        LoginWX(WxLoginNotify);
    }
    public void LoginWX(Action<string> callBack)
    {
        // If no activity was obtained, nothing is called and the new callback is not stored.
        if (androidJavaObject != null)
        {
            androidJavaObject.Call("WXlogin");
            WxLoginNotify = callBack;
        }
    }

    public void WXCODE(string code)
    {
        Debug.Log("WXcodeID" + code);
        Tools.Notify(WxLoginNotify, code);
    }

    public void WXshare(string url, string title, string image)
    {
        androidJavaObject.Call("WXShare", url, title, image);
    }

}
