/*
 * Drives the lobby chat panel. On Awake it finds its UI children by path and sets up its lists. It
 * sends typed lines to the server and renders incoming chat into one rich-text board, next to a
 * jackpot ranking box and an admin notice box. Incoming messages fill a rolling list capped at
 * maxLengthChat entries, and each arrival rebuilds the whole board string in PrintMessenger, which
 * shares that cap between notice lines and chat lines. The panel slides between two local
 * positions from a toggle button, and sends are throttled to one per second.
 */
using BaseNetWork;
using DG.Tweening;
using MyTween;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DorreRix
{
    public class ChatLobby : MonoBehaviour
    {
        private InputField inputChat;
        private Text contentChat;
        private Button btnSendChat;
        /// <summary>
        /// Holds at most maxLengthChat chat entries, with the oldest at index 0; once the list is
        /// full, CreateNewLineChat drops the oldest to make room for the newest.
        /// </summary>
        private List<ChatData> listContentChat; // The actual content that needs to be printed on broad
        /// <summary>
        /// Notice entries that PrintMessenger places above the chat lines; when both lists are
        /// large, only maxLengthNotify of them are shown.
        /// </summary>
        private List<ChatData> listContentNotify; // Nội dung dùng để fix khi người send sai định dạng
        /// <summary>
        /// Seconds since the last accepted send, grown in Update; SendMessenger needs at least 1
        /// before it sends again.
        /// </summary>
        private float timeCheck;

        /// <summary>
        /// Show/ Hide Box chat
        /// </summary>
        private Button btnShowBoxChat;

        private GameObject imgArow;
        private bool isShow; // Check Show / Hide Box Chat
        /// <summary>
        /// Time.time of the last accepted toggle, used to ignore clicks while a slide is still
        /// running.
        /// </summary>
        private float lastClick;
        /// <summary>
        /// Length of one slide tween in seconds, and also the minimum gap between accepted toggle
        /// clicks.
        /// </summary>
        private const float TIME_RUN = 0.5f; // Thời gian chạy 
        private Text textNotifyJackpot;
        private Text textAdmin;
        /// <summary>
        /// Total lines on the chat board, notices and chat together; with 13 here and
        /// maxLengthNotify at 3, an overfull board shows 3 notices and 10 chat lines.
        /// </summary>
        private int maxLengthChat = 13;
        private int maxLengthNotify = 3;
        /// <summary>
        /// Only x differs between the two positions, so the panel moves 537 units sideways (from
        /// -383 to -920).
        /// </summary>
        private Vector3 posShow = new Vector3(-383f, -20f, 0f);
        private Vector3 posHide = new Vector3(-920f, -20f, 0f);
        /// <summary>
        /// Row caps for the jackpot ranking box and the admin notice box.
        /// </summary>
        private int NUMBER_ROW_JACKPOT = 8;
        private int NUMBER_ROW_ADMIN =5;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            // UI references are resolved before the lists are created, and both happen in Awake,
            // before any incoming message reaches PrintMessenger.
            CreateUI();
            SetUpChat();
        }

        private void CreateUI()
        {
            // Children are found by their path under this object, so renaming or moving them in
            // the hierarchy breaks these lookups.
            inputChat = Utils.FindChildByName<InputField>(gameObject, "InputField");
            contentChat = Utils.FindChildByName<Text>(gameObject, "boxChat/Scroll View/Viewport/Content/textContent");
            btnSendChat = Utils.FindChildByName<Button>(gameObject, "btnEnter");
            btnSendChat.onClick.AddListener(SendMessenger);
            btnShowBoxChat = Utils.FindChildByName<Button>(gameObject, "btnShowBoxChat");
            btnShowBoxChat.onClick.AddListener(ClickShowList);

            // PlayRun mirrors this arrow through its x scale to match the panel state.
            imgArow = transform.Find("btnShowBoxChat/iconArow").gameObject;

            textNotifyJackpot = Utils.FindChildByName<Text>(gameObject, "boxRank/content");
            textAdmin = Utils.FindChildByName<Text>(gameObject, "boxAdminNotifi/content");
        }

        private void ClickShowList()
        {
            // Ignores clicks that arrive within TIME_RUN of the last accepted one, so a new slide
            // cannot start mid-tween; a click at 10.2 s after one at 10.0 s is dropped.
            if (Time.time < lastClick + TIME_RUN)
            {
                return;
            }
            lastClick = Time.time;
            isShow = !isShow;
            PlayRun();
        }

        private void PlayRun()
        {
            // Hiding slides from posShow to posHide and sets the arrow's x scale to -1; showing
            // does the reverse and restores scale 1. isShow starts false, so the first click shows
            // the panel.
            if (!isShow)
            {
                TweenManager.Instance.PlayTween(transform, TweenType.LOCAL_POSITION, 0f, posShow, posHide, TIME_RUN, 0f, Ease.Linear, false, false);
                imgArow.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                TweenManager.Instance.PlayTween(transform, TweenType.LOCAL_POSITION, 0f, posHide, posShow, TIME_RUN, 0f, Ease.Linear, false, false);
                imgArow.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Chat dùng để chứa nội dung tin nhắn
        /// </summary>
        private void SetUpChat()
        {
            // This sets capacity only, so Count starts at 0 and ShowMessengerChat appends until
            // the cap is reached.
            listContentChat = new List<ChatData>(maxLengthChat);
            listContentNotify = new List<ChatData>(maxLengthChat);
            
            // Starting at 0 means the first send goes through only after Update has added up one
            // second.
            timeCheck = 0f;
        }

        private void Update()
        {
            // Adds real frame time for the one-second send throttle in SendMessenger.
            timeCheck += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Enter sends only when the chat InputField itself has focus; focus is then set
                // back and OnSelect is called so the field stays active for the next line.
                if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null && EventSystem.current.currentSelectedGameObject.gameObject == inputChat.gameObject)
                {
                    SendMessenger();
                    EventSystem.current.SetSelectedGameObject(inputChat.gameObject);
                    inputChat.OnSelect(null);
                }
            }


            // While any Control or Command key is held, the input text is cleared on every frame.
            if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
            {
                inputChat.text = string.Empty;
            }
        }

        public void ShowMessengerChat(ChatObject chatObj, bool isPlayer)
        {
            // Đây là hàm dùng update nội dung tin nhắn
            // Trở về form chuẩn của content string
            // NỘI DUNG TRONG CONTENT CẦN CHỈ CÓ THE 3 MÀU DÙNG TRONG ENUM
            ChatData chatData = new ChatData(chatObj.NickName, chatObj.Content, isPlayer, CHAT_TYPE.CHAT);
            // Below the cap the entry is appended; at the cap CreateNewLineChat shifts out the
            // oldest so Count stays at maxLengthChat. Either way the whole board is then rebuilt.
            if (listContentChat.Count < maxLengthChat)
            {
                listContentChat.Add(chatData);
            }
            else
            {
                CreateNewLineChat(chatData);
            }
            PrintMessenger();
        }

        /// <summary>
        /// Thông báo tin nhắn
        /// </summary>
        /// <param name="userName">Tên của người chơi</param>
        /// <param name="content">Nội dung tin nhắn</param>
        /// <param name="notifyType">Loại tin nhắn</param>
        public void ShowMessengerNotify(string userName, string content, NOTIFICATION_TYPE notifyType)
        {
            // Refreshes the admin notice box from the notify list cached in CacheChatManager.
            SetInfoAdminChat();
        }

        private void CreateNewLineNotify(ChatData chatData)
        {
            // Uses the same rolling insert as CreateNewLineChat, applied to listContentNotify.
            int index = maxLengthChat - 1;
            for (int i = 0; i < listContentNotify.Count; i++)
            {
                if (listContentNotify[i] == null)
                {
                    index = i;
                }
            }
            for (int i = 0; i < index; i++)
            {
                listContentNotify[i] = listContentNotify[i + 1];
            }
            listContentNotify[index] = chatData;
        }

        private void SendMessenger()
        {
            string chatMs = inputChat.text;
            // Sends only non-empty text, and only once a second has passed since the last send; a
            // rejected attempt leaves the typed text in the field.
            if (chatMs.Length >= 1 && timeCheck >= 1) {
                SendChatLobby(chatMs);
                inputChat.text = string.Empty;
                timeCheck = 0f;
            }
        }

        /// <summary>
        /// Gửi nội dung chat lên server
        /// </summary>
        /// <param name="messenger">nội dung chat</param>
        public void SendChatLobby(string messenger)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            // The message text travels under key 1 of the dictionary handed to
            // SendRequest.MST_Client_Chat_Lobby.
            data[1] = messenger;
            SendRequest.MST_Client_Chat_Lobby(data);
        }

        private void CreateNewLineChat(ChatData chatData)
        {
            // The insert slot defaults to the last index, or becomes the last null slot if one
            // exists. Entries before the slot move down one place, dropping index 0. Example: for
            // a full list A..M with no nulls, B..M move to 0..11 and the new entry lands at 12.
            // Callers reach this only when the list already holds maxLengthChat entries.
            int index = maxLengthChat - 1;
            for (int i = 0; i < listContentChat.Count; i++)
            {
                if (listContentChat[i] == null)
                {
                    index = i;
                }
            }
            for (int i = 0; i < index; i++)
            {
                listContentChat[i] = listContentChat[i + 1];
            }
            listContentChat[index] = chatData;
        }

        private void PrintMessenger()
        {
            string messenger = string.Empty;

            // Splits the board between notices and chat so the total stays within maxLengthChat,
            // and no branch asks for more lines than a list holds. Example: 5 notices and 12 chats
            // exceed 13, and with more than 3 notices and at least 10 chats the board shows 3
            // notices and 10 chats. With 5 notices and 6 chats, the first branch shows all 11.
            if (listContentChat.Count + listContentNotify.Count <= maxLengthChat)
            {
                // Điều kiện đủ số tin nhắn
                messenger = GetMessageNotify(listContentNotify.Count);
                messenger += GetMessageChat(listContentChat.Count);
            }
            else if (listContentNotify.Count <= maxLengthNotify)
            {
                // Chỉ đủ cho thông báo, không đủ cho tin nhắn
                messenger = GetMessageNotify(listContentNotify.Count);
                messenger += GetMessageChat(maxLengthChat - listContentNotify.Count);
            }
            else if (listContentNotify.Count > maxLengthNotify && listContentChat.Count >= maxLengthChat - maxLengthNotify)
            {
                // Lượng thông báo và lượng tin nhắn đều đủ lớn
                messenger = GetMessageNotify(maxLengthNotify);
                messenger += GetMessageChat(maxLengthChat - maxLengthNotify);
            }
            else if (listContentNotify.Count > maxLengthNotify && listContentChat.Count < maxLengthChat - maxLengthNotify)
            {
                // Thiếu tin nhắn
                messenger = GetMessageNotify(maxLengthChat - listContentChat.Count);
                messenger += GetMessageChat(listContentChat.Count);
            }
            else
            {
                // Thiếu cả ngôn từ lẫn thông báo
                messenger = GetMessageNotify(maxLengthNotify);
                messenger += GetMessageChat(maxLengthChat - maxLengthNotify);
            }
            // The finished board shows notices first, oldest to newest, then chat lines, newest
            // first.
            contentChat.text = messenger;
        }

        /// <summary>
        /// Đảo thứ tự list bảng tin người chơi
        /// </summary>
        /// <param name="number">Số lượng bảng tin được hiển thị</param>
        /// <returns></returns>
        private string GetMessageChat(int number)
        {
            string messenger = string.Empty;
            // Walks back from the newest entry, so chat reads newest first, and null slots are
            // skipped. number must not exceed Count, or the lower bound turns negative.
            for (int i = listContentChat.Count - 1; i >= listContentChat.Count - number; i--)
            {
                if (listContentChat[i] != null)
                {
                    messenger += GetText(listContentChat[i]) + Environment.NewLine;
                }
            }

            return messenger;
        }

        private string GetMessageNotify(int number)
        {
            string messenger = string.Empty;
            // Takes the last number notices in stored order, so they read oldest to newest. number
            // must not exceed Count.
            for (int i = listContentNotify.Count - number; i < listContentNotify.Count; i++)
            {
                if (listContentNotify[i] != null)
                {
                    messenger += GetText(listContentNotify[i]) + Environment.NewLine;
                }
            }

            return messenger;
        }

        /// <summary>
        /// Chuyển đổi chat về dạng găn màu và hỗ trợ chuyển đổi cho hệ phát triển
        /// </summary>
        /// <param name="chatData">nội dung cần chuyển đổi về dạng chat</param>
        /// <returns>trả về string</returns>
        private string GetText(ChatData chatData)
        {

            string text = string.Empty;
            // Chat entries color the name yellow, or orange when isPlayer is set, and notices are
            // formatted by notification type. Any other chat type or notification type yields an
            // empty string, which still takes its own line on the board. Names pass through
            // Utils.formatUsername with a limit of 12 before coloring.
            if (chatData.chatType == CHAT_TYPE.CHAT)
            {
                // Tin nhắn thông thường
                if(!chatData.isPlayer)
                {
                    text = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.YELLOW) + ": " + chatData.content;
                }
                else
                {
                    text = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE) + ": " + chatData.content;
                }
               
            }
            else if (chatData.chatType == CHAT_TYPE.NOTIFY)
            {
                // Tin nhắn thông báo
                if (chatData.serverType == NOTIFICATION_TYPE.BIG_FISH)
                {
                    // Bổ sung cho tin nhắn bắn trúng tôm hùm - TL chúc mừng player deptrai bắn tôm hùm quay được 2.000 xu
                    text = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE) + " " + MyLocalization.GetText("TLN_WIN") + " " + SetColorText(Utils.formatMoney(chatData.rewardMoney, false) + " " + MyLocalization.GetText("TLN_COIN"), COLOR_CHAT.ORANGE);
                }
                else if (chatData.serverType == NOTIFICATION_TYPE.JACKPOT)
                {
                    // Bổ sung tin nhắn bắn ăn Jackpot - TL chúc mừng player deptrai vừa nổ hủ và quay được 2.000 xu
                    text = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.ORANGE,false) + " "
                        + SetColorText(MyLocalization.GetText("TLN_TAKE_JACKPOT_CHAT"), COLOR_CHAT.TAKE_JACKPOT, false) + " "
                        + SetColorText(Utils.formatMoney(chatData.rewardMoney, false) + " " + MyLocalization.GetText("TLN_COIN"), COLOR_CHAT.ORANGE, false);
                }
                else if(chatData.serverType == NOTIFICATION_TYPE.ADMIN)
                {
                    // Admin notices show the name in yellow and the content in red.
                    text = SetColorText(Utils.formatUsername(chatData.name, 12), COLOR_CHAT.YELLOW) + ": " + SetColorText(chatData.content, COLOR_CHAT.RED);
                }
            }

            return text;
        }

        /// <summary>
        /// Hàm dùng để set màu cho chữ
        /// </summary>
        /// <param name="text">nội dung cần set</param>
        /// <param name="color">loại màu</param>
        /// <param name="isBlur">Có làm mờ chữ hay không</param>
        /// <returns></returns>
        private string SetColorText(string text, COLOR_CHAT color, bool isBlur = true)
        {
            string colorText = string.Empty;
            // Wraps the text in a rich-text color tag. The BLUR_ variants keep the same hues with
            // alpha B3 instead of FF, so they draw partly transparent. NONE returns the text as
            // is, and a value with no case returns an empty string.
            switch (color)
            {
                case COLOR_CHAT.YELLOW:
                    colorText = "<color=#ffff00ff>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUE:
                    colorText = "<color=#0000ffff>" + text + "</color>";
                    break;

                case COLOR_CHAT.GREEN:
                    colorText = "<color=#008000ff>" + text + "</color>";
                    break;

                case COLOR_CHAT.RED:
                    colorText = "<color=#ff0000ff>" + text + "</color>";
                    break;

                case COLOR_CHAT.ORANGE:
                    colorText = "<color=#ffa500ff>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUR_YELLOW:
                    colorText = "<color=#FFFF00B3>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUR_BLUE:
                    colorText = "<color=#0000FFB3>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUR_GREEN:
                    colorText = "<color=#008000B3>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUR_RED:
                    colorText = "<color=#FF0000B3>" + text + "</color>";
                    break;

                case COLOR_CHAT.BLUR_ORANGE:
                    colorText = "<color=#FFA500B3>" + text + "</color>";
                    break;
                case COLOR_CHAT.NONE:
                    colorText = text;
                    break;
                case COLOR_CHAT.TAKE_JACKPOT:
                    colorText = "<color=#FBFF00FF>" + text + "</color>";
                    break;
            }
            return colorText;
        }

        public void SendRequestTakeJackpot()
        {
            // Does nothing while MyNetworkManager reports no connection; otherwise it sends an
            // empty payload that asks for the jackpot ranking.
            if (!MyNetworkManager.Inst.IsConnecting)
            {
                return;
            }
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            SendRequest.MST_Client_Rank_Take_Jackpot(data);
        }

        public void SetInfoTopJackpot(TopTakeJackpotModel[] data)
        {
            // Rebuilds the ranking box from scratch and skips entries past NUMBER_ROW_JACKPOT, so
            // a 10-entry array shows entries 0 to 7 in array order.
            textNotifyJackpot.text = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                if (i < NUMBER_ROW_JACKPOT && textNotifyJackpot != null)
                {
                    // Each row colors the date white, the nickname green and the amount yellow,
                    // with localized labels between them.
                    textNotifyJackpot.text += string.Format("<color=#ffffff>{0}</color> <color=#1aff1a>{1}</color> {2} <color=#ffff1a>{3}</color> {4}\n",
                        data[i].CreateDate.ToString(),
                        data[i].NickName,
                        MyLocalization.GetText("FP_TAKE_JACKPOT"),
                        Utils.formatMoney(data[i].RewardMoney, false),
                        MyLocalization.GetText("FP_BALANCE_NAME"));
                }
            }
        }

        private void SetInfoAdminChat()
        {
            textAdmin.text = string.Empty;
            int count = 0;
            // Walks newest to oldest and caps the shown rows with NUMBER_ROW_ADMIN.
            for (int i = CacheChatManager.Instance.listNotify.Count - 1; i >= 0; i--)
            {
                // count rises on every pass, so older notices are walked but not written. With 8
                // cached notices, indices 7 down to 3 are written and 2 to 0 are passed over.
                if (count < NUMBER_ROW_ADMIN && textAdmin != null)
                {
                    textAdmin.text += SetColorText(Utils.formatUsername(CacheChatManager.Instance.listNotify[i].NickName, 12), COLOR_CHAT.YELLOW) + ": "
                        + SetColorText(CacheChatManager.Instance.listNotify[i].Content, COLOR_CHAT.RED) + "\n";
                }
                count++;
            }
        }
    }

    /// <summary>
    /// class InfoChat
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ChatObject
    {
        /// <summary>
        /// A plain holder for one chat line; ShowMessengerChat copies NickName and Content from it
        /// into a ChatData and does not read ChatTime.
        /// </summary>
        public ChatObject(string nickName, string content, DateTime chatTime)
        {
            NickName = nickName;
            Content = content;
            ChatTime = chatTime;
        }

        public string NickName { get; set; }
        public DateTime ChatTime { get; set; }
        public string Content { get; set; }
    }
}
