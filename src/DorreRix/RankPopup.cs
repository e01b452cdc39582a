/*
 * Shows a paged jackpot leaderboard popup with two tabs, one for top jackpot winners and one for
 * jackpot takers, each backed by its own stored array and drawn ten rows per page. Awake finds the
 * child controls and builds the row and page-button pools once, and Show then opens the top-win
 * tab. Switching tabs either redraws a stored array or shows a loading indicator and sends a
 * server request. The public SetInfo methods store an incoming array, size the page buttons to it
 * and draw page 0. Page, next and previous clicks route through rankType to the matching
 * SetCurrentPage method, which first records the page through SetStateButtonPage.
 */
namespace DorreRix
{
	using BaseNetWork;
	using MiniGame;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class RankPopup : BasePopup
	{
		/// <summary>
		/// Seconds after lastTime during which switching to a tab redraws its stored array instead
		/// of requesting it again.
		/// </summary>
		private const float TIME_CACHE_RANK = 30;

		private Button closeBtn;
		private Button tabTakeJackpotBtn;
		private Button tabTopWinJackpotBtn;
		private Button pageBtn;
		private RankGameView rowView;
		private Button nextPageBtn;
		private Button previousPageBtn;
		private GameObject headerTopJackpot;
		private GameObject headerKillJAckpot;
		/// <summary>
		/// Pool of numberRow row views reused for every page; the first is the template row found
		/// in the hierarchy.
		/// </summary>
		private List<RankGameView> listRow;
		/// <summary>
		/// Page buttons for the visible range; list index i stands for page i plus GetStartPage().
		/// </summary>
		private List<Button> listButtonPage;
		private TopTakeJackpotModel[] listDataTakeJackpot;
		private TrackingTopTakeJackpot[] listDataTopWinJackpot;
		/// <summary>
		/// One timestamp shared by both tabs, so a cache hit on either tab restarts the window for
		/// both.
		/// </summary>
		private float lastTime;
		/// <summary>
		/// Selects which array the page, next and previous clicks act on.
		/// </summary>
		private RANK_TYPE rankType;

		/// <summary>
		/// Zero-based page on screen; it is written only by SetStateButtonPage.
		/// </summary>
		protected int currentPage;
		protected int totalPage;
		protected int numberPage = 10;
		protected int numberRow = 10;

		public void CreateReference()
		{
			this.closeBtn = Utils.FindChildByName<Button>(this.gameObject, "btnClose");
			this.closeBtn.onClick.AddListener(Hide);
			tabTakeJackpotBtn = Utils.FindChildByName<Button>(this.gameObject, "ButtonTabLeft");
			tabTakeJackpotBtn.onClick.AddListener(ClickTabTakeJackpot);
			tabTopWinJackpotBtn = Utils.FindChildByName<Button>(this.gameObject, "ButtonTabFirst");
			tabTopWinJackpotBtn.onClick.AddListener(ClickTabTopWinJackpot);

			this.pageBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/ContentPage/ButtonPage");
			this.nextPageBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/BtnNextPage");
			this.nextPageBtn.onClick.AddListener(this.ClickNextPage);
			this.previousPageBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/BtnPreviousPage");
			this.previousPageBtn.onClick.AddListener(this.ClickPreviousePage);
			rowView = this.transform.Find("Box/ContentRow/RankRow").gameObject.AddComponent<RankGameView>();
			headerTopJackpot = this.transform.Find("Box/Header").gameObject;
			headerKillJAckpot = this.transform.Find("Box/HeaderKillJackpot").gameObject;
			// Must run after rowView and pageBtn are found, since it clones both.
			this.CreateTable();
		}

		protected virtual void CreateTable()
		{
			rowView.CreateUI();
			// The template is hidden before cloning, so every clone also starts hidden until a
			// page fills it.
			rowView.gameObject.SetActive(false);
			listRow = new List<RankGameView>();
			listRow.Add(rowView);
			// Makes numberRow - 1 copies under the same parent, so together with the template
			// there are numberRow rows (rows 0..9 with the default 10).
			for (int i = 0; i < numberRow - 1; i++)
			{
				Transform temp = Instantiate(rowView.gameObject).transform;
				temp.SetParent(rowView.transform.parent);
				temp.localScale = Vector3.one;
				temp.localPosition = Vector3.zero;
				listRow.Add(temp.GetComponent<RankGameView>());
			}

			listButtonPage = new List<Button>();
			listButtonPage.Add(pageBtn);
			// Clones are labeled with their 1-based page numbers 2..numberPage; the template keeps
			// its own label and is wired to index 0 below.
			for (int i = 2; i <= numberPage; i++)
			{
				Transform temp = Instantiate(pageBtn.gameObject).transform;
				temp.SetParent(pageBtn.transform.parent);
				temp.localScale = Vector3.one;
				temp.localPosition = Vector3.zero;
				temp.GetComponentInChildren<Text>().text = i.ToString();
				listButtonPage.Add(temp.GetComponent<Button>());
				// Copied into a per-iteration local because a for loop variable is a single
				// variable shared by all closures, so capturing i would give every button the
				// value it has after the loop.
				int index = i - 1;
				temp.GetComponent<Button>().onClick.AddListener(delegate { ClickPage(index); });
			}
			pageBtn.onClick.AddListener(delegate { ClickPage(0); });
		}

		void Awake()
		{
			this.CreateReference();
		}

		public void Show()
		{
			this.BaseShow();
			// Opening always lands on the top-win tab, which sends a request unless the cache
			// check passes.
			ClickTabTopWinJackpot();
		}

		private void ClickTabTopWinJackpot()
		{
			this.rankType = RANK_TYPE.TOP_JACKPOT;
			tabTopWinJackpotBtn.interactable = false;
			tabTakeJackpotBtn.interactable = true;
			headerTopJackpot.SetActive(true);
			headerKillJAckpot.SetActive(false);
			// On a cache hit it redraws from page 0 without a request and restarts the window.
			if (listDataTopWinJackpot != null && Time.time < (lastTime + TIME_CACHE_RANK))
			{
				SetInfoTopWinJackpot(listDataTopWinJackpot);
				lastTime = Time.time;
				return;
			}
			// Passes LoadInfoFail, which shows the localized FP_NOT_LOAD_INFO popup, and then
			// sends the request.
			Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
			SendRequestTopJackpot();
		}

		private void ClickTabTakeJackpot()
		{
			this.rankType = RANK_TYPE.TAKE_JACKPOT;
			tabTopWinJackpotBtn.interactable = true;
			tabTakeJackpotBtn.interactable = false;
			headerTopJackpot.SetActive(false);
			headerKillJAckpot.SetActive(true);
			if (listDataTakeJackpot != null && Time.time < (lastTime + TIME_CACHE_RANK))
			{
				SetInfoTakeJackpot(listDataTakeJackpot);
				lastTime = Time.time;
				return;
			}
			Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
			SendRequestTakeJackpot();
		}

		private void LoadInfoFail()
		{
			Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"), null);
		}

		private void ClickPage(int index)
		{
			if (this.rankType == RANK_TYPE.TOP_JACKPOT)
			{
				this.ClickPageTopWinJackpot(index);
			}
			else if (this.rankType == RANK_TYPE.TAKE_JACKPOT)
			{
				this.ClickPageTakeJackpot(index);
			}
		}

		private void ClickPageTakeJackpot(int index)
		{
			// GetStartPage offsets the button index; with the default 0, button index 2 opens page
			// 2, the third page.
			this.SetCurrentPageTakeJackpot(index + GetStartPage());
		}

		private void ClickPageTopWinJackpot(int index)
		{
			this.SetCurrentPageTopWinJackpot(index + GetStartPage());
		}

		/// <summary>
		/// Stores the array as this tab's data, shows one page button per page and draws page 0; it
		/// does not change rankType or lastTime.
		/// </summary>
		public void SetInfoTakeJackpot(TopTakeJackpotModel[] data)
		{
			this.listDataTakeJackpot = data;
			// Ceiling division: 25 entries give 24 / 10 + 1 = 3 pages. An empty array gives -1 /
			// 10 + 1 = 1 page because integer division truncates toward zero, so page 0 is shown
			// with every row hidden.
			this.totalPage = (listDataTakeJackpot.Length - 1) / numberRow + 1;
			for (int i = 0; i < listButtonPage.Count; i++)
			{
				if (i < totalPage)
				{
					this.listButtonPage[i].gameObject.SetActive(true);
				}
				else
				{
					this.listButtonPage[i].gameObject.SetActive(false);
				}
			}
			this.SetCurrentPageTakeJackpot(0);
		}

		public void SetInfoTopWinJackpot(TrackingTopTakeJackpot[] data)
		{
			this.listDataTopWinJackpot = data;
			this.totalPage = (listDataTopWinJackpot.Length - 1) / numberRow + 1;
			for (int i = 0; i < listButtonPage.Count; i++)
			{
				if (i < totalPage)
				{
					this.listButtonPage[i].gameObject.SetActive(true);
				}
				else
				{
					this.listButtonPage[i].gameObject.SetActive(false);
				}
			}
			this.SetCurrentPageTopWinJackpot(0);
		}

		/// <summary>
		/// Offset added to a page-button index; subclasses can override it to shift which pages the
		/// buttons map to.
		/// </summary>
		protected virtual int GetStartPage()
		{
			return 0;
		}

		private void ClickNextPage()
		{
			if (this.rankType == RANK_TYPE.TOP_JACKPOT)
			{
				this.ClickNextPageTopWinJackpot();
			}
			else if (this.rankType == RANK_TYPE.TAKE_JACKPOT)
			{
				this.NextPageTakeJackpot();
			}
		}

		private void ClickPreviousePage()
		{
			if (this.rankType == RANK_TYPE.TOP_JACKPOT)
			{
				this.ClickPreviousePageTopWinJackpot();
			}
			else if (this.rankType == RANK_TYPE.TAKE_JACKPOT)
			{
				this.PreviousePageTakeJackpot();
			}
		}

		/// <summary>
		/// Stays in range only because SetStateButtonPage hides the next button on the last page
		/// and the previous button on page 0.
		/// </summary>
		private void NextPageTakeJackpot()
		{
			this.SetCurrentPageTakeJackpot(currentPage + 1);
		}

		private void PreviousePageTakeJackpot()
		{
			this.SetCurrentPageTakeJackpot(this.currentPage - 1);
		}

		private void ClickNextPageTopWinJackpot()
		{
			this.SetCurrentPageTopWinJackpot(this.currentPage + 1);
		}

		private void ClickPreviousePageTopWinJackpot()
		{
			this.SetCurrentPageTopWinJackpot(this.currentPage - 1);
		}

		private void SetCurrentPageTakeJackpot(int currentPage)
		{
			// Must come first, because it stores the page in the field this.currentPage, which the
			// loop below reads in place of the parameter.
			SetStateButtonPage(currentPage);
			for (int i = 0; i < listRow.Count; i++)
			{
				// Row i shows entry currentPage * numberRow + i, so page 2, row 3 shows entry 23;
				// rows past the end of the array are hidden.
				if ((this.currentPage * numberRow + i) < listDataTakeJackpot.Length)
				{
					this.listRow[i].gameObject.SetActive(true);
					var data = listDataTakeJackpot[this.currentPage * numberRow + i];
					// Take-jackpot rows show the entry's CreateDate in the second column.
					this.listRow[i].SetInfo(i, data.CreateDate.ToString(), data.NickName, Utils.formatMoney(data.RewardMoney, false));
				}
				else
				{
					this.listRow[i].gameObject.SetActive(false);
				}
			}
		}

		private void SetCurrentPageTopWinJackpot(int currentPage)
		{
			SetStateButtonPage(currentPage);

			for (int i = 0; i < listRow.Count; i++)
			{
				if ((this.currentPage * numberRow + i) < listDataTopWinJackpot.Length)
				{
					this.listRow[i].gameObject.SetActive(true);
					var data = listDataTopWinJackpot[this.currentPage * numberRow + i];
					// Top-win rows show a 1-based overall rank in that column instead, so entry 23
					// is shown as 24.
					this.listRow[i].SetInfo(i, (this.currentPage * numberRow + i + 1).ToString(), data.NickName, Utils.formatMoney(data.TotalMoney, false));
				}
				else
				{
					this.listRow[i].gameObject.SetActive(false);
				}
			}
		}

		private void SetStateButtonPage(int currentPage)
		{
			this.currentPage = currentPage;
			if (currentPage == 0)
			{
				previousPageBtn.gameObject.SetActive(false);
			}
			else
			{
				previousPageBtn.gameObject.SetActive(true);
			}
			// Next is hidden on the last page, and also hidden when totalPage is 0.
			if (currentPage == totalPage - 1)
			{
				nextPageBtn.gameObject.SetActive(false);
			}
			else if (totalPage != 0)
			{
				nextPageBtn.gameObject.SetActive(true);
			}
			else
			{
				nextPageBtn.gameObject.SetActive(false);
			}
			// Every button is re-enabled before the current one is marked.
			for (int i = 0; i < listButtonPage.Count; i++)
			{
				listButtonPage[i].interactable = true;
			}
			// Disables the current page's button as the selection mark; a page past the page
			// buttons has none.
			if (this.currentPage < listButtonPage.Count)
			{
				listButtonPage[this.currentPage].interactable = false;
			}
		}

		public void Hide()
		{
			this.BaseHide();
		}

		private void SendRequestTakeJackpot()
		{
			// Nothing is sent unless MyNetworkManager reports a connection; the request carries an
			// empty parameter dictionary.
			if (!MyNetworkManager.Inst.IsConnecting)
			{
				return;
			}
			Dictionary<byte, object> obj = new Dictionary<byte, object>();
			SendRequest.MST_Client_Rank_Take_Jackpot(obj);
		}

		private void SendRequestTopJackpot()
		{
			if (!MyNetworkManager.Inst.IsConnecting)
			{
				return;
			}
			Dictionary<byte, object> obj = new Dictionary<byte, object>();
			SendRequest.MST_Client_Top_Rank_Take_Jackpot(obj);
		}
	}
}
