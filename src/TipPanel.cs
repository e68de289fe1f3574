/*
 * Shows floating tip text from a pool of TipItem clones. InitData stores the text and Open
 * displays it, so InitData must come first, as ShowInfo does. ShowTip reuses an idle item from the
 * queue or clones the hidden template, and each item re-enters the queue when its animation ends,
 * so several tips can float at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 统一的飘字动画类
/// </summary>
/// 
public class TipPanel : UIBasePanel
{
    [SerializeField] private TipItem m_TipItem;
    /// <summary> 存储实例化项 </summary>
   private  Queue<TipItem> m_Items;


    private string info;

    public Text m_TestText;
    protected override void Awake()
    {
        base.Awake();
        m_Items = new Queue<TipItem>();
        // The template stays hidden, and only clones of it are ever shown.
        m_TipItem.gameObject.SetActive(false);
    }

    public override void InitData(object objet)
    {
        // objet must not be null.
        info =objet.ToString();
    }

    protected override void InitPanel()
    {
        //关闭整体遮罩
        m_Mask = false;
    }

    public override void Open(System.Action callBack = null)
    {
        base.Open(callBack);

        ShowTip(info);
    }


    private void ShowTip(string info)
    {
        // An empty queue means every existing item is still animating, so a new clone is made.
        if (m_Items.Count > 0)
        {
            // 从队列去除提示实例
            var tipItem = m_Items.Dequeue();
            tipItem.Show(info, () =>
            {
                //进入对列
                m_Items.Enqueue(tipItem);
            });

            return;
        }
        //实例化一个
        var item = Instantiate(m_TipItem);
        Tools.SetParent(item.transform, m_TipItem.transform.parent);
        item.Show(info, () =>
        {
            m_Items.Enqueue(item);
        });
    }

    /// <summary>
    /// 显示测试调试信息
    /// </summary>
    /// <param name="tip"></param>
    static public void ShowTestInfo(string tip)
    {
        var panel = UIManager.Instance.GetPanel<TipPanel>();
        panel.m_TestText.gameObject.SetActive(true);
        // Each call appends a line, so earlier debug text accumulates.
        panel.m_TestText.text = panel.m_TestText.text + tip + "\r\n";
    }

    static public void ShowInfo(string tip)
    {
        var panel = UIManager.Instance.GetPanel<TipPanel>();
        panel.InitData(tip);
        panel.Open();
    }
}
