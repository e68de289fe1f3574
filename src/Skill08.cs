//团队-恢复生命比例最低的友军
public class Skill08 : SkillTreat
{
    /// <summary>
    /// Adds nothing to SkillTreat, which decides the chance, target and heal amount.
    /// </summary>
    public Skill08(SkillData data) : base(data) { }
}
