/*
 * Drives the lobby panel through child objects found by path. Awake wires the texts and buttons,
 * builds the hidden mini-game panels and the mini-game button, and hooks the LobbyController's
 * callbacks. Start then loads the game config. On success, GameConfigLoaded starts the jackpot
 * refresh coroutine and connects to the game server with SendLogin as the connect callback.
 * OnEnable redraws the name, balance and cash-out each time the panel shows, and restarts the
 * refresh once the config is in. The public Handle, Update and Set methods write chat, notices,
 * jackpots and mail counts into the panel.
 */
using System.Collections;
using System.Collections.Generic;
using BaseConnect;
using BaseNetWork;
using DorreRix.Lobby;
using MiniGame;
using MiniSlot;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// Sits on the lobby panel: the player's name and balance, the room jackpots, chat, notices,
    /// the mail badge and the buttons that open the lobby's popups. Opening the lobby loads the
    /// game config, then joins the game server.
    /// </summary>
    public class LobbyView : MonoBehaviour
    {
        public MiniPokerView MiniPokerView;
        public MiniSlotView MiniSlotView;
        public HistoryMiniPokerView HistoryMinipokerView;
        public HelpMiniPokerView HelpMinipokerView;
        public HistoryMiniSlotView HistoryMiniSlotView;
        public HelpMiniSlotView HelpMiniSlotView;

        /// <summary>
        /// Seconds between two reads of the jackpot values from the web API.
        /// </summary>
        private const float JACKPOT_REFRESH = 10f;

        private LobbyController controller;
        /// <summary>
        /// Set only after the config loads without error. The first OnEnable runs before Start, so
        /// it leaves the refresh to GameConfigLoaded, and the refresh never starts before gameData
        /// exists.
        /// </summary>
        private bool configLoaded;
        private ChatLobby chatLobby;
        private Text textName;
        private Text textBalance;
        private Text textJackpotRoom1;
        private Text textJackpotRoom2;
        private Text textNotify;
        private Text textNotifyCash;
        private GameObject mailBadge;
        private Text textNumberMail;
        private Button btnCashOut;
        private GameObject buttonMiniGame;
        /// <summary>
        /// Its HeldPrize is taken off the balance that UpdateInfoView shows.
        /// </summary>
        private MiniGameView miniGameView;

        private void Awake()
        {
            chatLobby = Utils.FindChildByName<ChatLobby>(gameObject, "ChatLobby");
            textName = Utils.FindChildByName<Text>(gameObject, "Info/textName");
            textBalance = Utils.FindChildByName<Text>(gameObject, "Info/textBalance");
            textJackpotRoom1 = Utils.FindChildByName<Text>(gameObject, "Rooms/btnRoom1/textJackpot");
            textJackpotRoom2 = Utils.FindChildByName<Text>(gameObject, "Rooms/btnRoom2/textJackpot");
            textNotify = Utils.FindChildByName<Text>(gameObject, "Notify/textContent");
            textNotifyCash = Utils.FindChildByName<Text>(gameObject, "NotifyCash/textContent");
            textNumberMail = Utils.FindChildByName<Text>(gameObject, "btnMail/badge/textNumber");
            // The badge is the number text's parent; it stays hidden until UpdateNumberMail gets a
            // count above zero.
            mailBadge = textNumberMail.transform.parent.gameObject;
            mailBadge.SetActive(false);

            // Every popup button goes through UIManager's PopupView, which builds each popup on
            // its first opening.
            Utils.FindChildByName<Button>(gameObject, "btnMail").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowMail());
            Utils.FindChildByName<Button>(gameObject, "btnCashIn").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowShop(STATUS_SHOP.CASH_IN));
            // Cash-out is kept in a field because CheckCastOut later shows, hides and enables it.
            btnCashOut = Utils.FindChildByName<Button>(gameObject, "btnCashOut");
            btnCashOut.onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowShop(STATUS_SHOP.CASH_OUT));
            Utils.FindChildByName<Button>(gameObject, "btnHistory").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowHistory());
            Utils.FindChildByName<Button>(gameObject, "btnRank").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowRank());
            Utils.FindChildByName<Button>(gameObject, "btnEvent").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowEvent());
            Utils.FindChildByName<Button>(gameObject, "btnSetting").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowSetting());
            Utils.FindChildByName<Button>(gameObject, "btnHelp").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowHelpV2());
            Utils.FindChildByName<Button>(gameObject, "btnProfile").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowProfileLobby());
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom1").onClick.AddListener(() => JoinRoom(ROOM_TYPE.ROOM_TYPE_1));
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom2").onClick.AddListener(() => JoinRoom(ROOM_TYPE.ROOM_TYPE_2));
            // The third room has no join; it only shows the localized coming-soon text.
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom3").onClick.AddListener(() => Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("COMMING_SOON")));

            // The mini-game button is cloned under the lobby and renamed to its prefab's name,
            // replacing the clone suffix Instantiate adds. It stays hidden until CheckShowMiniGame
            // finds the feature open.
            buttonMiniGame = Instantiate(PrefabControl.ButonMiniGame, transform);
            buttonMiniGame.name = PrefabControl.ButonMiniGame.name;
            miniGameView = buttonMiniGame.AddComponent<MiniGameView>();
            buttonMiniGame.SetActive(false);
            CreateMiniGames();

            // Jackpots come back through GetJackpotValue. Failures are only logged, so a failed
            // fetch leaves the shown jackpots unchanged.
            controller = new LobbyController();
            controller.getJackpotValue = GetJackpotValue;
            controller.getDataFail = Debug.Log;
        }

        /// <summary>
        /// The mini games and their history and help sit on the lobby above its own content, each
        /// hidden until opened. The room groups, the animation event relays and the parts hidden
        /// at first are what the prefabs hold.
        /// </summary>
        private void CreateMiniGames()
        {
            // Poker's room toggles are grouped and its animation relays added before the
            // MiniPokerView component is attached.
            GameObject poker = CreateMiniGamePanel(PrefabControl.MiniPokerPrefab);
            GroupRooms(poker, "MainGame/RoomType/BtnType");
            // The card and result animations raise their events on these two.
            poker.transform.Find("MainGame/Cards").gameObject.AddComponent<ListennerEventSpin>();
            poker.transform.Find("MainGame/TextContent").gameObject.AddComponent<ListennerEventSpin>();
            MiniPokerView = poker.AddComponent<MiniPokerView>();

            GameObject slot = CreateMiniGamePanel(PrefabControl.MiniSlotPrefab);
            GroupRooms(slot, "Bg/PanelSelectRoom/ButtonRoom");
            MiniSlotView = slot.AddComponent<MiniSlotView>();
            // These four slot parts are switched off while the panel is still built, so they start
            // off when the slot is first opened.
            foreach (string hidden in new[] { "Bg/PanelSelectLine", "Bg/PanelEffect/ImageFlare", "Bg/PanelEffect/PanelEffectBigWin", "Bg/PanelEffect/PanelEffectJackpot" })
            {
                slot.transform.Find(hidden).gameObject.SetActive(false);
            }

            HistoryMinipokerView = CreateMiniGamePanel(PrefabControl.HistoryMiniPoker).AddComponent<HistoryMiniPokerView>();
            HelpMinipokerView = CreateMiniGamePanel(PrefabControl.HelpMiniPoker).AddComponent<HelpMiniPokerView>();
            HistoryMiniSlotView = CreateMiniGamePanel(PrefabControl.HistoryMiniSlot).AddComponent<HistoryMiniSlotView>();
            // The slot history starts with its detail closed.
            HistoryMiniSlotView.HideDetail();
            GameObject helpSlot = CreateMiniGamePanel(PrefabControl.HelpMiniSlot);
            // The help text comes from the localization table; a key the table lacks shows as the
            // key itself.
            Utils.FindChildByName<Text>(helpSlot, "PanelMask/Content/TextHelp").text = MyLocalization.GetText("MINI_SLOT_HELP");
            HelpMiniSlotView = helpSlot.AddComponent<HelpMiniSlotView>();

            // All six panels are hidden only after every view has been added and set up.
            foreach (MonoBehaviour view in new MonoBehaviour[] { MiniPokerView, MiniSlotView, HistoryMinipokerView, HelpMinipokerView, HistoryMiniSlotView, HelpMiniSlotView })
            {
                view.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keeps the prefab's name instead of the clone suffix Instantiate adds.
        /// </summary>
        private GameObject CreateMiniGamePanel(GameObject prefab)
        {
            GameObject panel = Instantiate(prefab, transform);
            panel.name = prefab.name;
            return panel;
        }

        /// <summary>
        /// The three room toggles form one group, the first room on.
        /// </summary>
        private static void GroupRooms(GameObject game, string toggleName)
        {
            // The group sits on the toggles' parent. For "MainGame/RoomType/BtnType" that is
            // "MainGame/RoomType", and the toggles are BtnType1, BtnType2 and BtnType3.
            ToggleGroup group = Utils.FindChildByName<ToggleGroup>(game, toggleName.Substring(0, toggleName.LastIndexOf('/')));
            for (int i = 1; i <= 3; i++)
            {
                Toggle toggle = Utils.FindChildByName<Toggle>(game, toggleName + i);
                toggle.group = group;
                // Only toggle 1 is on, so room one is the starting choice.
                toggle.isOn = i == 1;
            }
        }

        private void Start()
        {
            // GameConfigLoaded receives null on success, or an error key that it localizes.
            GameConfig.Instance.Load(GameConfigLoaded);
        }

        /// <summary>
        /// Back from a room: the balance may have changed there, and hiding the lobby stopped the
        /// jackpot refresh.
        /// </summary>
        private void OnEnable()
        {
            // The double balance is cast to long, dropping any fraction: 1234.9 becomes 1234
            // before the held prize comes off.
            UpdateInfoView(MainPlayerInfo.Instance.NickName, (long)MainPlayerInfo.Instance.InGameBalance);
            CheckCastOut();
            if (configLoaded)
            {
                // A fresh coroutine starts on each reshowing once the config is loaded.
                StartCoroutine(RefreshJackpot());
            }
        }

        private void GameConfigLoaded(string error)
        {
            if (error != null)
            {
                // On a config error, the loading overlay comes down and the error's text shows
                // with LoadScreenLobby as the popup's action; no connection is made.
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(error), ScreenManager.Instance.LoadScreenLobby);
                return;
            }
            // From here on, each OnEnable restarts the refresh.
            configLoaded = true;
            StartCoroutine(RefreshJackpot());
            // SendLogin is registered before the connect starts, so the login goes out once the
            // server is reached.
            MyNetworkManager.Inst.SetConnectCallback(SendLogin);
            MyNetworkManager.Inst.HandleConnect();
        }

        /// <summary>
        /// The game server knows the account by its web session.
        /// </summary>
        private void SendLogin()
        {
            // Only the text after the first '=' is sent: "key=abc" gives "abc". With no '=',
            // IndexOf returns -1 and the whole string is sent.
            string session = MyConnector.instance.Cookies;
            SendRequest.MST_Client_Login(new Dictionary<byte, object>
            {
                { 1, (int)MainPlayerInfo.Instance.PlayerID },
                { 2, session.Substring(session.IndexOf('=') + 1) },
            });
        }

        private IEnumerator RefreshJackpot()
        {
            while (true)
            {
                // The web API's answer returns through the controller's getJackpotValue, which is
                // GetJackpotValue. The first pass runs at once, then one pass every
                // JACKPOT_REFRESH seconds while the panel stays active.
                controller.GetJackpotValue(GameConfig.Instance.gameData.UrlGameLogic.JackpotUrl);
                // The winners' reply ends any loading and fills an open ranking, so it waits for both to close.
                if (!ScreenManager.Instance.isLoading && !Singleton<UIManager>.Instance.PopupView.CheckRankShow())
                {
                    chatLobby.SendRequestTakeJackpot();
                }
                yield return new WaitForSeconds(JACKPOT_REFRESH);
            }
        }

        /// <summary>
        /// A room lets in a player who can pay for its cheapest bullet.
        /// </summary>
        private void JoinRoom(ROOM_TYPE roomType)
        {
            // The first gun in the room's list sets the entry price. If its bullet costs 100 and
            // the balance is 50, the popup shows the formatted 100 and no request goes out.
            GunConfigModel[] guns = GameConfigServer.Instance.GunsOfRoom((int)roomType);
            RoomConfig room = new RoomConfig { RoomId = (int)roomType, MinMoney = guns[0].BulletPrice };
            if (MainPlayerInfo.Instance.InGameBalance < room.MinMoney)
            {
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(string.Format(MyLocalization.GetText("NOT_ENOUGH_MONEY_ROOM"), Utils.formatMoney(room.MinMoney)));
                return;
            }
            // The loading popup stays up until HideLoading takes it down.
            Singleton<UIManager>.Instance.PopupView.ShowLoading();
            SendRequest.MST_Client_Join_Room(new Dictionary<byte, object> { { 1, room.RoomId } });
        }

        /// <summary>
        /// The prizes of mini-game rounds still running are not shown yet.
        /// </summary>
        public void UpdateInfoView(string nickName, long balance)
        {
            textName.text = nickName;
            // Example: a balance of 1000 with 200 held by running mini-game rounds shows 800.
            textBalance.text = Utils.formatMoney(balance - miniGameView.HeldPrize);
        }

        /// <summary>
        /// Cash-out shows while its feature is open, and can be used once the balance pays for the
        /// cheapest card.
        /// </summary>
        public void CheckCastOut()
        {
            // The button is shown only when the feature is Open; its interactable state below is
            // set either way.
            btnCashOut.gameObject.SetActive(GameConfig.Instance.gameData.FeatureConfig.CashOutFeature == EFeatureStatus.Open);
            // Starting at long.MaxValue means that with no cash-out cards the balance can never
            // reach it, so the button stays disabled.
            long cheapest = long.MaxValue;
            foreach (CardTelcoTopup card in GameConfigServer.Instance.cardTopupInfosOut)
            {
                cheapest = System.Math.Min(cheapest, card.Cost);
            }
            // Example: with cards costing 10000 and 20000, a balance of 15000 enables the button
            // and 9999 does not.
            btnCashOut.interactable = MainPlayerInfo.Instance.InGameBalance >= cheapest;
        }

        public void CheckShowMiniGame()
        {
            // The button shows only while the mini-game feature is Open.
            buttonMiniGame.SetActive(GameConfig.Instance.gameData.FeatureConfig.MiniGameStatus == EFeatureStatus.Open);
        }

        /// <summary>
        /// Both this request and the next carry an empty parameter dictionary.
        /// </summary>
        public void SendGetJackpot()
        {
            SendRequest.MST_Client_Jackpot_Info(new Dictionary<byte, object>());
        }

        public void SendGetRatePerGun()
        {
            SendRequest.MST_Client_Get_Gun_Take_Jackpot_Percent(new Dictionary<byte, object>());
        }

        /// <summary>
        /// Index 0 is the jackpot of room 1, index 1 that of room 2.
        /// </summary>
        public void GetJackpotValue(long[] jackpotValue)
        {
            // The array needs at least two entries; any after index 1 are ignored. Each value goes
            // both to JackpotManager and to its room button's label.
            JackpotManager.Instance.SetValueJackpotRoom1(jackpotValue[0]);
            JackpotManager.Instance.SetValueJackpotRoom2(jackpotValue[1]);
            textJackpotRoom1.text = Utils.formatMoney(jackpotValue[0]);
            textJackpotRoom2.text = Utils.formatMoney(jackpotValue[1]);
        }

        public void HandleChatLobby(ChatObject chatObject)
        {
            // A message counts as the player's own when its nickname equals the logged-in
            // player's.
            chatLobby.ShowMessengerChat(chatObject, chatObject.NickName == MainPlayerInfo.Instance.NickName);
        }

        public void HandleChatLobby(ChatObject[] chatObjects)
        {
            // Messages are shown in array order.
            foreach (ChatObject chatObject in chatObjects)
            {
                HandleChatLobby(chatObject);
            }
        }

        public void HandleNotifyLobby(ChatObject chatObject)
        {
            // The notice is cached in CacheChatManager before it shows as an admin notice.
            CacheChatManager.Instance.SetNotify(chatObject);
            chatLobby.ShowMessengerNotify(chatObject.NickName, chatObject.Content, NOTIFICATION_TYPE.ADMIN);
        }

        public void UpdateNotify(List<LobbyNotification> notifications)
        {
            // Notices run together with five spaces between them, so "A" and "B" give "A     B";
            // an empty list clears the banner.
            textNotify.text = string.Join("     ", notifications.ConvertAll(n => n.content));
        }

        public void ShowNotifyCash(string userName, long cash, NSP_TYPE type)
        {
            textNotifyCash.text = Utils.formatNotifyCash(userName, cash, type);
        }

        public void SetInfoTopJackpot(TopTakeJackpotModel[] data)
        {
            chatLobby.SetInfoTopJackpot(data);
        }

        public void UpdateNumberMail(int number)
        {
            // A count of zero or less hides the badge, but its text is still set.
            mailBadge.SetActive(number > 0);
            textNumberMail.text = number.ToString();
        }

        public void ReadMail()
        {
            // Takes one off the shared unread count in MainPlayerInfo and redraws the badge, e.g.
            // 3 becomes 2.
            MainPlayerInfo.Instance.numbetMailNotRead--;
            UpdateNumberMail(MainPlayerInfo.Instance.numbetMailNotRead);
        }
    }
}
