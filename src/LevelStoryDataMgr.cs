/*
 * Keeps the player's highest level whose story has been shown and plays the talk lines for a newly
 * reached level. InitData loads that record from the network, or TestInitData makes a fresh one,
 * and one of them must run before PlayStory, because PlayStoryMaxLevel reads the record. PlayStory
 * queues one StoryData per talk id in the level row and shows the first line at once. Each later
 * UpdateStoryStep call moves the queue head into CurStory, whose setter raises
 * OnChangeStoryNotify. When the queue is empty, the end callback fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 剧情数据管理类
/// </summary>
public class LevelStoryDataMgr : SingleDataMgr<LevelStoryDataMgr>
{
    #region 参数

    /// <summary> 剧情开始静态表ID </summary>
    private const int HeadID = 70000;

    /// <summary> 剧情间隔时间静态表ID </summary>
    private const int TimeID = 95005;

    /// <summary> 玄门考验的ID </summary>
    public const int MysticMenId = 77018;

    /// <summary> 剧情自动切换的间隔时间 </summary>
    private float m_WaitPlayTime;
    /// <summary>
    /// Raised by the CurStory setter with each new line; the story panel subscribes here to redraw.
    /// </summary>
    public Action<StoryData> OnChangeStoryNotify;
    /// <summary>
    /// PlayStory assigns this with plain assignment, so any handler already attached is replaced;
    /// handlers added with += after that call also run at the end.
    /// </summary>
    public Action        OnPlayStoryEndNotify;
    private StoryDataInfo NetDataInfo;
    public float WaitPlayTime
    {
        get { return m_WaitPlayTime; }
        private set { m_WaitPlayTime = value; }
    }

    public int PlayStoryMaxLevel
    {
        // Reads and writes the record directly, so NetDataInfo must already exist.
        get { return NetDataInfo.maxLevel; }
        private set { NetDataInfo.maxLevel = value; }
    }

    /// <summary> 当前播放的剧情 </summary>
    private StoryData m_CurStory;
    public StoryData CurStory
    {
        get { return m_CurStory; }
        private set
        {
            m_CurStory = value;
            // A null value is stored but not announced, so clearing the story at the end triggers
            // no redraw.
            if (value != null) Tools.Notify(OnChangeStoryNotify, value);
        }
    }

    #endregion

    #region 初始化

    /// <summary> 登陆后初始化剧情数据，需手动调用方法 </summary>
    public void TestInitData()
    {
        // The fresh record starts at maxLevel 0, so the story of every level above 0 will still
        // play.
        NetDataInfo = new StoryDataInfo(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, 0);
    }

    /// <summary> 登陆后初始化剧情数据，需手动调用方法 </summary>
    public void InitData(Action callBack)
    {
        Singleton<NetManager>.Instance.GetStoryNetData(SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, (content) =>
        {
            OnInit(content);
            // The caller's callback runs only after OnInit has replaced the record.
            Tools.Notify(callBack);
        });
    }

    /// <summary> 登陆后初始化剧情数据 </summary>
    private void OnInit(string initData)
    {
        NetDataInfo = NetHelper.GetObject<StoryDataInfo>(initData);
        // The guid is set to the current player's, whatever the server response held.
        NetDataInfo.guid = SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
    }

    /// <summary> 保存剧情数据至后台 </summary>
    public void SaveData()
    {
        // Sends the whole record as JSON; PlayStory raises maxLevel without calling this, so
        // saving is left to the caller.
        Singleton<NetManager>.Instance.SendStoryDataToNet(JsonUtility.ToJson(NetDataInfo));
    }

    #endregion

    #region 事件

    /// <summary> 播放剧情 </summary>
    public void PlayStory(int sceneLevel, Action callBack)
    {
        StoryDataList.Clear();
        // The row id is the level offset by HeadID; for example, level 3 reads row 70003.
        GameLevelTable table = Singleton<TableManager>.Instance.GetTableById<GameLevelTable>(HeadID + sceneLevel);
        // A -1 talk id, or a level at or below the stored maximum, plays nothing: the queue is
        // already empty and the callback runs at once.
        if (table.TalkId.ToList().Contains(-1) || PlayStoryMaxLevel >= sceneLevel)
        {
            Tools.Notify(callBack);
            return;
        }

        // The level is marked as played before any line shows, so it will not replay even if the
        // panel is left early.
        PlayStoryMaxLevel = sceneLevel;

        for (int i = 0; i < table.TalkId.Length; i++)
        {
            int           id   = table.TalkId[i];
            StoryData     data = new StoryData(Singleton<TableManager>.Instance.GetTableById<TalkTable>(id));
            StoryDataList.Add(data);
        }

        OnPlayStoryEndNotify = callBack;
        // Sets the first line into CurStory; the panel reads it from there once its opening
        // animation ends.
        UpdateStoryStep();
        TimeTable time = Singleton<TableManager>.Instance.GetTableById<TimeTable>(TimeID);
        // The table value is scaled by 0.01, so a value of 300 gives 3 seconds between automatic
        // steps.
        WaitPlayTime = time.Time * 0.01f;
        Singleton<UIManager>.Instance.GetPanel<LevelStoryPanel>().Open();
    }

    /// <summary> 刷新剧情 </summary>
    public void UpdateStoryStep()
    {
        if (StoryDataList == null)
        {
            return;
        }

        if (StoryDataList.Count <= 0)
        {
            CurStory = null;
            Tools.Notify(OnPlayStoryEndNotify);
            return;
        }

        // Lines come out first in, first out, in TalkId order.
        CurStory = StoryDataList[0];
        StoryDataList.RemoveAt(0);
    }

    #endregion

    #region 私有字段

    private List<StoryData> StoryDataList = new List<StoryData>();

    #endregion
}

/// <summary>
/// Read-only view over one TalkTable row, used by the story panel to draw a line.
/// </summary>
public class StoryData
{
    TalkTable _talkTable;

    public int StoryId
    {
        get { return _talkTable.Id; }
    }

    public string Name
    {
        get { return _talkTable.Name; }
    }

    public string Info
    {
        get { return _talkTable.Info; }
    }

    public string SpinePath
    {
        get { return _talkTable.PicturePath; }
    }

    public int LiftRight
    {
        get { return _talkTable.LiftRight; }
    }

    public int Multiple
    {
        get { return _talkTable.Multiple; }
    }

    public float LocalScaleX
    {
        // Mirror 0 gives 1 and any other value gives -1; the panel multiplies the portrait's x
        // scale by this to flip it.
        get { return _talkTable.Mirror == 0 ? 1 : -1; }
    }

    public StoryData(TalkTable table)
    {
        _talkTable = table;
    }
}

/// <summary> 玩家剧情数据 </summary>
[Serializable]
public class StoryDataInfo
{
    /// <summary>
    /// Public fields so that JsonUtility.ToJson in SaveData writes them.
    /// </summary>
    public string guid;
    public int    maxLevel;

    public StoryDataInfo(string _guid, int _maxLevel)
    {
        guid     = _guid;
        maxLevel = _maxLevel;
    }
}
