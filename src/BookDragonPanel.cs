/*
 * Shows the detail view of one dragon book entry. Open sets the name text and, unless a path holds
 * the literal text "null", creates Spine prefabs under two parent transforms and starts their idle
 * animation. Each prefab slot keeps at most one instance, because loading a new one destroys the
 * previous one first. CloseDragon hides the view and destroys both instances; DragonBookPanel
 * calls it on every tab change.
 */
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 龙之书界面
/// </summary>
public class BookDragonPanel : MonoBehaviour
{
    [SerializeField]
    private Transform m_BettSpineParent;
    [SerializeField]
    private Transform m_SpineParent;
    [SerializeField]
    private Transform m_EmptyImage;
    [SerializeField]
    private TextMeshProUGUI m_DragonNameText;

    private GameObject m_BettSpineObj;
    private GameObject m_DragonSpineObj;
    private DragonbookInfo m_InfoData;

    public void Open(DragonbookInfo info)
    {
        m_InfoData = info;
        // The literal text "null" marks an entry with no artwork, so only the placeholder name and
        // the empty image are shown and no Spine prefab is loaded.
        if (m_InfoData.DollPath.Equals("null"))
        {
            m_DragonNameText.text = "画师正在赶来的途中";
            m_EmptyImage.gameObject.SetActive(true);
        }
        else
        {
            m_DragonNameText.text = m_InfoData.DragonName;
            if (!m_InfoData.BestPath.Equals("null"))
            {
                // A loop value of 1 makes the idle animation repeat.
                PlayBettSpineAnim(m_InfoData.BestPath, GlobalEnum.UiAniState.Idle, 1);
            }
            PlayDragonSpineAnim(m_InfoData.DollPath, GlobalEnum.UiAniState.Idle, 1);
            m_EmptyImage.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    public void CloseDragon()
    {
        gameObject.SetActive(false);
        // Unity's == treats destroyed objects as null, so these checks also skip instances that
        // were already destroyed.
        if (m_BettSpineObj != null)
        {
            Destroy(m_BettSpineObj);
        }
        if (m_DragonSpineObj != null)
        {
            Destroy(m_DragonSpineObj);
        }
    }


    private void PlayBettSpineAnim(string path, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        if (m_BettSpineObj != null)
        {
            Destroy(m_BettSpineObj);
        }
        m_BettSpineObj = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(path, AssetType.Prefab);
        Tools.SetParent(m_BettSpineObj.transform, m_BettSpineParent);
        // GetComponent looks only at the root of the loaded object, so the SkeletonGraphic has to
        // sit there.
        SkeletonGraphic skeletonGraphic = m_BettSpineObj.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    private void PlayDragonSpineAnim(string path, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        if (m_DragonSpineObj != null)
        {
            Destroy(m_DragonSpineObj);
        }
        m_DragonSpineObj = ResourceMgr.GetManager(LoadType.Resource).Load<GameObject>(path, AssetType.Prefab);
        Tools.SetParent(m_DragonSpineObj.transform, m_SpineParent);
        SkeletonGraphic skeletonGraphic = m_DragonSpineObj.GetComponent<SkeletonGraphic>();
        PlayAnim(skeletonGraphic, state, loop, callBack);
    }

    private void PlayAnim(SkeletonGraphic skeletonGraphic, GlobalEnum.UiAniState state, int loop = 0, System.Action callBack = null)
    {
        // With raycastTarget off, the Spine graphic does not take pointer events meant for the
        // elements beneath it.
        skeletonGraphic.raycastTarget = false;
        // The new animation replaces whatever is on track 0, and only a loop value of 1 loops. The
        // Complete handler forwards to callBack, and on a looping track Spine raises Complete at
        // the end of each cycle.
        skeletonGraphic.AnimationState.SetAnimation(0, state.ToString(), loop == 1).Complete += (a) =>
        {
            Tools.Notify(callBack);
        };
    }

}
