using UnityEngine;
using System;

/// <summary>
/// 音频数据
/// </summary>

public class AudioData
{
    private Action callBack;
    /// <summary>
    /// 音频
    /// </summary>
    private AudioClip clip;
    public AudioClip Clip
    {
        get
        {
            return clip;
        }
    }

    /// <summary>
    /// 音频组件
    /// </summary>
    private AudioSource audioSource;
    public AudioSource AudioSource
    {
        get
        {
            return audioSource;
        }
    }

    /// <summary>
    /// 是否循环播放
    /// </summary>
    private bool loop;
    public bool Loop
    {
        get
        {
            return loop;
        }
    }

    /// <summary>
    /// 音量
    /// </summary>
    private float volume;
    private float Volume
    {
        get
        {
            return volume;
        }
    }

    private bool stop = true;

    private bool pause;

    public AudioData(AudioSource audioSource, AudioClip clip, bool loop, float volume, Action callBack)
    {
        this.audioSource = audioSource;
        this.clip = clip;
        this.loop = loop;
        this.volume = volume;
        this.callBack = callBack;
    }

    private void FinishCallBack()
    {
        Tools.Notify(callBack);
        PlayEnd();
    }

    private void PlayEnd()
    {
        stop = true;
        pause = false;
        Singleton<AudioMgr>.Instance.DisposeAudioSource(this);
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        // Reapplies clip, loop and volume on every play, since a pooled AudioSource may still hold
        // settings from a previous sound.
        audioSource.clip = clip;
        audioSource.playOnAwake = false;
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.Play();

        // Looping sounds get no end timer; they run until Stop is called and never reach PlayEnd
        // on their own.
        if (!loop)
        {
            // stop stays false while an end timer is pending, so a second Play before it fires
            // drops that timer and gives the restarted clip a new one.
            if (!stop)
                Singleton<TimeMgr>.Instance.RemoveTask(callBack != null ? FinishCallBack : (Action)PlayEnd);
            if (callBack != null)
            {
                // The timer fires after clip.length seconds, then FinishCallBack notifies the
                // caller and returns the source to AudioMgr.
                Singleton<TimeMgr>.Instance.AddTask(clip.length, false, FinishCallBack);
            }
            else
                Singleton<TimeMgr>.Instance.AddTask(clip.length, false, PlayEnd);
            stop = false;
        }
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        audioSource.Pause();
        if (!loop)
        {
            // Only an active, unpaused timer is paused, so repeated Pause calls leave the timer
            // state alone.
            if (pause || stop)
                return;
            if (callBack != null)
            {
                Singleton<TimeMgr>.Instance.PauseTask(FinishCallBack);
            }
            else
                Singleton<TimeMgr>.Instance.PauseTask(PlayEnd);
            pause = true;
        }
    }

    /// <summary>
    /// 恢复
    /// </summary>
    public void Resume()
    {
        audioSource.UnPause();
        if (!loop)
        {
            // Resume acts only after a matching pause on a timer that is still running.
            if (!pause || stop)
                return;
            if (callBack != null)
            {
                Singleton<TimeMgr>.Instance.ResumeTask(FinishCallBack);
            }
            else
                Singleton<TimeMgr>.Instance.ResumeTask(PlayEnd);
            pause = false;
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        audioSource.Stop();
        if (!loop)
        {
            if (stop)
                return;
            if (callBack != null)
            {
                // Removing the timer means neither callBack nor PlayEnd runs, so a stopped sound
                // is not handed back to AudioMgr here.
                Singleton<TimeMgr>.Instance.RemoveTask(FinishCallBack);
            }
            else
                Singleton<TimeMgr>.Instance.RemoveTask(PlayEnd);
            stop = true;
        }
    }
}
