/*
 * Looks up the PlayerTable row for a player level and exposes its exp threshold, head picture,
 * special name, description, reward and unlocked rooms.
 */
using UnityEngine;

public class PlayerInfoData
{
    public int lv { get; private set; }
    const int m_IdHead = 30000;
    private PlayerTable table;

    public int m_ExpNum
    {
        get { return table.Exp; }
        // The empty private setters leave every value read-only, always read from the row.
        private set { }
    }

    public string m_HeadPath
    {
        get { return table.Picture; }
        private set { }
    }

    public string m_SpecialName
    {
        get { return table.SpecialName; }
        private set { }
    }

    public string m_Describe
    {
        get { return table.Describe; }
        private set { }
    }

    public int m_Reward
    {
        get { return table.Reward; }
        private set { }
    }
    public int[] m_UnlockRoom
    {
        get { return table.UnlockRoom; }
        private set { }
    }

    public PlayerInfoData(int _level)
    {
        // Level 0 maps to 1, so lv is never 0. The row id is 30000 plus the level, so level 4
        // reads row 30004.
        lv = _level == 0 ? 1 : _level;
        table = Singleton<TableManager>.Instance.GetTableById<PlayerTable>(m_IdHead + lv);
    }
}
