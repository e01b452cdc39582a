/*
 * Runs a popup with three tabs: help, an event list and an event ranking. Awake finds every child
 * and wires the listeners, then builds a fixed set of row views and page buttons that both list
 * tabs share. The isEventDetail flag decides whether those rows show events parsed from
 * eventContentData or rankings fetched from the server. SetCurrentPageEvent is the one place that
 * fills the rows and the page controls. Clicking a row opens either a detail panel built from
 * pooled text, image and button items, or the ranking panel for that entry.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using BaseNetWork;
using BaseConnect;
using MiniGame;

namespace DorreRix
{
    public class EventPopup : BasePopup
    {
        Button closeBtn;
        Button pageEventBtn;
        Button backEventBtn;
        Button backRankingBtn;
        /// <summary>
        /// Number of page buttons in the strip, counting the one already in the layout; pages
        /// beyond this count can still be reached with next and previous.
        /// </summary>
        protected int numberPage = 10;
        /// <summary>
        /// Rows shown per page; it is also the divisor for the page count and the step for the row
        /// offset of each page.
        /// </summary>
        protected int numberRow = 7;
        EventView eventView;
        Button nextPageEventBtn;
        Button previousEventBtn;
        ScrollRect scroll;
        Button tabEventBtn;
        Button tabRankingBtn;
        Button tabHelpBtn;
        /// <summary>
        /// True after ShowEvent and false after ShowRanking; SetCurrentPageEvent and ClickEvent
        /// read it to decide which list the shared rows show.
        /// </summary>
        bool isEventDetail;
        Text titleEvent;
        List<EventView> listRowEvent;
        List<Button> listButtonPageEvent;
        List<EventGameData> listDataEvent;
        /// <summary>
        /// Starts empty, so a page filled for rankings before any response arrives shows no rows.
        /// </summary>
        List<EventRankingData> listDataRanking = new List<EventRankingData>();
        GameObject eventContent;
        GameObject eventDetail;
        GameObject eventRanking;
        GameObject boxEvent;
        GameObject boxHelp;
        protected int currentPage;
        /// <summary>
        /// Zero stands for a single page or no entries; in that case every page button and the next
        /// button stay hidden.
        /// </summary>
        protected int totalPage;
        RectTransform content;
        RawImage defaultImage;
        Text defaultText;
        Button defaultButton;
        /// <summary>
        /// Items spawned for the open detail view, kept so they can be returned to the pool when
        /// another event is opened.
        /// </summary>
        List<GameObject> listContent;
        /// <summary>
        /// Downloaded textures keyed by their link, so reopening an event reuses an image instead
        /// of downloading it again.
        /// </summary>
        Dictionary<string, Texture2D> cacheImage;
        EventRankContent eventRankContent;
        HelpContent helpContent;
        string rankContentData;
        /// <summary>
        /// Nine event entries, each with a title and one text item whose size and position are all
        /// zero; SetInfoEvent parses it each time the event tab opens.
        /// </summary>
        private string eventContentData = "[{\"index\":0,\"title\":\"tieu de so 1\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 2\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 3\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 4\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 5\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 6\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 7\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 8\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]},{\"index\":0,\"title\":\"tieu de so 9\",\"listContent\":[{\"typeContent\":1,\"data\":\"hahaha\",\"sizeX\":0,\"sizeY\":0,\"positionX\":0,\"positionY\":0}]}]";

        /// <summary>
        /// Looks up each child by its path under this popup, so these strings must match the prefab
        /// hierarchy. EventRankContent and HelpContent are added at runtime and initialised here.
        /// CreateTable runs last because it needs eventView and pageEventBtn.
        /// </summary>
        public void CreateReference()
        {
            closeBtn = Utils.FindChildByName<Button>(gameObject, "btnClose");
            closeBtn.onClick.AddListener(Hide);
            backEventBtn = Utils.FindChildByName<Button>(gameObject, "BoxEvent/DetailEvent/btnBack");
            backEventBtn.onClick.AddListener(Back);
            backRankingBtn = Utils.FindChildByName<Button>(gameObject, "BoxEvent/RankingEvent/btnBack");
            backRankingBtn.onClick.AddListener(Back);
            scroll = Utils.FindChildByName<ScrollRect>(gameObject, "BoxEvent/DetailEvent/ScrollView");
            titleEvent = Utils.FindChildByName<Text>(gameObject, "BoxEvent/DetailEvent/Title");
            defaultImage = Utils.FindChildByName<RawImage>(gameObject, "BoxEvent/DetailEvent/ScrollView/Viewport/Content/DefaultImage");
            defaultText = Utils.FindChildByName<Text>(gameObject, "BoxEvent/DetailEvent/ScrollView/Viewport/Content/DefaultText");
            defaultButton = Utils.FindChildByName<Button>(gameObject, "BoxEvent/DetailEvent/ScrollView/Viewport/Content/DefaultButton");

            pageEventBtn = Utils.FindChildByName<Button>(gameObject, "BoxEvent/EventGame/ContentPage/ButtonPage");
            nextPageEventBtn = Utils.FindChildByName<Button>(gameObject, "BoxEvent/EventGame/BtnNextPage");
            nextPageEventBtn.onClick.AddListener(ClickNextPageEvent);
            previousEventBtn = Utils.FindChildByName<Button>(gameObject, "BoxEvent/EventGame/BtnPreviousPage");
            previousEventBtn.onClick.AddListener(ClickPreviousePageEvent);
            // Adds the EventView component to the template row before it is cloned, so every clone
            // carries it as well.
            eventView = transform.Find("BoxEvent/EventGame/ContentRow/EventRow").gameObject.AddComponent<EventView>();
            eventContent = transform.Find("BoxEvent/EventGame").gameObject;
            eventDetail = transform.Find("BoxEvent/DetailEvent").gameObject;
            eventRanking = transform.Find("BoxEvent/RankingEvent").gameObject;
            boxEvent = transform.Find("BoxEvent").gameObject;
            boxHelp = transform.Find("BoxHelp").gameObject;
            content = Utils.FindChildByName<RectTransform>(gameObject, "BoxEvent/DetailEvent/ScrollView/Viewport/Content");
            tabEventBtn = Utils.FindChildByName<Button>(gameObject, "ButtonTabInfoEvent");
            tabEventBtn.onClick.AddListener(ShowEvent);
            tabRankingBtn = Utils.FindChildByName<Button>(gameObject, "ButtonTabRankEvent");
            tabRankingBtn.onClick.AddListener(ShowRanking);
            tabHelpBtn = Utils.FindChildByName<Button>(gameObject, "ButtonTabHelp");
            tabHelpBtn.onClick.AddListener(ShowHelp);
            eventRankContent = transform.Find("BoxEvent/RankingEvent").gameObject.AddComponent<EventRankContent>();
            eventRankContent.Init();
            helpContent = transform.Find("BoxHelp").gameObject.AddComponent<HelpContent>();
            helpContent.Init();

            // Both collections are created before any detail view or image load can use them.
            listContent = new List<GameObject>();
            cacheImage = new Dictionary<string, Texture2D>();
            CreateTable();
        }

        /// <summary>
        /// Builds numberRow row views and numberPage page buttons by cloning one template of each.
        /// Subclasses can override it to build a different table.
        /// </summary>
        protected virtual void CreateTable()
        {
            //tao event row
            eventView.CreateUI();
            eventView.gameObject.SetActive(false);
            listRowEvent = new List<EventView>();
            listRowEvent.Add(eventView);
            for (int i = 0; i < numberRow - 1; i++)
            {
                Transform temp = Instantiate(eventView.gameObject).transform;
                temp.SetParent(eventView.transform.parent);
                temp.localScale = Vector3.one;
                temp.localPosition = Vector3.zero;
                temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y, 0);
                listRowEvent.Add(temp.GetComponent<EventView>());
                // The index is copied into a per-iteration local so each lambda keeps its own row
                // number (1 to numberRow - 1) instead of the loop counter's final value.
                int index = i + 1;
                temp.GetComponent<EventView>().button.onClick.AddListener(() => { ClickEvent(index); });
            }
            eventView.button.onClick.AddListener(() => { ClickEvent(0); });

            //tao page button
            listButtonPageEvent = new List<Button>();
            listButtonPageEvent.Add(pageEventBtn);
            // Clones are labelled 2 to numberPage, and each click passes a zero-based page, so the
            // button labelled 3 asks for page 2.
            for (int i = 2; i <= numberPage; i++)
            {
                Transform temp = Instantiate(pageEventBtn.gameObject).transform;
                temp.SetParent(pageEventBtn.transform.parent);
                temp.localScale = Vector3.one;
                temp.localPosition = Vector3.zero;
                temp.GetComponentInChildren<Text>().text = i.ToString();
                listButtonPageEvent.Add(temp.GetComponent<Button>());
                int index = i - 1;
                temp.GetComponent<Button>().onClick.AddListener(() => { ClickPageEvent(index); });
            }
            pageEventBtn.onClick.AddListener(() => { ClickPageEvent(0); });
        }

        void Awake()
        {
            CreateReference();
        }

        /// <summary>
        /// Opens on the help tab. A request is attempted only when the event JSON has at least
        /// three characters, so an empty list such as "[]" (two characters) skips it.
        /// </summary>
        public void Show()
        {
            BaseShow();
            ShowHelp();
            if (eventContentData == null || eventContentData.Length < 3)
                return;
            SendRequestEvent();
        }

        void SendRequestEvent()
        {
            // Nothing is sent while the network manager reports no connection.
            if (!MyNetworkManager.Inst.IsConnecting) return;
            Dictionary<byte, object> par = new Dictionary<byte, object>();
        }

        void ShowEvent()
        {
            // The tab does nothing when the events feature check fails. In that case it keeps its
            // current state, including which tab button is disabled.
            if (!Utils.CheckFunction(GameConfig.Instance.gameData.FeatureConfig.EventsStatus)) return;
            isEventDetail = true;
            boxEvent.SetActive(true);
            boxHelp.SetActive(false);
            eventContent.SetActive(true);
            eventDetail.SetActive(false);
            eventRanking.SetActive(false);
            // The active tab's button is made non-interactive and the other two are enabled;
            // ShowRanking and ShowHelp follow the same pattern.
            tabEventBtn.interactable = false;
            tabRankingBtn.interactable = true;
            tabHelpBtn.interactable = true;
            ShowEventUI();
        }

        void ShowRanking()
        {
            if (!Utils.CheckFunction(GameConfig.Instance.gameData.FeatureConfig.EventsStatus)) return;

            isEventDetail = false;
            boxEvent.SetActive(true);
            boxHelp.SetActive(false);
            // Rankings reuse the same list panel and row views as events; only isEventDetail
            // changes what the rows display.
            eventContent.SetActive(true);
            eventDetail.SetActive(false);
            eventRanking.SetActive(false);
            tabEventBtn.interactable = true;
            tabRankingBtn.interactable = false;
            tabHelpBtn.interactable = true;
            // The mini loading overlay gets LoadInfoFail as its callback, and CallBackShowRanking
            // hides the overlay when the ranking data arrives.
            Singleton<UIManager>.Instance.PopupView.ShowMiniLoading(LoadInfoFail);
            MyConnector.instance.GetDataNoParam(GameConfig.Instance.gameData.UrlGameLogic.EventConfigUrl, CallBackShowRanking);
        }

        void ShowHelp()
        {
            tabEventBtn.interactable = true;
            tabRankingBtn.interactable = true;
            tabHelpBtn.interactable = false;
            boxEvent.SetActive(false);
            boxHelp.SetActive(true);
            // The help panel is reset to its topic list each time this tab opens.
            helpContent.Show();
        }

        void LoadInfoFail()
        {
            Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"), null);
        }

        public void ShowEventUI()
        {
            // Hides any loading overlay, then parses the event JSON unless it is shorter than
            // three characters.
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            if (eventContentData == null || eventContentData.Length < 3)
                return;
            SetInfoEvent(eventContentData);
        }

        void CallBackShowRanking(ResponseData responseData)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            SetInfoRanking(responseData.data);
        }

        /// <summary>
        /// Page count is ((count - 1) / numberRow) + 1. With the nine entries and 7 rows this gives
        /// 8 / 7 + 1 = 2 pages. Seven or fewer entries give 1, which becomes 0, and zero entries
        /// also give 0 because C# integer division truncates -1 / 7 to 0.
        /// </summary>
        void SetInfoEvent(string data)
        {
            listDataEvent = Newtonsoft.Json.JsonConvert.DeserializeObject<List<EventGameData>>(data);
            totalPage = ((listDataEvent.Count - 1) / numberRow) + 1;
            if (totalPage == 1)
                totalPage = 0;
            // Only the first totalPage buttons are shown; with 2 pages, buttons 0 and 1 are
            // visible and the rest are hidden.
            for (int i = 0; i < listButtonPageEvent.Count; i++)
            {
                if (i < totalPage)
                {
                    listButtonPageEvent[i].gameObject.SetActive(true);
                }
                else
                {
                    listButtonPageEvent[i].gameObject.SetActive(false);
                }
            }
            SetCurrentPageEvent(0);
        }

        void SetInfoRanking(string data)
        {
            // The response is decrypted before parsing. A non-zero Code is an error whose
            // Messenger text is used as the localization key for the popup.
            ResponseModel<string> reponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseModel<string>>(Utils.DecryptionData(data));
            if(reponse.Code != 0)
            { 
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(reponse.Messenger), null);
                // The rows may still hold the event list; they are redrawn from the rankings last
                // loaded, if any.
                SetCurrentPageEvent(0);
            }
            else
            {
                // The parsed list goes both to the ranking panel, for the detail view, and to the
                // shared rows. Page count uses the same formula as SetInfoEvent.
                listDataRanking = Newtonsoft.Json.JsonConvert.DeserializeObject<List<EventRankingData>>(reponse.DataResponse);
                eventRankContent.SetData(listDataRanking);
                totalPage = ((listDataRanking.Count - 1) / numberRow) + 1;
                if (totalPage == 1)
                    totalPage = 0;
                for (int i = 0; i < listButtonPageEvent.Count; i++)
                {
                    if (i < totalPage)
                    {
                        listButtonPageEvent[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        listButtonPageEvent[i].gameObject.SetActive(false);
                    }
                }
                SetCurrentPageEvent(0);
            }          
        }

        void ClickPageEvent(int index)
        {
            // The zero-based button index is offset by GetStartPage, which is always 0 here, so
            // button i opens page i.
            SetCurrentPageEvent(index + GetStartPage());
        }

        void ClickNextPageEvent()
        {
            // No bounds check here; these handlers rely on SetCurrentPageEvent hiding next on the
            // last page and previous on page 0.
            SetCurrentPageEvent(currentPage + 1);
        }

        void ClickPreviousePageEvent()
        {
            SetCurrentPageEvent(currentPage - 1);
        }

        /// <summary>
        /// Page number that the first page button stands for; overriding it lets the button strip
        /// cover a later range of pages.
        /// </summary>
        protected virtual int GetStartPage()
        {
            return 0;
        }

        /// <summary>
        /// Shows next and previous only where a neighbour page exists, marks the page button, then
        /// fills each row from item currentPage * numberRow + i. For example, page 1, row 2 with 7
        /// rows shows item 9, and any row past the end of the list is hidden.
        /// </summary>
        void SetCurrentPageEvent(int currentPage)
        {
            this.currentPage = currentPage;
            //set next, previou button
            if (currentPage == 0)
                previousEventBtn.gameObject.SetActive(false);
            else
                previousEventBtn.gameObject.SetActive(true);
            // On the last page next is hidden. When totalPage is 0 it is also hidden, because
            // there is no second page to move to.
            if (currentPage == totalPage - 1)
                nextPageEventBtn.gameObject.SetActive(false);
            else if (totalPage != 0)
                nextPageEventBtn.gameObject.SetActive(true);
            else
                nextPageEventBtn.gameObject.SetActive(false);

            SetStateButtonPage(listButtonPageEvent);
            int totalShowRow = 0;
            // The row count comes from whichever list the active tab uses.
            int totalListEvent = isEventDetail ? listDataEvent.Count : listDataRanking.Count;
            for (int i = 0; i < listRowEvent.Count; i++)
            {
                if (currentPage * numberRow + i < totalListEvent)
                {
                    listRowEvent[i].gameObject.SetActive(true);
                    totalShowRow++;
                    if (isEventDetail)
                    {
                        EventGameData temp = listDataEvent[currentPage * numberRow + i];
                        listRowEvent[i].SetInfo(temp.index.ToString(), temp.title);
                    }
                    else
                    {
                        EventRankingData temp = listDataRanking[currentPage * numberRow + i];
                        listRowEvent[i].SetInfo(temp.index.ToString(), temp.title);
                    }
                }
                else
                {
                    listRowEvent[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A page past the button count, numberPage by default, has no button to disable.
        /// </summary>
        protected virtual void SetStateButtonPage(List<Button> listButtonPage)
        {
            for (int i = 0; i < listButtonPage.Count; i++)
                listButtonPage[i].interactable = true;
            if (currentPage < listButtonPage.Count)
                listButtonPage[currentPage].interactable = false;
        }

        /// <summary>
        /// The row index is relative to the page; ShowEventDetail and ShowRankingDetail add the
        /// page offset to it.
        /// </summary>
        void ClickEvent(int index)
        {
            if (isEventDetail)
                ShowEventDetail(index);
            else
                ShowRankingDetail(index);
        }

        /// <summary>
        /// Replaces the list with one event's detail. Items from the last detail go back to the
        /// pool, then text (type 1), image (type 2) or link button (type 3) items are spawned at
        /// the size and position each one gives.
        /// </summary>
        void ShowEventDetail(int index)
        {
            eventContent.SetActive(false);
            eventRanking.SetActive(false);
            eventDetail.SetActive(true);
            // For example, row 3 on page 1 with 7 rows is event 10.
            int trueIndex = index + currentPage * numberRow;
            titleEvent.text = listDataEvent[trueIndex].title;
            //xóa list content cũ
            int totalHeight = 0;
            for (int i = 0; i < listContent.Count; i++)
            {
                ObjectPool.Recycle(listContent[i]);
            }
            listContent.Clear();
            //tạo content
            for (int i = 0; i < listDataEvent[trueIndex].listContent.Count; i++)
            {
                EventContentData contentData = listDataEvent[trueIndex].listContent[i];
                // Every item's height counts toward the scroll height, whatever its type,
                // including types that spawn nothing.
                totalHeight += contentData.sizeY;
                if (contentData.typeContent == 1)
                {
                    Text text = ObjectPool.Spawn(defaultText.gameObject, content).GetComponent<Text>();
                    text.rectTransform.sizeDelta = new Vector2(contentData.sizeX, contentData.sizeY);
                    text.rectTransform.localPosition = new Vector2(contentData.positionX, contentData.positionY);
                    text.gameObject.SetActive(true);
                    text.text = contentData.data;
                    text.transform.localScale = Vector3.one;
                    listContent.Add(text.gameObject);
                }
                else if (contentData.typeContent == 2)
                {
                    RawImage image = ObjectPool.Spawn(defaultImage.gameObject, content).GetComponent<RawImage>();
                    image.rectTransform.sizeDelta = new Vector2(contentData.sizeX, contentData.sizeY);
                    image.rectTransform.localPosition = new Vector2(contentData.positionX, contentData.positionY);
                    image.gameObject.SetActive(true);
                    image.transform.localScale = Vector3.one;
                    // The image appears once the coroutine finishes loading or reads it from the
                    // cache.
                    StartCoroutine(LoadImage(contentData.data, image));
                    listContent.Add(image.gameObject);
                }
                else if (contentData.typeContent == 3)
                {
                    Button button = ObjectPool.Spawn(defaultButton.gameObject, content).GetComponent<Button>();
                    button.GetComponent<RectTransform>().sizeDelta = new Vector2(contentData.sizeX, contentData.sizeY);
                    button.GetComponent<RectTransform>().localPosition = new Vector2(contentData.positionX, contentData.positionY);
                    button.gameObject.SetActive(true);
                    button.transform.localScale = Vector3.one;
                    // Pooled buttons may still hold the listener of an earlier event, so listeners
                    // are cleared before the new link is attached.
                    button.onClick.RemoveAllListeners();
                    // contentData is declared inside the loop, so each button opens its own item's
                    // link.
                    button.onClick.AddListener(() => { ClickButtonInEventContent(contentData.data); });
                    listContent.Add(button.gameObject);
                }
            }
            // Width is fixed at 975 and height is the summed item heights plus 20; items of height
            // 100 and 200 give a content height of 320. A vertical position of 1 scrolls back to
            // the top.
            content.sizeDelta = new Vector2(975, totalHeight + 20);
            scroll.verticalNormalizedPosition = 1;
        }

        void ShowRankingDetail(int index)
        {
            eventContent.SetActive(false);
            eventRanking.SetActive(true);
            eventDetail.SetActive(false);
            // Converts the row index to a list index, as ShowEventDetail does, before the ranking
            // panel looks up that entry.
            int trueIndex = index + currentPage * numberRow;
            eventRankContent.ShowRankingDetail(trueIndex);
        }

        /// <summary>
        /// Fills the texture after the download finishes. Two requests for the same uncached link
        /// at once both download, and the later one is kept in the cache.
        /// </summary>
        IEnumerator LoadImage(string link, RawImage image)
        {
            if (cacheImage.ContainsKey(link))
            {
                image.texture = cacheImage[link];
            }
            else
            {
                Texture2D tex;
                // The small DXT1 texture is only a target; LoadImageIntoTexture replaces its size
                // and format with the downloaded image's.
                tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
                WWW www = new WWW(link);
                yield return www;
                www.LoadImageIntoTexture(tex);
                cacheImage[link] = tex;
                image.texture = tex;
            }
        }

        void ClickButtonInEventContent(string link)
        {
            Application.OpenURL(link);
        }

        /// <summary>
        /// Returns from the event detail or ranking detail to the shared list, keeping the current
        /// page.
        /// </summary>
        void Back()
        {
            eventContent.SetActive(true);
            eventDetail.SetActive(false);
            eventRanking.SetActive(false);
        }

        public void Hide()
        {
            BaseHide();
        }

    }
}
