/*
 * Monster health bar that mirrors its owner's facing by negating the scale.
 */
using UnityEngine;
/// <summary>
/// 怪物角色血条
/// </summary>
public class MonsterBloodEntity : RoleBloodEntity
{
    public override void UpdateDirect(float x)
    {
        Tools.SetLocalScaleX(this,-x);
    }

    
}
