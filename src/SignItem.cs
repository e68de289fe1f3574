/*
 * Shows one sign-in slot. Awake finds its gray overlay and count text by child position, 2 and 3,
 * and starts ungrayed. The null checks make Gray and InitData do nothing when a part was not
 * found.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单个签到项
/// </summary>
public class SignItem : MonoBehaviour
{
	public int index;

	GameObject m_Gray;   //黑白背景
	Text m_HbCount;   //红包个数

	void Awake()
	{
		// Depends on child order; a moved child breaks these lookups.
		m_Gray = transform.GetChild(2).gameObject;
		m_HbCount = transform.GetChild(3).GetComponent<Text>();
		Gray(false);
	}

	public void Gray(bool gray)
	{
		if (m_Gray)
		{
			m_Gray.SetActive(gray);
		}
	}

	public void InitData(int count)
	{
		if (m_HbCount)
		{
			m_HbCount.text = count.ToString();
		}
	}
}
