/*
 * Keeps one lazily built instance of each popup under this panel and opens, closes and queries
 * them. Popup<T> is the shared path: on first use it clones the prefab here, keeps the prefab's
 * name, stores the wanted component in the caller's field through ref and hides the clone, so
 * later calls return that same instance. The Check methods read those fields without building
 * anything. The loading popups and the mini poker's jackpot display have their own show and hide
 * steps. The shop gets extra setup on its first build.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// Sits on the popup panel and opens and closes the popups. Each popup is made once from its
    /// PrefabControl prefab under this panel, on first use, and kept.
    /// </summary>
    public class PopupView : MonoBehaviour
    {
        private GameObject mark;
        private LoadingPopup loadingPopup;
        private MiniLoadingPopup miniLoadingPopup;
        private CommandPopup commandPopup;
        private ConfirmPopup confirmPopup;
        private NotifyPopup notifyPopup;
        private SetNamePopup setNamePopup;
        private ShopPopup shopPopup;
        private MailPopup mailPopup;
        private HistoryPopup historyPopup;
        private RankPopup rankPopup;
        private EventPopup eventPopup;
        private SettingPopup settingPopup;
        private HelpPopup helpPopup;
        private HelpPopupV2 helpPopupV2;
        private ProfileLobby profileLobby;
        private GameObject jackpotMiniGame;
        private ProfilePopup profilePopup;
        private LuckySpin luckySpin;

        private void Awake()
        {
            // The shade child is found once and starts hidden; ShowMark and HideMark switch it.
            mark = transform.Find("Mark").gameObject;
            mark.SetActive(false);
        }

        /// <summary>
        /// The ref parameter lets this one method fill whichever field it is given; a field that is
        /// already set skips the clone.
        /// </summary>
        private T Popup<T>(ref T popup, GameObject prefab) where T : Component
        {
            if (popup == null)
            {
                GameObject created = Instantiate(prefab, transform);
                created.name = prefab.name;
                popup = created.GetComponent<T>();
                // A new popup starts hidden until its own Show runs.
                created.SetActive(false);
            }
            return popup;
        }

        public CommandPopup CommandPopup { get { return Popup(ref commandPopup, PrefabControl.CommandPopupPrefab); } }

        public ConfirmPopup ConfirmPopup { get { return Popup(ref confirmPopup, PrefabControl.ConfirmPopupPrefab); } }

        public NotifyPopup NotifyPopup { get { return Popup(ref notifyPopup, PrefabControl.NotifyPopupPrefab); } }

        /// <summary>
        /// The shop's prefab has its loading overlay and its value lists closed.
        /// </summary>
        public ShopPopup ShopPopup
        {
            get
            {
                if (shopPopup == null)
                {
                    // Runs only on the shop's first build, after Popup<T> has filled shopPopup;
                    // later openings skip it and keep whatever state the shop was left in.
                    Popup(ref shopPopup, PrefabControl.ShopPopupPrefab).HideLoadingShop();
                    shopPopup.transform.Find("TabCardIn/TabCard/listBtnSelectValue").gameObject.SetActive(false);
                    shopPopup.transform.Find("TabCardOut/listBtnSelectValueOut").gameObject.SetActive(false);
                }
                return shopPopup;
            }
        }

        public MailPopup MailPopup { get { return Popup(ref mailPopup, PrefabControl.MailPopupPrefab); } }

        public HistoryPopup HistoryPopup { get { return Popup(ref historyPopup, PrefabControl.HistoryPopupPrefab); } }

        public RankPopup RankPopup { get { return Popup(ref rankPopup, PrefabControl.RankPopupPrefab); } }

        public void ShowLoading(UnityAction callBack = null)
        {
            Popup(ref loadingPopup, PrefabControl.LoadingPopupPrefab).Show(ToAction(callBack));
        }

        /// <summary>
        /// An answer ends the wait, whichever loading popup shows it.
        /// </summary>
        public void HideLoading()
        {
            // Going through Popup<T> builds the loading popup, still hidden, if it was never made,
            // so the check simply fails. The mini loading popup is checked only if it already
            // exists.
            if (Popup(ref loadingPopup, PrefabControl.LoadingPopupPrefab).gameObject.activeSelf)
            {
                loadingPopup.Hide();
            }
            if (miniLoadingPopup != null && miniLoadingPopup.gameObject.activeSelf)
            {
                miniLoadingPopup.Hide();
            }
        }

        public void ShowMiniLoading(UnityAction callBack)
        {
            // Both mini-loading methods build that popup on first use, so hiding it before it was
            // ever shown still creates it.
            Popup(ref miniLoadingPopup, PrefabControl.MiniLoadingPopupPrefab).Show(ToAction(callBack));
        }

        public void HideMiniLoading()
        {
            Popup(ref miniLoadingPopup, PrefabControl.MiniLoadingPopupPrefab).Hide();
        }

        private static Action ToAction(UnityAction callBack)
        {
            // A null callback stays null rather than becoming an Action that wraps nothing.
            return callBack == null ? null : new Action(callBack);
        }

        /// <summary>
        /// The mark is the shade behind a shown popup.
        /// </summary>
        public void ShowMark()
        {
            mark.SetActive(true);
        }

        public void HideMark()
        {
            mark.SetActive(false);
        }

        public void ShowSetNamePopup(string accountId, UnityAction<string> callBack)
        {
            Popup(ref setNamePopup, PrefabControl.SetNamePopupPrefab).Show(accountId, callBack);
        }

        public void ShowShop(STATUS_SHOP status)
        {
            // Every shop method goes through the ShopPopup property, so the first-build setup
            // always runs before Show or Hide.
            ShopPopup.Show(status);
        }

        public void ShowShopReCast(string cardId, string cardSerial, string nsp)
        {
            ShopPopup.Show(cardId, cardSerial, nsp);
        }

        public void HideShopPopup()
        {
            ShopPopup.Hide();
        }

        public bool CheckShopOpen()
        {
            // Returns false when the shop was never built, without building it.
            return shopPopup != null && shopPopup.gameObject.activeSelf;
        }

        /// <summary>
        /// A message shown over the open shop takes down the shop's own loading overlay.
        /// </summary>
        public void CheckHideLoadingShop()
        {
            if (CheckShopOpen())
            {
                shopPopup.HideLoadingShop();
            }
        }

        public void ShowMail()
        {
            MailPopup.Show();
        }

        public void HideMail()
        {
            MailPopup.Hide();
        }

        public void ShowHistory()
        {
            HistoryPopup.Show();
        }

        public void ShowRank()
        {
            RankPopup.Show();
        }

        public bool CheckRankShow()
        {
            // Likewise returns false when the ranking was never built; LobbyView's jackpot refresh
            // reads this.
            return rankPopup != null && rankPopup.gameObject.activeSelf;
        }

        public void ShowEvent()
        {
            Popup(ref eventPopup, PrefabControl.EventPopupPrefab).Show();
        }

        public void ShowSetting()
        {
            Popup(ref settingPopup, PrefabControl.SettingPopupPrefab).Show();
        }

        public void ShowHelp()
        {
            Popup(ref helpPopup, PrefabControl.HelpPopupPrefab).Show();
        }

        public void ShowHelpV2()
        {
            Popup(ref helpPopupV2, PrefabControl.HelpPopupV2Prefab).Show();
        }

        public void ShowProfileLobby()
        {
            Popup(ref profileLobby, PrefabControl.ProfileLobbyPrefab).Show();
        }

        public void HideProflieLobby()
        {
            Popup(ref profileLobby, PrefabControl.ProfileLobbyPrefab).Hide();
        }

        public LuckySpin LuckySpin { get { return Popup(ref luckySpin, PrefabControl.LuckySpinPrefab); } }

        public void ShowProfilePopup(ActorProperties actor, ProfileFishModel[] profileFish)
        {
            Popup(ref profilePopup, PrefabControl.ProfilePopupPrefab).Show(actor, profileFish);
        }

        /// <summary>
        /// The mini poker's jackpot prize, counted up where the game stands, until the player
        /// closes it.
        /// </summary>
        public void ShowJackpotMiniPoker(long prize, Vector3 position)
        {
            if (jackpotMiniGame == null)
            {
                jackpotMiniGame = Instantiate(PrefabControl.JackpotMiniGame, transform);
                jackpotMiniGame.name = PrefabControl.JackpotMiniGame.name;
                // Built once. The close button only deactivates it, so the same object is reused
                // on the next prize.
                Utils.FindChildByName<Button>(jackpotMiniGame, "BtnClose").onClick.AddListener(() => jackpotMiniGame.SetActive(false));
            }
            // Each showing moves it to the given position, and SetAsLastSibling draws it above the
            // other popups under this panel.
            jackpotMiniGame.transform.position = position;
            jackpotMiniGame.transform.SetAsLastSibling();
            jackpotMiniGame.SetActive(true);
            MiniGame.TextJackpot textPrize = Utils.FindChildByName<MiniGame.TextJackpot>(jackpotMiniGame, "TextPrize");
            // The prize text is reset first, then counts up to prize.
            textPrize.SetToNull();
            textPrize.StartIncreaseTo(prize);
        }
    }
}
