/*
 * Dragon health bar whose facing updates pass straight to the base scaling.
 */
using UnityEngine;
/// <summary>
/// 龙角色血条
/// </summary>
public class DragonBloodEntity : RoleBloodEntity
{

    public override void UpdateDirect(float x)
    {
        base.UpdateDirect(x);
    }
}
