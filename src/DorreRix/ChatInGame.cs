/*
 * Runs the in-game chat panel. Awake wires its buttons and toggle once; after that it sends typed
 * text, preset phrases and icon numbers to the server through MST_Client_Chat_Ingame and shows
 * incoming lines in one Text. Incoming chat, notification and admin lines go into three bounded
 * lists of 8, 4 and 2 entries, and when a list is full its oldest entry is shifted out.
 * PrintMessenger rebuilds the whole text from those lists after each change, while ShowChat and
 * HideChat switch between an input panel with a small, fully opaque transcript and a larger,
 * dimmer transcript without the panel. timeCheck, advanced every frame, throttles manual sends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using static BaseNetWork.SendRequest;

namespace DorreRix
{
    public class ChatInGame : MonoBehaviour
    {
        #region UI_Reference
        InputField inputChat;
        Text contentChat;
        Image boxChatShow;
        Button btnSendChat;
        Toggle toggleChat;
        [HideInInspector]
        public bool isShowBoxChat = false;
        // list fast chat
        Button[] btnFastChat = new Button[6];
        #endregion
        #region Size_Chat
        /// <summary>
        /// Caps the chat list and also the total number of lines PrintMessenger prints across all
        /// three lists.
        /// </summary>
        protected int maxLengthChat = 8;
        /// <summary>
        /// The notify list holds at most 4 entries and the admin list at most 2; both counts also
        /// reduce the lines left for chat in PrintMessenger.
        /// </summary>
        int maxLengthNotify = 4;
        int maxLengthAdmin = 2;
        private List<ChatData> listContentChat;
        private List<ChatData> listContentNotify;
        private List<ChatData> listContentAdmin;
        #endregion
        /// <summary>
        /// Seconds since the last manual send or since SetupChat; SendMessenger needs at least 1.
        /// </summary>
        float timeCheck = 0;
        // mark text
        Image markTextImg;
        // button show fastChat
        Button fastChatBtn;
        // button show chat icon
        Button chatIconBtn;

        Button btnShowBoxFastChat, btnShowBoxIconChat;

        GameObject boxFastChat;
        GameObject boxChatIcon;
        #region threat_func
        void Awake()
        {
            // All references and lists are created here, so the Show and Send methods work only
            // after this object has woken.
            Init();
        }
        #region UI
        void Init()
        {
            CreateUI();
            SetupChat();
        }

        // tạo UI
        void CreateUI()
        {                      
            // Every lookup below uses a fixed child path under this object, and the listeners
            // added afterwards rely on each one being found.
            inputChat = Utils.FindChildByName<InputField>(gameObject, "BoxChat/ImgBackgroundShow/IFChat");
            contentChat = Utils.FindChildByName<Text>(gameObject, "BoxChat/markText/TextBox");
            boxChatShow = Utils.FindChildByName<Image>(gameObject, "BoxChat/ImgBackgroundShow");

            btnSendChat = Utils.FindChildByName<Button>(gameObject, "BoxChat/ImgBackgroundShow/BtnEnterChat");
            btnSendChat.onClick.AddListener(SendMessenger);
            toggleChat = Utils.FindChildByName<Toggle>(gameObject, "ToggleChat");
            // The bool argument is ignored; ToggleChat reads toggleChat.isOn itself.
            toggleChat.onValueChanged.AddListener((bool value) =>
            {
                ToggleChat();
            });
            markTextImg = Utils.FindChildByName<Image>(gameObject, "BoxChat/markText");

            // init fastChat button UI
            for (int i = 0; i < 6; i++)
            {
                // index is copied on each pass so every lambda captures its own button number;
                // capturing the shared loop variable i would give every button 6 once the loop
                // ends.
                int index = i;
                btnFastChat[i] = Utils.FindChildByName<Button>(gameObject, "BoxChat/ImgBackgroundShow/ListBtnFastChat/BtnFastChat" + (i + 1));
                btnFastChat[i].onClick.AddListener(() =>
                {
                    SendFastChat(index);
                });
                Text text = Utils.FindChildByName<Text>(gameObject, "BoxChat/ImgBackgroundShow/ListBtnFastChat/BtnFastChat" + (i + 1) + "/Text");
                // Captions come from FastChatText with the same index that SendFastChat later
                // sends, so a button's label and the text it sends match.
                text.text = FastChatText(index);
            }

            btnShowBoxFastChat = Utils.FindChildByName<Button>(gameObject, "BoxChat/ImgBackgroundShow/BtnSelectFastChat");
            btnShowBoxFastChat.onClick.AddListener(ShowListFastChat);
            btnShowBoxIconChat = Utils.FindChildByName<Button>(gameObject, "BoxChat/ImgBackgroundShow/BtnSelectChatIcon");
            btnShowBoxIconChat.onClick.AddListener(ShowListIconChat);

            boxFastChat = gameObject.transform.Find("BoxChat/ImgBackgroundShow/ListBtnFastChat").gameObject;
            boxChatIcon = gameObject.transform.Find("BoxChat/ImgBackgroundShow/ListIconChat").gameObject;
            // icon button init
            for (int i = 0; i < 8; i++)
            {
                // listBtnIcon is declared after this method, but as a field initializer it is
                // allocated when the object is constructed, before Awake runs.
                listBtnIcon[i] = Utils.FindChildByName<Button>(gameObject, "BoxChat/ImgBackgroundShow/ListIconChat/ChatIcon" + (i + 1));
            }

            for (int i = 0; i < 8; i++)
            {
                // Icons are numbered from 1, so button i sends i + 1: the first icon sends 1 and
                // the eighth sends 8.
                int number = i + 1;
                listBtnIcon[i].onClick.AddListener(() =>
                {
                    SendChatIcon(number);
                });
            }
        }

        Button[] listBtnIcon = new Button[8];

#endregion

        // hàm Update
        void Update()
        {
            // Frame time adds up here for the one-second send throttle.
            timeCheck += Time.deltaTime;

            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Enter sends only when the focused object is this chat's own InputField; Enter
                // pressed in any other input field is ignored here.
                if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
                {
                    if (EventSystem.current.currentSelectedGameObject.gameObject == inputChat.gameObject)
                    {
                        SendMessenger();

                        // Reselecting the field and calling OnSelect puts focus back in the input
                        // after a send, so the next line can be typed without clicking.
                        EventSystem.current.SetSelectedGameObject(inputChat.gameObject);
                        inputChat.OnSelect(null);
                    }
                }
            }

            // While any Control or Command key is held, the input text is emptied on every frame.
            if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
            {
                inputChat.text = string.Empty;
            }         

        }
        #endregion
        #region function_main
        // hàm khởi tạo cuộc trò chuyện
        public void SetupChat()
        {
            // The capacity arguments only reserve space; the lists start empty, and the Show
            // methods enforce the size limits.
            listContentChat = new List<ChatData>(maxLengthChat);
            listContentNotify = new List<ChatData>(maxLengthNotify);
            listContentAdmin = new List<ChatData>(maxLengthAdmin);
            timeCheck = 0f;
            // The icon panel is the default choice, and the chat starts collapsed.
            ShowListIconChat();
            HideChat();
        }


        public void ToggleChat()
        {
            // ShowChat and HideChat write isOn, which raises onValueChanged again only when the
            // value actually changes, so this handler re-enters at most once and then stops.
            if (toggleChat.isOn)
            {
                ShowChat();
            }
            else
            {
                HideChat();
            }       
           
        }
        /// <summary>
        /// Khi bấm enter chỉ ShowChat
        /// </summary>
        public void ClickEnter()
        {
            ShowChat();

            // ShowChat has already set isOn to true, so this assignment raises no further change
            // event.
            toggleChat.isOn = true;
        }

        public void SetChatUIViewer(bool isShow)
        {
            // Shows or hides only the toggle object; the stored lines and the transcript text are
            // untouched.
            toggleChat.gameObject.SetActive(isShow);
        }
        public void HideChat()
        {
            // Collapsed view: the input panel is hidden, the text drops to 0.7 alpha through
            // SetImageBoxChat, and the transcript area becomes 680 by 260 at y 51.
            toggleChat.isOn = false;
            isShowBoxChat = false;
            SetImageBoxChat(isShowBoxChat);
            PrintMessenger();
            markTextImg.GetComponent<RectTransform>().sizeDelta = new Vector2(680.0f, 260.0f);
            markTextImg.GetComponent<RectTransform>().localPosition = new Vector2(-165.0f, 51.0f);
        }

        public void ShowChat()
        {
            // Expanded view: the input panel is shown, the text is fully opaque, and the
            // transcript area shrinks to 537 by 130 at y -41.
            toggleChat.isOn = true;
            isShowBoxChat = true;
            SetImageBoxChat(isShowBoxChat);
            PrintMessenger();
            markTextImg.GetComponent<RectTransform>().sizeDelta = new Vector2(537.0f, 130.0f);
            markTextImg.GetComponent<RectTransform>().localPosition = new Vector2(-165.0f, -41.0f);
        }

        /// <summary>
        /// Bật box chatshow
        /// </summary>
        /// <param name="show"></param>
        public void SetImageBoxChat(bool show)
        {
            // Only the panel's active state and the transcript's alpha change; the colors inside
            // the rich-text tags stay as they are.
            if(show){
                boxChatShow.gameObject.SetActive(true);
                contentChat.color = new Color(1,1,1,1);
            }else{
                boxChatShow.gameObject.SetActive(false);
                contentChat.color = new Color(1, 1, 1, 0.7f);
            }
        }

        // hàm thực hiện việc gửi tin nhắn ở khung chat nhập thủ công
        void SendMessenger()
        {
            string messenger = inputChat.text;

            // Example: "ok" (2 characters) is not sent, and a valid message sent 0.5 seconds after
            // the previous one is not sent either; in both cases the text stays in the field.
            if (messenger.Length >= 3 && timeCheck >= 1)
            {
                SendChatInGame(messenger);

                inputChat.text = string.Empty;
                // Resetting here starts the next one-second wait.
                timeCheck = 0f;

                HideChat();
                toggleChat.isOn = false;
            }
        }
        #endregion
        #region event
        /// <summary>
        /// Tạo dòng chat new
        /// </summary>
        /// <param name="chatData"></param>
        private void CreateNewLineChat(ChatData chatData)
        {
            // The default target is the last slot; if the list holds null entries, index ends at
            // the last null found. Entries before index move one place toward 0, which drops the
            // entry at 0, and the new line goes at index. Example with 8 full entries a to h:
            // index is 7 and the list becomes b to h followed by the new line, so the newest is
            // last.
            int index = maxLengthChat - 1;

            for (int i = 0; i < listContentChat.Count; i++)
            {
                if (listContentChat[i] == null)
                {
                    index = i;
                }
            }
            // bắt đầu từ vị trí thứ 0, chọn đồng xu đầu tiên (index = 0), chọn giá trị index + 1 bên cạnh nó để gán đè lên giả trị của nó trong mảng
            for (int i = 0; i < index; i++)
            {
                listContentChat[i] = listContentChat[i + 1];
            }
            listContentChat[index] = chatData;
        }

        /// <summary>
        /// Tạo dòng chat notify
        /// </summary>
        /// <param name="chatData"></param>
        private void CreateNewLineNotify(ChatData chatData)
        {
            // Same shift as CreateNewLineChat on the 4-slot notify list: with a, b, c, d, a new e
            // gives b, c, d, e.
            int index = maxLengthNotify - 1;

            for (int i = 0; i < listContentNotify.Count; i++)
            {
                if (listContentNotify[i] == null)
                {
                    index = i;
                }
            }
            // bắt đầu từ vị trí thứ 0, chọn đồng xu đầu tiên (index = 0), chọn giá trị index + 1 bên cạnh nó để gán đè lên giả trị của nó trong mảng
            for (int i = 0; i < index; i++)
            {
                listContentNotify[i] = listContentNotify[i + 1];
            }
            listContentNotify[index] = chatData;
        }

        private void CreateNewLineAdmin(ChatData chatData)
        {
            // Same shift on the 2-slot admin list: with a, b, a new c gives b, c.
            int index = maxLengthAdmin - 1;

            for (int i = 0; i < listContentAdmin.Count; i++)
            {
                if (listContentAdmin[i] == null)
                {
                    index = i;
                }
            }
            // bắt đầu từ vị trí thứ 0, chọn đồng xu đầu tiên (index = 0), chọn giá trị index + 1 bên cạnh nó để gán đè lên giả trị của nó trong mảng
            for (int i = 0; i < index; i++)
            {
                listContentAdmin[i] = listContentAdmin[i + 1];
            }
            listContentAdmin[index] = chatData;
        }
        #endregion

        #region print_function
        // hàm in ra màn hình giao diện
        private void PrintMessenger()
        {
            // Lines are printed as notifications, then admin lines, then chat, each group oldest
            // first.
            string content_add_lines = string.Empty;

            if (listContentChat.Count + listContentNotify.Count + listContentAdmin.Count <= maxLengthChat)
            {
                // When all three lists fit in maxLengthChat lines together, every entry is
                // printed.
                content_add_lines = GetMessageNotify(listContentNotify.Count);
                content_add_lines += GetMessageAdmin(listContentAdmin.Count);
                content_add_lines += GetMessageChat(listContentChat.Count);
            }
            else if (listContentNotify.Count <= maxLengthNotify)
            {
                // Otherwise notifications and admin lines keep all their entries, and chat gets
                // the lines that remain, taken from its newest end. Example: 3 notify, 2 admin and
                // 8 chat lines make 13 in total, so chat shows only its newest 8 - 3 - 2 = 3.
                content_add_lines = GetMessageNotify(listContentNotify.Count);
                content_add_lines += GetMessageAdmin(listContentAdmin.Count);
                content_add_lines += GetMessageChat(maxLengthChat - listContentNotify.Count - listContentAdmin.Count);
            }
            else if (listContentNotify.Count > maxLengthNotify && listContentChat.Count >= maxLengthChat - maxLengthNotify)
            {
                content_add_lines = GetMessageNotify(maxLengthNotify);
                content_add_lines += GetMessageAdmin(listContentAdmin.Count);
                content_add_lines += GetMessageChat(maxLengthChat - maxLengthNotify);
            }
            else if (listContentNotify.Count > maxLengthNotify && listContentChat.Count < maxLengthChat - maxLengthNotify)
            {
                content_add_lines = GetMessageNotify(maxLengthChat - listContentChat.Count);
                content_add_lines += GetMessageAdmin(listContentAdmin.Count);
                content_add_lines += GetMessageChat(listContentChat.Count);
            }
            else
            {
                content_add_lines = GetMessageNotify(maxLengthNotify);
                content_add_lines += GetMessageAdmin(listContentAdmin.Count);
                content_add_lines += GetMessageChat(maxLengthChat - maxLengthNotify);
            }
            // The whole text is replaced each time, so the shown text always matches the current
            // lists.
            contentChat.text = content_add_lines;
        }

        private string GetMessageChat(int number)
        {
            string message = string.Empty;
            // Takes the last number entries, so the newest lines are returned; Math.Max keeps the
            // start at 0 when number exceeds Count. Example: Count 8 and number 3 give indices 5,
            // 6 and 7.
            int start_line = Math.Max(0, listContentChat.Count - number);

            for (int i = start_line; i < listContentChat.Count; i++)
            {
                if (listContentChat[i] != null)
                {
                    message += GetText(listContentChat[i]) + Environment.NewLine;
                }
            }
            return message;
        }

        private string GetMessageNotify(int number)
        {
            string message = string.Empty;
            // Same newest-at-the-end selection as GetMessageChat; a number equal to Count returns
            // the whole list, and null entries are skipped.
            int start_line = listContentNotify.Count - number;

            for (int i = start_line; i < listContentNotify.Count; i++)
            {
                if (listContentNotify[i] != null)
                {
                    message += GetText(listContentNotify[i]) + Environment.NewLine;
                }
            }
            return message;
        }

        private string GetMessageAdmin(int number)
        {
            string message = string.Empty;
            // Same selection for the admin list.
            int start_line = listContentAdmin.Count - number;

            for (int i = start_line; i < listContentAdmin.Count; i++)
            {
                if (listContentAdmin[i] != null)
                {
                    message += GetText(listContentAdmin[i]) + Environment.NewLine;
                }
            }
            return message;
        }
        #endregion

        private string GetText(ChatData chatData)
        {
            string messenger = string.Empty;
            // The layout is chosen by chatType and, for NOTIFY, by serverType; any other
            // combination returns an empty string, which the GetMessage methods still turn into a
            // blank line.
            if(chatData.chatType == CHAT_TYPE.CHAT)
            {
                if(!chatData.isPlayer)
                {
                    // Names are shortened by Utils.formatUsername to 12; yellow marks other
                    // players, and orange marks the local player.
                    messenger = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.YELLOW, true) + ": " + chatData.content;
                }
                else
                {
                    messenger = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE, true) + ": " + chatData.content;
                }
            }
            else if(chatData.chatType == CHAT_TYPE.NOTIFY)
            {
                if(chatData.serverType == NOTIFICATION_TYPE.BIG_FISH)
                {
                    // Big-fish line: the name in orange, a localized win phrase, then the amount
                    // from Utils.formatMoney followed by the localized currency name, also in
                    // orange.
                    messenger = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE, true) + " " + MyLocalization.GetText("FP_WIN_BIG_FISH") + " " + SetColorText(Utils.formatMoney(chatData.rewardMoney, false) + " " + MyLocalization.GetText("FP_BALANCE_NAME"), COLOR_CHAT.ORANGE, true);
                }
                else if(chatData.serverType == NOTIFICATION_TYPE.JACKPOT)
                {
                    // The jackpot line differs in coloring its phrase with TAKE_JACKPOT and
                    // passing false for isBlur.
                    messenger = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE, false) + " " + SetColorText(MyLocalization.GetText("FP_TAKE_JACKPOT"), COLOR_CHAT.TAKE_JACKPOT, false) + " " + SetColorText(Utils.formatMoney(chatData.rewardMoney, false) + " " + MyLocalization.GetText("FP_BALANCE_NAME"), COLOR_CHAT.ORANGE, false);
                }
                else if(chatData.serverType == NOTIFICATION_TYPE.ADMIN)
                {
                    // Admin notices reuse the NOTIFY path: the sender's name in yellow, then the
                    // content in red after a colon.
                    messenger = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.YELLOW, true) + ": " + SetColorText(chatData.content, COLOR_CHAT.RED, true);
                }
            }

            return messenger;
        }
		#region FastChat_IconChat
        void ShowListFastChat()
        {
            // The two panels are mutually exclusive, and the button for the panel already showing
            // is made non-interactable.
            boxFastChat.SetActive(true);
            boxChatIcon.SetActive(false);
            btnShowBoxFastChat.interactable = false;
            btnShowBoxIconChat.interactable = true;
        }

        void ShowListIconChat()
        {
            boxFastChat.SetActive(false);
            boxChatIcon.SetActive(true);
            btnShowBoxFastChat.interactable = true;
            btnShowBoxIconChat.interactable = false;
        }

        public void ClearAllChat()
        {
            // HideChat runs first and prints the old content; the lists are then replaced with new
            // empty ones, and the text is blanked directly.
            HideChat();
            listContentChat = new List<ChatData>(maxLengthChat);
            listContentNotify = new List<ChatData>(maxLengthChat);
            listContentAdmin = new List<ChatData>(maxLengthAdmin);

            contentChat.text = string.Empty;
        }
        #endregion

        /// <summary>
        /// Format text hieu ứng màu
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="isBlur"></param>
        /// <returns></returns>
        private string SetColorText(string text, COLOR_CHAT color, bool isBlur = true)
        {
            // Wraps text in a Unity rich-text color tag. The BLUR variants use the same hues with
            // a lower alpha byte (B3 instead of ff), NONE returns the text unchanged, and any
            // color not listed returns an empty string.
            string messenger = string.Empty;

            switch (color)
            {
                case COLOR_CHAT.YELLOW:
                    messenger = "<color=#ffff00ff>" + text + "</color>";
                    break;
                case COLOR_CHAT.BLUE:
                    messenger = "<color=#0000ffff>" + text + "</color>";
                    break;
                case COLOR_CHAT.GREEN:
                    messenger = "<color=#008000ff>" + text + "</color>";
                    break;
                case COLOR_CHAT.RED:
                    messenger = "<color=#ff0000ff>" + text + "</color>";
                    break;
                case COLOR_CHAT.ORANGE:
                    messenger = "<color=#ffa500ff>" + text + "</color>";
                    break;
                // mờ
                case COLOR_CHAT.BLUR_YELLOW:
                    messenger = "<color=#FFFF00B3>" + text + "</color>";
                    break;
                case COLOR_CHAT.BLUR_BLUE:
                    messenger = "<color=#0000FFB3>" + text + "</color>";
                    break;
                case COLOR_CHAT.BLUR_GREEN:
                    messenger = "<color=#008000B3>" + text + "</color>";
                    break;
                case COLOR_CHAT.BLUR_RED:
                    messenger = "<color=#FF0000B3>" + text + "</color>";
                    break;
                case COLOR_CHAT.BLUR_ORANGE:
                    messenger = "<color=#FFA500B3>" + text + "</color>";
                    break;
                // mặc định
                case COLOR_CHAT.NONE:
                    messenger = text;
                    break;
                case COLOR_CHAT.TAKE_JACKPOT:
                    messenger = "<color=#FBFF00FF>" + text + "</color>";
                    break;
            }
            return messenger;
        }

        /// <summary>
        /// 1. Hàm gửi 1 tin nhắn chat bình thường
        /// </summary>
        public void SendChatInGame(string messenger)
        {
            // Key 1 carries the message kind and key 2 the payload; SendChatIcon uses the same
            // keys with EMOTICON and the icon number.
            MST_Client_Chat_Ingame(new Dictionary<byte, object> { { 1, CHAT_TYPE_INGAME.CONTENT },
            { 2, messenger} });
        }

        // hành động khi ấn nút để gửi đi dòng tin nhắn
        private void SendFastChat(int i)
        {
            // Fast chat skips SendMessenger's length and time checks and does not reset timeCheck.
            HideChat();
            toggleChat.isOn = false;

            string text = FastChatText(i);
            SendChatInGame(text);
        }
        // hành động khi tin nhắn icon được gửi
        void SendChatIcon(int type)
        {
            HideChat();
            toggleChat.isOn = false;

            MST_Client_Chat_Ingame(new Dictionary<byte, object> { { 1, CHAT_TYPE_INGAME.EMOTICON },
            { 2, type } });
        }
        /// <summary>
        /// Hiển thị tin nhắn đã được gửi đi thành công từ phía nào đó
        /// </summary>
        public void ShowMessengerChat(string name, string content, bool isPlayer = false)
        {
            // Sending adds no line locally; a message appears only when this method is called with
            // it, and isPlayer picks orange over yellow for the name.
            ChatData chatData = new ChatData(name, content, isPlayer, CHAT_TYPE.CHAT);
            // hien thị lên
            if (listContentChat.Count < maxLengthChat)
            {
                // Below 8 entries the line is appended; at 8, CreateNewLineChat drops the oldest,
                // so the count stays 8.
                listContentChat.Add(chatData);
            }
            else
            {
                CreateNewLineChat(chatData);
            }
            PrintMessenger();
        }

        /// <summary>
        /// Hiển thị tin nhắn tới tất cả người chơi ăn tiền lớn
        /// </summary>
        public void ShowMessengerNotify(string userName, string content, NOTIFICATION_TYPE notifyType)
        {
            ChatData chatData = new ChatData(userName, content, notifyType, CHAT_TYPE.NOTIFY);
            // hien thị lên
            if (listContentNotify.Count < maxLengthNotify)
            {
                // Appended while fewer than 4 notifications are stored; after that the oldest is
                // shifted out.
                listContentNotify.Add(chatData);
            }
            else
            {
                CreateNewLineNotify(chatData);
            }
            
            PrintMessenger();
        }

        public void ShowMessengerNotify(string userName, long reward, NOTIFICATION_TYPE notifyType)
        {
            // Same bounding as the string overload, with the amount passed as a long.
            ChatData chatData = new ChatData(userName, reward, notifyType, CHAT_TYPE.NOTIFY);
            // hien thị lên
            if (listContentNotify.Count < maxLengthNotify)
            {
                listContentNotify.Add(chatData);
            }
            else
            {
                CreateNewLineNotify(chatData);
            }

            PrintMessenger();
        }

        public void ShowMessengerAdmin(string userName, string content, NOTIFICATION_TYPE notifyType)
        {
            // Admin lines are stored as CHAT_TYPE.NOTIFY, so GetText formats them by notifyType,
            // but they are kept in their own 2-slot list.
            ChatData chatData = new ChatData(userName, content, notifyType, CHAT_TYPE.NOTIFY);
            if(listContentAdmin != null)
            {
                if (listContentAdmin.Count < maxLengthAdmin)
                {
                    listContentAdmin.Add(chatData);
                }
                else
                {
                    CreateNewLineAdmin(chatData);
                }
            }
            PrintMessenger();
        }

        public string FastChatText(int i)
        {
            // Returns one of six preset phrases for 0 to 5; any other index gives an empty string.
            string text = string.Empty;

            if (i == 0)
            {
                text = "Té đê";
            }
            else if (i == 1)
            {
                text = "Lại quả, lại quả";
            }
            else if (i == 2)
            {
                text = "Ăn hôi ít thôi";
            }
            else if (i == 3)
            {
                text = "Á Đù";
            }
            else if (i == 4)
            {

                text = "Hàng về";
            }
            else if (i == 5)
            {
                text = "Xuân quá";
            }

            return text;
        }

        public bool GetState(){
            // True only from ShowChat until the next HideChat.
            return isShowBoxChat;
        }
    }
}
