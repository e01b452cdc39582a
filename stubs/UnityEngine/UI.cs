// Stand-in for Unity UI (UnityEngine.UI): graphics that keep what they would draw (text, sprite,
// colour) and controls that take the player's pointer, typing and values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>
        /// Image does not override this here, so calling it on an Image leaves sizeDelta unchanged.
        /// Unity's Image resizes itself to its sprite's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] TextAnchor m_Alignment;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] bool m_Interactable = true;
        bool pointerInside, pointerDown, hasSelection;
        SelectionState state;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable != value)
                {
                    m_Interactable = value;
                    Evaluate(false);
                }
            }
        }

        /// <summary>
        /// Only the control's own flag counts here. Unity also reports a control as not
        /// interactable when a parent CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        protected override void OnEnable()
        {
            Evaluate(true);
        }

        void Evaluate(bool instant)
        {
            SelectionState next = !IsInteractable() ? SelectionState.Disabled
                : pointerDown ? SelectionState.Pressed
                : hasSelection ? SelectionState.Selected
                : pointerInside ? SelectionState.Highlighted
                : SelectionState.Normal;
            if (next != state || instant)
            {
                state = next;
                if (isActiveAndEnabled)
                {
                    DoStateTransition(state, instant);
                }
            }
        }

        /// <summary>
        /// Empty here, so a state change never alters colour or sprite. Unity's Selectable applies
        /// its colour tint, sprite swap or animation transition at this point.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                Select();
            }
            pointerDown = true;
            Evaluate(false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            pointerDown = false;
            Evaluate(false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            pointerInside = true;
            Evaluate(false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            pointerInside = false;
            Evaluate(false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            Evaluate(false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            Evaluate(false);
        }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// Any pointer button clicks the button here. Unity's Button ignores every button but the
        /// left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (value != null && m_IsOn)
                {
                    value.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff)
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = string.Empty;
        [SerializeField] Text m_TextComponent;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = value;
                }
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] float m_Vertical = 1f;

        public float verticalNormalizedPosition { get { return m_Vertical; } set { m_Vertical = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp01(value);
                if (m_Value != value)
                {
                    m_Value = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    /// <summary>
    /// Spacing is only stored and the children are never arranged. Unity places the children in a
    /// grid of cells.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Has no members here. Unity's SceneManager loads, unloads and lists scenes.
    /// </summary>
    public static class SceneManager
    {
        
    }
}
