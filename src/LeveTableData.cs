/// <summary>
/// Scales base stats linearly by level as base plus increment times (level − 1), so level 1 yields
/// the table values; for example Hp 100, HpInc 20 at level 3 gives 140.
/// </summary>
public class LeveTableData
{
    public int Hp;
    public int Crit;
    public int Atk;
    public LeveTableData(DragonsTable table, int level)
    {
        Hp = table.Hp + table.HpInc * (level - 1);
        Crit = table.Crit + table.CritInc * (level - 1);
        Atk = table.Atk + table.AtkInc * (level - 1);
    }
    public LeveTableData(MonsterTable table, int level)
    {
        Hp = table.Hp + table.HpInc * (level - 1);
        Crit = table.Crit + table.CritInc * (level - 1);
        Atk = table.Atk + table.AtkInc * (level - 1);
    }
}
