/*
 * Plays audio clips through a pool of AudioSource components on the manager's own GameObject,
 * which is kept across scene loads. Clips are loaded once by path through the resource manager and
 * cached. Each playback is wrapped in an AudioData and listed under its clip, so Pause, Resume and
 * Stop by path act on every tracked playback of that clip. Stopping by path returns the sources to
 * the free queue for reuse. PauseAll also blocks new playback until ResumeAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioMgr : Singleton<AudioMgr>
{
    /// <summary>
    /// Sources waiting for reuse; only DisposeAudioSource adds to this queue.
    /// </summary>
    Queue<AudioSource> m_FreeAudioSources = new Queue<AudioSource>();
    /// <summary>
    /// Tracked playbacks per clip. Lists are emptied but clip keys are never removed, so an empty
    /// list means nothing is currently tracked for that clip.
    /// </summary>
    Dictionary<AudioClip, List<AudioData>> m_AudioToAudioDatas = new Dictionary<AudioClip, List<AudioData>>();
    /// <summary>
    /// Path-to-clip cache; entries stay until the manager is destroyed.
    /// </summary>
    Dictionary<string, AudioClip> m_NameToAudioClip = new Dictionary<string, AudioClip>();
    private AudioListener m_listener;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    protected override void OnDestroy()
    {
        m_FreeAudioSources.Clear();
        m_AudioToAudioDatas.Clear();
        m_NameToAudioClip.Clear();
        base.OnDestroy();
    }

    /// <summary>
    /// A new AudioSource component is added to this GameObject only when no freed source is
    /// waiting.
    /// </summary>
    public AudioSource GetFreeAudioSource()
    {
        if (m_FreeAudioSources.Count == 0)
        {
            return gameObject.AddComponent<AudioSource>();
        }
        return m_FreeAudioSources.Dequeue();
    }

    public void DisposeAudioSource(AudioData audioData)
    {
        // The Contains check stops one source from being queued twice.
        if (!m_FreeAudioSources.Contains(audioData.AudioSource))
        {
            m_FreeAudioSources.Enqueue(audioData.AudioSource);
            // Taking the AudioData off its clip's list keeps Pause, Resume and Stop from reaching
            // a source that may now be reused.
            if (m_AudioToAudioDatas.ContainsKey(audioData.Clip))
            {
                m_AudioToAudioDatas[audioData.Clip].Remove(audioData);
            }
        }
    }

    void Play(AudioClip ac, bool loop = false, float volume = 1,System.Action callBack = null)
    {
        AudioData ad = new AudioData(GetFreeAudioSource(), ac, loop, volume,callBack);
        ad.Play();
        if (m_AudioToAudioDatas.ContainsKey(ac))
        {
            m_AudioToAudioDatas[ac].Add(ad);
        }
        else
        {
            List<AudioData> adList = new List<AudioData>();
            adList.Add(ad);
            m_AudioToAudioDatas.Add(ac, adList);
        }
    }


    /// <summary>
    /// 播放声音audioId - 表格的id， volume - 声音音量大小 callBack - 播放完成回调
    /// </summary>
    /// <param name="audioId"></param>
    /// <param name="volume"></param>
    /// <param name="callBack"></param>
    public void Play(int audioId,float volume = 1, System.Action callBack = null)
    {
        // The table row's Loop column means looping only when it equals 1. The row's AudioPath
        // goes through the path overload, including its pauseAll check.
        MusicTable musicTable = Singleton<TableManager>.Instance.GetTableById<MusicTable>(audioId);

        Play(musicTable.AudioPath, musicTable.Loop == 1, volume,callBack);
    }
    /// <summary>
    ///  播放声音path - 声音路径 loop - 是否循环播放 volume - 声音音量大小 callBack - 播放完成回调
    /// </summary>
    public void Play(string path, bool loop = false, float volume = 1,System.Action callBack = null)
    {
        // While PauseAll is in effect, new requests are dropped, not held for ResumeAll.
        if (pauseAll)
        {
            return;
        }
        AudioClip ac = null;
        if (m_NameToAudioClip.ContainsKey(path))
        {
            ac = m_NameToAudioClip[path];
        }
        else
        {
            ac = ResourceMgr.GetManager(LoadType.Resource).Load<AudioClip>(path,AssetType.AudioClip);
            // Clips are cached by path on first use; a clip that fails to load plays nothing.
            if (ac == null) return;
            m_NameToAudioClip.Add(path, ac);
        }

        Play(ac, loop, volume,callBack);
    }
    /// <summary>
    /// 暂停声音
    /// </summary>
    /// <param name="path"></param>
    public void Pause(string path)
    {
        if (m_NameToAudioClip.ContainsKey(path))
        {
            AudioClip ac = m_NameToAudioClip[path];
            if (m_AudioToAudioDatas.ContainsKey(ac))
            {
                int count = m_AudioToAudioDatas[ac].Count;
                // Pause and Resume can loop forward because they do not change the list.
                for (int i = 0; i < count; i++)
                {
                    m_AudioToAudioDatas[ac][i].Pause();
                }
            }
            else
            {
                Tools.Debug(GlobalEnum.DebugColor.Yellow,"当前音频没有正在播放的组件 ：" +path);
            }
        }
        else
        {
            Tools.Debug(GlobalEnum.DebugColor.Yellow,"找不到相关音频 ：" + path);
        }
    }

    public void Resume(string path)
    {
        if (m_NameToAudioClip.ContainsKey(path))
        {
            AudioClip ac = m_NameToAudioClip[path];
            if (m_AudioToAudioDatas.ContainsKey(ac))
            {
                int count = m_AudioToAudioDatas[ac].Count;
                for (int i = 0; i < count; i++)
                {
                    m_AudioToAudioDatas[ac][i].Resume();
                }
            }
            else
            {
                Tools.Debug(GlobalEnum.DebugColor.Yellow,"当前音频没有正在播放的组件 ：" + path);
            }
        }
        else
        {
            Tools.Debug(GlobalEnum.DebugColor.Yellow,"找不到相关音频 ：" + path);
        }
    }

    public void Stop(int audioId)
    {
        MusicTable musicTable = Singleton<TableManager>.Instance.GetTableById<MusicTable>(audioId);
        Stop(musicTable.AudioPath);
    }
    /// <summary>
    /// 停止声音
    /// </summary>
    /// <param name="path"></param>
    public void Stop(string path)
    {
        if (m_NameToAudioClip.ContainsKey(path))
        {
            AudioClip ac = m_NameToAudioClip[path];
            if (m_AudioToAudioDatas.ContainsKey(ac))
            {
                int count = m_AudioToAudioDatas[ac].Count;
                // Loops backward because each DisposeAudioSource removes the current element from
                // this same list; a forward loop would skip the entry after each removal.
                for (int i = count - 1; i >= 0; i--)
                {
                    m_AudioToAudioDatas[ac][i].Stop();
                    // Returns the source to the free queue and takes its AudioData off the list,
                    // so a later Stop or Resume on this path no longer touches it.
                    DisposeAudioSource(m_AudioToAudioDatas[ac][i]);
                }
            }
            else
            {
                Tools.Debug(GlobalEnum.DebugColor.Yellow,"当前音频没有正在播放的组件 ：" + path);
            }
        }
        else
        {
            Tools.Debug(GlobalEnum.DebugColor.Yellow,"找不到相关音频 ：" + path);
        }
    }

    public void StopAll()
    {
        var en = m_AudioToAudioDatas.GetEnumerator();
        while (en.MoveNext())
        {
            var list = en.Current.Value;
            // Entries are stopped and removed directly rather than through DisposeAudioSource, so
            // their sources are not put back in the free queue.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].Stop();
                list.Remove(list[i]);
            }
        }
    }

    public void PauseAll()
    {
        var en = m_AudioToAudioDatas.GetEnumerator();
        while (en.MoveNext())
        {
            var list = en.Current.Value;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].Pause();
            }
        }
        // Set after pausing the current playbacks; from here both Play(string) and Play(int)
        // return without playing.
        pauseAll = true;
    }
    bool pauseAll;
    public void ResumeAll()
    {
        // Cleared first so new play requests are accepted again. Paused playbacks resume; stopped
        // ones do not restart.
        pauseAll = false;
        var en = m_AudioToAudioDatas.GetEnumerator();
        while (en.MoveNext())
        {
            var list = en.Current.Value;
            for (int i = list.Count-1; i >= 0; i--)
            {
                list[i].Resume();
            }
        }
    }
}
