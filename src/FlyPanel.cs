/*
 * Plays a coin-fly effect and credits coins to the current player as each flying item finishes.
 * FlyCoin sends one item per coin for small amounts, or one item per spread position for larger
 * amounts, with each item carrying a share. Each completion callback pays its share through
 * ChangeCoin and returns its item to a queue that later calls draw from.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyPanel : UIBasePanel
{
    [SerializeField] private Transform m_ItemTrans;
    [SerializeField] private CoinFlyItem m_FlyItem;
    [SerializeField] private Transform m_NodePos;
    [SerializeField] private Transform m_NodePos1;
    [SerializeField] private List<Transform> m_PosList;
    [SerializeField] private List<Transform> m_PosList1;

    /// <summary>
    /// Only completion callbacks fill this queue, so items can be reused only after earlier flights
    /// have ended.
    /// </summary>
    private Queue<CoinFlyItem> m_QueueItems;

    private const int Step_1 = 10;
    private const int Step_2 = 30;

    protected override void Awake()
    {
        base.Awake();
        m_QueueItems = new Queue<CoinFlyItem>();
    }

    public override void InitData(object objet)
    {
    }

    protected override void InitPanel()
    {
        m_Mask = false;
        m_IsClose = false;
    }

    public void FlyCoin(int num,Vector3 startPos,Vector3 endPos)
    {
        m_NodePos.position = startPos;
        m_NodePos1.position = startPos;
        int step = 1;
        // Counts of ten or less fly one item per coin, each worth 1, and zero or negative counts
        // fly nothing.
        if (num <= Step_1)
        {
            FlyRandomLessCoin(num, startPos, endPos);
            return;
        }
        List<Transform> posList;
        if (num > Step_1 && num <= Step_2)
        {
            posList = m_PosList;
            step = Step_1;
        }
        else
        {
            posList = m_PosList1;
            step = Step_2;
        }

        // With ten positions and num 25, preNum is 2 and lastNum is 5, so five completions pay 3
        // and five pay 2, for a total of 25. The total matches num when the list holds exactly
        // step positions.
        int preNum = num / step;
        int lastNum = num % step;

        for (int i = 0; i < posList.Count; i++)
        {
            FlyItemData data = new FlyItemData(posList[i].position, endPos, step * (posList.Count - i), i);

            // With five pooled items, indices 0 to 2 dequeue, because the count (5, 4, 3) exceeds
            // i. From i 3 on, new items are instantiated.
            if (m_QueueItems.Count > i)
            {
                CoinFlyItem item = m_QueueItems.Dequeue();
                item.transform.position = startPos;
                item.Fly(data, (flyIndex) =>
                {
                    m_QueueItems.Enqueue(item);
                    // All callbacks of this call share one lastNum, so the larger shares go to
                    // whichever items finish first.
                    int coin = lastNum > 0 ? preNum + 1 : preNum;
                    lastNum -= 1;
                    SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(coin);
                });
                continue;
            }

            CoinFlyItem itemNew = Instantiate(m_FlyItem, m_ItemTrans);
            itemNew.transform.position = startPos;
            itemNew.Fly(data, (flyIndex) =>
            {
                m_QueueItems.Enqueue(itemNew);
                int coin = lastNum > 0 ? preNum + 1 : preNum;
                lastNum -= 1;
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(coin);
            });
        }
    }

    private void FlyRandomLessCoin(int num, Vector3 startPos, Vector3 endPos)
    {
        System.Random ran = new System.Random();
        int index;
        for (int i = 0; i < num; i++)
        {
            // index runs up to num-1, so m_PosList needs at least num entries, and several coins
            // may share a position.
            index = ran.Next(0, num);
            FlyItemData data = new FlyItemData(m_PosList[index].position, endPos, Step_1 * (num - i), i);

            if (m_QueueItems.Count > i)
            {
                CoinFlyItem item = m_QueueItems.Dequeue();
                item.transform.position = startPos;
                item.Fly(data, (flyIndex) =>
                {
                    m_QueueItems.Enqueue(item);
                    SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(1);
                });
                continue;
            }

            CoinFlyItem itemNew = Instantiate(m_FlyItem, m_ItemTrans);
            itemNew.transform.position = startPos;
            itemNew.Fly(data, (flyIndex) =>
            {
                m_QueueItems.Enqueue(itemNew);
                SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(1);
            });
        }
    }

}
