/// <summary>
/// 技能4
/// </summary>
public class Skill04 : SkillHurtAdd
{
    /// <summary>
    /// No overrides; damage and trigger chance come from the SkillTable row.
    /// </summary>
    public Skill04(SkillData data) : base(data)
    {
    }
}
