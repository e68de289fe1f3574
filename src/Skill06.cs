/// <summary>
/// 技能6
/// </summary>
public class Skill06 : BaseSkill
{
    public Skill06(SkillData data) : base(data)
    {
    }

    public override bool IsCastSkill()
    {
        var table = m_SkillData.SkillTable;
        var actor = m_SkillData.DragonActor;
        if (table != null && actor != null)
        {
            // Random.Range(int, int) excludes the upper bound, so the roll is 1 to 99. With
            // LaunchRate 20, AddRate 2 and Level 5 the threshold is 30, giving 30 chances in 99.
            return UnityEngine.Random.Range(1, 100) <= table.LaunchRate + table.AddRate * actor.Level;
        }

        return false;
    }

    public override void Cast(System.Action finish)
    {
        m_Finish = finish;
        var targetEntity  = m_SkillData.DragonEntity.CurTargetEntity;
        if (targetEntity != null)
        {
            ShowEffect(new System.Collections.Generic.List<RoleEntity>() {targetEntity},null);
            targetEntity.SkillFrost = true;
            // BasRate is scaled by 0.01 into seconds, so 150 freezes the target for 1.5 s.
            float duration = m_SkillData.SkillTable.BasRate * 0.01f;
            Singleton<TimeMgr>.Instance.AddTask(duration, false, () =>
            {
                // The frost is cleared only if the target still has an actor when the timer fires.
                if (targetEntity.RoleActor != null)
                {
                    targetEntity.SkillFrost = false;

                }
            });
        }
        // finish is notified at once, without waiting for the freeze to end.
        Tools.Notify(finish);
    }
}
