/*
 * Drives a horizontal strip of level markers under m_ItemTrans, where the child at index 2 holds
 * the current level. PreOpen reads the current level and lays out every child through
 * SetLevelData. After that, the word manager's level-change notice records the previous and new
 * level and, 0.1 s later, slides the strip one slot with DOTween. A slide reuses the outermost
 * child: it is moved to the other end, placed at a cached edge position and relabelled, so sibling
 * order keeps matching on-screen order.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// 战斗界面关卡面板
/// </summary>
public class BattleLevelPanel : UIBasePanel
{
    [SerializeField]
    private Transform m_ItemTrans;
    [SerializeField]
    private List<Sprite> m_ItemSprites;

    /// <summary>
    /// Level shown at the centre before the latest change; PreOpen resets it to 0.
    /// </summary>
    private int m_PreLevel;
    private int m_curLevel;
    private int m_MaxLevel;
    /// <summary>
    /// A level divisible by this is a boss level: its label is left blank and its background uses
    /// m_ItemSprites[1].
    /// </summary>
    private const int LEVEL_STEP = 5;
    /// <summary>
    /// The current level sits at child index CENTER - 1 = 2, and index CENTER = 3 is the slot to
    /// its right; both slots slide by mOffsetMoveCenterX.
    /// </summary>
    private const int CENTER = 3;

    /// <summary>
    /// Normal distance of one slide step in local x; indices 2 and 3 move by mOffsetMoveCenterX
    /// instead.
    /// </summary>
    private const int mOffsetMoveX = 96;
    private const int mOffsetMoveCenterX = 110;

    /// <summary>
    /// FirstPos is one step left of the first child's resting position, where a recycled child
    /// waits before sliding right. LastPos is the last child's resting position, where a recycled
    /// child lands after the others slide left. Both are captured once in InitPanel.
    /// </summary>
    private Vector3 FirstPos;
    private Vector3 LastPos;
    private Vector3 Scale= new Vector3(1.3f, 1.3f, 1.3f);


    public override void InitData(object objet)
    {
    }

    protected override void InitPanel()
    {
        m_Mask = false;
        m_IsClose = false;
        FirstPos = m_ItemTrans.GetChild(0).localPosition;
        FirstPos.x = FirstPos.x - mOffsetMoveX;
        LastPos = m_ItemTrans.GetChild(m_ItemTrans.childCount - 1).localPosition;

        // The number of rows in the level table is the highest level that gets a visible marker.
        m_MaxLevel = Singleton<TableManager>.Instance.GetTables<GameLevelTable>().Count;
    }

    protected override void PreOpen()
    {
        base.PreOpen();
        RegisterEvent();
        m_PreLevel = 0;
        m_curLevel = SingleDataMgr<WordManager>.Instance.CurLevelData.Level;
        SetLevelData();
    }


    protected override void PreClose()
    {
        base.PreClose();
        UnRegisterEvent();
    }

    private void RegisterEvent()
    {
        SingleDataMgr<WordManager>.Instance.OnLevelChangeNotify += OnLevelDataChange;
    }

    private void UnRegisterEvent()
    {
        SingleDataMgr<WordManager>.Instance.OnLevelChangeNotify -= OnLevelDataChange;
    }

    #region 设置层级
    private void OnLevelDataChange(LevelData levelData)
    {
        SetBattleLevelData(levelData);
    }

    private void SetBattleLevelData(LevelData levelData)
    {
        m_PreLevel = m_curLevel;
        m_curLevel = levelData.Level;
        // Only a real change animates, and each change slides exactly one slot whatever the size
        // of the jump.
        if (m_curLevel != m_PreLevel)
        {
            Singleton<TimeMgr>.Instance.AddTask(0.1f, false, () =>
             {
                 DoMoveItems();
             });
        }
    }

    private void SetLevelData()
    {
        int curlevel = 0;
        bool isShow = false;
        // Child i shows level m_curLevel + i - 2 and is hidden when that level is below 1 or above
        // m_MaxLevel. Example: at level 1 with six children, children 0 and 1 map to -1 and 0 and
        // are hidden, and children 2 to 5 show levels 1 to 4.
        for (int i = 0; i < m_ItemTrans.childCount; i++)
        {
            curlevel = GetLevelByIndex(i);
            isShow = curlevel > 0 && curlevel <= m_MaxLevel;
            ShowItem(m_ItemTrans.GetChild(i), isShow);
            if (isShow)
            {
                SetTransData(m_ItemTrans.GetChild(i), curlevel);
            }
        }
    }


    /// <summary>
    /// 是否显示
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="isShow"></param>
    private void ShowItem(Transform trans, bool isShow)
    {
        // Hiding scales the child's own children to zero instead of deactivating it, so the slot
        // keeps its position for the slide tweens.
        Vector3 scale = isShow ? Vector3.one : Vector3.zero;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).localScale = scale;
        }
    }



    /// <summary>
    /// 根据索引获取层级
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int GetLevelByIndex(int index)
    {
        // Both branches give m_curLevel + index - 2. For example, at level 7, index 0 gives 5 and
        // index 4 gives 9.
        int centerIndex = CENTER - 1;
        if (index >= centerIndex)
        {
            return m_curLevel + (index - centerIndex);
        }
        else
        {
            return m_curLevel - (centerIndex - index);
        }
    }


    private void SetTransData(Transform trans, int level)
    {
        // Child 1 of a marker is its label and child 0 its background. A boss label is left empty,
        // and MoveNext and MovePre read that emptiness to recognise boss markers.
        TextMeshProUGUI text = trans.GetChild(1).GetComponent<TextMeshProUGUI>();
        bool isBoss = level % LEVEL_STEP == 0;
        if (text != null)
        {
            text.text = ((isBoss) ? "" : level.ToString());
        }

        SetLevelSprite(trans, level);
    }

    private void SetLevelSprite(Transform trans, int level)
    {
        bool isBoss = level % LEVEL_STEP == 0;
        Image bg = trans.GetChild(0).GetComponent<Image>();
        if (bg != null)
        {
            // Index 1 is used for a boss, otherwise index 2 for the current level, otherwise index
            // 0. A boss at the current level keeps the boss sprite, so m_ItemSprites needs at
            // least three entries.
            Sprite sprite = m_ItemSprites[0];
            if (isBoss)
            {
                sprite = m_ItemSprites[1];
            }
            else if (level == m_curLevel)
            {
                sprite = m_ItemSprites[2];
            }

            bg.sprite = sprite;
        }
    }
    #endregion


    #region 位置移动
    private void DoMoveItems()
    {
        if (m_curLevel > m_PreLevel)
        {
            // Moving forward from m_MaxLevel does not slide the strip.
            if (m_PreLevel == m_MaxLevel)
            {
                return;
            }
            MoveNext();
        }
        else//如果是后退
        {
            // Moving backward from level 1 does not slide the strip.
            if (m_PreLevel == 1)
            {
                return;
            }

            // The child at index 5 is taken from the right end, made first sibling at FirstPos and
            // labelled m_curLevel - 2, the level GetLevelByIndex gives index 0. This needs at
            // least six children.
            Transform trans = m_ItemTrans.GetChild(5);
            trans.SetAsFirstSibling();
            trans.localPosition = FirstPos;

            int level = m_curLevel - CENTER + 1;
            ShowItem(trans, level > 0);
            if (level > 0)
            {
                SetTransData(trans, level);
            }

            MovePre();
        }
    }
    private void MovePre()
    {
        float posx;
        // This runs after the recycled child is at index 0, and each child slides right one step
        // over 0.2 s. The child now at index 3, the previous current level, shrinks back to normal
        // scale and sprite, while index 2 grows to Scale and takes the current-level sprite. Boss
        // markers keep their sprite.
        for (int i = m_ItemTrans.childCount - 1; i >= 0; i--)
        {
            Transform itemTrans = m_ItemTrans.GetChild(i);

            posx = itemTrans.localPosition.x;

            int offset = mOffsetMoveX;
            if (i == 2 || i == CENTER)
            {
                offset = mOffsetMoveCenterX;
            }
            itemTrans.DOLocalMoveX(posx + offset, 0.2f);

            string level = itemTrans.GetChild(1).GetComponent<TextMeshProUGUI>().text;
            Image bg = itemTrans.GetChild(0).GetComponent<Image>();
            bool isboss = string.IsNullOrEmpty(level);

            if (i == CENTER)
            {
                itemTrans.DOScale(Vector3.one, 0.2f);
                if (!isboss)
                {
                    bg.sprite = m_ItemSprites[0];
                }
            }
            else if (i == CENTER - 1)
            {
                itemTrans.DOScale(Scale, 0.2f);
                if (!isboss)
                {
                    bg.sprite = m_ItemSprites[2];
                }
            }
        }
    }

    private void MoveNext()
    {
        float posx;
        // Mirrors MovePre: each child slides left, index 3 becomes the enlarged current marker and
        // index 2 returns to normal.
        for (int i = 0; i < m_ItemTrans.childCount; i++)
        {
            Transform itemTrans = m_ItemTrans.GetChild(i);

            posx = itemTrans.localPosition.x;

            int offset = mOffsetMoveX;
            if (i == 2 || i == CENTER)
            {
                offset = mOffsetMoveCenterX;
            }

            if (i == 0)
            {
                // Child 0 is recycled only when its slide ends. It becomes the last sibling at
                // LastPos and shows m_curLevel + 3, or is hidden beyond m_MaxLevel. Example:
                // reaching level 8 of 10 gives 11 > 10, so it is hidden.
                itemTrans.DOLocalMoveX(posx - offset, 0.2f).OnComplete(() =>
                 {

                     itemTrans.SetAsLastSibling();
                     itemTrans.localPosition = LastPos;
                     int nextLevel = m_curLevel + CENTER;
                     ShowItem(itemTrans, nextLevel <= m_MaxLevel);
                     if (nextLevel <= m_MaxLevel)
                     {
                         SetTransData(itemTrans, nextLevel);
                     }

                 });

            }
            else
            {
                itemTrans.DOLocalMoveX(posx - offset, 0.2f);
            }

            string level = itemTrans.GetChild(1).GetComponent<TextMeshProUGUI>().text;
            Image bg = itemTrans.GetChild(0).GetComponent<Image>();
            bool isboss = string.IsNullOrEmpty(level);

            if (i == 2)
            {
                itemTrans.DOScale(Vector3.one, 0.2f);
                if (!isboss)
                {
                    bg.sprite = m_ItemSprites[0];
                }
            }
            else if (i == CENTER)
            {
                itemTrans.DOScale(Scale, 0.2f);
                if (!isboss)
                {
                    bg.sprite = m_ItemSprites[2];
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Feeds a level straight into the same path the level-change notice uses.
    /// </summary>
    public void Test(LevelData levelData)
    {
        SetBattleLevelData(levelData);
    }
}
