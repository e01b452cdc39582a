/*
 * Shows a paged table of the player's account history under three tabs: cash-in logs, cash-out
 * logs and play history. Awake finds the UI parts and clones one row template and one page button
 * into fixed pools. Each tab click sets historyType, shows a loading view and sends a network
 * request. The public SetInfoTelco and SetInfoHistoryPlay take the reply data, keep at most 100
 * entries, work out totalPage and show page 0. Every page change goes through SetStateButtonPage
 * before the rows are filled, and currentPage, totalPage and the row and button pools are shared
 * by all three tabs.
 */
using BaseNetWork;
using MiniGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    public class HistoryPopup : BasePopup
    {
        private Button closeBtn;
        private Button tabCashInBtn;
        private Button tabCashOutBtn;
        private Button btnPlayHistory;
        private Button pageBtn;
        private HistoryGameView rowView;
        private Button nextPageBtn;
        private Button previousPageBtn;
        private List<HistoryGameView> listRow;
        private Text header1;
        private Text header2;
        private Text header3;
        private Text header4;
        private List<Button> listButtonPage;
        private BillingLogModel[] listDataCashIn;
        private BillingLogModel[] listDataCashOut;
        private AccountLogModel[] listPlayHistory;
        /// <summary>
        /// Set by the cash tabs before their request is sent, so that SetInfoTelco later routes
        /// incoming data to the cash-in or cash-out filter.
        /// </summary>
        private TELCO_LOG_TYPE currentTelcoType;
        /// <summary>
        /// Cash tabs reuse their stored list only while Time.time is less than lastTime plus
        /// TIME_CACHE_HISTORY seconds, and a reuse moves lastTime forward.
        /// </summary>
        private float lastTime;
        private float TIME_CACHE_HISTORY = 30;
        /// <summary>
        /// Decides which dataset the page, next and previous buttons act on.
        /// </summary>
        private HISTORY_TYPE historyType;
        /// <summary>
        /// numberPage is how many page buttons exist and numberRow how many row views exist.
        /// </summary>
        protected int numberPage = 10;
        protected int numberRow = 10;
        /// <summary>
        /// Zero-based; totalPage is set to 0 when the data fits on one page or less, which hides
        /// the page buttons.
        /// </summary>
        protected int currentPage;
        protected int totalPage;

        /// <summary>
        /// Looks up children by path and wires their click handlers, then builds the pools;
        /// CreateTable depends on rowView and pageBtn found here.
        /// </summary>
        public void CreateReference()
        {
            closeBtn = Utils.FindChildByName<Button>(gameObject, "btnClose");
            closeBtn.onClick.AddListener(Hide);
            tabCashOutBtn = Utils.FindChildByName<Button>(gameObject, "ButtonTabRight");
            tabCashOutBtn.onClick.AddListener(ClickTabCashOut);
            tabCashInBtn = Utils.FindChildByName<Button>(gameObject, "ButtonTabLeft");
            tabCashInBtn.onClick.AddListener(ClickTabCashIn);
            btnPlayHistory = Utils.FindChildByName<Button>(gameObject, "ButtonTabHistory");
            btnPlayHistory.onClick.AddListener(ClickTabPlayHistory);
            pageBtn = Utils.FindChildByName<Button>(gameObject, "Box/ContentPage/ButtonPage");
            nextPageBtn = Utils.FindChildByName<Button>(gameObject, "Box/BtnNextPage");
            nextPageBtn.onClick.AddListener(ClickNextPage);
            previousPageBtn = Utils.FindChildByName<Button>(gameObject, "Box/BtnPreviousPage");
            previousPageBtn.onClick.AddListener(ClickPreviousPage);
            header1 = Utils.FindChildByName<Text>(gameObject, "Box/Header/Header1");
            header2 = Utils.FindChildByName<Text>(gameObject, "Box/Header/Header2");
            header3 = Utils.FindChildByName<Text>(gameObject, "Box/Header/Header3");
            header4 = Utils.FindChildByName<Text>(gameObject, "Box/Header/Header4");
            // The view component is added to the template at runtime, so the copies made by
            // Instantiate in CreateTable carry it and GetComponent finds it there.
            rowView = transform.Find("Box/ContentRow/HistoryRow").gameObject.AddComponent<HistoryGameView>();
            CreateTable();
        }

        /// <summary>
        /// The template row and template page button count as the first entries of their pools, so
        /// the loops add numberRow - 1 rows and numberPage - 1 buttons.
        /// </summary>
        protected virtual void CreateTable()
        {
            rowView.CreateUI();
            // Deactivating the template before cloning makes every copy start hidden until a page
            // fills it.
            rowView.gameObject.SetActive(false);
            listRow = new List<HistoryGameView>();
            listRow.Add(rowView);
            for (int i = 0; i < numberRow - 1; i++)
            {
                Transform newRow = Instantiate<GameObject>(rowView.gameObject).transform;
                newRow.SetParent(rowView.transform.parent);
                newRow.localScale = Vector3.one;
                newRow.localPosition = Vector3.zero;
                newRow.localPosition = new Vector3(newRow.localPosition.x, newRow.localPosition.y, 0);
                listRow.Add(newRow.GetComponent<HistoryGameView>());
            }
            listButtonPage = new List<Button>();
            listButtonPage.Add(pageBtn);
            // i is the label shown on the copy, starting at 2.
            for (int i = 2; i <= numberPage; i++)
            {
                Transform newPageBtn = Instantiate<GameObject>(pageBtn.gameObject).transform;
                newPageBtn.SetParent(pageBtn.transform.parent);
                newPageBtn.localScale = Vector3.one;
                newPageBtn.localPosition = Vector3.zero;
                newPageBtn.GetComponentInChildren<Text>().text = i.ToString();
                listButtonPage.Add(newPageBtn.GetComponent<Button>());
                // A fresh local per iteration gives each listener its own zero-based page index;
                // capturing i would leave every button pointing at the loop's final value.
                int index = i - 1;
                newPageBtn.GetComponent<Button>().onClick.AddListener(() => { ClickPage(index); });
            }
            // The template button is the first page and opens index 0.
            pageBtn.onClick.AddListener(() => { ClickPage(0); });
        }

        private void Awake()
        {
            CreateReference();
        }

        /// <summary>
        /// Opening always lands on the cash-in tab, which either reuses its stored list or requests
        /// it again.
        /// </summary>
        public void Show()
        {
            BaseShow();
            ClickTabCashIn();
        }

        private void SetHeaderCashIn()
        {
            header1.text = MyLocalization.GetText("HEADER_TIME");
            header2.text = MyLocalization.GetText("HEADER_BEFORE_BEFORE");
            header3.text = MyLocalization.GetText("HEADER_BEFORE_AFTER");
            header4.text = MyLocalization.GetText("HEADER_TYPE");
        }

        /// <summary>
        /// Cash-out rows show the same four columns as cash-in.
        /// </summary>
        private void SetHeaderCashOut()
        {
            SetHeaderCashIn();
        }

        private void SetHeaderPlayGame()
        {
            header1.text = MyLocalization.GetText("HEADER_TIME");
            header2.text = MyLocalization.GetText("HEADER_NAME");
            header3.text = MyLocalization.GetText("HEADER_NEW_BALANCE");
            header4.text = MyLocalization.GetText("HEADER_TYPE");
        }

        private void ClickTabCashIn()
        {
            historyType = HISTORY_TYPE.CASH_IN;
            SetHeaderCashIn();
            // The selected tab's button is disabled to mark it as current, and the other two are
            // enabled.
            tabCashInBtn.interactable = false;
            tabCashOutBtn.interactable = true;
            btnPlayHistory.interactable = true;
            currentTelcoType = TELCO_LOG_TYPE.CASHIN;
            // Example: data stored with lastTime 40 is reused up to Time.time 70; after that a new
            // request is made.
            if (listDataCashIn != null && Time.time < (lastTime + TIME_CACHE_HISTORY))
            {
                // Reusing the stored array runs the filter again, which leaves it as it was, since
                // it already holds at most 100 matching entries.
                SetInfoTelco(listDataCashIn);
                lastTime = Time.time;
                return;
            }
            // LoadInfoFail is handed over as the callback for a failed load.
            Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
            SendGetTelcoHistory(currentTelcoType);
        }

        private void ClickTabCashOut()
        {
            historyType = HISTORY_TYPE.CASH_OUT;
            SetHeaderCashOut();
            tabCashInBtn.interactable = true;
            tabCashOutBtn.interactable = false;
            btnPlayHistory.interactable = true;
            currentTelcoType = TELCO_LOG_TYPE.CASHOUT;
            if (listDataCashOut != null && Time.time < (lastTime + TIME_CACHE_HISTORY))
            {
                SetInfoTelco(listDataCashOut);
                lastTime = Time.time;
                return;
            }
            Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
            SendGetTelcoHistory(currentTelcoType);
        }

        /// <summary>
        /// Play history has no stored copy here and always requests new data.
        /// </summary>
        private void ClickTabPlayHistory()
        {
            historyType = HISTORY_TYPE.PLAY_GAME;
            SetHeaderPlayGame();
            tabCashInBtn.interactable = true;
            tabCashOutBtn.interactable = true;
            btnPlayHistory.interactable = false;
            Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
            SendGetPlayHistory();
        }

        private void LoadInfoFail()
        {
            Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"), null);
        }

        /// <summary>
        /// index is the page button's position in listButtonPage.
        /// </summary>
        private void ClickPage(int index)
        {
            if (historyType == HISTORY_TYPE.CASH_IN)
            {
                ClickPageCashIn(index);
            }
            else if (historyType == HISTORY_TYPE.CASH_OUT)
            {
                ClickPageCashOut(index);
            }
            else if (historyType == HISTORY_TYPE.PLAY_GAME)
            {
                ClickPagePlayHistory(index);
            }
        }

        private void ClickPageCashIn(int index)
        {
            // GetStartPage returns 0 here, so the button position is the page number unless a
            // subclass overrides the offset.
            SetCurrentPageCashIn(index + GetStartPage());
        }

        private void ClickPageCashOut(int index)
        {
            SetCurrentPageCashOut(index + GetStartPage());
        }

        private void ClickPagePlayHistory(int index)
        {
            SetCurrentPagePlayHistory(index + GetStartPage());
        }

        /// <summary>
        /// Keeps, in their original order, the entries whose Description is exactly "Cash In" or
        /// "IAP", stopping at the 100th match.
        /// </summary>
        private void SetInfoCashIn(BillingLogModel[] data)
        {
            List<BillingLogModel> log = new List<BillingLogModel>();
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].Description.Equals("Cash In") || data[i].Description.Equals("IAP"))
                {
                    log.Add(data[i]);
                    if (log.Count >= 100)
                    {
                        break;
                    }
                }
            }
            listDataCashIn = log.ToArray();
            // Example: 25 entries give (24 / 10) + 1 = 3 pages; 0 entries give (-1 / 10) + 1 = 1,
            // because integer division truncates toward zero.
            totalPage = (listDataCashIn.Length - 1) / numberRow + 1;
            // A single page shows no page buttons at all.
            if (totalPage == 1)
            {
                totalPage = 0;
            }
            // With at most 100 entries and 10 rows, totalPage never exceeds the 10 pooled buttons.
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                if (i < totalPage)
                {
                    listButtonPage[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPage[i].gameObject.SetActive(false);
                }
            }
            SetCurrentPageCashIn(0);
        }

        /// <summary>
        /// Keeps the complement of SetInfoCashIn: every entry whose Description is neither "Cash
        /// In" nor "IAP", up to 100.
        /// </summary>
        private void SetInfoCashOut(BillingLogModel[] data)
        {
            List<BillingLogModel> log = new List<BillingLogModel>();
            for (int i = 0; i < data.Length; i++)
            {
                if (!data[i].Description.Equals("Cash In") && !data[i].Description.Equals("IAP"))
                {
                    log.Add(data[i]);
                    if (log.Count >= 100)
                    {
                        break;
                    }
                }
            }
            listDataCashOut = log.ToArray();
            totalPage = (listDataCashOut.Length - 1) / numberRow + 1;
            if (totalPage == 1)
            {
                totalPage = 0;
            }
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                if (i < totalPage)
                {
                    listButtonPage[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPage[i].gameObject.SetActive(false);
                }
            }
            SetCurrentPageCashOut(0);
        }

        /// <summary>
        /// The choice follows currentTelcoType rather than anything in data, so the caller's array
        /// must match the tab that set it.
        /// </summary>
        public void SetInfoTelco(BillingLogModel[] data)
        {
            if (currentTelcoType == TELCO_LOG_TYPE.CASHIN)
            {
                SetInfoCashIn(data);
            }
            else if (currentTelcoType == TELCO_LOG_TYPE.CASHOUT)
            {
                SetInfoCashOut(data);
            }
        }

        /// <summary>
        /// Copies the first 100 entries into a new array when there are more; otherwise the
        /// caller's array itself is kept.
        /// </summary>
        public void SetInfoHistoryPlay(AccountLogModel[] data)
        {
            if (data.Length > 100)
            {
                listPlayHistory = new AccountLogModel[100];
                for (int i = 0; i < 100; i++)
                {
                    listPlayHistory[i] = data[i];
                }
            }
            else
            {
                listPlayHistory = data;
            }
            totalPage = (listPlayHistory.Length - 1) / numberRow + 1;
            if (totalPage == 1)
            {
                totalPage = 0;
            }
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                if (i < totalPage)
                {
                    listButtonPage[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPage[i].gameObject.SetActive(false);
                }
            }
            SetCurrentPagePlayHistory(0);
        }

        /// <summary>
        /// Offset added to a page button's position before it becomes a page number.
        /// </summary>
        protected virtual int GetStartPage()
        {
            return 0;
        }

        /// <summary>
        /// No range check is made here; the next and previous buttons are hidden at the ends by
        /// SetStateButtonPage.
        /// </summary>
        private void ClickNextPage()
        {
            if (historyType == HISTORY_TYPE.CASH_IN)
            {
                NextPageCashIn();
            }
            else if (historyType == HISTORY_TYPE.CASH_OUT)
            {
                NextPageCashOut();
            }
            else if (historyType == HISTORY_TYPE.PLAY_GAME)
            {
                NextPagePlayHistory();
            }
        }

        private void ClickPreviousPage()
        {
            if (historyType == HISTORY_TYPE.CASH_IN)
            {
                PreviousPageCashIn();
            }
            else if (historyType == HISTORY_TYPE.CASH_OUT)
            {
                PreviousPageCashOut();
            }
            else if (historyType == HISTORY_TYPE.PLAY_GAME)
            {
                PreviousPagePlayHistory();
            }
        }

        private void NextPageCashIn()
        {
            SetCurrentPageCashIn(currentPage + 1);
        }

        private void PreviousPageCashIn()
        {
            SetCurrentPageCashIn(currentPage - 1);
        }

        private void NextPageCashOut()
        {
            SetCurrentPageCashOut(currentPage + 1);
        }

        private void PreviousPageCashOut()
        {
            SetCurrentPageCashOut(currentPage - 1);
        }

        private void NextPagePlayHistory()
        {
            SetCurrentPagePlayHistory(currentPage + 1);
        }

        private void PreviousPagePlayHistory()
        {
            SetCurrentPagePlayHistory(currentPage - 1);
        }

        /// <summary>
        /// Stores the page and updates the arrows and page buttons; every SetCurrentPage method
        /// calls it before filling rows.
        /// </summary>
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
            // Example: with totalPage 3, page 2 hides next; with totalPage 0 the else branch below
            // hides it as well.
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
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                listButtonPage[i].interactable = true;
            }
            // The current page's button is made non-interactable; when totalPage is 0 this is the
            // hidden first button.
            listButtonPage[this.currentPage].interactable = false;
        }

        /// <summary>
        /// Row i shows entry currentPage * numberRow + i, so on page 2 row 3 shows entry 23; rows
        /// past the end of the data are hidden.
        /// </summary>
        private void SetCurrentPageCashIn(int currentPage)
        {
            SetStateButtonPage(currentPage);
            for (int i = 0; i < listRow.Count; i++)
            {
                if (((this.currentPage * numberRow) + i) < listDataCashIn.Length)
                {
                    listRow[i].gameObject.SetActive(true);
                    BillingLogModel log = listDataCashIn[((this.currentPage * numberRow) + i)];
                    listRow[i].SetInfo(i, log.DateTime.ToString(), Utils.formatMoney(log.BeforeActionBalance, false), Utils.formatMoney(log.AfterActionBalance, false), Utils.formatMoney(log.ActionMoney, false), historyType);
                }
                else
                {
                    listRow[i].gameObject.SetActive(false);
                }
            }
        }

        private void SetCurrentPageCashOut(int currentPage)
        {
            SetStateButtonPage(currentPage);
            for (int i = 0; i < listRow.Count; i++)
            {
                if (((this.currentPage * numberRow) + i) < listDataCashOut.Length)
                {
                    listRow[i].gameObject.SetActive(true);
                    BillingLogModel log = listDataCashOut[((this.currentPage * numberRow) + i)];
                    listRow[i].SetInfo(i, log.DateTime.ToString(), Utils.formatMoney(log.BeforeActionBalance, false), Utils.formatMoney(log.AfterActionBalance, false), Utils.formatMoney(log.ActionMoney, false), historyType);
                }
                else
                {
                    listRow[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same row mapping as the cash pages, with columns for time, nickname, new balance and
        /// action description.
        /// </summary>
        private void SetCurrentPagePlayHistory(int currentPage)
        {
            SetStateButtonPage(currentPage);
            for (int i = 0; i < listRow.Count; i++)
            {
                if (((this.currentPage * numberRow) + i) < listPlayHistory.Length)
                {
                    listRow[i].gameObject.SetActive(true);
                    AccountLogModel log = listPlayHistory[((this.currentPage * numberRow) + i)];
                    listRow[i].SetInfo(i, log.DateTime.ToString(), log.Nickname, Utils.formatMoney(log.NewAccountBalance, false), log.ActionDescription, historyType);
                }
                else
                {
                    listRow[i].gameObject.SetActive(false);
                }
            }
        }

        public void Hide()
        {
            BaseHide();
        }

        private void SendGetPlayHistory()
        {
            // Without a connection, no request is sent.
            if (!MyNetworkManager.Inst.IsConnecting)
                return;
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            SendRequest.MST_Client_Account_History(data);
        }

        private void SendGetTelcoHistory(TELCO_LOG_TYPE telcoType)
        {
            if (!MyNetworkManager.Inst.IsConnecting)
                return;
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            // The log type goes under key 1 of the request parameters.
            data.Add(1, telcoType);
            SendRequest.MST_Client_Account_Telco_History(data);
        }
    }
}
