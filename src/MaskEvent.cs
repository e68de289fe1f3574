/*
 * Lets clicks through a guide mask only inside a highlighted target. MaskEvent is a raycast filter
 * on the mask graphic. Once SetTarget hands it a GuideData, IsRaycastLocationValid reports a hit,
 * which blocks the click, everywhere except inside the target area. GuideData records that area
 * when it is built from a UI RectTransform, a SpriteRenderer or a Spine SkeletonAnimation: a
 * center point, a size and the mask type that picks rectangle or circle. BlurOffset is filled in
 * later by the panel that draws the mask, and it has to be set before hit tests run.
 */
using UnityEngine;
using UnityEngine.UI;
using static GlobalEnum;
using Spine.Unity;

public class MaskEvent : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// Null until SetTarget runs. While it is null the filter accepts every point, so the mask
    /// swallows all clicks.
    /// </summary>
    private GuideData m_GuideData;
    public void SetTarget(GuideData data)
    {
        m_GuideData = data;
    }

    /// <summary>
    /// Unity treats a true result as a hit on the mask graphic and false as a pass-through to
    /// whatever lies below. The result is the inverse of containment, so a point inside the target
    /// returns false and the click reaches the target.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (m_GuideData == null)
        {
            return true;
        }

        bool contains = false;
        if (m_GuideData.UITarget != null)
        {
            // UI targets are tested directly in screen space with the event camera, with no blur
            // margin.
            contains = RectTransformUtility.RectangleContainsScreenPoint(m_GuideData.UITarget, sp, eventCamera);
        }
        // The constructors store scene and Spine targets in a scaled, screen-centered space, so
        // the pointer is converted into that same space here. This branch reads
        // Input.mousePosition rather than sp, and when it runs it overwrites the UI result.
        if (m_GuideData.SceneTarget != null || m_GuideData.SpineTarget != null)
        {
            // f1 rescales screen pixels to the StandardW reference width. If StandardW were 720 on
            // a 1440x2560 screen, f1 = 0.5. A pointer at (1440, 800) scales to (720, 400), and
            // subtracting half the scaled screen (360, 640) gives (360, -240), measured from the
            // screen center.
            float f1 = GlobalGameData.StandardW / Screen.width;
            Vector3 tPos = Input.mousePosition * f1;
            tPos = new Vector2(tPos.x - Screen.width * 0.5f * f1, tPos.y - Screen.height * 0.5f * f1);
            // Each axis of the size is shrunk by BlurOffset, and the height (Rect.y) is passed
            // before the width (Rect.x). For a Sector mask Rect.x is the radius and Rect.y is 0.
            contains = Tools.InRect(m_GuideData.CenterPos, m_GuideData.Rect.y - m_GuideData.BlurOffset,
                m_GuideData.Rect.x - m_GuideData.BlurOffset, tPos);
            if (contains)
            {
                Debug.Log("contains --->" + contains);
            }
        }

        return !contains;
    }

    /// <summary>
    /// Each constructor sets at most one of the three targets. The null checks in
    /// IsRaycastLocationValid rely on that to choose how to test the pointer.
    /// </summary>
    public class GuideData
    {
        #region 事件数据属性
        /// <summary>
        /// 箭头位置大小
        /// UI上为宽高 世界为半径
        /// </summary>
        private Vector2 m_Rect;
        /// <summary>
        /// Width and height for rectangle masks. For Sector masks, x holds a radius and y is 0.
        /// </summary>
        public Vector2 Rect
        {
            get
            {
                return m_Rect;
            }
        }

        /// <summary>
        /// 箭头类型
        /// </summary>
        private MaskType m_MaskType;
        public MaskType MaskType
        {
            get
            {
                return m_MaskType;
            }
        }

        /// <summary>
        /// 箭头位置
        /// </summary>
        private Vector3 m_CenterPos;
        /// <summary>
        /// For UI targets this is in canvas-local coordinates. For sprite and Spine targets it is
        /// screen coordinates scaled by StandardW / Screen.width, with the origin moved to the
        /// screen center.
        /// </summary>
        public Vector3 CenterPos
        {
            get
            {
                return m_CenterPos;
            }
        }

        /// <summary>
        /// 碰撞target
        /// </summary>
        private RectTransform m_UITarget;
        public RectTransform UITarget
        {
            get
            {
                return m_UITarget;
            }
        }
        private SpriteRenderer m_SceneTarget;
        public SpriteRenderer SceneTarget
        {
            get
            {
                return m_SceneTarget;
            }
        }

        private SkeletonAnimation m_SpineTarget;
        public SkeletonAnimation SpineTarget
        {
            get
            {
                return m_SpineTarget;
            }
        }

        /// <summary>
        /// 蒙板模糊边缘宽度
        /// </summary>
        public float BlurOffset;
        #endregion
        #region 数据初始化函数
        /// <summary>
        /// Unity returns world corners in the order bottom-left, top-left, top-right, bottom-right,
        /// so corners[0], [1] and [3] give the left, top and right edges used below. Example: local
        /// corners (-50,-20), (-50,20), (50,20), (50,-20) give center (0,0), width 100 and height
        /// 40.
        /// </summary>
        public GuideData(Canvas canvas, RectTransform target, MaskType maskType)
        {
            this.m_UITarget = target;

            Vector3[] corners = new Vector3[4];
            target.GetWorldCorners(corners);
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = WorldToScreenToLocal(canvas, corners[i]);
            }
            //取两个坐标中点
            this.m_CenterPos = new Vector3(corners[0].x + (corners[3].x - corners[0].x) * 0.5f, corners[0].y + (corners[1].y - corners[0].y) * 0.5f, 0);

            //得到宽高
            float _Width = corners[3].x - corners[0].x;
            float _Height = corners[1].y - corners[0].y;

            // A Sector uses half the diagonal, which is the radius of a circle through all four
            // corners. For 100 x 40 that is sqrt(10000 + 1600) * 0.5 ≈ 53.85.
            this.m_Rect = maskType == MaskType.Sector ? new Vector2(Mathf.Sqrt(_Width * _Width + _Height * _Height) * 0.5f, 0) : new Vector2(_Width, _Height);
            this.m_MaskType = maskType;
        }

        public GuideData(SpriteRenderer spriteRenderer, MaskType maskType, Camera camera = null, GameObject go = null)
        {
            // With a null renderer the object stays empty: no target and zero center and size, so
            // IsRaycastLocationValid blocks every click.
            if (spriteRenderer == null)
                return;
            m_SceneTarget = spriteRenderer;

            if (camera == null)
                camera = Camera.main;
            Vector3 scale = spriteRenderer.transform.localScale;
            // The size is the sprite's rect in pixels times the local scale. Abs keeps mirrored
            // (negative) scales positive. The camera argument is not used after the Camera.main
            // fallback.
            float f = Mathf.Abs(spriteRenderer.sprite.rect.width * scale.x);
            float f2 = Mathf.Abs(spriteRenderer.sprite.rect.height * scale.y);

            float f1 = GlobalGameData.StandardW / Screen.width;
            // The center is projected with the UI manager's camera, then mapped into the same
            // scaled, screen-centered space that IsRaycastLocationValid applies to the pointer.
            this.m_CenterPos = Singleton<UIManager>.Instance.GetCamera().WorldToScreenPoint(spriteRenderer.transform.position) * f1;
            this.m_CenterPos = new Vector2(this.m_CenterPos.x - Screen.width * 0.5f * f1, this.m_CenterPos.y - Screen.height * 0.5f * f1);

            this.m_Rect = maskType == MaskType.Sector ? new Vector2(Mathf.Sqrt(f * f + f2 * f2) * 0.5f, 0) : new Vector2(f, f2);
            this.m_MaskType = maskType;
        }

        public GuideData(SkeletonAnimation skeleton, MaskType maskType, Camera camera = null, GameObject go = null)
        {
            // As with the sprite constructor, a null skeleton leaves every field at its default.
            if (skeleton == null)
                return;
            m_SpineTarget = skeleton;

            if (camera == null)
                camera = Camera.main;
            Vector3 scale = skeleton.transform.localScale;
            // The size comes from the skeleton data's width and height times the local scale, not
            // from the bounds of the current animation.
            float f = Mathf.Abs(skeleton.state.Data.SkeletonData.Width * scale.x);
            float f2 = Mathf.Abs(skeleton.state.Data.SkeletonData.Height * scale.y);

            float f1 = GlobalGameData.StandardW / Screen.width;
            this.m_CenterPos = Singleton<UIManager>.Instance.GetCamera().WorldToScreenPoint(skeleton.transform.position) * f1;
            this.m_CenterPos = new Vector2(this.m_CenterPos.x - Screen.width * 0.5f * f1, this.m_CenterPos.y - Screen.height * 0.5f * f1);

            this.m_Rect = maskType == MaskType.Sector ? new Vector2(Mathf.Sqrt(f * f + f2 * f2) * 0.5f, 0) : new Vector2(f, f2);
            this.m_MaskType = maskType;

        }
        #endregion

        #region 工具函数
        /// <summary>
        /// Projects a world point to screen space through the canvas's worldCamera, then back into
        /// the local space of the canvas's own RectTransform. The returned point has z = 0.
        /// </summary>
        private Vector3 WorldToScreenToLocal(Canvas canvas, Vector3 pos)
        {
            Vector2 vScreenPoint = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, pos);

            Vector2 outPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), vScreenPoint, canvas.worldCamera, out outPos);

            return outPos;
        }
        #endregion
    }
}
