using UnityEngine.UI;
using UnityEngine.Events;
namespace DorreRix{
	public class CommandPopup : BasePopup {
		Text contentText;
		UnityAction callBack;
		Button btnClose;
		void Awake(){
			Init ();
		}
		
		void Init(){
			CreateUI ();
		}
		
		void CreateUI(){
			btnClose = Utils.FindChildByName<Button> (this.gameObject, "btnClose");
			contentText = Utils.FindChildByName<Text> (this.gameObject, "content");
			btnClose.onClick.AddListener (this.Hide);
		}
		
		/// <summary>
		/// Moved to the top sibling so it draws over any other popup already showing.
		/// </summary>
		public void Show(string textContent, UnityAction callBackDelegate = null) {
			base.BaseShow ();
			transform.SetAsLastSibling ();
            Singleton<UIManager>.Instance.PopupView.CheckHideLoadingShop();
			contentText.text = textContent;
			// The old callback is dropped, so a popup shown again before closing runs only the
			// newest callback.
			callBack = null;
			callBack = callBackDelegate;
		}

		/// <summary>
		/// The callback is cleared and then run after the popup is hidden, so it fires at most once
		/// per show and may show the popup again with a callback of its own.
		/// </summary>
		public void Hide() {
			base.BaseHide ();
			UnityAction callBackHide = callBack;
			callBack = null;
			if(null != callBackHide) {
				callBackHide ();
			}
		}
	}
}
