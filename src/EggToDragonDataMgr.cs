/*
 * Holds which dragon the current egg hatches into and derives its display data. InitData stores
 * the egg and draws a dragon id from it, and ChangeDragon draws another and sets IsAgain. Each id
 * assignment reloads the DragonsTable row, and the name and path getters read that row, so they
 * need InitData first. Level values come from DragonBagDataMgr when the dragon is already owned.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class EggToDragonDataMgr : SingleDataMgr<EggToDragonDataMgr>
{
    public Action OnChangeDragonNotify;
    public const float UpDistance = 38f;
    public const float UpAnimTime = 1.5f;
    private DragonEggData EggData;
    private int m_CurDragonId;
    private int m_DragonCurLevel;
    private DragonsTable dragonTable;
    private bool m_IsAgain;
    public int CurDragonId
    {
        get { return m_CurDragonId; }
        private set
        {
            m_CurDragonId = value;
            dragonTable = Singleton<TableManager>.Instance.GetTableById<DragonsTable>(value);
            // Setting the id raises OnChangeDragonNotify, and EggToDragonPanel replays the hatch
            // animation when it does; the table above is already the new dragon's.
            OnChangeDragonNotify.Notify();
        }
    }
    /// <summary>
    /// 背包里是否已经有该龙
    /// </summary>
    public bool IsBagHasDragon
    {
        get
        {
            return SingleDataMgr<DragonBagDataMgr>.Instance.IsHasDragonInBag(CurDragonId);
        }
    }
    public int DragonCurLevel
    {
        get
        {
            // An owned dragon reports its bag level; an unowned one counts as level 1, so
            // DragonNextLevel is then 2.
            if (IsBagHasDragon)
            {
                return SingleDataMgr<DragonBagDataMgr>.Instance.GetDragonDataById(CurDragonId).Level;
            }
            return 1;
        }
        private set { }
    }
    public int DragonNextLevel
    {
        get
        {
            return DragonCurLevel + 1;
        }
    }
    public string DragonName { get { return dragonTable.Name; } }
    public string CardPath { get { return dragonTable.CardPath; } }
    public string PhotoPath { get { return dragonTable.PhotoPath; } }
    public string DollPath { get { return dragonTable.DollPath; } }
    public string BestPath { get { return dragonTable.BestPath; } }
    public int EggAddExp
    {
        // Reads the stored egg, so it is valid only after InitData.
        get { return EggData.EggExp; }
    }
    public bool IsAgain { get => m_IsAgain; private set => m_IsAgain = value; }

    public void InitData(DragonEggData _eggData)
    {
        EggData = _eggData;
        CurDragonId = EggData.GetDragonId();
        // Reset after the id setter has already notified, so handlers run during that notification
        // still see the previous IsAgain.
        IsAgain = false;
    }

    /// <summary>
    /// 再来一个
    /// </summary>
    public void ChangeDragon()
    {
        // Set before the id changes, so handlers of the change notification already see IsAgain as
        // true.
        IsAgain = true;
        CurDragonId = EggData.GetDragonId();
    }
}
