/// <summary>
/// 技能3
/// </summary>
public class Skill03 : SkillHurtAdd
{
    /// <summary>
    /// Inherits all of SkillHurtAdd. Rates and effect come from the table row.
    /// </summary>
    public Skill03(SkillData data) : base(data)
    {
    }
}
