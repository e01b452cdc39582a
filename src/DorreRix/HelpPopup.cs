/*
 * Builds a help popup with a topic list and three content panels for gun, fish and jackpot help,
 * wiring every button once from Awake through Init. Init sizes the gun price labels from the
 * room-1 gun config and writes the fish multipliers a single time. Gun prices are rewritten each
 * time a room is chosen. Show returns to the topic list through Back, and each Open method hides
 * the list and activates only its own panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
	public class HelpPopup : BasePopup
	{
		private Button gunBtn;
		private Button fishBtn;
		private Button jackpotBtn;
		private GameObject listHelp;
		private GameObject helpContent;
		private GameObject gunContent;
		private GameObject fishContent;
		private GameObject jackpotContent;
		private Button gunRoom1Btn;
		private Button gunRoom2Btn;
		private Button gunRoom3Btn;
		private Text[] gunValueText;
		private Button backBtn;
		private Text[] fishValueText;
		private Button btnClose;


		private void Awake()
		{
			Init();
		}

		public void Init()
		{
			gunBtn = Utils.FindChildByName<Button>(this.gameObject, "ListHelp/Gun/Button");
			gunBtn.onClick.AddListener(OpenGunHelp);
			fishBtn = Utils.FindChildByName<Button>(this.gameObject, "ListHelp/Fish/Button");
			fishBtn.onClick.AddListener(OpenFishHelp);
			jackpotBtn = Utils.FindChildByName<Button>(this.gameObject, "ListHelp/Jackpot/Button");
			jackpotBtn.onClick.AddListener(OpenJackpotHelp);

			listHelp = this.transform.Find("ListHelp").gameObject;
			helpContent = this.transform.Find("ContentHelp").gameObject;
			gunContent = this.transform.Find("ContentHelp/Gun").gameObject;
			fishContent = this.transform.Find("ContentHelp/Fish").gameObject;
			jackpotContent = this.transform.Find("ContentHelp/Jackpot").gameObject;

			gunRoom1Btn = Utils.FindChildByName<Button>(this.gameObject, "ContentHelp/Gun/ButtonRoom1");
			gunRoom1Btn.onClick.AddListener(ShowListRoom1);
			gunRoom2Btn = Utils.FindChildByName<Button>(this.gameObject, "ContentHelp/Gun/ButtonRoom2");
			gunRoom2Btn.onClick.AddListener(ShowListRoom2);
			gunRoom3Btn = Utils.FindChildByName<Button>(this.gameObject, "ContentHelp/Gun/ButtonRoom3");
			gunRoom3Btn.onClick.AddListener(ShowListRoom3);
			// ShowListRoom2 indexes the room-2 config with this same length, so that config needs
			// at least as many entries as room 1.
			gunValueText = new Text[GameConfigServer.Instance.gunConfigModelRoom1.Length];
			for (int i = 0; i < GameConfigServer.Instance.gunConfigModelRoom1.Length; i++)
			{
				// Label paths are one-based, so index 0 maps to ContentGun1/Text.
				gunValueText[i] = Utils.FindChildByName<Text>(this.gameObject, "ContentHelp/Gun/ContentGun" + (i + 1) + "/Text");
			}

			fishValueText = new Text[GameConfig.Instance.gameData.ListFishConfig.Count];
			for (int i = 0; i < GameConfig.Instance.gameData.ListFishConfig.Count; i++)
			{
				fishValueText[i] = Utils.FindChildByName<Text>(this.gameObject, "ContentHelp/Fish/textMoneyFish" + (i + 1));
				// Fish multipliers are written only here, so they do not change with the room; a
				// FishMulti of 5 shows as X5.
				fishValueText[i].text = "X" + GameConfig.Instance.gameData.ListFishConfig[i].FishMulti.ToString();
			}

			backBtn = Utils.FindChildByName<Button>(this.gameObject, "ContentHelp/ButtonBack");
			backBtn.onClick.AddListener(Back);

			btnClose = Utils.FindChildByName<Button>(this.gameObject, "btnClose");
			btnClose.onClick.AddListener(Hide);
		}


		public void Show()
		{
			BaseShow();
			// Calling Back here makes each show start from the topic list rather than from the
			// last opened panel.
			Back();
		}

		private void OpenGunHelp()
		{
			listHelp.SetActive(false);
			helpContent.SetActive(true);
			gunContent.SetActive(true);
			fishContent.SetActive(false);
			jackpotContent.SetActive(false);
			// Opening gun help always starts on room 1, which refreshes the prices and the room
			// button states.
			ShowListRoom1();
		}

		private void OpenFishHelp()
		{
			listHelp.SetActive(false);
			helpContent.SetActive(true);
			gunContent.SetActive(false);
			fishContent.SetActive(true);
			jackpotContent.SetActive(false);
		}

		private void OpenJackpotHelp()
		{
			listHelp.SetActive(false);
			helpContent.SetActive(true);
			gunContent.SetActive(false);
			fishContent.SetActive(false);
			jackpotContent.SetActive(true);
		}


		private void ShowListRoom1()
		{
			// The current room's button is made non-interactable to mark it as selected, while the
			// other two stay clickable.
			gunRoom1Btn.interactable = false;
			gunRoom2Btn.interactable = true;
			gunRoom3Btn.interactable = true;
			for (int i = 0; i < gunValueText.Length; i++)
			{
				gunValueText[i].text = GameConfigServer.Instance.gunConfigModelRoom1[i].BulletPrice.ToString();
			}
		}

		private void ShowListRoom2()
		{
			gunRoom1Btn.interactable = true;
			gunRoom2Btn.interactable = false;
			gunRoom3Btn.interactable = true;
			for (int i = 0; i < gunValueText.Length; i++)
			{
				gunValueText[i].text = GameConfigServer.Instance.gunConfigModelRoom2[i].BulletPrice.ToString();
			}
		}

		private void ShowListRoom3()
		{
			// Room 3 shows a localized notice instead of prices, and the room buttons and price
			// labels keep their previous state.
			Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("COMMING_SOON"), null);
		}

		private void Back()
		{
			listHelp.SetActive(true);
			// Only the container is hidden; the gun, fish and jackpot panels keep their last
			// active state until the next Open call sets them.
			helpContent.SetActive(false);
		}

		public void Hide()
		{
			BaseHide();
		}
	}
}
