/*
 * Turns music on and off. InitPanel loads the stored preference into the toggle and applies it to
 * audio. While the panel is open, changing the toggle pauses or resumes all audio and writes the
 * preference back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 设置面板
/// </summary>
public class SettingPanel : CenterScaleOpenPanel
{
    [SerializeField]
    Toggle m_ToggleMusic;
    [SerializeField]
    UIButton m_BtnClose;

    protected override void InitPanel()
    {
        base.InitPanel();

        m_ToggleMusic.isOn = SingleDataMgr<SettingDataMgr>.Instance.PlaySound;
        // The toggle's listener is attached only in RegisterEvents, so the stored state is applied
        // to audio by this direct call.
        SetAudioState();
    }

    protected override void PreOpen()
    {
        base.PreOpen();

        RegisterEvents();
    }
    protected override void PreClose()
    {
        base.PreClose();

        UnRegisterEvents();
    }

    void RegisterEvents()
    {
        UIEvent.AddListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
        m_ToggleMusic.onValueChanged.AddListener(OnToggleMusic);
    }

    void UnRegisterEvents()
    {
        UIEvent.RemoveListener(m_BtnClose.gameObject, EventTriggerType.PointerClick, OnBtnClose);
        m_ToggleMusic.onValueChanged.RemoveListener(OnToggleMusic);
    }

    void OnToggleMusic(bool isOn)
    {
        m_ToggleMusic.isOn = isOn;

        // Audio is switched first, and then the new value is stored as the preference.
        SetAudioState();
        SingleDataMgr<SettingDataMgr>.Instance.PlaySound = m_ToggleMusic.isOn;
    }

    void SetAudioState()
    {
        if (m_ToggleMusic.isOn)
        {
            Singleton<AudioMgr>.Instance.ResumeAll();
        }
        else
        {
            Singleton<AudioMgr>.Instance.PauseAll();
        }
    }

    void OnBtnClose(PointerEventData data)
    {
        Close();
    }
}
