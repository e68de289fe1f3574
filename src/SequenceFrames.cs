#region Header
/**
 * 名称：序列帧动画（单个图片）
 * 日期：2024.8.6
 * 描述：序列帧动画（单个图片）
**/
#endregion
using System;
using UnityEngine;

public class SequenceFrames : MonoBehaviour
{
    protected SpriteRenderer Renderer;
    [SerializeField]
    protected Sprite[] sprites;

    private void Awake()
    {
        // Needs a SpriteRenderer on the same GameObject; otherwise Renderer is null and is passed
        // to AnimMgr as it is.
        Renderer = GetComponent<SpriteRenderer>();
    }
    //播放动画(播放速度，是否循环，是否回溯，完成回调)
    public void PlayAnim(float speed = 30, bool isCircle = true, bool isRecover = false, Action callBack = null)
    {
        // Playback is handed to AnimMgr with the renderer and the serialized sprites; nothing
        // happens when AnimMgr has no instance.
        Singleton<AnimMgr>.Instance?.PlayAnim(Renderer,sprites,speed,isCircle,isRecover,callBack);
    }
    public void StopAnim()
    {
        Singleton<AnimMgr>.Instance?.StopAnim(Renderer);
    }

    #region  测试代码
    /// <summary>
    /// Key A plays the sprites once at speed 30 and logs when they finish; key S pauses playback
    /// through AnimMgr.
    /// </summary>
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            PlayAnim(30, false,false,delegate()
            {
                Debug.Log("播放完毕");
            });
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            Singleton<AnimMgr>.Instance?.PauseAnim(Renderer);
        }
    }
    #endregion
}
