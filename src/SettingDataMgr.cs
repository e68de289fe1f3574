/*
 * Loads the player's settings from the server and falls back to sound-on defaults when nothing
 * parses. It then applies the sound flag to AudioMgr before calling back. PlaySound must not be
 * used before that load. Its setter changes only the stored flag and leaves audio as it is.
 * SendSaveSettingDatas uploads the record as JSON.
 */
using System;
using UnityEngine;

public class SettingDataMgr : SingleDataMgr<SettingDataMgr>
{
    SettingData m_SettingData;
    public bool PlaySound
    {
        get { return m_SettingData.playSound; }
        set
        {
            m_SettingData.playSound = value;
        }
    }

    public void InitData(System.Action callBack)
    {
        Singleton<NetManager>.Instance.GetSettingDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            m_SettingData = NetHelper.GetObject<SettingData>(content);
            // A failed or code 400 reply leaves this null; the new player's defaults stand in.
            if (m_SettingData == null)
            {
                TestInit();
            }
            // A first login forces sound on, overriding any stored value.
            if (SingleDataMgr<WordManager>.Instance.CurPlayer.IsFirstLoginGame())
            {
                m_SettingData.playSound = true;
            }

            // Applies the flag to every sound at once through ResumeAll or PauseAll.
            if (m_SettingData.playSound)
            {
                Singleton<AudioMgr>.Instance.ResumeAll();
            }
            else
            {
                Singleton<AudioMgr>.Instance.PauseAll();
            }
            Tools.Notify(callBack);
        });
    }

    public void SendSaveSettingDatas()
    {
        var guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        Singleton<NetManager>.Instance.SendSettingDatas(JsonUtility.ToJson(m_SettingData));
    }
    public void TestGetNetData()
    {
        Singleton<NetManager>.Instance.GetSettingDatas(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {

            Debug.Log("设置数据Get : " + content);
        });
    }

    public void TestPushData()
    {
        // Builds and sends a fresh record without touching m_SettingData.
        SettingData data = new SettingData();
        data.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        data.playSound = true;
        Singleton<NetManager>.Instance.SendSettingDatas(JsonUtility.ToJson(data));
    }

    public void TestInit()
    {
        m_SettingData = new SettingData();
        m_SettingData.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
        m_SettingData.playSound = true;
    }

}
