/*
 * Shows one message popup with a close button. Awake looks up the button and text once. Show
 * brings the popup to the front, asks the popup view to hide any shop loading, then writes the
 * message.
 */
using UnityEngine.UI;

namespace DorreRix
{
    public class NotifyPopup : BasePopup
    {
        private Text contentText;

        private Button btnClose;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            CreateUI();
        }

        private void CreateUI()
        {
            btnClose = Utils.FindChildByName<Button>(gameObject, "btnClose");

            contentText = Utils.FindChildByName<Text>(gameObject, "content");

            btnClose.onClick.AddListener(Hide);
        }

        public void Show(string textContent)
        {
            this.BaseShow();
            this.transform.SetAsLastSibling();

            Singleton<UIManager>.Instance.PopupView.CheckHideLoadingShop();

            contentText.text = textContent;
        }

        public void Hide()
        {
            this.BaseHide();
        }
    }
}
