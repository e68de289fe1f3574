/*
 * Runs the login screen. At Awake it wires the buttons, listens to scene load progress and hides
 * the login controls until the server version check answers. A version that differs from
 * VersionContent shows an update button; a matching one shows the login. WeChat and guest login
 * both require the agreement toggle. On success they hide the buttons, show the progress bar, send
 * the login request and start loading the Main scene. The scene is entered only once login has
 * finished and progress has reached 0.95; both the login callback and the progress handler check
 * this, so whichever happens last enters.
 */
using System; 
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginPanel : UIBasePanel
{
    [SerializeField] private Transform m_TermsOfServicePanel;
    [SerializeField] private Transform m_PrivacyPolicyPanel;
    [SerializeField] private UIButton m_TermsOfServiceBtn;
    [SerializeField] private UIButton m_PrivacyPolicyBtn;

    [SerializeField] private UIButton m_LoginBtn;
    [SerializeField] private UIButton m_CommitBtn;
    [SerializeField] private UIButton m_LoginGuestBtn;
    /// <summary>
    /// First child of the commit button, shown as the agreement check mark.
    /// </summary>
    private                  Transform m_CommitImage;
    [SerializeField] private Image     m_ProgressBar;
    [SerializeField] private Text      m_Tips;
    [SerializeField] private Transform m_Login;
    [SerializeField] private UIButton  m_UpdateBtn;
    [SerializeField] RectTransform     m_BarCursor;
    private                  Tweener  m_TipTween;

    /// <summary>
    /// Load progress as a fraction from 0 to 1, converted from the 0 to 100 value that SceneMgr
    /// reports.
    /// </summary>
    private float m_ProgressValue;  
    /// <summary>
    /// Agreement starts on, so the user can log in without touching the toggle.
    /// </summary>
    private bool  m_UserAgreeAnnounce = true;
    /// <summary>
    /// Set when the login request completes; together with progress it gates entering the scene.
    /// </summary>
    private bool  m_LoginState;
    private VersionData m_CurVersion;
    /// <summary>
    /// Compared as an exact string with the server version; for example, "1.2" against "1.2.0"
    /// counts as a mismatch.
    /// </summary>
    public string VersionContent = "";

    protected override void Awake()
    {
        base.Awake();
        UIEvent.AddListener(m_LoginBtn.gameObject,        UIEvent.PointerClick, LoginBtnClick);
        UIEvent.AddListener(m_LoginGuestBtn.gameObject,   UIEvent.PointerClick, LoginGuestBtnClick);
        UIEvent.AddListener(m_CommitBtn.gameObject,       UIEvent.PointerClick, CommitBtnClick);
        UIEvent.AddListener(m_UpdateBtn.gameObject,       UIEvent.PointerClick, UpdateBtnClick);
        UIEvent.AddListener(m_TermsOfServiceBtn.gameObject, UIEvent.PointerClick, OpenTermsOfServicePanel);
        UIEvent.AddListener(m_PrivacyPolicyBtn.gameObject,  UIEvent.PointerClick, OpenPrivacyPolicyPanel);

        Singleton<SceneMgr>.Instance.ProgressValueNotify += OnProgressBarChange;
        // The progress bar stays hidden until a login starts, when ShowCommitState(false) shows
        // it.
        m_ProgressBar.transform.parent.gameObject.SetActive(false);
        m_CommitImage = m_CommitBtn.transform.GetChild(0);
        m_CommitImage.gameObject.SetActive(m_UserAgreeAnnounce);
        m_Tips.gameObject.SetActive(false);
        m_CommitBtn.transform.parent.gameObject.SetActive(true);
        m_UpdateBtn.transform.parent.gameObject.SetActive(false);

        ShowLogin(false); 
        Singleton<NetManager>.Instance.GetVersion(OnVersion);
    }

    protected override void OnDestroy()
    {
        UIEvent.RemoveListener(m_LoginBtn.gameObject, UIEvent.PointerClick, LoginBtnClick);
        UIEvent.RemoveListener(m_LoginGuestBtn.gameObject, UIEvent.PointerClick, LoginGuestBtnClick);
        UIEvent.RemoveListener(m_CommitBtn.gameObject, UIEvent.PointerClick, CommitBtnClick);
        UIEvent.RemoveListener(m_UpdateBtn.gameObject, UIEvent.PointerClick, UpdateBtnClick);
        UIEvent.RemoveListener(m_TermsOfServiceBtn.gameObject, UIEvent.PointerClick, OpenTermsOfServicePanel);
        UIEvent.RemoveListener(m_PrivacyPolicyBtn.gameObject, UIEvent.PointerClick, OpenPrivacyPolicyPanel);

        // Checks that the SceneMgr instance still exists before unsubscribing during teardown.
        if (Singleton<SceneMgr>.Instance)
        {
            Singleton<SceneMgr>.Instance.ProgressValueNotify -= OnProgressBarChange;
        }

        base.OnDestroy();
    }

    private void OpenTermsOfServicePanel(PointerEventData data)
    {
        m_TermsOfServicePanel.gameObject.SetActive(true);
        m_PrivacyPolicyPanel.gameObject.SetActive(false);
    }

    private void OpenPrivacyPolicyPanel(PointerEventData data)
    {
        m_TermsOfServicePanel.gameObject.SetActive(false);
        m_PrivacyPolicyPanel.gameObject.SetActive(true);
    }
    
    private void UpdateBtnClick(PointerEventData obj)
    {
        // Opens the url from the last version response.
        Application.OpenURL(m_CurVersion.url);
    }

    private void OnVersion(string version)
    {
        m_CurVersion = NetHelper.GetObject<VersionData>(version);
        // If the response cannot be parsed, neither the login nor the update button appears.
        if (m_CurVersion == null)
        {
            return;
        }

        GlobalGameData.PackageDays = m_CurVersion.packageDays;
        GlobalGameData.ResetData   = false;
        
        if (VersionContent != m_CurVersion.version)
        {
            Debug.Log("need to update");
            m_UpdateBtn.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            ShowLogin(true);
            Debug.Log(" not need to update");
        } 
    }

    private void CommitBtnClick(PointerEventData obj)
    {
        // Each click flips agreement and the check mark follows it.
        m_UserAgreeAnnounce = !m_UserAgreeAnnounce;
        m_CommitImage.gameObject.SetActive(m_UserAgreeAnnounce);
    }

    private void LoginGuestBtnClick(PointerEventData obj)
    {
        if (m_UserAgreeAnnounce)
        {
            // Guest login uses the device's unique identifier as the player code.
            LoginGuestCallBack(SystemInfo.deviceUniqueIdentifier);
        }
        else
        {
            PlayTips("请先同意用户协议及隐私政策！");
        }
    }

    private void LoginGuestCallBack(string code)
    {
        if (!string.IsNullOrEmpty(code))
        {
            ShowCommitState(false); 
            GlobalGameData.PlayerCode = code;
            // The scene load starts before the guest login request so both run together; it holds
            // at 95% until ComeInScene.
            Singleton<SceneMgr>.Instance.LoadSceneAsync(SceneNameEnum.Main.ToString(), false);
            Singleton<LoadMgr>.Instance.LoginGuest(() =>
            {
                m_LoginState = true;

                // If loading has already reached 95%, the progress handler will not fire again, so
                // the scene is entered here.
                if (m_ProgressValue >= 0.95f)
                {
                    Singleton<SceneMgr>.Instance.ComeInScene();
                }
            });
        }
        else
        {
            ShowCommitState(true);
            PlayTips("微信登陆失败！");
        }
    }

    private void LoginBtnClick(PointerEventData obj)
    {
        if (m_UserAgreeAnnounce)
        {
            AD_Umeng_Manager.Instance.Event(AD_Umeng_Manager.EventID.Login);
            try
            {
                Singleton<UnityWX>.Instance.LoginWX(LoginCallBack);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        else
        {
            PlayTips("请先同意用户协议及隐私政策！");
        }
    }

    private void LoginCallBack(string code)
    {
        if (!string.IsNullOrEmpty(code))
        {
            int result = -100;
            // A code that parses as a number other than -100 counts as an error; for example, "-2"
            // fails, while "-100" and a non-numeric code go on to login.
            if (int.TryParse(code, out result) && ( result != -100))
            {
                ShowCommitState(true);
                PlayTips("微信登陆失败！");
                return;
            }

            ShowCommitState(false);

            GlobalGameData.PlayerCode = code;
            // Unlike the guest path, the login request is sent before the scene load starts; both
            // orders end at the same 0.95 check.
            Singleton<LoadMgr>.Instance.Login(() =>
            {
                m_LoginState = true;

                if (m_ProgressValue >= 0.95f)
                {
                    Singleton<SceneMgr>.Instance.ComeInScene();
                }
            });
            Singleton<SceneMgr>.Instance.LoadSceneAsync(SceneNameEnum.Main.ToString(), false);
        }
        else
        {
            ShowCommitState(true);
            PlayTips("微信登陆失败！");
        }
    }

    /// <summary>
    /// True brings back the buttons and the agreement row and hides the progress bar; false does
    /// the opposite.
    /// </summary>
    private void ShowCommitState(bool state = true)
    {
        m_LoginBtn.gameObject.SetActive(state);
        m_LoginGuestBtn.gameObject.SetActive(state);
        m_CommitBtn.transform.parent.gameObject.SetActive(state);
        m_ProgressBar.transform.parent.gameObject.SetActive(!state);
    }

    private void ShowLogin(bool show)
    {
        m_Login.gameObject.SetActive(show);
    }

    private void PlayTips(string content)
    {
        if (m_TipTween != null)
        {
            // Stops the previous tip's tween so that its completion cannot schedule a second hide.
            m_TipTween.Kill(false);
        }
        // The earlier tip's pending hide is removed too, so it cannot hide this tip early.
        Singleton<TimeMgr>.Instance.RemoveTask(HideTips);

        m_Tips.text                      = content;
        m_Tips.transform.localScale      = Vector3.zero;
        m_Tips.gameObject.SetActive(true);
        // The tip grows from zero to 0.6 scale over 0.5 seconds and hides 0.5 seconds after that.
        m_TipTween = m_Tips.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f).OnComplete(() =>
        {
            Singleton<TimeMgr>.Instance.AddTask(0.5f, false, HideTips, false);
        });
    }

    private void HideTips()
    {
        m_Tips.gameObject.SetActive(false);
    }

    private void OnProgressBarChange(int progress)
    {
        // For example, a report of 95 gives 0.95, which enters the scene if login has already
        // finished.
        m_ProgressValue =  progress / 100.0f;
        m_ProgressBar.fillAmount = m_ProgressValue;
        
        if (m_LoginState && m_ProgressValue >= 0.95f)
        {
            Singleton<SceneMgr>.Instance.ComeInScene();
        }
    }

    /// <summary> 界面传入的参数 由界面自己解析数据 </summary>
    /// <param name="objet"> 界面参数 </param>
    public override void InitData(object objet)
    {
    }

    /// <summary> 初始化 </summary>
    protected override void InitPanel()
    {
    }
}
