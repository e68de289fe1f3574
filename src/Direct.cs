/// <summary>
/// 移动方向
/// </summary>
public enum Direct
{
    /// <summary>
    /// 不移动
    /// </summary>
    None,
    Left,
    Right,
    Up,
    Down
}
