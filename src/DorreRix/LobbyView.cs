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
            mailBadge = textNumberMail.transform.parent.gameObject;
            mailBadge.SetActive(false);

            Utils.FindChildByName<Button>(gameObject, "btnMail").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowMail());
            Utils.FindChildByName<Button>(gameObject, "btnCashIn").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowShop(STATUS_SHOP.CASH_IN));
            btnCashOut = Utils.FindChildByName<Button>(gameObject, "btnCashOut");
            btnCashOut.onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowShop(STATUS_SHOP.CASH_OUT));
            Utils.FindChildByName<Button>(gameObject, "btnHistory").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowHistory());
            Utils.FindChildByName<Button>(gameObject, "btnRank").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowRank());
            Utils.FindChildByName<Button>(gameObject, "btnEvent").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowEvent());
            Utils.FindChildByName<Button>(gameObject, "btnSetting").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowSetting());
            Utils.FindChildByName<Button>(gameObject, "btnHelp").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowHelp());
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom1").onClick.AddListener(() => JoinRoom(ROOM_TYPE.ROOM_TYPE_1));
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom2").onClick.AddListener(() => JoinRoom(ROOM_TYPE.ROOM_TYPE_2));
            Utils.FindChildByName<Button>(gameObject, "Rooms/btnRoom3").onClick.AddListener(() => Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("COMMING_SOON")));

            buttonMiniGame = Instantiate(PrefabControl.ButonMiniGame, transform);
            buttonMiniGame.name = PrefabControl.ButonMiniGame.name;
            buttonMiniGame.SetActive(false);

            controller = new LobbyController();
            controller.getJackpotValue = GetJackpotValue;
            controller.getDataFail = Debug.Log;
        }

        private void Start()
        {
            GameConfig.Instance.Load(GameConfigLoaded);
        }

        /// <summary>
        /// Back from a room: the balance may have changed there.
        /// </summary>
        private void OnEnable()
        {
            UpdateInfoView(MainPlayerInfo.Instance.NickName, (long)MainPlayerInfo.Instance.InGameBalance);
        }

        private void GameConfigLoaded(string error)
        {
            if (error != null)
            {
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(error), ScreenManager.Instance.LoadScreenLobby);
                return;
            }
            StartCoroutine(RefreshJackpot());
            MyNetworkManager.Inst.SetConnectCallback(SendLogin);
            MyNetworkManager.Inst.HandleConnect();
        }

        /// <summary>
        /// The game server knows the account by its web session.
        /// </summary>
        private void SendLogin()
        {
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
                controller.GetJackpotValue(GameConfig.Instance.gameData.UrlGameLogic.JackpotUrl);
                yield return new WaitForSeconds(JACKPOT_REFRESH);
            }
        }

        /// <summary>
        /// A room lets in a player who can pay for its cheapest bullet.
        /// </summary>
        private void JoinRoom(ROOM_TYPE roomType)
        {
            GunConfigModel[] guns = roomType == ROOM_TYPE.ROOM_TYPE_2 ? GameConfigServer.Instance.gunConfigModelRoom2 : GameConfigServer.Instance.gunConfigModelRoom1;
            RoomConfig room = new RoomConfig { RoomId = (int)roomType, MinMoney = guns[0].BulletPrice };
            if (MainPlayerInfo.Instance.InGameBalance < room.MinMoney)
            {
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(string.Format(MyLocalization.GetText("NOT_ENOUGH_MONEY_ROOM"), Utils.formatMoney(room.MinMoney)));
                return;
            }
            Singleton<UIManager>.Instance.PopupView.ShowLoading();
            SendRequest.MST_Client_Join_Room(new Dictionary<byte, object> { { 1, room.RoomId } });
        }

        public void UpdateInfoView(string nickName, long balance)
        {
            textName.text = nickName;
            textBalance.text = Utils.formatMoney(balance);
        }

        /// <summary>
        /// Cash-out shows while its feature is open, and can be used once the balance pays for the
        /// cheapest card.
        /// </summary>
        public void CheckCastOut()
        {
            btnCashOut.gameObject.SetActive(GameConfig.Instance.gameData.FeatureConfig.CashOutFeature == EFeatureStatus.Open);
            long cheapest = long.MaxValue;
            foreach (CardTelcoTopup card in GameConfigServer.Instance.cardTopupInfosOut)
            {
                cheapest = System.Math.Min(cheapest, card.Cost);
            }
            btnCashOut.interactable = MainPlayerInfo.Instance.InGameBalance >= cheapest;
        }

        public void CheckShowMiniGame()
        {
            buttonMiniGame.SetActive(GameConfig.Instance.gameData.FeatureConfig.MiniGameStatus == EFeatureStatus.Open);
        }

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
            JackpotManager.Instance.SetValueJackpotRoom1(jackpotValue[0]);
            JackpotManager.Instance.SetValueJackpotRoom2(jackpotValue[1]);
            textJackpotRoom1.text = Utils.formatMoney(jackpotValue[0]);
            textJackpotRoom2.text = Utils.formatMoney(jackpotValue[1]);
        }

        public void HandleChatLobby(ChatObject chatObject)
        {
            chatLobby.ShowMessengerChat(chatObject, chatObject.NickName == MainPlayerInfo.Instance.NickName);
        }

        public void HandleChatLobby(ChatObject[] chatObjects)
        {
            foreach (ChatObject chatObject in chatObjects)
            {
                HandleChatLobby(chatObject);
            }
        }

        public void HandleNotifyLobby(ChatObject chatObject)
        {
            CacheChatManager.Instance.SetNotify(chatObject);
            chatLobby.ShowMessengerNotify(chatObject.NickName, chatObject.Content, NOTIFICATION_TYPE.ADMIN);
        }

        public void UpdateNotify(List<LobbyNotification> notifications)
        {
            textNotify.text = string.Join("     ", notifications.ConvertAll(n => n.content));
        }

        public void ShowNotifyCash(string userName, long cash, NSP_TYPE type)
        {
            textNotifyCash.text = string.Format(MyLocalization.GetText("NOTIFY_CASH_OUT"), Utils.formatUsername(userName, 12), Utils.formatMoney(cash), type);
        }

        public void SetInfoTopJackpot(TopTakeJackpotModel[] data)
        {
            chatLobby.SetInfoTopJackpot(data);
        }

        public void UpdateNumberMail(int number)
        {
            mailBadge.SetActive(number > 0);
            textNumberMail.text = number.ToString();
        }

        public void ReadMail()
        {
            MainPlayerInfo.Instance.numbetMailNotRead--;
            UpdateNumberMail(MainPlayerInfo.Instance.numbetMailNotRead);
        }
    }
}
