[System.Serializable]
public class SkillTable : BaseTable
{
    /// <summary>
    ///技能名称
    /// </summary>
    public  string SkillName;
    /// <summary>
    ///技能名称
    /// </summary>
    public  string Name;
    /// <summary>
    ///循环类型
    /// </summary>
    public  int LoopType;
    /// <summary>
    ///技能描述
    /// </summary>
    public  string Describe;
    /// <summary>
    ///特效路径
    /// </summary>
    public  int SkAffect;
    /// <summary>
    ///技能特效ID
    /// </summary>
    public  int SkEffectId;
    /// <summary>
    ///释放声音
    /// </summary>
    public  int SkAudioPath;
    /// <summary>
    ///出现几率
    /// </summary>
    public  int LaunchRate;
    /// <summary>
    ///基础触发几率
    /// </summary>
    public  int BasRate;
    /// <summary>
    ///等级增加几率
    /// </summary>
    public  int AddRate;
    /// <summary>
    ///技能画介绍
    /// </summary>
    public  string Reveal;
}
/// <summary>
/// Copies each skill row into DataArray. BasRate and AddRate are the base trigger chance and its
/// per-level gain.
/// </summary>
public class SkillTables : BaseTable
{
    public  SkillTable[] SkillArray;
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < SkillArray.Length; i++)
        {
            DataArray.Add(SkillArray[i]);
        }
    }
}
