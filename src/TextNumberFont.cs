/*
 * Wraps a TextMeshPro assigned in the Inspector: the write-only sortingOrder and sortingLayerID
 * pass straight through to it, and SetNumberText replaces its text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 数字字体：飘字数字的显示组件
/// </summary>
public class TextNumberFont : MonoBehaviour
{
    [SerializeField] private TextMeshPro m_Text;

    /// <summary>
    /// 渲染顺序
    /// </summary>
    public int sortingOrder
    {
        set { m_Text.sortingOrder = value; }
    }

    /// <summary>
    /// 渲染层
    /// </summary>
    public int sortingLayerID
    {
        set { m_Text.sortingLayerID = value; }
    }

    public void SetNumberText(string number)
    {
        m_Text.text = number;
    }
}
