// Stand-in for the Android bridge (the device's part). The activity answers Call("WXlogin") as the
// phone's WeChat app would: on the next frame it sends WXCODE to the UnityWX object with the code from
// the setting WX_CODE.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "WXlogin") return;
            string code = Environment.GetEnvironmentVariable("WX_CODE") ?? "";
            Engine.NextFrame(() =>
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.name == "UnityWX")
                        foreach (Component c in go.m_Components)
                            if (c is MonoBehaviour mb) Engine.Send(mb, "WXCODE", code);
            });
        }
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
