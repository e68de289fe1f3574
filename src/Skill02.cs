/// <summary>
/// 技能2
/// </summary>
public class Skill02 : SkillHurtAdd
{
    /// <summary>
    /// Same as SkillHurtAdd. Only the SkillTable row sets it apart.
    /// </summary>
    public Skill02(SkillData data) : base(data)
    {
    }
}
