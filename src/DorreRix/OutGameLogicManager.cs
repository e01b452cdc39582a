/*
 * Routes lobby-side server responses to handlers that update the shared player model and the lobby
 * and popup views. OutGameHandleResponse reads the response code stored under the CTP_TAG
 * parameter key and calls at most one handler for it, ignoring codes it does not list. Nearly
 * every handler acts only while ScreenManager reports LOBBY or LOBBY_BOSS, so a response that
 * arrives on another screen is dropped; the confirm-message handler is the one that runs on any
 * screen. List payloads arrive as string arrays of JSON, turned into objects one element per slot
 * in order. TogetherLogicManager forwards several shared codes here according to the current
 * screen.
 */
using System.Collections.Generic;
namespace DorreRix
{
    public class OutGameLogicManager
    {
        /// <summary>
        /// Holds the single instance; the private constructor stops other code from creating
        /// another, so every caller works through this one object.
        /// </summary>
        private static OutGameLogicManager inst;
        private OutGameLogicManager()
        {

        }
        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards. The class has
        /// no other fields, so the instance carries no state between responses.
        /// </summary>
        public static OutGameLogicManager Instance
        {
            get
            {
                if (inst == null)
                {
                    inst = new OutGameLogicManager();
                }
                return inst;
            }
        }
        /// <summary>
        /// Each response is examined once. The value stored under key CTP_TAG is unboxed to
        /// RESPONSE_CODE, so it must be a boxed value of the enum or its underlying type, or an
        /// InvalidCastException is thrown. The if/else chain runs at most one handler, and a code
        /// not named here falls through with no effect. Handlers read their payload from the
        /// parameter keys 1, 2 and 3 of the same response.
        /// </summary>
        public void OutGameHandleResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            BaseNetWork.RESPONSE_CODE responseCode = (BaseNetWork.RESPONSE_CODE)operationResponse[(byte)BaseNetWork.RESPONSE_CODE.CTP_TAG];
            if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_LOGIN)
            {
                HandleLoginResponse(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CHAT)
            {
                HandleServerChat(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CHAT_LIST)
            {
                HandleServerChatList(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CONFIRM_MESSAGE)
            {
                HandleConfirmResponce(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE)
            {
                HandleUpdateBalanceResponce(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_ALLMAIL)
            {
                HandleGetAllMail(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE)
            {
                HandleResultSpinMiniPoker(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION)
            {
                HandleNotifyCashOut(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_NOTIFICATION_LOBBY_INFO)
            {
                HandleNotifyLobby(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_JACKPOT_INFO)
            {
                HandleJackpotInfo(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_ACCOUNT_HISTORY)
            {
                HandleAccountHistory(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TELCO_HISTORY)
            {
                HandleTelcoHistory(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT_RANK)
            {
                HandleTakeJackpotRank(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TOP_TAKE_JACKPOT_RANK)
            {
                HandleTopJackpotRank(operationResponse);
            }
        }
        /// <summary>
        /// Parameter 1 carries the user profile as a JSON string, deserialized into UserProperties
        /// and stored through SetUpInfo. The loading overlay is hidden next, and UpdateInfoView
        /// then receives the nickname and balance read back from MainPlayerInfo, so the view update
        /// has to run after SetUpInfo. The balance is cast to long before it is passed on.
        /// </summary>
        private void HandleLoginResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string r_userinfo = (string)operationResponse[1];
                UserProperties userProperties = Newtonsoft.Json.JsonConvert.DeserializeObject<UserProperties>(r_userinfo);
                MainPlayerInfo.Instance.SetUpInfo(userProperties);
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                Singleton<UIManager>.Instance.LobbyView.UpdateInfoView(MainPlayerInfo.Instance.NickName, (long)MainPlayerInfo.Instance.InGameBalance);
                //show popup thông báo
                if (GameConfig.Instance.gameData.TextNotifiAlterLogin != null && GameConfig.Instance.gameData.TextNotifiAlterLogin.Length > 3)
                {
                    // The notice is shown only when the text is non-null and longer than three
                    // characters, so a null string or one of length 0 to 3 shows nothing.
                    Singleton<MiniGame.MiniGameManager>.Instance.ShowNotifyPopup(GameConfig.Instance.gameData.TextNotifiAlterLogin);
                }
                // These four lobby calls run only after the profile and balance have been stored
                // in MainPlayerInfo and the info view has been refreshed.
                Singleton<UIManager>.Instance.LobbyView.CheckCastOut();
                Singleton<UIManager>.Instance.LobbyView.CheckShowMiniGame();
                Singleton<UIManager>.Instance.LobbyView.SendGetJackpot();
                Singleton<UIManager>.Instance.LobbyView.SendGetRatePerGun();
            }
        }
        /// <summary>
        /// Parameter 1 holds a single chat message as JSON, passed on to the lobby as one
        /// ChatObject.
        /// </summary>
        private void HandleServerChat(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string r_chat = (string)operationResponse[1];
                ChatObject chatObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ChatObject>(r_chat);
                Singleton<UIManager>.Instance.LobbyView.HandleChatLobby(chatObject);
            }
        }
        /// <summary>
        /// Parameter 1 holds an array of JSON strings. Each one is deserialized into the slot with
        /// the same index, so the lobby receives the messages in the order the array lists them. An
        /// empty array yields an empty ChatObject array.
        /// </summary>
        private void HandleServerChatList(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string[] r_chat = (string[])operationResponse[1];
                ChatObject[] chatObjects = new ChatObject[r_chat.Length];
                for (int i = 0; i < r_chat.Length; i++)
                {
                    chatObjects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<ChatObject>(r_chat[i]);
                }
                Singleton<UIManager>.Instance.LobbyView.HandleChatLobby(chatObjects);
            }
        }
        /// <summary>
        /// Runs on any screen, with no screen check. Parameter 1 is the message text and parameter
        /// 2 the CONFIRM_CODE, and both are handed together to MiniGameManager.
        /// </summary>
        private void HandleConfirmResponce(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string r_message = (string)operationResponse[1];
            CONFIRM_CODE confirmCode = (CONFIRM_CODE)operationResponse[2];
            Singleton<MiniGame.MiniGameManager>.Instance.ShowTogetherConfirmMessenge(r_message, confirmCode);
        }
        /// <summary>
        /// Parameter 1 is a player id and parameter 2 a balance. The update applies only when the
        /// id equals MainPlayerInfo.PlayerID. Example: id 42 with balance 5000, when the local id
        /// is 42, stores 5000 and refreshes the lobby, while id 43 changes nothing here.
        /// </summary>
        private void HandleUpdateBalanceResponce(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                int r_playerId = (int)operationResponse[1];
                long r_balance = (long)operationResponse[2];
                if (r_playerId == MainPlayerInfo.Instance.PlayerID)
                {
                    MainPlayerInfo.Instance.SetupMoney(r_balance, 0L);
                    // The view reads the nickname and balance back from MainPlayerInfo after
                    // SetupMoney has run, and the cash-out check follows the refresh.
                    Singleton<UIManager>.Instance.LobbyView.UpdateInfoView(MainPlayerInfo.Instance.NickName, (long)MainPlayerInfo.Instance.InGameBalance);
                    Singleton<UIManager>.Instance.LobbyView.CheckCastOut();
                }
            }
        }
        /// <summary>
        /// Parameter 1 is the mail list as JSON strings, and dem counts the mails whose IsReaded
        /// equals 0. Example: three mails with IsReaded 0, 1 and 0 give dem = 2. That count is
        /// stored with the list and shown as the lobby's mail number.
        /// </summary>
        private void HandleGetAllMail(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string[] r_mainMail = (string[])operationResponse[1];
                MailObject[] mailObjects = new MailObject[r_mainMail.Length];
                int dem = 0;
                for (int i = 0; i < mailObjects.Length; i++)
                {
                    mailObjects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<MailObject>(r_mainMail[i]);
                    if (mailObjects[i].IsReaded == 0)
                    {
                        dem = dem + 1;
                    }
                }
                MainPlayerInfo.Instance.SetUpMail(mailObjects, dem);
                Singleton<UIManager>.Instance.LobbyView.UpdateNumberMail(dem);
            }
        }
        private void HandleResultSpinMiniPoker(ExitGames.Client.Photon.OperationResponse operationResponse)
        {

        }
        /// <summary>
        /// Parameters 1 to 3 carry a user name, an amount and an NSP_TYPE, passed unchanged to the
        /// lobby's cash notification.
        /// </summary>
        private void HandleNotifyCashOut(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string userName = (string)operationResponse[1];
                long numberCash = (long)operationResponse[2];
                NSP_TYPE type = (NSP_TYPE)operationResponse[3];
                Singleton<UIManager>.Instance.LobbyView.ShowNotifyCash(userName, numberCash, type);
            }
        }
        /// <summary>
        /// Parameter 1 is an array of raw strings, and each one becomes a LobbyNotification through
        /// its constructor rather than through JSON deserialization. Parameter 2 is a message
        /// posted to the lobby under the sender name "Admin".
        /// </summary>
        private void HandleNotifyLobby(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                string[] r_data = (string[])operationResponse[1];
                List<Lobby.LobbyNotification> lobbyNotifications = new List<Lobby.LobbyNotification>();
                for (int i = 0; i < r_data.Length; i++)
                {
                    Lobby.LobbyNotification lobbyNotification = new Lobby.LobbyNotification(r_data[i]);
                    lobbyNotifications.Add(lobbyNotification);
                }
                Singleton<UIManager>.Instance.LobbyView.UpdateNotify(lobbyNotifications);
                // The chat cache is cleared after the notification list is updated and before the
                // admin message is posted. The message is stamped with the local clock time at the
                // moment of handling.
                CacheChatManager.Instance.Clear();
                string adminMessage = (string)operationResponse[2];
                Singleton<UIManager>.Instance.LobbyView.HandleNotifyLobby(new ChatObject("Admin", adminMessage, System.DateTime.Now));
            }
        }
        /// <summary>
        /// Parameters 1 and 2 are two long values packed into a two-element array, index 0 from
        /// parameter 1 and index 1 from parameter 2, and the view receives them in that order.
        /// </summary>
        private void HandleJackpotInfo(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                long[] data = new long[2];
                data[0] = (long)operationResponse[1];
                data[1] = (long)operationResponse[2];
                Singleton<UIManager>.Instance.LobbyView.GetJackpotValue(data);
            }
        }
        /// <summary>
        /// The loading overlay is hidden first. Parameter 1's JSON strings then become
        /// AccountLogModel entries, in order, for SetInfoHistoryPlay.
        /// </summary>
        private void HandleAccountHistory(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                string[] r_data = (string[])operationResponse[1];
                AccountLogModel[] objects = new AccountLogModel[r_data.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountLogModel>(r_data[i]);
                }
                Singleton<UIManager>.Instance.PopupView.HistoryPopup.SetInfoHistoryPlay(objects);
            }
        }
        /// <summary>
        /// Follows the same steps as the account history handler, but deserializes BillingLogModel
        /// entries and hands them to SetInfoTelco.
        /// </summary>
        private void HandleTelcoHistory(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                string[] r_data = (string[])operationResponse[1];
                BillingLogModel[] objects = new BillingLogModel[r_data.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<BillingLogModel>(r_data[i]);
                }
                Singleton<UIManager>.Instance.PopupView.HistoryPopup.SetInfoTelco(objects);
            }
        }
        /// <summary>
        /// The deserialized ranking always goes to the lobby. It reaches the rank popup only when
        /// CheckRankShow returns true; otherwise the popup is left untouched.
        /// </summary>
        private void HandleTakeJackpotRank(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                string[] r_data = (string[])operationResponse[1];
                TopTakeJackpotModel[] objects = new TopTakeJackpotModel[r_data.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<TopTakeJackpotModel>(r_data[i]);
                }
                if (Singleton<UIManager>.Instance.PopupView.CheckRankShow())
                {
                    Singleton<UIManager>.Instance.PopupView.RankPopup.SetInfoTakeJackpot(objects);
                }
                Singleton<UIManager>.Instance.LobbyView.SetInfoTopJackpot(objects);
            }
        }
        /// <summary>
        /// Unlike the take-jackpot handler, this one updates the rank popup without consulting
        /// CheckRankShow and does not touch the lobby view.
        /// </summary>
        private void HandleTopJackpotRank(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                string[] r_data = (string[])operationResponse[1];
                TrackingTopTakeJackpot[] objects = new TrackingTopTakeJackpot[r_data.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<TrackingTopTakeJackpot>(r_data[i]);
                }
                Singleton<UIManager>.Instance.PopupView.RankPopup.SetInfoTopWinJackpot(objects);
            }
        }
    }

}
