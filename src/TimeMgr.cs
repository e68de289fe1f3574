using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时任务管理
/// Tasks count Time.deltaTime in Update and call back when their time is up; a loop task starts
/// its next period, a one-off task is removed before its call back runs. Tasks are found by their
/// callback (delegate equality), and adding the same callback twice makes two tasks.
/// </summary>
public class TimeMgr : Singleton<TimeMgr>
{
    private class TimeTask
    {
        public float Time;
        public bool IsLoop;
        public Action CallBack;
        public float PassTime;
        public bool IsPause;
        public bool IsRemove;
    }

    private List<TimeTask> m_Tasks = new List<TimeTask>();
    private List<TimeTask> m_RunTasks = new List<TimeTask>();

    private void Awake()
    {
        // Data managers keep their timers across the scene change from Login to Main.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="time">秒</param>
    /// <param name="isLoop">循环</param>
    /// <param name="callBack"></param>
    /// <param name="flag">Every caller that passes it passes false, and no caller tells what it
    /// selects, so it changes nothing.</param>
    public void AddTask(float time, bool isLoop, Action callBack, bool flag = false)
    {
        m_Tasks.Add(new TimeTask { Time = time, IsLoop = isLoop, CallBack = callBack });
    }

    /// <summary>
    /// 移除任务：移除回调相同的所有任务
    /// </summary>
    public void RemoveTask(Action callBack)
    {
        for (int i = m_Tasks.Count - 1; i >= 0; i--)
        {
            if (m_Tasks[i].CallBack == callBack)
            {
                m_Tasks[i].IsRemove = true;
                m_Tasks.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 暂停任务，保留已经过的时间
    /// </summary>
    public void PauseTask(Action callBack)
    {
        SetPause(callBack, true);
    }

    /// <summary>
    /// 恢复任务
    /// </summary>
    public void ResumeTask(Action callBack)
    {
        SetPause(callBack, false);
    }

    private void SetPause(Action callBack, bool pause)
    {
        for (int i = 0; i < m_Tasks.Count; i++)
        {
            if (m_Tasks[i].CallBack == callBack)
            {
                m_Tasks[i].IsPause = pause;
            }
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        // A copy is walked, so call backs may add and remove tasks; a task removed meanwhile is
        // skipped.
        m_RunTasks.Clear();
        m_RunTasks.AddRange(m_Tasks);
        for (int i = 0; i < m_RunTasks.Count; i++)
        {
            TimeTask task = m_RunTasks[i];
            if (task.IsRemove || task.IsPause)
            {
                continue;
            }

            task.PassTime += deltaTime;
            if (task.PassTime < task.Time)
            {
                continue;
            }

            // At most one call per frame; a loop task keeps the time past its period.
            if (task.IsLoop)
            {
                task.PassTime -= task.Time;
            }
            else
            {
                task.IsRemove = true;
                m_Tasks.Remove(task);
            }
            Tools.Notify(task.CallBack);
        }
        m_RunTasks.Clear();
    }
}
