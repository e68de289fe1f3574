using UnityEngine;

/// <summary>
/// Strips the code/msg wrapper from a server reply so the inner data object can be read as T.
/// </summary>
public class NetHelper
{
    public static T GetObject<T>(string netJson)
    {
        Debug.Log("netJson == " + netJson);
        var data = JsonUtility.FromJson<HttpData>(netJson);
        // A failed request's empty reply parses to null and has no wrapper to strip.
        if (data == null) return default;
        var jsonStr = JsonUtility.ToJson(data);
        // Re-serialising with brace removal gives the "msg":...,"code":... text, which is then cut
        // out of the raw reply.
        jsonStr = jsonStr.Replace("}", "").Replace("{", "");
        // 只是自己将 "{\"code\":200,\"data\":{"

        netJson = netJson.Replace(jsonStr, "").Replace("{,", "{");
        // 将后面的  } }  保留一个
        netJson = netJson.Replace("{\"data\":", "");
        if (netJson.EndsWith("}}")) netJson = netJson.Remove(netJson.Length - 1);
        // Only code 400 counts as an error, and any other code is parsed.
        if (data.code == GameConfig.HTTPERROR)
        {
            Debug.LogError("网络返回错误-->" + data.msg);
            return default;
        }
        else
        {
            return JsonUtility.FromJson<T>(netJson);
        }

    }
    [System.Serializable]
    public class HttpData
    {
        public string msg;
        public int code;
    }
}
