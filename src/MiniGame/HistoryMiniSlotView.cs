/*
 * Shows a paged table of mini slot spin history and a detail panel with one spin's nine symbols.
 * Awake builds the UI once: it clones the row template until there are numberRow rows, and clones
 * the page button template until there are numberPage buttons. Show copies the records, works out
 * the page count, shows only the buttons for those pages and opens page 0. The page, next and
 * previous buttons all go through SetCurrentPageHistoryGame, which fills the rows from the flat
 * record list. ShowDetail and HideDetail open and close the detail panel, and Hide closes both the
 * detail and the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DorreRix;
using System;

namespace MiniGame
{
    public class HistoryMiniSlotView : MonoBehaviour
    {
        private Button closeBtn;
        private Button pageHistoryGameBtn;
        /// <summary>
        /// Row template found under PanelMask/Table/Row; it stays in listRowHistoryGame as row 0,
        /// next to its clones.
        /// </summary>
        private HistoryMiniSlotElement historyGameView;        
        private List<HistoryMiniSlotElement> listRowHistoryGame;
        /// <summary>
        /// Page buttons in order; the button at index i opens page i plus GetStartPage().
        /// </summary>
        private List<Button> listButtonPage;
        private List<MiniSlotHistoryModel> listDataHistoryGame;
        private Button nextPageBtn;
        private Button previousPageBtn;

        private GameObject detail;
        private Image[] item;
        private Text textLineWin;
        private Button btnCloseDetail;
        /// <summary>
        /// CreateTable reads numberPage and numberRow during Awake, so both must hold their final
        /// values before Awake runs.
        /// </summary>
        protected int numberPage = 10;
        private int currentPage = 0;        
        /// <summary>
        /// Set to 0 when there is only one page, which hides every page button and the next button.
        /// </summary>
        protected int totalPage = 0;
        protected int numberRow = 10;
        private void Awake()
        {
            CreateUI();
        }
        public void CreateUI()
        {
            closeBtn = MiniGameUtils.FindChild<Button>(gameObject, "ButtonClose");            
            closeBtn.onClick.AddListener(Hide);

            pageHistoryGameBtn = MiniGameUtils.FindChild<Button>(gameObject, "ContentPage/ButtonPage");
            nextPageBtn = MiniGameUtils.FindChild<Button>(gameObject, "BtnNextPage");
            nextPageBtn.onClick.AddListener(ClickNextPageHistoryGame);
            previousPageBtn = MiniGameUtils.FindChild<Button>(gameObject, "BtnPreviousPage");
            previousPageBtn.onClick.AddListener(ClickPreviousePageHistoryGame);
            // The row component is added here, but its CreateUI runs only in CreateTable, after
            // the clones have been made.
            historyGameView = transform.Find("PanelMask/Table/Row").gameObject.AddComponent<HistoryMiniSlotElement>();
            
            

            detail = transform.Find("MarkDetail").gameObject;
            btnCloseDetail = MiniGameUtils.FindChild<Button>(gameObject, "MarkDetail/ButtonClose");
            btnCloseDetail.onClick.AddListener(HideDetail);
            item = new Image[9];
            // The children are named 1 to 9, so child i goes into slot i - 1.
            for (int i = 1;i < 10; i ++)
            {
                item[i - 1] = MiniGameUtils.FindChild<Image>(gameObject, "MarkDetail/" + i);
            }
            textLineWin = MiniGameUtils.FindChild<Text>(gameObject, "MarkDetail/TextLineWin");

            CreateTable();
        }
        protected virtual void CreateTable()
        {   
            // Deactivated before cloning so that every clone also starts hidden;
            // SetCurrentPageHistoryGame turns on only the rows that have data.
            historyGameView.gameObject.SetActive(false);
            listRowHistoryGame = new List<HistoryMiniSlotElement>();
            listRowHistoryGame.Add(historyGameView);
            // The template plus numberRow - 1 clones gives numberRow rows, e.g. 1 + 9 = 10.
            for (int i = 0; i < numberRow - 1; i++)
            {
                Transform instance = GameObject.Instantiate(historyGameView.gameObject).transform;
                instance.SetParent(historyGameView.transform.parent);
                instance.localScale = Vector3.one;
                instance.localPosition = Vector3.zero;
                instance.localPosition = new Vector3(instance.localPosition.x, instance.localPosition.y, 0);
                instance.GetComponent<HistoryMiniSlotElement>().CreateUI();
                listRowHistoryGame.Add(instance.GetComponent<HistoryMiniSlotElement>());
            }

            // history game page
            historyGameView.CreateUI();
            listButtonPage = new List<Button>();
            listButtonPage.Add(pageHistoryGameBtn);
            // The template serves as the first button, and the clones are labelled 2 to
            // numberPage.
            for (int i = 2; i <= numberPage; i++)
            {
                Transform instance = GameObject.Instantiate(pageHistoryGameBtn.gameObject).transform;
                instance.SetParent(pageHistoryGameBtn.transform.parent);
                instance.localScale = Vector3.one;
                instance.localPosition = Vector3.zero;                
                instance.GetComponentInChildren<Text>().text = i.ToString();
                listButtonPage.Add(instance.GetComponent<Button>());
                // Copied into a local for each iteration so that each listener keeps its own page
                // index; a lambda capturing the loop variable i would see its final value.
                int index = i - 1;
                instance.GetComponent<Button>().onClick.AddListener(() => { ClickPageHistoryGame(index); });

            }
            pageHistoryGameBtn.onClick.AddListener(() => { ClickPageHistoryGame(0); });
        }

        public void Show(MiniSlotHistoryModel[] listHistory)
        {
            gameObject.SetActive(true);
            SetInfoHistoryGame(listHistory);
        }
        /// <summary>
        /// The page button index is shifted by GetStartPage(), which returns 0 here and can be
        /// overridden.
        /// </summary>
        private void ClickPageHistoryGame(int index)
        {
            SetCurrentPageHistoryGame(index + GetStartPage());
        }
        private void SetInfoHistoryGame(MiniSlotHistoryModel[] listHistory)
        {
            // A new list is made on each call, so records from an earlier Show are dropped.
            listDataHistoryGame = new List<MiniSlotHistoryModel>();
            for(int i=0; i<listHistory.Length; i++)
            {
                listDataHistoryGame.Add(listHistory[i]);
            }
            
            // The integer division rounds the page count up: 25 records give 24 / 10 + 1 = 3
            // pages. 0 records give (-1) / 10 + 1 = 1, because C# division truncates toward zero.
            totalPage = (listDataHistoryGame.Count - 1) / numberRow + 1;
            // Capped at numberPage because only that many page buttons exist; entries past
            // numberPage * numberRow are never shown.
            if (totalPage > numberPage)
                totalPage = numberPage;
            // A single page needs no pager, so totalPage becomes 0 and the loop below hides every
            // page button.
            if (totalPage == 1)
                totalPage = 0;

            for (int i = 0; i < listButtonPage.Count; i++)
            {
                if (i < totalPage)
                    listButtonPage[i].gameObject.SetActive(true);
                else
                    listButtonPage[i].gameObject.SetActive(false);
            }
            // Every Show opens on the first page.
            SetCurrentPageHistoryGame(0);
        }
        protected virtual int GetStartPage()
        {
            return 0;
        }
        private void ClickNextPageHistoryGame()
        {
            SetCurrentPageHistoryGame(currentPage + 1);
        }
        private void ClickPreviousePageHistoryGame()
        {
            SetCurrentPageHistoryGame(currentPage - 1);
        }
        /// <summary>
        /// Stores the page, updates the previous and next buttons, marks the page button, then
        /// fills the rows. Rows read records starting at currentPage * numberRow: on page 2, row 3
        /// reads record 23. Rows past the end of the records are hidden.
        /// </summary>
        private void SetCurrentPageHistoryGame(int currentPage)
        {
            this.currentPage = currentPage;
            if (currentPage == 0)
                previousPageBtn.gameObject.SetActive(false);
            else
                previousPageBtn.gameObject.SetActive(true);
            // The next button is hidden on the last page and also when totalPage is 0; in every
            // other case it is shown.
            if (currentPage == totalPage - 1)
                nextPageBtn.gameObject.SetActive(false);
            else if (totalPage != 0)
                nextPageBtn.gameObject.SetActive(true);
            else
                nextPageBtn.gameObject.SetActive(false);
            SetStateButtonPage(currentPage);
            for (int i = 0; i < listRowHistoryGame.Count; i++)
            {
                if (currentPage * numberRow + i < listDataHistoryGame.Count)
                {
                    listRowHistoryGame[i].gameObject.SetActive(true);
                    MiniSlotHistoryModel data = listDataHistoryGame[currentPage * numberRow + i];

                    listRowHistoryGame[i].SetInfo(data.RoomType.ToString(), data.LogTime.ToString(), data.LineCollection, Utils.formatMoney2(data.TotalBet), MiniGameUtils.formatMoney(data.TotalReward), data.TotalLineCollection, data.WinLineCollection);
                }
                else
                    listRowHistoryGame[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Applies the same previous and next rules again, then enables every page button except
        /// the current one, so the current one reads as selected. currentPage must be below
        /// listButtonPage.Count.
        /// </summary>
        private void SetStateButtonPage(int currentPage)
        {
            this.currentPage = currentPage;
            if (currentPage == 0)
                previousPageBtn.gameObject.SetActive(false);
            else
                previousPageBtn.gameObject.SetActive(true);
            if (currentPage == totalPage - 1)
                nextPageBtn.gameObject.SetActive(false);
            else if (totalPage != 0)
                nextPageBtn.gameObject.SetActive(true);
            else
                nextPageBtn.gameObject.SetActive(false);
            for (int i = 0; i < listButtonPage.Count; i++)
            {
                listButtonPage[i].interactable = true;
            }
            listButtonPage[this.currentPage].interactable = false;
        }

        /// <summary>
        /// Expects nine symbol names separated by ", " or " - "; the latter is normalised to commas
        /// before splitting. winLines are the spin's winning lines, "1 - 5" shown as "1,5".
        /// </summary>
        public void ShowDetail(string data, string winLines)
        {
            textLineWin.text = winLines.Replace(" - ", ",");
            data = data.Replace(" - ", ",");
            string[] dataArr = data.Split(',');
            detail.SetActive(true);
            // Reads the first nine entries, one per image. Each entry is trimmed of the space left
            // by the ", " separator and then mapped to a sprite key.
            for(int i = 0;i < item.Length; i ++)
            {
                item[i].sprite = PrefabControl.MiniSlotSprite(MapId(dataArr[i].Trim()));
                item[i].SetNativeSize();
            }
        }

        /// <summary>
        /// Turns a symbol name into the sprite key used by PrefabControl.MiniSlotSprite; any name
        /// not listed falls back to "6", the same key as BANH_MI.
        /// </summary>
        private string MapId(string name)
        {
            if (name.Equals("WILD"))
                return "1";
            if (name.Equals("RUA"))
                return "2";
            if (name.Equals("NGOC"))
                return "3";
            if (name.Equals("XE"))
                return "4";
            if (name.Equals("KEO"))
                return "5";
            if (name.Equals("BANH_MI"))
                return "6";
            return "6";
        }

        public void HideDetail()
        {
            // The null check lets HideDetail run even before CreateUI has found the panel.
            if (detail != null)
            {
                detail.SetActive(false);
            }                
        }

        public void Hide()
        {
            // Closes the detail first so that it is not left open the next time the view is shown.
            HideDetail();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// One history row, filled from JSON by MiniSlotView.UpdateHistory through JsonConvert, which
    /// matches these property names to the JSON field names.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    public class MiniSlotHistoryModel
    {
        public int RoomType { get; set; }
        public string LineCollection { get; set; }
        public string TotalLineCollection { get; set; }
        public string WinLineCollection { get; set; }
        public long TotalBet { get; set; }
        public long TotalReward { get; set; }
        public long AccountBalance { get; set; }
        public DateTime LogTime { get; set; }
    }
}
