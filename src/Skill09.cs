using UnityEngine;

/// <summary>
/// 团队-恢复生命比例最低的友军
/// </summary>
public class Skill09 : SkillTreat
{
   /// <summary>
   /// Uses the SkillTreat behaviour unchanged; only the table data differs.
   /// </summary>
   public Skill09(SkillData data) : base(data) { }
}
