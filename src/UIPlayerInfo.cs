/*
 * Player info bar showing diamonds, coins, level, icon, combat value and an experience bar for the
 * current player. Awake subscribes to the level, experience and combat-value change events, and
 * Release removes them. InitData fills every field once from the current player, and Init docks
 * the bar at the top centre of a parent. Changes to combat value and experience are animated with
 * DOTween over animTime.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_TextDiamond;
    [SerializeField]
    private TextMeshProUGUI m_TextCoin;
    [SerializeField]
    private TextMeshProUGUI m_TextPlayerLevel;
    [SerializeField]
    private TextMeshProUGUI m_TextCombatValueText;
    [SerializeField]
    private Image m_ExpProgress;
    [SerializeField]
    private Image m_PlayerIcon;
    [SerializeField]
    private UIButton m_BtnHead;
    [SerializeField]
    private Image m_GlodCoinImage;
    //动画时间
    private float animTime = 0.5f;
    private Player m_curPlayer;
    private RectTransform m_rectTrans;
    /// <summary>
    /// Transform of the gold icon. PlayCoinAdd scales it, and CommUIPanel.GetGoldEndPos reads its
    /// position.
    /// </summary>
    public Transform GoldTrans { get { return m_GlodCoinImage.transform; } }

    private void Awake()
    {
        m_rectTrans = transform.GetComponent<RectTransform>();
        // These subscriptions last until Release. Coin and diamond changes are handled by
        // CommUIPanel instead.
        UIEvent.AddListener(m_BtnHead.gameObject, EventTriggerType.PointerClick, OnBtnPlayerInfoPanel);
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify += SetPlayerLevel;
        SingleDataMgr<RankingListPanelDataMgr>.Instance.OnFightingChangeNotify += ShowCombatValue;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerExpChangeNotify += ShowExpProgress;
    }

    public void InitData()
    {
        // The player is cached here, and ShowExpProgress later reads the experience needed from
        // it.
        m_curPlayer = SingleDataMgr<WordManager>.Instance.CurPlayer;
        //初始化控制
        SetDiamondNum(m_curPlayer.Diamonds);
        SetCoinNum(m_curPlayer.Coins);
        SetPlayerLevel(m_curPlayer.InfoData);
        SetPlayerIcon(m_curPlayer.InfoData.m_HeadPath);
        // This first update also animates, starting from whatever number the text already holds.
        ShowCombatValue(SingleDataMgr<RankingListPanelDataMgr>.Instance.PlayerFightNum);
        ShowExpProgress(m_curPlayer.Exp);
    }

    public void Init(Transform parent)
    {
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        // Setting both anchors and the pivot to (0.5, 1) with a zero offset pins the bar's top
        // centre to the parent's top centre.
        if (m_rectTrans != null)
        {
            Vector2 temp = new Vector2(0.5f, 1);
            m_rectTrans.anchorMin = temp;
            m_rectTrans.anchorMax = temp;
            m_rectTrans.pivot = temp;
            m_rectTrans.anchoredPosition = Vector2.zero;
            transform.localScale = Vector3.one;
        }
    }


    private void OnBtnPlayerInfoPanel(PointerEventData data)
    {
        Singleton<UIManager>.Instance.GetPanel<PlayerInfoPanel>().Open();
    }

    //设置钻石
    public void SetDiamondNum(int num)
    {
        m_TextDiamond.text = num.ToString();
    }
    //设置金币
    public void SetCoinNum(int num)
    {
        m_TextCoin.text = num.ToString();
    }
    //玩家等级
    public void SetPlayerLevel(PlayerInfoData infoData)
    {
        m_TextPlayerLevel.text = infoData.lv.ToString();
    }
    //玩家图标
    public void SetPlayerIcon(string path)
    {
        m_PlayerIcon.sprite = ResourceMgr.GetManager(LoadType.Resource).Load<Sprite>(path, AssetType.Atlas);
    }
    // 是否显示头像
    public void ShowHead(bool isShow)
    {
        m_BtnHead.gameObject.SetActive(isShow);
    }
    public void Release()
    {
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerLvChangeNotify -= SetPlayerLevel;
        SingleDataMgr<RankingListPanelDataMgr>.Instance.OnFightingChangeNotify -= ShowCombatValue;
        SingleDataMgr<WordManager>.Instance.CurPlayer.OnPlayerExpChangeNotify -= ShowExpProgress;
        UIEvent.RemoveListener(m_BtnHead.gameObject, EventTriggerType.PointerClick, OnBtnPlayerInfoPanel);
    }

    public void PlayCoinAdd()
    {
        // The icon scales up to 1.2 in 0.05 s and back in 0.1 s. Two loops give two pulses over
        // 0.3 s, and auto-kill frees the sequence afterward.
        Sequence seque = DOTween.Sequence().SetEase(Ease.Linear).SetAutoKill(true);
        seque.Append(GoldTrans.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.05f));
        seque.Append(GoldTrans.DOScale(Vector3.one, 0.1f));
        seque.SetLoops(2);
    }

    //显示战力
    private void ShowCombatValue(int _CombatValue)
    {
        // The current text must hold an integer. The tween counts from that value to the new one
        // and writes each step.
        int currentValue = int.Parse(m_TextCombatValueText.text);

        DOTween.To(() => currentValue, x => currentValue = x, _CombatValue, animTime).SetEase(Ease.OutCubic)
        .OnUpdate(() =>
        {
            m_TextCombatValueText.text = currentValue.ToString();
        })
        .OnComplete(() =>
        {
            // Sets the final text to exactly the target value.
            m_TextCombatValueText.text = _CombatValue.ToString();
        });
    }

    //展示经验进度
    private void ShowExpProgress(int _Exp)
    {
        // The float cast avoids integer division: 30 exp out of 120 gives a fill of 0.25 instead
        // of 0. The value is read from the player cached by InitData.
        float value = (_Exp) / (float)m_curPlayer.InfoData.m_ExpNum;
        m_ExpProgress.DOFillAmount(value, animTime).SetEase(Ease.OutCubic);
    }
}
