/*
 * Shows the player's mail as a paged list plus a detail view for a single mail. Awake runs
 * CreateUI, which finds every child control by path and builds the row and page-button pools, so
 * it has to run before Show. Show reloads MainPlayerInfo.Instance.listMail into listDataMail and
 * opens the first page. SetCurrentPageMail then fills the pooled rows from that array and
 * currentPage, and it passes each row its mail and this popup. ShowMailById switches to the detail
 * view. For a mail with one fixed header, it parses card fields that the copy and recast buttons
 * use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    public class MailPopup : BasePopup
    {
        private Button closeBtn;

        private Button pageMailBtn;
        private MailElementView mailRowTemplate;

        private Button nextPageMailBtn;
        private Button previousPageMailBtn;

        /// <summary>
        /// Row pool of numberRow entries after CreateTable; row i shows mail currentPage *
        /// numberRow + i.
        /// </summary>
        private List<MailElementView> listRowMail;
        /// <summary>
        /// Page buttons, numberPage of them counting the scene button; button i opens page i plus
        /// GetStartPage().
        /// </summary>
        private List<Button> listButtonPageMail;
        /// <summary>
        /// Mail array last read from MainPlayerInfo; ShowMailById searches only this array, so Show
        /// or SetInfoMailUpdate has to have run first.
        /// </summary>
        private MailObject[] listDataMail;

        protected int numberPage = 10;
        /// <summary>
        /// Read once by CreateTable to size the row pool and again in every page calculation, so
        /// the pool and the paging always use the same value.
        /// </summary>
        protected int numberRow = 5;
        /// <summary>
        /// Zero-based page on screen; totalPage is 0 when all mail fits on one page.
        /// </summary>
        protected int currentPage;
        protected int totalPage;

        private GameObject tabSelect;
        private GameObject tabContentMail;

        private Button btnBackContent;
        private Text textUsername;
        private Text textTime;
        private Text textContent;
        private Text textHeader;
        private Text textNullMail;
        private Text userNameMainMail;
        private Text titleTimeMainMail;

        private Button btnReCast;
        private Button btnCopySerial;
        private Button btnCopyNumber;

        /// <summary>
        /// Card fields parsed from the last card-exchange mail opened, read later by the copy and
        /// recast buttons.
        /// </summary>
        private string cardId = string.Empty;
        private string cardSerial = string.Empty;
        private string nspName = string.Empty;

        private Animator notifyCipboard;

        private void Awake()
        {
            CreateUI();
        }

        public void CreateUI()
        {
            closeBtn = Utils.FindChildByName<Button>(this.gameObject, "btnClose");
            closeBtn.onClick.AddListener(this.Hide);

            pageMailBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/MailGame/ContentPage/ButtonPage");

            nextPageMailBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/MailGame/BtnNextPage");
            nextPageMailBtn.onClick.AddListener(this.ClickNextPage);
            previousPageMailBtn = Utils.FindChildByName<Button>(this.gameObject, "Box/MailGame/BtnPreviousPage");
            previousPageMailBtn.onClick.AddListener(this.ClickPreviousePage);

            // The scene row gets a MailElementView here; CreateTable uses it as row 0 and as the
            // template for the other rows.
            mailRowTemplate = this.transform.Find("Box/MailGame/ContentRow/HistoryMailRow").gameObject.AddComponent<MailElementView>();

            tabSelect = this.transform.Find("Box").gameObject;
            tabContentMail = this.transform.Find("ContentMail").gameObject;
            textUsername = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/username");
            userNameMainMail = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/Text");
            userNameMainMail.text = MyLocalization.GetText("TEXT_USER_NAME");
            titleTimeMainMail = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/TextTime");
            titleTimeMainMail.text = MyLocalization.GetText("TEXT_TIME");

            textTime = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/datetime");
            textContent = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/Content");
            textHeader = Utils.FindChildByName<Text>(this.gameObject, "ContentMail/Header");
            btnBackContent = Utils.FindChildByName<Button>(this.gameObject, "ContentMail/btnBack");
            btnBackContent.onClick.AddListener(this.BackContentMail);
            textNullMail = Utils.FindChildByName<Text>(this.gameObject, "TextNullMaill");


            btnReCast = Utils.FindChildByName<Button>(this.gameObject, "ContentMail/btnReCast");
            btnReCast.onClick.AddListener(this.ClickReCast);

            btnCopySerial = Utils.FindChildByName<Button>(this.gameObject, "ContentMail/btnCopySerial");
            btnCopySerial.onClick.AddListener(this.ClickCopySerial);

            btnCopyNumber = Utils.FindChildByName<Button>(this.gameObject, "ContentMail/btnCopyNumber");
            btnCopyNumber.onClick.AddListener(this.ClickCopyNumber);
            notifyCipboard = Utils.FindChildByName<Animator>(this.gameObject, "ContentMail/notifyCipboard");

            CreateTable();
        }

        protected virtual void CreateTable()
        {
            // Row 0 is the template itself, hidden until SetCurrentPageMail has a mail for it.
            this.mailRowTemplate.CreateUI();
            this.mailRowTemplate.gameObject.SetActive(false);
            listRowMail = new List<MailElementView>();
            listRowMail.Add(this.mailRowTemplate);
            // numberRow - 1 clones, because the template row is already in the list.
            for (int i = 0; i < numberRow - 1; i++)
            {
                Transform createObj = GameObject.Instantiate(this.mailRowTemplate.gameObject).transform;
                // SetParent keeps the world position by default, so scale and local position are
                // reset afterwards.
                createObj.SetParent(this.mailRowTemplate.transform.parent);
                createObj.localScale = Vector3.one;
                createObj.localPosition = Vector3.zero;
                createObj.localPosition = new Vector3(createObj.localPosition.x, createObj.localPosition.y, 0);

                listRowMail.Add(createObj.GetComponent<MailElementView>());
            }
            listButtonPageMail = new List<Button>();
            listButtonPageMail.Add(pageMailBtn);
            // Starts at 2 because the scene button is page 1; clone i is labelled i and opens page
            // index i - 1.
            for (int i = 2; i <= numberPage; i++)
            {
                Transform createObj = GameObject.Instantiate(this.pageMailBtn.gameObject).transform;
                createObj.SetParent(this.pageMailBtn.transform.parent);
                createObj.localScale = Vector3.one;
                createObj.localPosition = Vector3.zero;
                createObj.GetComponentInChildren<Text>().text = i.ToString();
                listButtonPageMail.Add(createObj.GetComponent<Button>());

                // Copied on each pass because a for loop variable is shared by all closures;
                // capturing i directly would make every button open the same page.
                int index = i - 1;
                createObj.GetComponent<Button>().onClick.AddListener(delegate { this.ClickPageMail(index); });
            }
            // The scene button opens page 0 and keeps the label set in the scene.
            pageMailBtn.onClick.AddListener(delegate { this.ClickPageMail(0); });
        }

        public void Show()
        {
            this.BaseShow();
            // Reloads the mail array and returns to page 0, then shows the list view and hides any
            // open mail detail.
            this.SetInfoMail();
            this.tabContentMail.SetActive(false);
            this.tabSelect.SetActive(true);
        }

        private void ClickPageMail(int index)
        {
            // GetStartPage() is 0 here, so button index i opens page i.
            SetCurrentPageMail(index + GetStartPage());
        }

        private void SetInfoMail()
        {
            listDataMail = MainPlayerInfo.Instance.listMail;
            if (listDataMail.Length == 0)
            {
                textNullMail.gameObject.SetActive(true);
            }
            else
            {
                textNullMail.gameObject.SetActive(false);
            }
            // Ceiling of Length / numberRow: 12 mails give 11 / 5 + 1 = 3 pages, and 0 mails give
            // -1 / 5 + 1 = 1, since integer division truncates toward zero.
            totalPage = (listDataMail.Length - 1) / numberRow + 1;
            // A single page gets totalPage 0, which hides every page button here and the next
            // arrow in SetCurrentPageMail.
            if (totalPage == 1)
                totalPage = 0;
            for (int i = 0; i < listButtonPageMail.Count; i++)
            {

                if (i < totalPage)
                {
                    listButtonPageMail[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPageMail[i].gameObject.SetActive(false);
                }
            }
            SetCurrentPageMail(0);
        }
        /// <summary>
        /// Same as SetInfoMail but keeps the current page instead of returning to the first one, or
        /// the last page when the list has shrunk below it.
        /// </summary>
        public void SetInfoMailUpdate()
        {
            listDataMail = MainPlayerInfo.Instance.listMail;
            if (listDataMail.Length == 0)
            {
                textNullMail.gameObject.SetActive(true);
            }
            else
            {
                textNullMail.gameObject.SetActive(false);
            }
            totalPage = (listDataMail.Length - 1) / numberRow + 1;
            if (totalPage == 1)
                totalPage = 0;
            for (int i = 0; i < listButtonPageMail.Count; i++)
            {

                if (i < totalPage)
                {
                    listButtonPageMail[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPageMail[i].gameObject.SetActive(false);
                }
            }
            // Example: on page 2 with the list down to 8 mails, totalPage is 2, so Min(2, 1) opens
            // page 1; with totalPage 0 the Max keeps it at page 0.
            SetCurrentPageMail(Math.Min(currentPage, Math.Max(totalPage - 1, 0)));
        }

        protected virtual int GetStartPage()
        {
            return 0;
        }

        private void ClickNextPage()
        {
            // No bounds check here; SetCurrentPageMail hides the arrows on the first and last
            // pages, which keeps currentPage in range.
            SetCurrentPageMail(this.currentPage + 1);
        }

        private void ClickPreviousePage()
        {
            SetCurrentPageMail(this.currentPage - 1);
        }

        private void SetCurrentPageMail(int currentPage)
        {
            // Stored first because SetStateButtonPage reads the field, not this parameter.
            this.currentPage = currentPage;
            if (currentPage == 0)
            {
                previousPageMailBtn.gameObject.SetActive(false);
            }
            else
            {
                previousPageMailBtn.gameObject.SetActive(true);
            }
            // With totalPage 0 this test is 0 == -1, so the inner check is what hides the next
            // arrow when everything fits on one page.
            if (currentPage == totalPage - 1)
            {
                nextPageMailBtn.gameObject.SetActive(false);
            }
            else
            {
                if (totalPage != 0)
                {
                    nextPageMailBtn.gameObject.SetActive(true);
                }
                else
                {
                    nextPageMailBtn.gameObject.SetActive(false);
                }
            }
            SetStateButtonPage(listButtonPageMail);
            for (int i = 0; i < listRowMail.Count; i++)
            {
                // Example: page 2, row 3 shows mail 13; rows past the end of the array are hidden,
                // so the last page can show fewer than numberRow.
                if (currentPage * numberRow + i < listDataMail.Length)
                {
                    listRowMail[i].gameObject.SetActive(true);
                    MailObject model = listDataMail[currentPage * numberRow + i];
                    listRowMail[i].SetInfo(model, this);
                }
                else
                {
                    listRowMail[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Only the button of the current page is disabled, to mark it as selected; a page past the
        /// page buttons has none.
        /// </summary>
        protected virtual void SetStateButtonPage(List<Button> listButtonPage)
        {
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                // All buttons are enabled first so the previous page's button is released.
                listButtonPage[i].interactable = true;
            }
            if (currentPage < listButtonPage.Count)
            {
                listButtonPage[currentPage].interactable = false;
            }
        }

        public void Hide()
        {
            this.BaseHide();
        }
        public void ShowMailById(long mailId)
        {
            MailObject mail = null;
            // No break, so with duplicate ids the last match is shown; with no match the view does
            // not change.
            for (int i = 0; i < listDataMail.Length; i++)
            {
                if (listDataMail[i].MailId == mailId)
                {
                    mail = listDataMail[i];
                }
            }

            if (mail != null)
            {
                // Set Info Mail
                textUsername.text = mail.SenderNickname;
                // Formatted with DateTime.ToString(), so the current culture decides the format.
                textTime.text = mail.SendTime.ToString();
                textContent.text = mail.MailContent;
                textHeader.text = mail.MailHeader;
                // ACTIVE CONTENT MAIL
                tabContentMail.SetActive(true);
                tabSelect.SetActive(false);


                // Check buton recast Ok
                if (mail.MailHeader.Equals("Đổi thẻ thành công"))
                {
                    // The body is split on single spaces. Word 12 up to its first comma becomes
                    // cardId and word 16 up to its first comma becomes cardSerial, so "123," gives
                    // "123". Word 5 is taken whole as nspName.
                    string[] content = mail.MailContent.Split(' ');
                    for (int i = 0; i < content.Length; i++)
                    {
                        if (i == 12)
                        {
                            cardId = content[i].Split(',')[0];
                        }
                        else if (i == 16)
                        {
                            cardSerial = content[i].Split(',')[0];
                        }
                        else if (i == 5)
                        {
                            nspName = content[i];
                        }
                        // Set on each pass; Split always returns at least one element, so this
                        // branch always shows the three buttons before the checks below.
                        btnReCast.gameObject.SetActive(true);
                        btnCopyNumber.gameObject.SetActive(true);
                        btnCopySerial.gameObject.SetActive(true);

                    }

                    // Enable Feature Check
                    if (mail.MailContent.Contains("Viettel"))
                    {
                        if (GameConfig.Instance.gameData.FeatureConfig.CashInByViettelFeature != EFeatureStatus.Open)
                        {
                            btnReCast.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShopPopup.typeRecast = NSP_TYPE.VIETTEL;
                        }
                    }
                    if (mail.MailContent.Contains("Mobifone"))
                    {
                        if (GameConfig.Instance.gameData.FeatureConfig.CashInByMobiFeature != EFeatureStatus.Open)
                        {
                            btnReCast.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShopPopup.typeRecast = NSP_TYPE.MOBIFONE;
                        }
                    }
                    if (mail.MailContent.Contains("Vinaphone"))
                    {
                        if (GameConfig.Instance.gameData.FeatureConfig.CashInByVinaFeature != EFeatureStatus.Open)
                        {
                            btnReCast.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShopPopup.typeRecast = NSP_TYPE.VINAPHONE;
                        }
                    }
                    if (mail.MailContent.Contains("BIT"))
                    {
                        if (GameConfig.Instance.gameData.FeatureConfig.CashInByBitFeature != EFeatureStatus.Open)
                        {
                            btnReCast.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShopPopup.typeRecast = NSP_TYPE.BIT;
                        }
                    }

                }
                else
                {
                    btnReCast.gameObject.SetActive(false);
                    btnCopyNumber.gameObject.SetActive(false);
                    btnCopySerial.gameObject.SetActive(false);
                }

                // These checks run after the header branch and can only hide recast, never show
                // it.
                if (GameConfig.Instance.gameData.FeatureConfig.CashinIngameFeature != EFeatureStatus.Open
                    && ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL)
                {
                    btnReCast.gameObject.SetActive(false);
                }
                if (GameConfig.Instance.gameData.FeatureConfig.CashinLobbyFeature != EFeatureStatus.Open
                    && ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY)
                {
                    btnReCast.gameObject.SetActive(false);
                }

                if (GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature != EFeatureStatus.Open)
                {
                    btnReCast.gameObject.SetActive(false);
                }
            }

        }

        private void ClickReCast()
        {
            // Checked again on click, so a closed card feature blocks recast even while the button
            // is visible.
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature != EFeatureStatus.Open)
            {
                return;
            }
            // Passes the fields parsed by ShowMailById, then closes this popup through the popup
            // view.
            Singleton<UIManager>.Instance.PopupView.ShowShopReCast(cardId, cardSerial, nspName);
            Singleton<UIManager>.Instance.PopupView.HideMail();
        }

        private void ClickCopySerial()
        {
            UtilClipboard.UniClipboard.SetText(cardSerial);
            // Plays the clipboard notice through its "show" animator trigger.
            notifyCipboard.SetTrigger("show");
        }

        private void ClickCopyNumber()
        {
            UtilClipboard.UniClipboard.SetText(cardId);
            notifyCipboard.SetTrigger("show");
        }

        public void BackContentMail()
        {
            // Returns to the list without reloading, so the page shown before stays.
            this.tabContentMail.SetActive(false);
            this.tabSelect.SetActive(true);
        }
    }
}
