/*
 * Drives a two-level help popup: a page of rows, each of which opens one content page titled with
 * that row's description, plus a back button that returns to the rows. Awake runs Init to find the
 * UI and bind listeners, then SetupInfoHelp fills in gun bullet prices for two rooms and fish
 * multipliers once from the configs. Show and BackPageContentHelp both deactivate every content
 * page, so ClickShowContentHelp only has to activate the chosen one. On the gun page, two buttons
 * switch between the room-1 and room-2 price lists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
	public class HelpPopupV2 : BasePopup
	{
		// page 1
		private Button btnClose;

		private GameObject helpPageObj;
		private GameObject helpContentObj;
		private Button[] listBtnRow;
		private GameObject[] listPageContentHelp;
		private Button btnBackPageContentHelp;
		private Text[] listTextMoneyGunRoom1 = new Text[7];
		private Text[] listTextMoneyGunRoom2 = new Text[7];
		private Text[] listValueFish = new Text[14];

		private Text titleContentHelp;
		private Button btnValueGunRoom1;
		private Button btnValueGunRoom2;
		private GameObject listValueGunRoom1;
		private GameObject listValueGunRoom2;
		private Button btnNextTabPage;
		private Button btnPreviousTabPage;

		/// <summary>
		/// Sets how many rows and content pages Init looks up, so EventRowN and PageN must exist
		/// for each N up to this count.
		/// </summary>
		protected int numberPageHelp = 3;

		public void Init()
		{
			btnClose = Utils.FindChildByName<Button>(this.gameObject, "btnClose");
			btnClose.onClick.AddListener(Hide);

			helpPageObj = this.transform.Find("Box/HelpPage").gameObject;
			helpContentObj = this.transform.Find("Box/ContentHelp").gameObject;

			listBtnRow = new Button[numberPageHelp];
			for (int i = 0; i < listBtnRow.Length; i++)
			{
				// Copying the loop variable gives each listener its own index instead of the value
				// i holds after the loop ends.
				int index = i;
				listBtnRow[i] = Utils.FindChildByName<Button>(this.gameObject, "Box/HelpPage/Tab1/ContentRow/EventRow" + (i + 1) + "/Button");
				// The title is read once during Init, so later changes to the row's description
				// text do not reach the content header.
				var title = Utils.FindChildByName<Text>(this.gameObject, "Box/HelpPage/Tab1/ContentRow/EventRow" + (i + 1) + "/Description").text;
				listBtnRow[i].onClick.AddListener(delegate
				{
					ClickShowContentHelp(index, title);
				});
			}


			listPageContentHelp = new GameObject[numberPageHelp];
			for (int i = 0; i < listPageContentHelp.Length; i++)
			{
				// Page paths are one-based, so the first row button opens Page1.
				listPageContentHelp[i] = this.transform.Find("Box/ContentHelp/ScrollView/Viewport/Content" + "/Page" + (i + 1)).gameObject;
			}


			btnBackPageContentHelp = Utils.FindChildByName<Button>(this.gameObject, "Box/ContentHelp/btnBack");
			btnBackPageContentHelp.onClick.AddListener(BackPageContentHelp);

			titleContentHelp = Utils.FindChildByName<Text>(this.gameObject, "Box/ContentHelp/Title");


			for (int i = 0; i < listTextMoneyGunRoom1.Length; i++)
			{
				string path = "Box/ContentHelp/ScrollView/Viewport/Content/Page1/Room1/textMoneyGun" + (i + 1).ToString();
				listTextMoneyGunRoom1[i] = Utils.FindChildByName<Text>(this.gameObject, path);
			}

			for (int i = 0; i < listTextMoneyGunRoom2.Length; i++)
			{
				string path = "Box/ContentHelp/ScrollView/Viewport/Content/Page1/Room2/textMoneyGun" + (i + 1).ToString();
				listTextMoneyGunRoom2[i] = Utils.FindChildByName<Text>(this.gameObject, path);
			}

			for (int i = 0; i < listValueFish.Length; i++)
			{
				string path = "Box/ContentHelp/ScrollView/Viewport/Content/Page2/textMoneyFish" + (i + 1);
				listValueFish[i] = Utils.FindChildByName<Text>(this.gameObject, path);
			}

			listValueGunRoom1 = this.transform.Find("Box/ContentHelp/ScrollView/Viewport/Content/Page1/Room1").gameObject;
			listValueGunRoom2 = this.transform.Find("Box/ContentHelp/ScrollView/Viewport/Content/Page1/Room2").gameObject;

			btnValueGunRoom1 = Utils.FindChildByName<Button>(this.gameObject, "Box/ContentHelp/ScrollView/Viewport/Content/Page1/btnRoom1");
			btnValueGunRoom1.onClick.AddListener(delegate
			{
				ClickBtnValueGun(1);
			});
			btnValueGunRoom2 = Utils.FindChildByName<Button>(this.gameObject, "Box/ContentHelp/ScrollView/Viewport/Content/Page1/btnRoom2");
			btnValueGunRoom2.onClick.AddListener(delegate
			{
				ClickBtnValueGun(2);
			});

			btnNextTabPage = Utils.FindChildByName<Button>(this.gameObject, "Box/HelpPage/BtnNextPage");
			btnPreviousTabPage = Utils.FindChildByName<Button>(this.gameObject, "Box/HelpPage/BtnPreviousPage");

		}

		private void SetupInfoHelp()
		{
			// One loop fills both tables: all 14 indices set fish multipliers, and only the first
			// seven also set room-1 and room-2 gun prices. For example, index 9 writes only the
			// multiplier of fish entry 9.
			for (int i = 0; i < listValueFish.Length; i++)
			{
				if (i < listTextMoneyGunRoom1.Length)
				{
					// Each room's gun config must hold at least seven entries, because every index
					// below seven reads both configs directly.
					listTextMoneyGunRoom1[i].text = Utils.formatMoney(GameConfigServer.Instance.gunConfigModelRoom1[i].BulletPrice, false);
					listTextMoneyGunRoom2[i].text = Utils.formatMoney(GameConfigServer.Instance.gunConfigModelRoom2[i].BulletPrice, false);
				}
				listValueFish[i].text = "X" + GameConfig.Instance.gameData.ListFishConfig[i].FishMulti;
			}
		}

		private void Awake()
		{
			Init();
			SetupInfoHelp();
		}

		public void Show()
		{
			BaseShow();

			helpPageObj.SetActive(true);
			helpContentObj.SetActive(false);

			ResetContentPageShow();
		}



		private void ClickButtonInEventContent(string link)
		{
			Application.OpenURL(link);
		}

		public void Hide()
		{
			BaseHide();
		}

		// click từng button ở page 1
		private void ClickShowContentHelp(int i, string title)
		{
			helpPageObj.SetActive(false);
			helpContentObj.SetActive(true);
			// Only the chosen page is turned on, which relies on Show and BackPageContentHelp
			// having turned all pages off beforehand.
			listPageContentHelp[i].SetActive(true);
			titleContentHelp.text = title;
		}


		private void BackPageContentHelp()
		{
			helpPageObj.SetActive(true);
			// Turning every page off here keeps the next row click from showing two pages at once.
			ResetContentPageShow();
			helpContentObj.SetActive(false);
		}

		private void ResetContentPageShow()
		{
			for (int i = 0; i < listPageContentHelp.Length; i++)
			{
				listPageContentHelp[i].SetActive(false);
			}
		}


		private void ClickBtnValueGun(int i)
		{
			// Any value other than 1 or 2 leaves both lists and both label colours unchanged.
			if (i == 1)
			{
				listValueGunRoom1.SetActive(true);
				listValueGunRoom2.SetActive(false);
				// The selected room's label turns yellow and the other turns white; this colour is
				// the only selection marker, since neither button's interactable state is changed.
				btnValueGunRoom2.GetComponentInChildren<Text>().color = Color.white;
				btnValueGunRoom1.GetComponentInChildren<Text>().color = Color.yellow;
			}
			else if (i == 2)
			{
				listValueGunRoom1.SetActive(false);
				listValueGunRoom2.SetActive(true);
				btnValueGunRoom1.GetComponentInChildren<Text>().color = Color.white;
				btnValueGunRoom2.GetComponentInChildren<Text>().color = Color.yellow;
			}
		}
	}
}
