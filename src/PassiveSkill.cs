/*
 * Base for always-on skills: Cast is left empty, and two helpers read BattleManager's Dragons
 * dictionary so subclasses can pick allies by race or count them by type, dead ones included.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 被动技能
/// </summary>
public class PassiveSkill : BaseSkill
{
    public PassiveSkill(SkillData data) : base(data)
    {

    }

    public override void Cast(Action finish = null)
    {
    }

    /// <summary>
    /// Walks the values of Dragons and keeps each one whose DragonActor.Race matches; if nothing
    /// matches, the result is a new empty list.
    /// </summary>
    public List<RoleEntity> GetEntityByRaceType(GlobalEnum.RaceType raceType)
    {
        var dragonDic = Singleton<BattleManager>.Instance.Dragons;

        List<RoleEntity> list = new List<RoleEntity>();
        var itor = dragonDic.GetEnumerator();
        while (itor.MoveNext())
        {
            DragonEntity entity = itor.Current.Value as DragonEntity;
            if(entity.DragonActor.Race == raceType)
            {
                list.Add(entity);
            }
        }
        return list;
    }

    public int GetEntityNumByType(GlobalEnum.DragonType type)
    {
        int num = 0;
        var dragonDic = Singleton<BattleManager>.Instance.Dragons;
        var itor = dragonDic.GetEnumerator();
        while (itor.MoveNext())
        {
            DragonEntity entity = itor.Current.Value as DragonEntity;
            if (entity.DragonActor.Type == type)
            {
                num++;
            }
        }

        // Dead dragons are counted as well, so a type threshold stays met after an ally dies.
        var dieList = Singleton<BattleManager>.Instance.DieDragons;

        for(int i = 0; i < dieList.Count; ++i)
        {
            if (dieList[i].Type == type)
            {
                num++;
            }
        }

        return num;
    }
}
