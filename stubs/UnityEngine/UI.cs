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
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetNativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public float preferredHeight { get { return fontSize * (1 + m_Text.Split('\n').Length); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] Type m_Type;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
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

        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        protected SelectionState currentSelectionState { get { return state; } }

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

        public Graphic graphic { get; set; }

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

        public void SetAllTogglesOff()
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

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
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public bool isFocused { get { return EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (characterLimit > 0 && value.Length > characterLimit)
                {
                    value = value.Substring(0, characterLimit);
                }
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

        public void ActivateInputField() { Select(); }

        public void DeactivateInputField() { }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] float m_Vertical = 1f;
        [SerializeField] float m_Horizontal;

        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public bool horizontal { get; set; }
        public float verticalNormalizedPosition { get { return m_Vertical; } set { m_Vertical = Mathf.Clamp01(value); } }
        public float horizontalNormalizedPosition { get { return m_Horizontal; } set { m_Horizontal = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float size { get; set; } = 0.2f;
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

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value != value)
                {
                    m_Value = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public int constraintCount { get; set; }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.LogWarning("Scenes are not loaded here: " + sceneName); }
    }
}
