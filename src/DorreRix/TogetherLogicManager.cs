/*
 * Dispatches server responses whose codes are handled whichever screen is showing.
 * TogetherHandleResponse reads the code under the CTP_TAG key and picks one handler. Several
 * handlers only choose between OutGameLogicManager and InGameLogicManager by the current screen;
 * they pass the same response object on, so the chosen manager reads the code again and dispatches
 * it a second time. The remaining handlers act directly: they store mail, top-up, gun,
 * jackpot-percent and feature data in shared singletons such as MainPlayerInfo, GameConfigServer,
 * JackpotManager and GameConfig, then refresh lobby or popup views where the current screen calls
 * for it.
 */
namespace DorreRix {
    public class TogetherLogicManager
    {
        /// <summary>
        /// Holds the single instance; the private constructor stops other code from creating
        /// another, so all routing goes through this object.
        /// </summary>
        private static TogetherLogicManager inst;
        private TogetherLogicManager()
        {

        }
        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards. The class
        /// keeps no other state.
        /// </summary>
        public static TogetherLogicManager Instance
        {
            get
            {
                if(inst == null)
                {
                    inst = new TogetherLogicManager();
                }
                return inst;
            }
        }

        /// <summary>
        /// One if/else chain, so at most one handler runs per response. A code not listed here has
        /// no effect through this path, even if the other managers would handle it.
        /// </summary>
        public void TogetherHandleResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            BaseNetWork.RESPONSE_CODE responseCode = (BaseNetWork.RESPONSE_CODE)operationResponse[(byte)BaseNetWork.RESPONSE_CODE.CTP_TAG];
            if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_LOGIN)
            {
                HandleLoginResponse(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CONFIRM_MESSAGE)
            {
                HandleConfirmResponse(operationResponse);
            }
            else if (responseCode == 
            BaseNetWork.RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE)
            {
                HandleUpdateBalance(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE)
            {
                HandleResultSpinMiniPoker(operationResponse);
            }
           
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_NEW_MAIL)
            {
                HandleNewMail(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION)
            {
                HandleNotifyCashOut(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TOPUP_INFO)
            {
                HandleTopupInfoShop(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GUN_INFO)
            {
                HandleGunInfo(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_DELETE_MAIL_RESPONSE)
            {
                HandleDeleteMail(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_UPDATE_PHONENUMBER)
            {
                HandleUpdatePhoneNumber(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GUN_TAKE_JACKPOT_PERCENT_INFO)
            {
                HandleTakeJackpotPercent(operationResponse);
            }
            else if (responseCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_FEATURE_CONFIG)
            {
                HandleGetFeatureConfig(operationResponse);
            }
        }


        /// <summary>
        /// Login is routed by testing for the two in-game screens, while the other routing handlers
        /// below test for the two lobby screens. On a screen that is neither, login therefore goes
        /// to OutGameLogicManager, whose login handler acts only on lobby screens. Confirm,
        /// balance, spin and cash-out responses on such a screen go to InGameLogicManager instead.
        /// </summary>
        private void HandleLoginResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL)
            {
                InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
            }
            else
            {
                OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
            }
        }
        /// <summary>
        /// Lobby screens send the confirm message to the out-game manager, which shows it without
        /// any further screen check. Every other screen sends it to the in-game manager.
        /// </summary>
        private void HandleConfirmResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
            }
            else
            {
                InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
            }

        }
        /// <summary>
        /// Balance updates follow the same lobby/in-game split. On the out-game side the value is
        /// applied only when the player id in parameter 1 matches the local player.
        /// </summary>
        private void HandleUpdateBalance(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
            }
            else
            {
                InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
            }
        }

        /// <summary>
        /// Spin results are split by screen in the same way as balance updates.
        /// </summary>
        private void HandleResultSpinMiniPoker(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
            }
            else
            {
                InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
            }
        }
        
