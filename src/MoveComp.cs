/*
 * Per-object mover driven by a MoveData passed to Move. Each fixed step either walks the Entity
 * toward EndPos or, when paused, translates it along the fixed Direct, and raises
 * OnTransformChangeNotify after any move. Pause, ReStart, ChangeSpeed and Stop edit the same
 * MoveData instance, and Stop drops it so movement halts; OnDisable and OnDestroy also call Stop.
 */
using System;
using UnityEngine;

public class MoveData
{
    public float Speed;
    public Vector3 EndPos;
    public Direct Direct;
    public bool IsMove; //false 暂停
    public bool ReStart; //true 重置路径搜索 
    /// <summary>
    /// Stop sets this on the MoveData instance just before MoveComp drops its reference.
    /// </summary>
    public bool Respose; //完成
    public Vector3 StartPos;

    public MoveData(float speed, Vector3 endPos, bool isMove = true, Direct direct = Direct.None)
    {
        this.Speed = speed;
        this.EndPos = endPos;
        this.Direct = direct;
        this.IsMove = isMove;
    }
}

/// <summary>
/// 移动组件
/// </summary>
public class MoveComp : MonoBehaviour
{
    private MoveData data;
    private Entity entity;
    public Action OnTransformChangeNotify;

    private void FixedUpdate()
    {
        if (data == null)
        {
            return;
        }

        if (data.IsMove)
        {
            // Vector2.MoveTowards drops z and never overshoots, and the Position setter then sets
            // z to y. Time.deltaTime gives the fixed step inside FixedUpdate, so speed 5 with a
            // 0.02 s step moves 0.1 units per step.
            entity.Position = Vector2.MoveTowards(entity.Position, data.EndPos, data.Speed * Time.deltaTime);
        }
        else
        {
            // With IsMove false the object drifts along Direct in its own local axes; Direct.None
            // returns before the notify.
            switch (data.Direct)
            {
                case Direct.None:
                    return;
                case Direct.Left:
                    this.transform.Translate(Vector3.left * Time.deltaTime * data.Speed);
                    break;
                case Direct.Right:
                    this.transform.Translate(Vector3.right * Time.deltaTime * data.Speed);
                    break;
                case Direct.Up:
                    this.transform.Translate(Vector3.up * Time.deltaTime * data.Speed);
                    break;
                case Direct.Down:
                    this.transform.Translate(Vector3.down * Time.deltaTime * data.Speed);
                    break;
            }
        }

        Tools.Notify(OnTransformChangeNotify);
    }

    public void Move(MoveData data)
    {
        this.data = data;
        // Must be called before Pause or Stop, because they use the cached Entity. The caller's
        // MoveData instance is kept, so the caller's later edits take effect.
        entity = Tools.GetComponent<Entity>(this.gameObject);
    }

    public void ChangeSpeed(float speed)
    {
        if (data == null)
        {
            return;
        }

        data.Speed = speed;
    }

    public void ReStart()
    {
        if (data == null)
        {
            return;
        }

        data.IsMove = true;
        data.ReStart = true;
    }

    public void Pause()
    {
        if (data == null)
        {
            return;
        }

        data.IsMove = false;

        // A loop value of 1 asks for a looping Idle clip.
        entity.PlayAnim(GlobalEnum.AniState.Idle, 1);
    }

    public void Stop()
    {
        if (data != null)
        {
            data.ReStart = false;
            data.Respose = true;
            entity.PlayAnim(GlobalEnum.AniState.Idle, 1);
        }

        // Respose stays set on the MoveData the caller holds, but IsRespose here then reads a null
        // field and returns false.
        data = null;
    }

    public Vector3 GetEndPos()
    {
        // Needs a MoveData to be set; after Stop, data is null.
        return data.EndPos;
    }

    public void ChangeEndPos(Vector3 pos)
    {
        data.EndPos = pos;
    }

    public bool IsStop()
    {
        // A paused mover counts as stopped even while it drifts along Direct.
        return data == null || !data.IsMove;
    }

    public bool IsRespose()
    {
        return data != null && data.Respose;
    }

    private void OnDisable()
    {
        // Stopping on disable keeps a pooled object from resuming an old path when it is enabled
        // again.
        Stop();
    }

    private void OnDestroy()
    {
        Stop();
    }
}
