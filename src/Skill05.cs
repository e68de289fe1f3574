/// <summary>
/// 技能5
/// </summary>
public class Skill05 : SkillHurtAdd
{
    /// <summary>
    /// Behaves exactly as SkillHurtAdd with this dragon's table values.
    /// </summary>
    public Skill05(SkillData data) : base(data)
    {
    }
}
