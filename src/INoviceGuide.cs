/// <summary>
/// 新手引导接口
/// Panels that take part in the tutorial; each method acts only while the guide runs.
/// </summary>
public interface INoviceGuide
{
    /// <summary> 打开引导 </summary>
    void PlayGuidePanel();

    /// <summary> 显示引导，保留当前步骤 </summary>
    void ShowGuidePanel();

    /// <summary> 隐藏引导，保留当前步骤 </summary>
    void HideGuidePanel();

    /// <summary> 下一步 </summary>
    void UpdateGuideStep();

    /// <summary> 调整引导内容位置 </summary>
    void ChangeGuideContentPos(float anchoredPosY = 0);

    /// <summary> 关闭引导 </summary>
    void CloseGuidePanel();
}
