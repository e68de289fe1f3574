using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公用工具函数，含扩展方法
/// </summary>
public static class Tools
{
    #region 通知
    /// <summary>
    /// Calls the callback when it is set; a null callback does nothing.
    /// </summary>
    public static void Notify(this Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void Notify<T>(this Action<T> action, T arg)
    {
        if (action != null)
        {
            action(arg);
        }
    }

    public static void Notify<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        if (action != null)
        {
            action(arg1, arg2);
        }
    }
    #endregion

    #region Transform
    /// <summary>
    /// Re-parents keeping local values, then puts the child at the parent's origin at scale one.
    /// </summary>
    public static void SetParent(Transform child, Transform parent)
    {
        SetParentKeepScale(child, parent);
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// Re-parents keeping local values and puts the child at the parent's origin; its local scale
    /// is left as it was.
    /// </summary>
    public static void SetParentKeepScale(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Goes through Entity.LocalScale, so OnDirectChangeNotify reports the new facing.
    /// </summary>
    public static void SetLocalScaleX(this Entity entity, float x)
    {
        Vector3 scale = entity.LocalScale;
        scale.x = x;
        entity.LocalScale = scale;
    }

    public static void SetPositionY(Entity entity, float y)
    {
        Vector3 pos = entity.Position;
        pos.y = y;
        entity.Position = pos;
    }

    /// <summary>
    /// Turns the entity to face targetPos: the original X scale faces right and its negative faces
    /// left, as BattleManager.MonstersMoveToHome uses them.
    /// </summary>
    public static void SetEntityMirror(Entity entity, Vector3 targetPos)
    {
        SetLocalScaleX(entity, targetPos.x >= entity.Position.x ? entity.OriginalLocalScale.x : -entity.OriginalLocalScale.x);
    }

    /// <summary>
    /// Quadrant of target seen from self; equal coordinates count as right and top.
    /// </summary>
    public static GlobalEnum.TargetDirect GetTargetDirect(Vector3 selfPos, Vector3 targetPos)
    {
        bool left = targetPos.x < selfPos.x;
        bool bottom = targetPos.y < selfPos.y;
        if (left)
        {
            return bottom ? GlobalEnum.TargetDirect.LeftBottom : GlobalEnum.TargetDirect.LeftTop;
        }
        return bottom ? GlobalEnum.TargetDirect.RightBottom : GlobalEnum.TargetDirect.RightTop;
    }

    /// <summary>
    /// 获取组件，没有则添加
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// Centre plus full height and width; a point on the edge counts as inside.
    /// </summary>
    public static bool InRect(Vector2 center, float height, float width, Vector2 pos)
    {
        return Mathf.Abs(pos.x - center.x) <= width * 0.5f && Mathf.Abs(pos.y - center.y) <= height * 0.5f;
    }
    #endregion

    #region 随机
    /// <summary>
    /// max is excluded, as in UnityEngine.Random.Range(int, int).
    /// </summary>
    public static int RandomInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float RandomFloat(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    #endregion

    #region 时间
    /// <summary>
    /// 倒计时显示：mm:ss，一小时以上 hh:mm:ss
    /// </summary>
    public static string GetTime(this int seconds)
    {
        seconds = Mathf.Max(0, seconds);
        if (seconds >= 3600)
        {
            return GetTimeHour(seconds);
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// 倒计时显示：hh:mm:ss
    /// </summary>
    public static string GetTimeHour(int seconds)
    {
        seconds = Mathf.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// Local time of a Unix timestamp in seconds, as the server sends curOnlineTime.
    /// </summary>
    public static DateTime GetDateTime(string unixTimestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(unixTimestamp)).LocalDateTime;
    }

    /// <summary>
    /// 距离明天0点的秒数
    /// </summary>
    public static int GetMorrowLerpTimes(int nowTimestamp)
    {
        DateTime now = GetDateTime(nowTimestamp.ToString());
        return (int)(now.Date.AddDays(1) - now).TotalSeconds;
    }
    #endregion

    #region UI
    /// <summary>
    /// 置灰：给节点下所有图片换上UIManager的灰色材质，取消时换回默认材质
    /// </summary>
    public static void UIGray(Transform trans, bool gray)
    {
        Material material = gray ? Singleton<UIManager>.Instance.GrayMaterial : null;
        Image[] images = trans.GetComponentsInChildren<Image>(true);
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material = material;
        }
    }
    #endregion

    #region 日志
    /// <summary>
    /// 彩色日志
    /// </summary>
    public static void Debug(GlobalEnum.DebugColor color, string msg)
    {
        switch (color)
        {
            case GlobalEnum.DebugColor.Red:
                UnityEngine.Debug.Log("<color=red>" + msg + "</color>");
                break;
            case GlobalEnum.DebugColor.Yellow:
                UnityEngine.Debug.Log("<color=yellow>" + msg + "</color>");
                break;
            case GlobalEnum.DebugColor.Green:
                UnityEngine.Debug.Log("<color=green>" + msg + "</color>");
                break;
            default:
                UnityEngine.Debug.Log(msg);
                break;
        }
    }
    #endregion
}
