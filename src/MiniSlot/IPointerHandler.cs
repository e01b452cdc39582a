/*
 * Passes pointer enter and exit on this object to the SlotLineView given in Init, together with
 * this line's id, so the manager can show and hide that line. Init must run before the first
 * pointer event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MiniSlot
{
    public class IPointerHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private int id;
        private SlotLineView manager;

        public void Init(int id, SlotLineView manager)
        {
            this.id = id;
            this.manager = manager;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            manager.OnEnterShowLine(id);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            manager.OnExitHideLine(id);
        }
    }
}
