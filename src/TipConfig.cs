/// <summary>
/// 游戏提出配置文件
/// </summary>
public class TipConfig
{
    /// <summary>
    /// A literal message string, not a key, so the shown text is exactly what appears.
    /// </summary>
    public const string NOTCRASH01 = "您的贡献值不足！";
}
