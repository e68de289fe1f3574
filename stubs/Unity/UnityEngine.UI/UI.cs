// Stand-in for UnityEngine.UI: graphics keep their colour, sprite, text and material (drawing is the
// renderer's part); Button.onClick fires on a click; Toggle flips on a click and fires onValueChanged
// (in a ToggleGroup one stays on); GridLayoutGroup places its children in cells each frame.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_Default;
        Material m_Material;
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material
        {
            get => m_Material ?? (s_Default ??= new Material(new Shader { name = "UI/Default" }));
            set => m_Material = value;
        }
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c) return c;
                return null;
            }
        }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        Image m_Image;
        public bool interactable { get; set; } = true;
        // The button's own graphic: the Image on its object.
        public Image image
        {
            get => m_Image ??= GetComponent<Image>() ?? gameObject.AddComponent<Image>();
            set => m_Image = value;
        }
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn = true;
        ToggleGroup m_Group;
        public ToggleGroup group { get => m_Group; set => m_Group = value; }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // In a group one stays on: the one switched on switches the others off.
                if (m_Group != null)
                {
                    Toggle[] members = System.Array.FindAll(transform.root.GetComponentsInChildren<Toggle>(), t => t.m_Group == m_Group);
                    if (!m_IsOn && !System.Array.Exists(members, t => t.m_IsOn)) m_IsOn = true;
                    if (m_IsOn) foreach (Toggle t in members) if (t != this) t.isOn = false;
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour { }
    public class ScrollRect : UIBehaviour { }
    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }

        // The layout pass (Unity's defaults): the active children in cells from the upper left, row by
        // row, as many columns as the rect's width holds.
        void Update()
        {
            Vector2 size = ((RectTransform)transform).sizeDelta;
            int columns = System.Math.Max(1, (int)(size.x / cellSize.x)), i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                ((RectTransform)child).sizeDelta = cellSize;
                child.localPosition = new Vector3((i % columns + 0.5f) * cellSize.x - size.x / 2, size.y / 2 - (i / columns + 0.5f) * cellSize.y, 0);
                i++;
            }
        }
    }

    /// <summary>Layout is the renderer's part: a rebuild changes nothing here.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
