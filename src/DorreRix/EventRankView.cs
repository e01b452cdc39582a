/*
 * Builds a paged event-ranking table whose columns and rows come from data fetched over the
 * network. Init finds the UI pieces and calls CreateTable, which fills listRow with a fixed number
 * of row copies and listButtonPage with numbered page buttons. SetData must run before
 * ShowRankingDetail, which lays out header and content cells for one ranking, rebuilds every row
 * from the template and requests that ranking's link. When the reply arrives, keys and values are
 * stored, HandleResponseData counts pages, and SetCurrentPage fills each visible row from its
 * slice of values.
 */
using System.Collections.Generic;
using BaseConnect;
using MiniGame;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix {
    public class EventRankContent : MonoBehaviour {
        private List<GameObject> listHeaderRanking;
        private List<GameObject> listElementRanking;

        private Text defaultHeader;
        private Text defaultElement;
        private Text titleRanking;
        private List<EventRankingData> listDataRanking;

        private EventRankingView defaultRow;
        private int currentPage;
        private int totalPage;
        /// <summary>
        /// Caps the page buttons CreateTable builds; with more pages than this, the extra pages
        /// have no button.
        /// </summary>
        private int numberPage = 10;
        /// <summary>
        /// Rows per page; listRow holds exactly this many rows, the template included.
        /// </summary>
        private int numberRow = 10;
        private Button nextPageBtn, previousPageBtn, pageBtn;
        private List<Button> listButtonPage;
        private List<EventRankingView> listRow;
        string[] keys = new string[0];
        string[] values = new string[0];

        public void Init() {
            titleRanking = gameObject.FindChildByName<Text>("Title");
            defaultHeader = gameObject.FindChildByName<Text>("TopRanking/Header/HeaderElement");
            defaultElement = gameObject.FindChildByName<Text>("TopRanking/ContentElement/ContentRow/ContentItem");
            // The template row gets its view here, and CreateTable's copies carry it along, so
            // GetComponent on each copy finds one.
            defaultRow = transform.Find("TopRanking/ContentElement/ContentRow").gameObject.AddComponent<EventRankingView>();

            nextPageBtn = gameObject.FindChildByName<Button>("TopRanking/BtnNextPage");
            nextPageBtn.onClick.AddListener(ClickNextPage);

            previousPageBtn = gameObject.FindChildByName<Button>("TopRanking/BtnPreviousPage");
            previousPageBtn.onClick.AddListener(ClickPreviousePage);

            pageBtn = gameObject.FindChildByName<Button>("TopRanking/ContentPage/ButtonPage");

            listHeaderRanking = new List<GameObject>();
            listElementRanking = new List<GameObject>();
            CreateTable();
        }

        private void CreateTable() {
            listRow = new List<EventRankingView>();
            defaultRow.gameObject.SetActive(false);
            listRow.Add(defaultRow);
            // Runs numberRow - 1 times because the template already fills the first slot.
            for (int i = 0; i < numberRow - 1; i++) {
                Transform cloneRow = GameObject.Instantiate(defaultRow.gameObject).transform;
                cloneRow.SetParent(defaultRow.transform.parent);
                cloneRow.localScale = Vector3.one;
                cloneRow.localPosition = Vector3.zero;
                cloneRow.localPosition = new Vector3(cloneRow.localPosition.x, cloneRow.localPosition.y, 0);
                listRow.Add(cloneRow.GetComponent<EventRankingView>());
            }

            listButtonPage = new List<Button>();

            listButtonPage.Add(pageBtn);
            // The template button is page 1 (index 0), so copies start at label 2.
            for (int i = 2; i <= numberPage; i++) {
                Transform clonePage = GameObject.Instantiate(pageBtn.gameObject).transform;
                clonePage.SetParent(pageBtn.transform.parent);
                clonePage.localScale = Vector3.one;
                clonePage.localPosition = Vector3.zero;
                clonePage.GetComponentInChildren<Text>().text = "" + i;
                listButtonPage.Add(clonePage.GetComponent<Button>());
                // Copied into a fresh local on each pass because the lambda would otherwise
                // capture the shared loop variable and every button would get its final value.
                int index = i - 1;
                clonePage.GetComponent<Button>().onClick.AddListener(() => { ClickPage(index); });
            }
            pageBtn.onClick.AddListener(() => { ClickPage(0); });
        }

        public void SetData(List<EventRankingData> listDataRanking) {
            this.listDataRanking = listDataRanking;
        }

        public void ShowRankingDetail(int indexRanking) {
            titleRanking.text = listDataRanking[indexRanking].title;

            // Cells from the previous ranking go back to the pool before new ones are spawned, so
            // switching rankings never stacks old cells.
            for (int i = 0; i < listHeaderRanking.Count; i++) {
                ObjectPool.Recycle(listHeaderRanking[i]);
            }
            for (int i = 0; i < listElementRanking.Count; i++) {
                ObjectPool.Recycle(listElementRanking[i]);
            }
            listHeaderRanking.Clear();
            listElementRanking.Clear();
            for (int i = 0; i < listDataRanking[indexRanking].listContent.Count; i++) {
                EventRankDetailData tableRankDetailData = listDataRanking[indexRanking].listContent[i];
                Text header = ObjectPool.Spawn(defaultHeader.gameObject, defaultHeader.transform.parent).GetComponent<Text>();
                header.rectTransform.sizeDelta = new Vector2(tableRankDetailData.headerSizeX, tableRankDetailData.headerSizeY);
                header.rectTransform.localPosition = new Vector2(tableRankDetailData.headerPosX, tableRankDetailData.headerPosY);
                header.gameObject.SetActive(true);
                header.text = tableRankDetailData.headerName;
                header.transform.localScale = Vector3.one;
                listHeaderRanking.Add(header.gameObject);

                Text content = ObjectPool.Spawn(defaultElement.gameObject, defaultElement.transform.parent).GetComponent<Text>();
                content.rectTransform.sizeDelta = new Vector2(tableRankDetailData.contentSizeX, tableRankDetailData.contentSizeY);
                content.rectTransform.localPosition = new Vector2(tableRankDetailData.contentPosX, tableRankDetailData.contentPosY);
                content.gameObject.SetActive(true);
                // The content cell is named after the data key, and EventRankingView.SetInfo
                // matches keys against these names, so this name decides which value lands in the
                // cell.
                content.transform.name = tableRankDetailData.contentObjectName;
                content.transform.localScale = Vector3.one;
                content.alignment = TextAnchor.MiddleCenter;
                listElementRanking.Add(content.gameObject);
            }
            // The template must be active before Init, because Init only keeps cells that are
            // active in the hierarchy.
            defaultRow.gameObject.SetActive(true);
            defaultRow.Init();
            // The other rows are copied from the template now, so they carry its new cells.
            for (int i = 1; i < listRow.Count; i++) {
                Destroy(listRow[i].gameObject);
                listRow[i] = Instantiate(defaultRow.gameObject, defaultRow.transform.parent).GetComponent<EventRankingView>();
                listRow[i].transform.localScale = Vector3.one;
                listRow[i].Init();
            }
            // Shows page 0 at once with whatever keys and values are held now; the reply later
            // refills it.
            SetCurrentPage(0);
            SendRequest(listDataRanking[indexRanking].link);
        }

        /// <summary>
        /// The link answers the table: column keys and one comma-separated row of values each.
        /// </summary>
        void SendRequest(string link) {
            keys = new string[0];
            values = new string[0];
            MyConnector.instance.GetDataNoParam(link, response => {
                if (response.errorCode != 0) {
                    Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"), null);
                    return;
                }
                // The payload is decrypted before parsing; a non-zero Code shows the server's
                // message key as localized text.
                ResponseModel<EventRankTable> table = JsonConvert.DeserializeObject<ResponseModel<EventRankTable>>(Utils.DecryptionData(response.data));
                if (table.Code != 0) {
                    Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(table.Messenger), null);
                    return;
                }
                keys = table.DataResponse.Keys;
                values = table.DataResponse.Values;
                HandleResponseData();
                SetCurrentPage(0);
            });
        }

        public void HandleResponseData() {
            // Integer division rounds toward zero: 25 values with 10 rows gives 24 / 10 + 1 = 3
            // pages, exactly 10 gives 1 page, and 0 values gives -1 / 10 + 1 = 1 page.
            totalPage = (values.Length - 1) / numberRow + 1;
            // Only the first totalPage buttons stay visible.
            for (int i = 0; i < listButtonPage.Count; i++) {
                if (i < totalPage) {
                    listButtonPage[i].gameObject.SetActive(true);
                } else {
                    listButtonPage[i].gameObject.SetActive(false);
                }
            }
        }

        private void ClickNextPage() {
            SetCurrentPage(currentPage + 1);
        }

        private void ClickPreviousePage() {
            SetCurrentPage(currentPage - 1);
        }

        private void ClickPage(int index) {
            SetCurrentPage(index + GetStartPage());
        }

        /// <summary>
        /// Offset added to a clicked button's index; it is 0 here and can be overridden.
        /// </summary>
        protected virtual int GetStartPage() {
            return 0;
        }

        /// <summary>
        /// Does no clamping, so the next and previous buttons are hidden at the ends to keep clicks
        /// in range.
        /// </summary>
        private void SetCurrentPage(int currentPage) {
            this.currentPage = currentPage;

            if (currentPage == 0) {
                previousPageBtn.gameObject.SetActive(false);
            } else {
                previousPageBtn.gameObject.SetActive(true);
            }

            if (currentPage == totalPage - 1) {
                nextPageBtn.gameObject.SetActive(false);
            } else {
                nextPageBtn.gameObject.SetActive(true);
            }
            SetStateButtonPage(listButtonPage);

            for (int i = 0; i < listRow.Count; i++) {
                // The row's index into values is currentPage * 10 + i.
                if (currentPage * numberRow + i < values.Length) {
                    listRow[i].gameObject.SetActive(true);
                    string data = values[currentPage * numberRow + i];
                    listRow[i].SetInfo(data, keys);
                } else {
                    listRow[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Every button is re-enabled first, then the current page's button is disabled to mark it.
        /// </summary>
        private void SetStateButtonPage(List<Button> listButtonPage) {
            for (int i = 0; i < listButtonPage.Count; i++) {
                listButtonPage[i].interactable = true;
            }
            // A page past the page buttons has no button to disable.
            if (currentPage < listButtonPage.Count) {
                listButtonPage[currentPage].interactable = false;
            }
        }
    }



    /// <summary>
    /// One table row: Init collects its cells, and SetInfo fills them from a comma-separated
    /// string.
    /// </summary>
    public class EventRankingView : MonoBehaviour {
        [HideInInspector] public List<Text> contents;
        public void Init() {
            contents = new List<Text>();
            // Only direct children are searched, so a Text nested deeper is not treated as a cell.
            for (int i = 0; i < transform.childCount; i++) {
                Text cell = transform.GetChild(i).GetComponent<Text>();
                if (cell != null && cell.gameObject.activeInHierarchy) {
                    contents.Add(cell);
                }
            }
        }

        /// <summary>
        /// The i-th key pairs with the i-th comma field, and the value goes to the first cell with
        /// that name; a key with no matching cell is skipped.
        /// </summary>
        public void SetInfo(string data, string[] keys) {
            string[] values = data.Split(',');
            for (int i = 0; i < keys.Length; i++) {
                for (int j = 0; j < contents.Count; j++) {
                    if (contents[j].transform.name.Equals(keys[i])) {
                        contents[j].text = values[i];
                        break;
                    }
                }
            }
        }
    }
}
