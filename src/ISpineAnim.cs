using System;
using Spine;

/// <summary>
/// spine动画接口
/// </summary>
public interface ISpineAnim
{
    /// <summary> 初始化spine </summary>
    void InitSpine(bool keepIdle = false);

    /// <summary> 播放spine 动画 </summary>
    void PlayAnim(GlobalEnum.AniState state, int loop = 0, Action finish = null, Action<GlobalEnum.SpineEvent> eventCallBack = null,
        params GlobalEnum.SpineEvent[] spineEventNames);

    /// <summary> 获取骨骼节点 </summary>
    Bone GetBone(GlobalEnum.SpineBoneName name);
}
