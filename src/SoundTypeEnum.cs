/// <summary>
/// 界面音效id，即MusicTable的id（与PathConfig中的音效id一致）
/// </summary>
public enum SoundTypeEnum
{
    /// <summary>
    /// 打开界面
    /// </summary>
    PanelOpen = PathConfig.OUTPANEL,
}
