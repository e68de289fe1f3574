/*
 * Tracks a seven-day sign-in cycle: the day count and whether today is signed, with each change
 * raising its own event. InitData loads the record from the server and hooks the player's daily
 * reset. That reset clears today's flag and wraps the count back to 0 once it reaches seven.
 * GetSignReward maps the count to a SignTable row.
 */
using System;
using UnityEngine;

public class SignInDataMgr : SingleDataMgr<SignInDataMgr>
{
    SignInData m_SignInData;
    const int SignInTotalDay = 7;

    #region 回调通知

    public System.Action<bool> OnSignStateNotify;
    public System.Action<int> OnSignDaysNotify;

    #endregion

    public bool SignInState
    {
        get { return m_SignInData.todayState; }
        set
        {
            m_SignInData.todayState = value;
            Tools.Notify(OnSignStateNotify, value);
        }
    }

    public int SignInDays
    {
        get { return m_SignInData.dayIndex; }
        set
        {
            m_SignInData.dayIndex = value;
            Tools.Notify(OnSignDaysNotify, value);
        }
    }

    public void TestInit()
    {
        m_SignInData = new SignInData();
        // Sets a zeroed record with guid "0" and today marked unsigned.
        m_SignInData.guid = "0";
        m_SignInData.dayIndex = 0;
        m_SignInData.todayState = false;
    }

    public void InitData(System.Action callBack)
    {

        Singleton<NetManager>.Instance.GetSignInData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnInit(content);
            Tools.Notify(callBack);

        });
    }

    public void SendSaveSignInData()
    {
        Singleton<NetManager>.Instance.SendSignIn(JsonUtility.ToJson(m_SignInData));
    }

    void OnInit(string content)
    {
        m_SignInData = NetHelper.GetObject<SignInData>(content);
        // The hook is added in the reply, so resets that happen before the load arrives do not
        // reach this data.
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnResetNotify += ResetSignData;
    }
    void ResetSignData()
    {
        SignInState = false;
        // Wraps only at a day change: after day seven is signed, the count stays at 7 until the
        // next reset sets it to 0.
        if (SignInDays >= SignInTotalDay) SignInDays = 0;
    }

    public void SetSignIn()
    {
        //如果今天没签到
        if (!SignInState)
        {
            // Counts a day only while today is unsigned; this method leaves SignInState as it is.
            SignInDays += 1;
        }
    }

    public SignTable GetSignReward()
    {
        var signs = Singleton<TableManager>.Instance.GetTables<SignTable>();
        // SignInDays is the count already signed, so it is also the index of today's row, as
        // SignInPanel reads it; out of range gives null.
        if (signs.Count > SignInDays)
            return signs[SignInDays];
        return null;

    }
    public void TestGetNetData()
    {
        Singleton<NetManager>.Instance.GetSignInData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            Debug.Log("签到数据Get : " + content);
        });
    }

    public void TestPushData()
    {
        SignInData data = new SignInData();
        data.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        data.dayIndex = 1;
        data.todayState = false;
        Singleton<NetManager>.Instance.SendSignIn(JsonUtility.ToJson(data));
    }

}
