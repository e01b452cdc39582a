/*
 * Yes/no popup whose buttons run one callback, then hide and drop both callbacks. When the shown
 * text equals the localized ONLINE_CONFIRM string, Update runs the cancel callback once after more
 * than 10000 ms. The popup stays visible after that timeout.
 */
using System;
using UnityEngine.UI;
using UnityEngine.Events;
namespace DorreRix{
	public class ConfirmPopup : BasePopup {
		Button btnAccept;
		Button btnCancel;
		Text textContent;
		UnityAction callBackOK;
		UnityAction callBackCancel;

		/// <summary>
		/// isCheckCountDown arms the timeout check in Update, and timeCheck holds its start in
		/// milliseconds derived from DateTime.Now ticks.
		/// </summary>
		private bool isCheckCountDown;
		private long timeCheck;

		void Awake(){
			Init ();
		}
		
		void Init(){
			CreateUI ();
		}
		
		void CreateUI(){
			btnAccept = Utils.FindChildByName<Button> (this.gameObject, "btnAccept");
			btnAccept.onClick.AddListener (this.ClickAcceptHandle);
			
			btnCancel = Utils.FindChildByName<Button> (this.gameObject, "btnCancel");
			btnCancel.onClick.AddListener (this.ClickCancelHandle);

			textContent = Utils.FindChildByName<Text> (this.gameObject, "content");
		}
		
		public void Show(string textContent, UnityAction okDelegate, UnityAction cancelDelegate = null) {
			base.BaseShow ();
			transform.SetAsLastSibling ();
			this.textContent.text = textContent;
			callBackOK = null;
			callBackCancel = null;
			callBackOK = okDelegate;
			callBackCancel = cancelDelegate;
			isCheckCountDown = false;
			// Exact string match, so only that localized text arms the timeout. For example, shown
			// at 1000 ms, cancel fires on the first frame after 11000 ms.
			if(textContent == MyLocalization.GetText("ONLINE_CONFIRM")) {
				isCheckCountDown = true;
				timeCheck = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			}
		}

		void Update() {
			if(isCheckCountDown) {
				if((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - timeCheck) > 10000) {
					timeCheck = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
					isCheckCountDown = false;
					if(callBackCancel != null) {
						callBackCancel();
					}
					callBackCancel = null;
				}
			}
		}

		public void Hide() {
			base.BaseHide ();
			callBackOK = null;
			callBackCancel = null;
			isCheckCountDown = false;
		}
		
		void ClickCancelHandle(){
			if (null != callBackCancel) {
				callBackCancel ();
			}
			callBackCancel = null;
			callBackOK = null;
			this.Hide ();
		}
		
		/// <summary>
		/// The callback runs before Hide, so if it shows this popup again, the Hide that follows
		/// closes it and clears the new callbacks.
		/// </summary>
		void ClickAcceptHandle(){
			if (null != callBackOK) {
				callBackOK ();
			}
			callBackCancel = null;
			callBackOK = null;
			this.Hide ();
		}
	}
}
