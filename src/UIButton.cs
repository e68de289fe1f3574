using UnityEngine.UI;

/// <summary>
/// 按钮
/// Clicks mostly reach the game through UIEvent listeners on the button's GameObject; onClick and
/// image come from Button.
/// </summary>
public class UIButton : Button
{
}
