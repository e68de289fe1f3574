/// <summary>
/// 技能1
/// </summary>
public class Skill01 : SkillHurtAdd
{
    /// <summary>
    /// No behaviour of its own; everything comes from SkillHurtAdd and the table row.
    /// </summary>
    public Skill01(SkillData data) : base(data)
    {
    }
}
