using DorreRix;
using UnityEngine;
using UnityEngine.UI;

namespace MiniSlot
{
    /// <summary>
    /// A line's button on the line panel; its image shows whether the line is chosen.
    /// </summary>
    public class ToggleImageView : MonoBehaviour
    {
        public bool isSelect;
        private Image image;

        public void Init()
        {
            image = GetComponent<Image>();
        }

        public void ChangeStatus()
        {
            SetStatus(!isSelect);
        }

        public void SetStatus(bool isSelect)
        {
            this.isSelect = isSelect;
            image.sprite = PrefabControl.MiniSlotSprite(isSelect ? "line_on" : "line_off");
        }
    }
}
