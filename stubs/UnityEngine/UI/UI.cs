// Stand-in for UnityEngine.UI: graphics, selectables and widgets that keep their state and raise their events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // A CanvasGroup on this object or a parent that is not interactable disables it too.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (!g.interactable) return false;
            return true;
        }

        protected bool Clickable(PointerEventData e) => e.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick ??= new ButtonClickedEvent(); set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData)) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn = true;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (notify) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData)) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged ??= new SliderEvent(); set => m_OnValueChanged = value; }

        public float minValue
        {
            get => m_MinValue;
            set
            {
                if (m_MinValue != value)
                {
                    m_MinValue = value;
                    Set(m_Value);
                }
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    Set(m_Value);
                }
            }
        }

        public float value { get => m_WholeNumbers ? MathF.Round(m_Value) : m_Value; set => Set(value); }
        void Set(float input)
        {
            float v = input < m_MinValue ? m_MinValue : input > m_MaxValue ? m_MaxValue : input;
            if (m_WholeNumbers) v = MathF.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recomputes the layout under layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
