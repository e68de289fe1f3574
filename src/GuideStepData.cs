/// <summary>
/// Read-only view over one GuidanceTable row.
/// </summary>
public class GuideStepData
{
    private GuidanceTable GuideTable;

    /// <summary>
    /// 引导步骤Id
    /// </summary>
    public int Id { get { return GuideTable.Id; } }

    /// <summary>
    /// 引导类型
    /// </summary>
    public int GuideType { get { return GuideTable.Type; } }

    /// <summary>
    /// 引导描述
    /// </summary>
    public string GuideInfo { get { return GuideTable.Info; } }

    /// <summary>
    /// 遮罩路径
    /// </summary>
    public string MaskPath { get { return GuideTable.MaskPath; } }

    /// <summary>
    /// 是否UI引导
    /// </summary>
    public int IsGuideUi { get { return GuideTable.UiorGame; } }

    /// <summary>
    /// 引导展示那张图
    /// </summary>
    public string PicturePath { get { return GuideTable.PicturePath; } }

    /// <summary>
    /// 遮罩类型
    /// </summary>
    public GlobalEnum.MaskType MaskType { get { return (GlobalEnum.MaskType)GuideTable.MaskType; } }

    public GuideStepData(GuidanceTable _table)
    {
        GuideTable = _table;
    }
}