        /// <summary>
        /// The new mail from parameter 1 is recorded in MainPlayerInfo on every screen, so the
        /// stored mail does not depend on which screen is showing. The lobby count is refreshed
        /// from numbetMailNotRead only while LOBBY or LOBBY_BOSS is current.
        /// </summary>
        private void HandleNewMail(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string r_mail = (string)operationResponse[1];
            MailObject mailObject = Newtonsoft.Json.JsonConvert.DeserializeObject<MailObject>(r_mail);
            MainPlayerInfo.Instance.UpdateNewMail(mailObject);
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<UIManager>.Instance.LobbyView.UpdateNumberMail(MainPlayerInfo.Instance.numbetMailNotRead);
            }
        }
        /// <summary>
        /// Cash-out notices use the same lobby/in-game split; on the lobby side they are passed on
        /// to the lobby's cash notification.
        /// </summary>
        private void HandleNotifyCashOut(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS)
            {
                OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
            }
            else
            {
                InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
            }
        }
        /// <summary>
        /// Parameter 1 becomes cardTopupInfosOut and parameter 2 becomes cardTopupInfosIn. Both
        /// arrays are fully built before either field is assigned, so if any JSON string throws
        /// during deserialization, both previous arrays in GameConfigServer stay as they were. The
        /// fields are replaced whole, not merged.
        /// </summary>
        private void HandleTopupInfoShop(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string[] r_data = (string[])operationResponse[1];
            string[] r_data2 = (string[])operationResponse[2];
            CardTelcoTopup[] cardTopupOuts = new CardTelcoTopup[r_data.Length];
            for (int i = 0; i < cardTopupOuts.Length; i++)
            {
                cardTopupOuts[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTelcoTopup>(r_data[i]);
            }
            CardTelcoTopup[] cardTopupIns = new CardTelcoTopup[r_data2.Length];
            for (int i = 0; i < cardTopupIns.Length; i++)
            {
                cardTopupIns[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTelcoTopup>(r_data2[i]);
            }
            GameConfigServer.Instance.cardTopupInfosIn = cardTopupIns;
            GameConfigServer.Instance.cardTopupInfosOut = cardTopupOuts;
        }
        /// <summary>
        /// Follows the same pattern as the top-up handler. Parameter 1 becomes the room 1 gun
        /// configs and parameter 2 the room 2 configs, and both are assigned only after both arrays
        /// have been built.
        /// </summary>
        private void HandleGunInfo(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string[] r_data = (string[])operationResponse[1];
            string[] r_data2 = (string[])operationResponse[2];
            GunConfigModel[] gunConfigModelsRoom1 = new GunConfigModel[r_data.Length];
            for (int i = 0; i < gunConfigModelsRoom1.Length; i++)
            {
                gunConfigModelsRoom1[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<GunConfigModel>(r_data[i]);
            }
            GunConfigModel[] gunConfigModelsRoom2 = new GunConfigModel[r_data2.Length];
            for (int i = 0; i < gunConfigModelsRoom2.Length; i++)
            {
                gunConfigModelsRoom2[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<GunConfigModel>(r_data2[i]);
            }
            GameConfigServer.Instance.gunConfigModelRoom1 = gunConfigModelsRoom1;
            GameConfigServer.Instance.gunConfigModelRoom2 = gunConfigModelsRoom2;
        }
        /// <summary>
        /// Parameter 1 carries a mail list that replaces the stored one through SetUpMail, together
        /// with a fresh count of entries whose IsReaded is 0. Example: entries with IsReaded 1 and
        /// 0 give dem = 1.
        /// </summary>
        private void HandleDeleteMail(ExitGames.Client.Photon.OperationResponse operationResponse)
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
            // The lobby count is refreshed only when the screen is LOBBY, not LOBBY_BOSS, whereas
            // the mail popup is refreshed on every screen.
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY)
            {
                Singleton<UIManager>.Instance.LobbyView.UpdateNumberMail(dem);
            }
            Singleton<UIManager>.Instance.PopupView.MailPopup.SetInfoMailUpdate();
        }
        /// <summary>
        /// Parameter 1 is the phone number. The profile popup is hidden and the localized
        /// MOBILE_SUCCESS text is shown before the number is stored in MainPlayerInfo.
        /// </summary>
        private void HandleUpdatePhoneNumber(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string r_phone = (string)operationResponse[1];
            Singleton<UIManager>.Instance.PopupView.HideProflieLobby();
            Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("MOBILE_SUCCESS"), null);
            MainPlayerInfo.Instance.PhoneNumber = r_phone;
        }
        /// <summary>
        /// Parameter 1's JSON strings become GunTakeJackpotPercentModel entries, which are handed
        /// to JackpotManager in the order received.
        /// </summary>
        private void HandleTakeJackpotPercent(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string[] r_data = (string[])operationResponse[1];
            GunTakeJackpotPercentModel[] takeJackpotPercents = new GunTakeJackpotPercentModel[r_data.Length];
            for (int i = 0; i < takeJackpotPercents.Length; i++)
            {
                takeJackpotPercents[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<GunTakeJackpotPercentModel>(r_data[i]);
            }
            JackpotManager.Instance.AddListGunTakJackpot(takeJackpotPercents);
        }
        /// <summary>
        /// Each entry's FeatureName is compared case-sensitively against thirteen fixed names, and
        /// a match casts FeatureStatus into the FeatureConfig field of the same name. Names
        /// matching none are skipped, and fields absent from the response keep their old values. If
        /// a name repeats, the later entry wins. A null FeatureName makes Equals throw a
        /// NullReferenceException. Example: FeatureName "CashOutFeature" with FeatureStatus n sets
        /// CashOutFeature to (EFeatureStatus)n.
        /// </summary>
        private void HandleGetFeatureConfig(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            string[] r_data = (string[])operationResponse[1];
            FeatureStatusModel[] models = new FeatureStatusModel[r_data.Length];
            for (int i = 0; i < r_data.Length; i++)
            {
                models[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<FeatureStatusModel>(r_data[i]);
                if(models[i].FeatureName.Equals("CashinLobbyFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashinLobbyFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashinIngameFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashinIngameFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashOutFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashOutFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByCardFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByIAPFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByIAPFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByViettelFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByViettelFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByVinaFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByVinaFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByMobiFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByMobiFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashInByBitFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashInByBitFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashOutByViettelFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashOutByViettelFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashOutByVinaFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashOutByVinaFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashOutByMobiFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashOutByMobiFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
                if (models[i].FeatureName.Equals("CashOutByBitFeature"))
                {
                    GameConfig.Instance.gameData.FeatureConfig.CashOutByBitFeature = (EFeatureStatus)models[i].FeatureStatus;
                }
            }
            // Once every status has been applied, the lobby reruns its cash-out check, but only on
            // LOBBY.
            if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY)
            {
                Singleton<UIManager>.Instance.LobbyView.CheckCastOut();
                
            }
            // When the shop is open, its card lists are rechecked, and the shop is hidden if the
            // tab or cash-in method it currently shows is no longer Open. Example: CashOutFeature
            // set to anything but Open while the shop shows CASH_OUT hides the shop on any screen.
            if (Singleton<UIManager>.Instance.PopupView.CheckShopOpen())
            {
                Singleton<UIManager>.Instance.PopupView.ShopPopup.CheckCardCashIn();
                Singleton<UIManager>.Instance.PopupView.ShopPopup.CheckCardCashOut();
                // Cash-in closing depends on the screen: the lobby flag is checked only on LOBBY,
                // and the in-game flag only on INGAME_NORMAL.
                if (GameConfig.Instance.gameData.FeatureConfig.CashinLobbyFeature != EFeatureStatus.Open && ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY
                    && Singleton<UIManager>.Instance.PopupView.ShopPopup.GetStatusShop() == STATUS_SHOP.CASH_IN)
                {
                    Singleton<UIManager>.Instance.PopupView.HideShopPopup();
                }
                if (GameConfig.Instance.gameData.FeatureConfig.CashinIngameFeature != EFeatureStatus.Open && ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL && Singleton<UIManager>.Instance.PopupView.ShopPopup.GetStatusShop() == STATUS_SHOP.CASH_IN)
                {
                    Singleton<UIManager>.Instance.PopupView.HideShopPopup();
                }
                if (GameConfig.Instance.gameData.FeatureConfig.CashOutFeature != EFeatureStatus.Open && Singleton<UIManager>.Instance.PopupView.ShopPopup.GetStatusShop() == STATUS_SHOP.CASH_OUT)
                {
                    Singleton<UIManager>.Instance.PopupView.HideShopPopup();
                }
                // For a card or IAP method that is not Open, the shop is hidden if that method is
                // the one currently selected. Otherwise CheckCashIn runs and the shop stays open.
                if (GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature != EFeatureStatus.Open)
                {
                    if (Singleton<UIManager>.Instance.PopupView.ShopPopup.GetStatusCashIn() == STATUS_CASH_IN.CARD)
                    {
                        Singleton<UIManager>.Instance.PopupView.HideShopPopup();
                    }
                    else
                    {
                        Singleton<UIManager>.Instance.PopupView.ShopPopup.CheckCashIn();
                    }

                }
                if (GameConfig.Instance.gameData.FeatureConfig.CashInByIAPFeature != EFeatureStatus.Open)
                {
                    if (Singleton<UIManager>.Instance.PopupView.ShopPopup.GetStatusCashIn() == STATUS_CASH_IN.IAP)
                    {
                        Singleton<UIManager>.Instance.PopupView.HideShopPopup();
                    }
                    else
                    {
                        Singleton<UIManager>.Instance.PopupView.ShopPopup.CheckCashIn();
                    }
                }
            }

        }
    }
}
