/*
 * Asks the player for a name, prefilled as "Player" plus the account id. A name that passes
 * Utils.ValidateName is handed to the callback given to Show, and the popup then hides.
 */
namespace DorreRix
{
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class SetNamePopup : BasePopup
	{
		private InputField nameIF;
		private Button btnSend;
		private UnityAction<string> callBack;

		void Awake()
		{
			Init();
		}

		private void Init()
		{
			CreateUI();
		}

		private void CreateUI()
		{
			nameIF = Utils.FindChildByName<InputField>(this.gameObject, "InputField");
			btnSend = Utils.FindChildByName<Button>(this.gameObject, "btnBack");
			btnSend.onClick.AddListener(SendName);
		}

		public void Show(string accountId, UnityAction<string> callBackDelegate = null)
		{
			this.nameIF.text = "Player" + accountId;
			this.callBack = null;
			this.callBack = callBackDelegate;
			this.BaseShow();
		}

		public void Hide()
		{
			this.BaseHide();
		}

		private void SendName()
		{
			// An invalid name leaves the popup open and keeps the callback.
			if (!Utils.ValidateName(nameIF.text))
				return;
			if (null != this.callBack)
			{
				this.callBack.Invoke(this.nameIF.text);
			}
			// Cleared so the callback runs at most once per Show.
			this.callBack = null;
			this.Hide();
		}
	}
}
