/*
 * Shows the hatch bag's egg slots. Each refresh clears every slot, then fills them in order from
 * HatchBagDataMgr.BagEggDatas, leaving any extra slots empty. InitView draws once and then
 * subscribes to egg-count changes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 孵化袋
/// </summary>
public class HatchBag : MonoBehaviour
{
    [SerializeField] List<HatchBagEgg> m_BagEggList = new List<HatchBagEgg>();

    public void InitView()
    {
        ChangeEggNum();
        SingleDataMgr<HatchBagDataMgr>.Instance.OnChangeEggNumNotify += ChangeEggNum;
    }

    public void ChangeEggNum()
    {
        for (int i = 0; i < m_BagEggList.Count; i++)
        {
            HatchBagEgg item = m_BagEggList[i];
            item.NoHaveEgg();
            if (i < SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas.Count)
            {
                item.InitEgg(SingleDataMgr<HatchBagDataMgr>.Instance.BagEggDatas[i]);
            }
        }
    }
}
