/*
 * Wraps one GameLevelTable row and exposes the level's values. It derives a level number from the
 * row id and checks the level's monster group for a boss.
 */
using UnityEngine;

public class LevelData
{
	public System.Action<int> OnMonsterWaveNotify;
	private const int ID = 70000;
	private GameLevelTable m_GameLevelTable;


	public LevelData(GameLevelTable levelTable)
	{
		this.m_GameLevelTable = levelTable;
	}

	/// <summary>
	/// Subtracts the 70000 id base: Id 70005 gives Level 5.
	/// </summary>
	public int Level{ get { return m_GameLevelTable.Id - ID; } }

	public int MonsterGroup
	{
		get { return m_GameLevelTable.MonsterGroup; }
	}


	public int MonsterLevel
	{
		get { return m_GameLevelTable.MonsterLevel; }
	}

	/// <summary>
	/// 关卡通关离线每小时基础收益
	/// </summary>
	public int OfflineRevenue
	{
		get { return m_GameLevelTable.OfflineRevenue; }
	}

	public int MaxRevenue
	{
		get { return m_GameLevelTable.MaxRevenue; }
	}

	public int OfflineRewardId
	{
		get { return m_GameLevelTable.OfflineRewardId; }
	}

	public bool IsTalk
	{
		// A first TalkId entry of -1 means no talk; any other value means talk.
		get { return !(m_GameLevelTable.TalkId[0] == -1); }
	}

	/// <summary>
	/// 是否Boss关卡
	/// </summary>
	public bool IsBoss
	{
		get
		{
			var monsterGroup = Singleton<TableManager>.Instance.GetTableById<MonsterGroupTable>(MonsterGroup);

			// Returns true at the first monster whose table Type is Boss; a group with no boss
			// gives false.
			for (int i = 0; i < monsterGroup.MonsterGroup.Length; i++)
			{
				if (Singleton<TableManager>.Instance.GetTableById<MonsterTable>(monsterGroup.MonsterGroup[i]).Type == (int)GlobalEnum.MonsterType.Boss)
				{
					return true;
				}
			}
			return false;
		}
	}
}
