/*
 * Read-only view of a MonsterGroupTable row: its id and its array of monster ids, returned as the
 * row's own array.
 */
using UnityEngine;

public class MonsterGroup 
{
    private MonsterGroupTable m_MonsterGroupTable;

    public MonsterGroup(MonsterGroupTable monsterGroupTable)
    {
        m_MonsterGroupTable = monsterGroupTable;
    }

    public int GroupId { get { return m_MonsterGroupTable.Id; } }

    public int [] MonsterIds { get { return m_MonsterGroupTable.MonsterGroup; } }
}
