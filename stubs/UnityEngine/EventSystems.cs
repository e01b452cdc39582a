// Stand-in for Unity UI's event system (UnityEngine.EventSystems): the selected object, pointer
// event data and handler interfaces, and the dispatch that the player's commands go through.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped; Unity's BaseEventData keeps it and exposes
        /// selectedObject through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        GameObject selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }

        public bool alreadySelecting { get; private set; }

        /// <summary>
        /// The last-enabled system becomes current and nothing resets it on disable, while Unity
        /// keeps the first enabled system current.
        /// </summary>
        protected override void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // A nested call returns silently; Unity logs an error first.
            if (alreadySelecting || selected == this.selected)
            {
                return;
            }
            alreadySelecting = true;
            BaseEventData data = new BaseEventData(this);
            if (this.selected)
            {
                foreach (IDeselectHandler h in this.selected.GetComponents<IDeselectHandler>())
                {
                    Player.Handle(() => h.OnDeselect(data));
                }
            }
            this.selected = selected;
            if (selected)
            {
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
                {
                    Player.Handle(() => h.OnSelect(data));
                }
            }
            alreadySelecting = false;
        }

        /// <summary>The object itself or its nearest ancestor that has a handler of type T.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t.Owner.components.Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)))
                {
                    return t.Owner;
                }
            }
            return null;
        }
    }
}
