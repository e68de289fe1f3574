/// <summary>
/// 音效id，即MusicTable的id（与PathConfig中的音效id一致）
/// </summary>
public enum AudioClip_Enum
{
    /// <summary>
    /// 龙蛋孵化完成
    /// </summary>
    EggRock = PathConfig.EGGROCK,
    /// <summary>
    /// 点击加速孵化
    /// </summary>
    SpeedUpHatch = PathConfig.SPEEDUPHATCH,
}
