/*
 * Shows one online-time reward marker. Awake takes its progress point, count text and time text
 * from children 0, 1 and 2. InitData shows the count and the duration in whole minutes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在线时长item
/// </summary>
public class SignOnLineItem : MonoBehaviour
{
    GameObject m_ProgressPoint;  //进度点
    Text m_Count;   //红包数量
    Text m_Time;   //时间
    const string Time = "分钟";

    private void Awake()
    {
        m_ProgressPoint = transform.GetChild(0).gameObject;
        m_Count = transform.GetChild(1).GetComponent<Text>();
        m_Time = transform.GetChild(2).GetComponent<Text>();
    }

    public void InitData(int count, int seconds)
    {
        if (m_Count)
        {
            m_Count.text = count.ToString();
        }

        if (m_Time)
        {
            // Integer division drops partial minutes, e.g. 150 seconds shows "2分钟" and anything
            // under 60 shows 0.
            m_Time.text = (seconds / 60).ToString() + Time;
        }
    }

    public void SetProgressPoint(bool show)
    {
        // Unlike the texts, the progress point is used without a null check.
        m_ProgressPoint.gameObject.SetActive(show);
    }
}
