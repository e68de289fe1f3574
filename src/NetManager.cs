using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class NetManager : Singleton<NetManager>
{
    private static string URL;

    private void Awake()
    {
        URL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-server.example/app/game/v1/user/";
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator GetRequest(string uri, Action<string> callBack)
    {
        if (uri != "version" && string.IsNullOrEmpty(GlobalGameData.PlayerCode))
        {
#if UNITY_EDITOR
            Debug.Log("账号为空，部分请求不会发出！");
#endif
        }
        else
        {
            Debug.Log("get 请求：" + URL + uri);
            using (UnityWebRequest webRequest = UnityWebRequest.Get(URL + uri))
            {
                yield return webRequest.SendWebRequest();
                if (webRequest.isNetworkError || webRequest.isHttpError)
                {
                    Debug.Log(": Error: " + webRequest.error);
                    Tools.Notify(callBack, "");
                }
                else
                {
                    Debug.Log("解密前:\nReceived: " + webRequest.downloadHandler.text);
                    string listJson = webRequest.downloadHandler.text;
                    listJson = AES.AESDecrypt(listJson, Singleton<UnityWX>.Instance.Secret);
                    Debug.Log("解密后:\nReceived: " + listJson);
                    Tools.Notify(callBack, listJson);
                }
            }
        }
    }

    IEnumerator Post(string path, string content, Action<string> callBack = null)
    {
        if (string.IsNullOrEmpty(GlobalGameData.PlayerCode))
        {
            yield break;
        }
        Debug.Log("Post 请求：" + URL + path);
        Debug.Log("加密前:\nReceived: " + content);
        content = AES.AESEncrypt(content, Singleton<UnityWX>.Instance.Secret);
        Debug.Log("加密后:\nReceived: " + content);
        WWWForm form = new WWWForm();
        form.AddField("data", content);

        using (UnityWebRequest www = UnityWebRequest.Post(URL + path, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                Tools.Notify(callBack, "");
            }
            else
            {
                string str = AES.AESDecrypt(www.downloadHandler.text, Singleton<UnityWX>.Instance.Secret);
                Debug.Log("Form upload complete!" + str);
                Tools.Notify(callBack, str);
            }
        }
    }

    /// <summary>
    /// network获取用户信息
    /// </summary>
    public void GetPlayerInfo(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("userInfo/" + id, callBack));
    }

    /// <summary>
    /// 发送用户信息
    /// </summary>
    public void SendPlayerMsg(string msg)
    {
        StartCoroutine(Post("updateUserInfo/", msg));
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void Login(string code, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/user/login/index/" + code, callBack));
    }

    /// <summary>
    /// 游客登录
    /// </summary>
    public void LoginGuest(string msg, Action<string> callBack)
    {
        StartCoroutine(Post("loginUserByImei/", msg, callBack));
    }

    public void GetVersion(Action<string> callBack)
    {
        StartCoroutine(GetRequest("version", callBack));
    }

    /// <summary>
    /// 狙击扣金币相关
    /// </summary>
    public void GetGanerray(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/user/Ganerray/get/" + id, callBack));
    }

    /// <summary>
    /// 狙击扣金币相关
    /// </summary>
    public void SendGanerray(string msg)
    {
        StartCoroutine(Post("api/user/Ganerray/set/", msg));
    }

    /// <summary>
    /// 树木相关
    /// </summary>
    public void GetTreeInfos(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/user/TreeInfos/get/" + id, callBack));
    }

    /// <summary>
    /// 树木相关
    /// </summary>
    public void SendTreeInfos(string msg)
    {
        StartCoroutine(Post("api/user/TreeInfos/set/", msg));
    }




    /// <summary>
    /// network获取玩家炮数据
    /// </summary>
    public void GetPlayerCannon(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/user/Cannon/get/" + id, callBack));
    }

    /// <summary>
    /// network发送玩家炮数据
    /// </summary>
    public void SendCannonMsg(string path, string msg)
    {
        StartCoroutine(Post("api/user/Cannon/set/", msg));
    }

    /// <summary>
    /// 发送下线时间
    /// </summary>
    public void SendUnderLine(string content)
    {
        StartCoroutine(Post("api/user/Online/set", content));
    }

    public void GetPlayerOnlineTime(string code, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/user/Online/get/" + code, callBack));
    }

    #region 任务相关

    /// <summary>
    /// 获取任务
    /// </summary>
    public void GetLogTask(string code, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getTaskList/" + code, callBack));
    }

    /// <summary>
    /// 更新任务
    /// </summary>
    public void SendLogTask(string content)
    {
        StartCoroutine(Post("updateTaskInfo/", content));
    }

    #endregion

    #region 转盘相关

    /// <summary>
    /// 获取转盘数据
    /// </summary>
    public void GetTurntable(string code, Action<string> callBack)
    {
        Debug.Log("PathConfig.INTURNTABLE" + "getTurntableData/" + code);
        StartCoroutine(GetRequest("getTurntableData/" + code, callBack));
    }

    /// <summary>
    /// 发送转盘数据
    /// </summary>
    public void SendTurntable(string msg)
    {
        StartCoroutine(Post("updateTurntableData/", msg));
    }

    #endregion

    #region 大炮王转盘




    /// <summary>
    /// 获取国王转盘
    /// </summary>
    public void GetGunKing(Action<string> callBack)
    {
        StartCoroutine(GetRequest("/api/bonus/Daily", callBack));
    }


    #endregion

    #region 定时领取红包

    public void GetDefiniteHb(string code, Action<string> callBack)
    {
        StartCoroutine(GetRequest("/api/task/Timing/getHb/" + code, callBack));
    }

    public void SendDefiniteHb(string content)
    {
        StartCoroutine(Post("/api/task/Timing/setHb", content));
    }

    #endregion

    #region 领取红包

    /// <summary>
    /// 获取师徒系统
    /// </summary>
    public void GetMentoringSystem(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("/api/withdraw/submit/disciple/" + guid, callBack));
    }

    /// <summary>
    /// 获取提现任务列表
    /// </summary>
    public void GetDrawingsdata(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("api/withdraw/submit/getApplyInfo/" + guid, callBack));
    }

    /// <summary>
    /// 发送任务进度
    /// </summary>
    public void SendDrawingsdata(string msg)
    {
        StartCoroutine(Post("api/withdraw/submit/applySingle/", msg));
    }

    /// <summary>
    /// 发送师徒系统
    /// </summary>
    public void SendMentoringSystem(string content)
    {
        StartCoroutine(Post("/api/withdraw/submit/setDisciple/", content));
    }

    /// <summary>
    /// 网络请求申请提现
    /// </summary>
    public void ApplyCash(string content,Action<string> callBack)
    {
        StartCoroutine(Post("api/withdraw/submit/apply/", content, callBack));
    }
    #endregion

    #region 签到相关

    /// <summary>
    /// 获得签到信息
    /// </summary>
    public void GetSignInData(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getSignInData/" + guid, callBack));
    }

    /// <summary>
    /// 发送签到
    /// </summary>
    public void SendSignIn(string msg)
    {
        StartCoroutine(Post("updateSignInData/", msg));
    }
    #endregion

    #region 商城相关

    /// <summary>
    /// 获取商店数据
    /// </summary>
    public void GetShopDatas(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getShopInfo/" + guid, callBack));
    }

    /// <summary>
    /// 发送商店数据
    /// </summary>
    public void SendShopDatas(string msg)
    {
        StartCoroutine(Post("updateShopInfo/", msg));
    }
    #endregion

    #region 孵化

    /// <summary>
    /// 获取孵化室
    /// </summary>
    public void GetHatchData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getHatchRoomDataInfo/" + id, callBack));
    }

    /// <summary>
    /// 发送孵化室
    /// </summary>
    public void SendHatchData(string msg)
    {
        StartCoroutine(Post("updateHatchRoomDateInfo/", msg));
    }

    /// <summary>
    /// 获取膨胀包
    /// </summary>
    public void GetHatchBagData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getBagDataInfo/" + id, callBack));
    }

    /// <summary>
    /// 发送膨胀包
    /// </summary>
    public void SendHatchBagData(string msg)
    {
        StartCoroutine(Post("updateBagDataInfo/", msg));
    }


    /// <summary>
    /// 获取搅拌机
    /// </summary>
    public void GetEggbeaterData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getEggbeaterData/" + id, callBack));
    }

    /// <summary>
    /// 发送搅拌机
    /// </summary>
    public void SendEggbeaterData(string msg)
    {
        StartCoroutine(Post("updateEGGbeaterData/", msg));
    }
    #endregion

    #region 系统设置

    /// <summary>
    /// 获取设置状态
    /// </summary>
    public void GetSettingDatas(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getUserSystemSetting/" + guid, callBack));
    }

    /// <summary>
    /// 发送设置状态
    /// </summary>
    public void SendSettingDatas(string msg)
    {
        StartCoroutine(Post("updateUserSystemSetting/", msg));
    }
    #endregion

    #region 神龙宝箱

    /// <summary>
    /// 获取神龙数据
    /// </summary>
    public void GetDragonDatas(string guid, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getDragonData/" + guid, callBack));
    }

    /// <summary>
    /// 发送神龙数据
    /// </summary>
    public void SendDragonDatas(string msg)
    {
        StartCoroutine(Post("updateDragonData/", msg));
    }
    #endregion

    #region 提现宝箱

    /// <summary>
    /// 获取提现宝箱数据
    /// </summary>
    public void GetRewardBagData(string code, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getUserRewardBagInfo/" + code, callBack));
    }

    /// <summary>
    /// 发送提现宝箱数据
    /// </summary>

    public void SendRewardBagData(string content)
    {
        StartCoroutine(Post("updateUserRewardBagInfo/", content));
    }

    #endregion

    #region 关卡剧情
    public void GetStoryNetData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getStoryData/" + id, callBack));
    }

    public void SendStoryDataToNet(string msg)
    {
        StartCoroutine(Post("updateStoryData/", msg));
    }
    #endregion

    #region 排行榜
    public void GetRankTodayNetData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getNowRankingListInfos/", callBack));
    }

    public void GetRankYesterdayNetData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getYesterdayRankListInfos/", callBack));
    }

    public void GetSelfRankNetData(string id, Action<string> callBack)
    {
        StartCoroutine(GetRequest("getRankInfo/" + id, callBack));
    }

    public void SendSelfRankDataToNet(string msg)
    {
        StartCoroutine(Post("updateRankInfo/", msg));
    }

    #endregion

    #region 网络资源

    IEnumerator GetRequestTex(string url, Action<Texture> callBack)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            webRequest.downloadHandler = new DownloadHandlerTexture();
            yield return webRequest.SendWebRequest();
            if (webRequest.isNetworkError)
            {
                Debug.Log(": Error: " + webRequest.error);
                Tools.Notify(callBack, null);
            }
            else
            {
                Texture texture = DownloadHandlerTexture.GetContent(webRequest);
                Tools.Notify(callBack, texture);
            }
        }
    }

    public void GetNetTex(string url, Action<Texture> callBack)
    {
        StartCoroutine(GetRequestTex(url, callBack));
    }
    #endregion

    #region 测试Post方法
    public void SendTest()
    {
        var data = new LoginData();
        data.guid = "Test01";
        StartCoroutine(TestPost("http://test-server.example/app/game/v1/user/test", JsonUtility.ToJson(data)));
    }


    IEnumerator TestPost(string path, string content, Action<string> callBack = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", content);

        using (UnityWebRequest www = UnityWebRequest.Post(path, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                string str = www.downloadHandler.text;
                var singlePlayerInfoData = NetHelper.GetObject<LoginData>(str);
                Debug.Log("Form upload complete!" + str);
                Tools.Notify(callBack, str);
            }
        }
    }
    #endregion
}
