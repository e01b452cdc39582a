/*
 * Shared show and hide steps for popups. Showing activates the object and, on either in-game
 * screen, turns auto off, clears the fish target and hides the auto UI. It then shows the popup
 * mark and disables touch. Hiding undoes only activation, mark and touch, so auto stays off.
 */
using UnityEngine;

namespace DorreRix{
    public class BasePopup : MonoBehaviour {
		public virtual void BaseShow(){
			this.gameObject.SetActive (true);
			if (ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL ||
				ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS) {
				TouchManager.Instance.ChangeAuto (false);
				TouchManager.Instance.ClearFishTarget ();
				if (Singleton<UIManager>.Instance.CheckInGameView ()) {
					Singleton<UIManager>.Instance.InGameView.HideUIAuto ();
				}
			}
			Singleton<UIManager>.Instance.PopupView.ShowMark ();
			if (TouchManager.Instance != null) {
				TouchManager.Instance.SetActive (false);
			}
		}

		public virtual void BaseHide(){
			this.gameObject.SetActive (false);
			Singleton<UIManager>.Instance.PopupView.HideMark ();
			if (TouchManager.Instance != null) {
				TouchManager.Instance.SetActive (true);
			}
		}
	}
}
