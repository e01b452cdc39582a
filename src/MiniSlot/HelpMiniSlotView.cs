/*
 * Help panel that is shown on demand and closed by its ButtonClose. Hide scrolls the PanelMask
 * scroll view back to the top (verticalNormalizedPosition 1) before deactivating, so the next Show
 * starts from the top.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniSlot
{
    public class HelpMiniSlotView : MonoBehaviour
    {

        private Button btnClose;

        private ScrollRect scrollHelp;

        private void Awake()
        {
            CreateUI();
        }

        private void CreateUI()
        {
            btnClose = DorreRix.Utils.FindChildByName<Button>(gameObject, "ButtonClose");
            btnClose.onClick.AddListener(Hide);
            scrollHelp = MiniGame.MiniGameUtils.FindChild<ScrollRect>(gameObject, "PanelMask");

        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            scrollHelp.verticalNormalizedPosition = 1f;
            gameObject.SetActive(false);
        }
    }
}
