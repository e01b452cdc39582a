/*
 * Runs a shop popup with two tabs. In cash-in, the player either redeems a phone top-up card by
 * serial and number or buys store products. In cash-out, the player requests a card of a chosen
 * provider and amount. CreateUI, run from Awake, finds every UI element by hierarchy path and
 * wires its listeners. Each Show reloads the price tables from GameConfigServer and routes through
 * ClickChangTab and ChangeUITab, which apply GameConfig feature flags to decide which tabs and
 * provider buttons appear. The chosen provider and amount live in fields that SendCardIn and
 * SendCardOut pack into keyed dictionaries for SendRequest. Store products are fetched once over
 * MyConnector and cached, and each purchase first creates a server order. A loading overlay covers
 * network sends, and Update drops it after 15 seconds unless something hides it first.
 */
using Assets.CaPro.Scripts.Manager;
using Assets.CaPro.Scripts.Popup.Model;
using BaseConnect;
using BaseNetWork;
using MiniGame;
using Newtonsoft.Json;
using System.Collections.Generic;
using Hotfix.Popup.Shop;
using UnityEngine;
using UnityEngine.UI;
using UtilClipboard;

namespace DorreRix
{
    /// <summary>
    /// Popup component built on BasePopup. Show and Hide call its BaseShow and BaseHide.
    /// </summary>
    public class ShopPopup : BasePopup
    {
        private Button btnClose;

        /// <summary>
        /// Root objects of the two top-level tabs. ChangeUITab activates one and deactivates the
        /// other.
        /// </summary>
        private GameObject tabCashIn;
        private GameObject tabCashOut;

        private Text textTitleCashIn;
        private Text textTitleCashOut;

        /// <summary>
        /// Header text, set from the localized key CARD_IN or CARD_OUT depending on the active tab.
        /// </summary>
        private Text titleTextPopup;

        /// <summary>
        /// Loading overlay and its timer. ShowLoadingShop sets the flag and 15 seconds, Update
        /// counts the seconds down while the flag is set, and HideLoadingShop clears the flag.
        /// </summary>
        private GameObject loadingObj;
        private bool isShowLoadingShop;
        private float timeCountDown;

        //TabCashIn: Dươi mua thẻ qua Telco qua thẻ cào
        private InputField serialIF;
        /// <summary>
        /// Card number input, paired with serialIF. CopyNumber fills it from the clipboard, and
        /// SetUITabCardIN empties it.
        /// </summary>
        private InputField numberIF;
        private Button btnConfirmCardIn;

        private Button btnSelectVietelIn;
        private Button btnSelectMobiIn;
        private Button btnSelectVinaIn;
        private Button btnSelectBitIn;
        /// <summary>
        /// Shows the logo of the selected cash-in provider. SetUITabCardIN copies the sprite from
        /// that provider's button.
        /// </summary>
        private Image imgTabCardInselect;

        /// <summary>
        /// Cash-in price table, re-read from GameConfigServer on every Show. While it is null,
        /// SetUITabCardIN leaves the price rows as they were.
        /// </summary>
        private CardTelcoTopup[] listTelcoIn;

        /// <summary>
        /// Pool of price rows. Index 0 is the template row found in the scene and the rest are
        /// clones. The pool grows when a longer table arrives and never shrinks.
        /// </summary>
        private List<Transform> transelementValueTelco;

        private Button btnShowListValueCardIn;

        /// <summary>
        /// Seven amount buttons. The button in array slot i reports i + 1 to ClickBtnSelectValue.
        /// </summary>
        private Button[] listBtnCardInValue;
        private Text textValueCardIn;

        /// <summary>
        /// Amount dropdown panel, opened and closed by ClickBtnShowListBtn.
        /// </summary>
        private GameObject objListButtonCardIn;

        /// <summary>
        /// Note on the cash-out tab. ChangeUITab fills it with the daily cash-out limit from
        /// GameConfig.
        /// </summary>
        private Text textNoteCastOut;

        private Image imgCardOutSelect;
        private Button btnSelectVietelOut;
        private Button btnSelectMobiOut;
        private Button btnSelectVinaOut;
        private Button btnSelectBitOut;

        private Button btnConfirmCardOut;

        private Button btnShowListValueCardOut;
        private Button[] listBtnCardOutValue;
        private Text textValueCardOut;
        private GameObject objListButtonCardOut;
        
        /// <summary>
        /// Active top-level tab, exposed through GetStatusShop.
        /// </summary>
        private STATUS_SHOP stateShop = STATUS_SHOP.CASH_IN;
        /// <summary>
        /// Active cash-in sub-tab, exposed through GetStatusCashIn.
        /// </summary>
        private STATUS_CASH_IN stateCashIn = STATUS_CASH_IN.CARD;
        /// <summary>
        /// Provider sent with a cash-in request. CheckCardCashIn, the provider buttons, SetNSP and
        /// a pending typeRecast all overwrite it.
        /// </summary>
        private NSP_TYPE typeNspCardIn = NSP_TYPE.VIETTEL;
        /// <summary>
        /// Amount type sent with a cash-in request. Only ClickBtnSelectValue changes it.
        /// </summary>
        private CARD_AMOUNT_TYPE typeCardIn = CARD_AMOUNT_TYPE.TYPE_1;
        //Output
        private CARD_AMOUNT_TYPE typeCardOut = CARD_AMOUNT_TYPE.TYPE_1;
        /// <summary>
        /// Provider sent with a cash-out request. CheckCardCashOut and the cash-out provider
        /// buttons set it.
        /// </summary>
        private NSP_TYPE typeNspCardOut = NSP_TYPE.VIETTEL;
        /// <summary>
        /// Cash-out price table. ClickConfirmCardOut searches it for the chosen face value.
        /// </summary>
        private CardTelcoTopup[] listTelcoOut;
        /// <summary>
        /// Row pool for the cash-out price list. It uses its own template and works like
        /// transelementValueTelco.
        /// </summary>
        private List<Transform> transelementValueTelcoOut;

        private Button btnCopySerial;
        private Button btnCopyNumber;

        private Button btnCashInCard;
        private Button btnCashInIAP;
        private GameObject tabCashInCard;
        private GameObject tabCashInIAP;

        /// <summary>
        /// Parallel arrays for the five IAP slots, indexed by slot number minus one.
        /// </summary>
        private Text[] textPriceIAP;
        private Text[] textValueIAP;
        private Text[] textBonusIAP;
        private GameObject[] bonusObject;
        private Button[] btnBuyIAP;

        /// <summary>
        /// Cached product list. Once it is non-null, ClickTabCashInIAP stops requesting products.
        /// </summary>
        private ProductIap[] listProduct;
        /// <summary>
        /// Grid groups that hold the provider buttons. CheckCardCashIn and CheckCardCashOut widen
        /// their spacing as buttons are hidden.
        /// </summary>
        private GridLayoutGroup groupCashIn;
        private GridLayoutGroup groupCashOut;
        /// <summary>
        /// Static, so other code can preselect a cash-in provider before the next refresh.
        /// SetUITabCardIN applies it once and then resets it to NONE.
        /// </summary>
        public static NSP_TYPE typeRecast;
        /// <summary>
        /// True when the popup was opened with card details to resend. ChangeUITab then always
        /// opens the card sub-tab.
        /// </summary>
        private bool isReCast;

        /// <summary>
        /// Unity calls Awake once per instance, so the lookups and listener registration in
        /// CreateUI run once. Running CreateUI again would add a second listener to every button.
        /// </summary>
        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            CreateUI();
        }

        /// <summary>
        /// Takes the current arrays from GameConfigServer. It runs on each Show, so a table changed
        /// there shows up the next time the popup opens.
        /// </summary>
        private void LoadListTelco()
        {
            listTelcoIn = GameConfigServer.Instance.cardTopupInfosIn;
            listTelcoOut = GameConfigServer.Instance.cardTopupInfosOut;
        }

        /// <summary>
        /// Every element is found by a path relative to this object. Renaming or moving a child
        /// breaks its lookup. transform.Find returns null for a missing path, so the following
        /// .gameObject throws.
        /// </summary>
        private void CreateUI()
        {
            // Top
            btnClose = Utils.FindChildByName<Button>(gameObject, "btnClose");
            btnClose.onClick.AddListener(Hide);

            tabCashIn = transform.Find("TabCardIn").gameObject;
            tabCashOut = transform.Find("TabCardOut").gameObject;

            titleTextPopup = Utils.FindChildByName<Text>(gameObject, "textTitle");

            loadingObj = transform.Find("Loading").gameObject;

            serialIF = Utils.FindChildByName<InputField>(gameObject, "TabCardIn/TabCard/SerialIF");
            numberIF = Utils.FindChildByName<InputField>(gameObject, "TabCardIn/TabCard/NumberIF");
            btnConfirmCardIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/btnComfirm");
            btnConfirmCardIn.onClick.AddListener(ClickConfirmCardIn);

            btnSelectVietelIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/NSP/btnTabViettel");
            btnSelectVietelIn.onClick.AddListener(() => ChangeTabCardIn(NSP_TYPE.VIETTEL));
            btnSelectVietelIn.GetComponent<Image>().sprite = PrefabControl.ShopSprite("viettellogo");

            btnSelectMobiIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/NSP/btnTabMobifone");
            btnSelectMobiIn.onClick.AddListener(() => ChangeTabCardIn(NSP_TYPE.MOBIFONE));
            btnSelectMobiIn.GetComponent<Image>().sprite = PrefabControl.ShopSprite("mobifonelogo");

            btnSelectVinaIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/NSP/btnTabVina");
            btnSelectVinaIn.onClick.AddListener(() => ChangeTabCardIn(NSP_TYPE.VINAPHONE));
            btnSelectVinaIn.GetComponent<Image>().sprite = PrefabControl.ShopSprite("vinalogo");

            btnSelectBitIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/NSP/btnTabBit");
            btnSelectBitIn.onClick.AddListener(() => ChangeTabCardIn(NSP_TYPE.BIT));
            btnSelectBitIn.GetComponent<Image>().sprite = PrefabControl.ShopSprite("bitlogo");

            imgTabCardInselect = Utils.FindChildByName<Image>(gameObject, "TabCardIn/TabCard/imgIconBuy");
            imgTabCardInselect.sprite = PrefabControl.ShopSprite("viettellogo");

            btnShowListValueCardIn = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/btnSelectValue");
            btnShowListValueCardIn.onClick.AddListener(ClickBtnShowListBtn);

            objListButtonCardIn = transform.Find("TabCardIn/TabCard/listBtnSelectValue").gameObject;
            textNoteCastOut = Utils.FindChildByName<Text>(gameObject, "TabCardOut/Note");

            textValueCardIn = Utils.FindChildByName<Text>(gameObject, "TabCardIn/TabCard/btnSelectValue/Text");

            listBtnCardInValue = new Button[7];
            for (int i = 0; i < listBtnCardInValue.Length; i++)
            {
                // A C# for loop has one variable shared by all iterations, so lambdas that
                // captured i would all see its final value. The per-iteration copy freezes i + 1.
                // For example, slot 0 reports 1 and slot 6 reports 7.
                int index = i + 1;
                listBtnCardInValue[i] = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/listBtnSelectValue/Scroll View/Viewport/Content/btnSelectValue" + (i + 1));
                listBtnCardInValue[i].onClick.AddListener(() => ClickBtnSelectValue(index));
            }
            
            //CashOut
            imgCardOutSelect = Utils.FindChildByName<Image>(gameObject, "TabCardOut/imgIconCast");
            imgCardOutSelect.sprite = PrefabControl.ShopSprite("viettellogo");

            btnSelectVietelOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/NSP/btnCastViettel");
            btnSelectVietelOut.onClick.AddListener(() => ChangeTabCardOut(NSP_TYPE.VIETTEL));
            btnSelectVietelOut.GetComponent<Image>().sprite = PrefabControl.ShopSprite("viettellogo");

            btnSelectMobiOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/NSP/btnCastMobifone");
            btnSelectMobiOut.onClick.AddListener(() => ChangeTabCardOut(NSP_TYPE.MOBIFONE));
            btnSelectMobiOut.GetComponent<Image>().sprite = PrefabControl.ShopSprite("mobifonelogo");

            btnSelectVinaOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/NSP/btnCastVina");
            btnSelectVinaOut.onClick.AddListener(() => ChangeTabCardOut(NSP_TYPE.VINAPHONE));
            btnSelectVinaOut.GetComponent<Image>().sprite = PrefabControl.ShopSprite("vinalogo");

            btnSelectBitOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/NSP/btnCastBit");
            btnSelectBitOut.onClick.AddListener(() => ChangeTabCardOut(NSP_TYPE.BIT));
            btnSelectBitOut.GetComponent<Image>().sprite = PrefabControl.ShopSprite("bitlogo");

            btnConfirmCardOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/btnComfirm");
            btnConfirmCardOut.onClick.AddListener(ClickConfirmCardOut);

            btnShowListValueCardOut = Utils.FindChildByName<Button>(gameObject, "TabCardOut/btnSelectValueOut");
            btnShowListValueCardOut.onClick.AddListener(ClickBtnShowListBtnOut);
            listBtnCardOutValue = new Button[7];
            for (int i = 0; i < listBtnCardOutValue.Length; i++)
            {
                // Same per-iteration copy for the cash-out amount buttons, which report 1 to 7 to
                // ClickBtnSelectValueOut.
                int index = i + 1;
                listBtnCardOutValue[i] = Utils.FindChildByName<Button>(gameObject, "TabCardOut/listBtnSelectValueOut/Scroll View/Viewport/Content/btnSelectValue" + (i + 1));
                listBtnCardOutValue[i].onClick.AddListener(() => ClickBtnSelectValueOut(index));
            }

            textValueCardOut = Utils.FindChildByName<Text>(gameObject, "TabCardOut/btnSelectValueOut/Text");
            objListButtonCardOut = transform.Find("TabCardOut/listBtnSelectValueOut").gameObject;

            btnCopySerial = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/btnCopySerial");
            btnCopySerial.onClick.AddListener(CopySerial);

            btnCopyNumber = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabCard/btnCopyNumber");
            btnCopyNumber.onClick.AddListener(CopyNumber);

            // Shows both paste buttons whatever state they were saved in.
            btnCopySerial.gameObject.SetActive(true);
            btnCopyNumber.gameObject.SetActive(true);

            btnCashInCard = Utils.FindChildByName<Button>(gameObject, "btnTabCard");
            btnCashInCard.onClick.AddListener(ClickTabCashInCard);
            btnCashInIAP = Utils.FindChildByName<Button>(gameObject, "btnTabIAP");
            btnCashInIAP.onClick.AddListener(ClickTabCashInIAP);
            tabCashInCard = transform.Find("TabCardIn/TabCard").gameObject;
            tabCashInIAP = transform.Find("TabCardIn/TabIAP").gameObject;

            groupCashIn = Utils.FindChildByName<GridLayoutGroup>(gameObject, "TabCardIn/TabCard/NSP");
            groupCashOut = Utils.FindChildByName<GridLayoutGroup>(gameObject, "TabCardOut/NSP");

            textValueIAP = new Text[5];
            textPriceIAP = new Text[5];
            textBonusIAP = new Text[5];
            bonusObject = new GameObject[5];
            btnBuyIAP = new Button[5];

            // Counts from 1 so the paths match Item1 to Item5, while the arrays use i - 1. The
            // copied index stays 1-based, which ClickButtonBuyIAP expects.
            for (int i = 1; i <= 5; i++)
            {
                textValueIAP[i - 1] = Utils.FindChildByName<Text>(gameObject, "TabCardIn/TabIAP/Item" + i + "/TextCoin");
                textPriceIAP[i - 1] = Utils.FindChildByName<Text>(gameObject, "TabCardIn/TabIAP/Item" + i + "/Button/TextBuy");
                btnBuyIAP[i - 1] = Utils.FindChildByName<Button>(gameObject, "TabCardIn/TabIAP/Item" + i + "/Button");

                textBonusIAP[i - 1] = Utils.FindChildByName<Text>(gameObject, "TabCardIn/TabIAP/Item" + i + "/Bonus/TextBonus");
                bonusObject[i - 1] = transform.Find("TabCardIn/TabIAP/Item" + i + "/Bonus").gameObject;
                int index = i;
                btnBuyIAP[i - 1].onClick.AddListener(() => ClickButtonBuyIAP(index));
            }
            // Adds the store controller to this object. ShowItemIAP and ClickButtonBuyIAP reach a
            // controller through InAppPurchaseStoreControler.Instance, not through a stored
            // reference.
            this.gameObject.AddComponent<InAppPurchaseStoreControler>();
        }

        /// <summary>
        /// Normal opening. Clearing isReCast lets the feature flags choose between the IAP and card
        /// sub-tabs.
        /// </summary>
        public void Show(STATUS_SHOP status)
        {
            BaseShow();
            isReCast = false;

            //Telco card
            LoadListTelco();
            ClickChangTab(status);
        }

        /// <summary>
        /// Opens cash-in with a card's details already entered. The inputs are filled only after
        /// ClickChangTab, because that path runs SetUITabCardIN, which empties both fields. Filling
        /// them earlier would lose the values.
        /// </summary>
        public void Show(string cardId, string cardSeri, string nsp)
        {
            BaseShow();
            isReCast = true;

            LoadListTelco();
            SetNSP(nsp);
            ClickChangTab(STATUS_SHOP.CASH_IN);
            serialIF.text = cardSeri;
            numberIF.text = cardId;
        }

        /// <summary>
        /// The lowercase comparison accepts any casing, so "VIETTEL" and "viettel" both match. A
        /// string that matches no branch leaves typeNspCardIn unchanged. A null string throws on
        /// the first Equals call.
        /// </summary>
        private void SetNSP(string nspString)
        {
            if (nspString.Equals("Viettel") || nspString.ToLower().Equals("viettel"))
            {
                typeNspCardIn = NSP_TYPE.VIETTEL;
            }
            else if (nspString.Equals("Mobifone") || nspString.ToLower().Equals("mobifone"))
            {
                typeNspCardIn = NSP_TYPE.MOBIFONE;
            }
            else if (nspString.Equals("Vinaphone") || nspString.ToLower().Equals("vinaphone"))
            {
                typeNspCardIn = NSP_TYPE.VINAPHONE;
            }
        }
        #region UI
        /// <summary>
        /// Hides the overlay first so its timer and visible state don't carry over into the next
        /// opening.
        /// </summary>
        public void Hide()
        {
            HideLoadingShop();
            BaseHide();
        }

        /// <summary>
        /// Stores the requested tab, then rebuilds the visible UI from it.
        /// </summary>
        private void ClickChangTab(STATUS_SHOP status)
        {
            stateShop = status;
            ChangeUITab();
        }

        /// <summary>
        /// In cash-in, CheckCashIn applies the flags first, and a sub-tab click then decides what
        /// is finally shown. With both card and IAP open and no resend, the IAP sub-tab opens. With
        /// only card open, the card sub-tab opens. With neither open, no sub-tab click runs and
        /// CheckCashIn's state stays.
        /// </summary>
        private void ChangeUITab()
        {
            if (stateShop == STATUS_SHOP.CASH_IN)
            {
                CheckCashIn();
                tabCashIn.SetActive(true);
                tabCashOut.SetActive(false);
                // A resend always goes to the card sub-tab, whatever the IAP flag says, because
                // the card details were just filled in.
                if (!isReCast)
                {
                    if (GameConfig.Instance.gameData.FeatureConfig.CashInByIAPFeature == EFeatureStatus.Open)
                    {
                        ClickTabCashInIAP();
                    }
                    else if(GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature == EFeatureStatus.Open)
                    {
                        ClickTabCashInCard();
                    }
                }
                else
                {
                    ClickTabCashInCard();
                }
                titleTextPopup.text = MyLocalization.GetText("CARD_IN");
            }
            else if (stateShop == STATUS_SHOP.CASH_OUT)
            {
                // Cash-out runs SetUITabCardOut here, and CheckCardCashOut runs it again after
                // choosing a provider from the flags.
                SetUITabCardOut();
                tabCashIn.SetActive(false);
                tabCashOut.SetActive(true);
                CheckCardCashOut();
                titleTextPopup.text = MyLocalization.GetText("CARD_OUT");
                // The sub-tab buttons belong to cash-in, so they are hidden while cash-out is
                // shown.
                btnCashInCard.gameObject.SetActive(false);
                btnCashInIAP.gameObject.SetActive(false);
                textNoteCastOut.text = string.Format(MyLocalization.GetText("CAST_OUT_IN_DAY"), GameConfig.Instance.gameData.MaxCardCashOutInday);
            }
        }
        #region Tab Card In

        /// <summary>
        /// Toggles on activeInHierarchy. If a parent is inactive, the panel counts as closed and a
        /// click activates it.
        /// </summary>
        private void ClickBtnShowListBtn()
        {
            if (objListButtonCardIn.activeInHierarchy)
                objListButtonCardIn.SetActive(false);
            else
                objListButtonCardIn.SetActive(true);
        }

        /// <summary>
        /// Maps button index 1 to 7 to an amount type and its label. For example, index 4 gives
        /// TYPE_4 and shows 50000. An index outside 1 to 7 changes nothing, but the dropdown still
        /// toggles.
        /// </summary>
        private void ClickBtnSelectValue(int index)
        {
            if (index == 1)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_1;
                textValueCardIn.text = Utils.formatMoney(10000);
            }
            else if (index == 2)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_2;
                textValueCardIn.text = Utils.formatMoney(20000);
            }
            else if (index == 3)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_3;
                textValueCardIn.text = Utils.formatMoney(30000);
            }
            else if (index == 4)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_4;
                textValueCardIn.text = Utils.formatMoney(50000);
            }
            else if (index == 5)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_5;
                textValueCardIn.text = Utils.formatMoney(100000);
            }
            else if (index == 6)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_6;
                textValueCardIn.text = Utils.formatMoney(200000);
            }
            else if (index == 7)
            {
                typeCardIn = CARD_AMOUNT_TYPE.TYPE_7;
                textValueCardIn.text = Utils.formatMoney(500000);
            }

            // The click came from inside the open dropdown, so toggling here closes it.
            ClickBtnShowListBtn();
        }

        /// <summary>
        /// Refreshes the card sub-tab. It applies any pending typeRecast, copies the provider's
        /// logo, redraws the price rows and empties both inputs.
        /// </summary>
        private void SetUITabCardIN()
        {
            Sprite imgTab = new Sprite();
            if (typeRecast != NSP_TYPE.NONE)
            {
                typeNspCardIn = typeRecast;         
            }
            
            if (typeNspCardIn == NSP_TYPE.VIETTEL)
            {
                imgTab = btnSelectVietelIn.GetComponent<Image>().sprite;
            }
            else if (typeNspCardIn == NSP_TYPE.MOBIFONE)
            {
                imgTab = btnSelectMobiIn.GetComponent<Image>().sprite;
            }
            else if (typeNspCardIn == NSP_TYPE.VINAPHONE)
            {
                imgTab = btnSelectVinaIn.GetComponent<Image>().sprite;
            }
            else if (typeNspCardIn == NSP_TYPE.BIT)
            {
                imgTab = btnSelectBitIn.GetComponent<Image>().sprite;
            }

            imgTabCardInselect.sprite = imgTab;
            // Lấy giá trị nạp tiền
            if (listTelcoIn != null)
            {
                ShowTelcoPrices(listTelcoIn);
            }

            serialIF.text = string.Empty;
            numberIF.text = string.Empty;
            // Consumes the preset, so one typeRecast value affects only one refresh.
            typeRecast = NSP_TYPE.NONE;
        }

        /// <summary>
        /// Handler for the cash-in provider buttons. It stores the provider and refreshes the
        /// sub-tab, which also clears the typed serial and number.
        /// </summary>
        private void ChangeTabCardIn(NSP_TYPE type)
        {
            typeNspCardIn = type;
            SetUITabCardIN();
        }

        /// <summary>
        /// First call: keeps the template and adds Length - 1 clones, so a 5-entry table gives 5
        /// rows. Later calls only add clones up to the new length. A 7-entry table after that adds
        /// 2, and a 3-entry table keeps all 7 rows, hides them and shows the first 3. An empty
        /// table makes no clones and leaves the template hidden.
        /// </summary>
        private void ShowTelcoPrices(CardTelcoTopup[] listDatatelco)
        {
            if (transelementValueTelco == null)
            {
                // cho vào list
                transelementValueTelco = new List<Transform>();
                transelementValueTelco.Add(Utils.FindChildByName<Transform>(gameObject, "TabCardIn/TabCard/Scroll View/Viewport/Content/imgTelco"));

                // Đây là phần nhân thanh Text
                for (int i = 0; i < listDatatelco.Length - 1; i++)
                {
                    // Each clone goes under the template's parent with unit scale and a zero local
                    // position.
                    Transform itemText = Instantiate(transelementValueTelco[0].gameObject).transform;
                    itemText.SetParent(transelementValueTelco[0].parent);
                    itemText.localScale = Vector3.one;
                    itemText.localPosition = Vector3.zero;
                    transelementValueTelco.Add(itemText);
                }
            }
            else if (transelementValueTelco.Count < listDatatelco.Length)
            {
                for (int i = transelementValueTelco.Count; i < listDatatelco.Length; i++)
                {
                    Transform itemText = Instantiate(transelementValueTelco[0].gameObject).transform;
                    itemText.SetParent(transelementValueTelco[0].parent);
                    itemText.localScale = Vector3.one;
                    itemText.localPosition = Vector3.zero;
                    transelementValueTelco.Add(itemText);
                }
            }

            // tắt hết
            for (int i = 0; i < transelementValueTelco.Count; i++)
            {
                transelementValueTelco[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < listDatatelco.Length; i++)
            {
                // A cash-in row shows the card face value marked with đ first, then the Cost
                // value.
                transelementValueTelco[i].Find("textTelco").GetComponent<Text>().text = Utils.formatMoney(listDatatelco[i].CardPrice) + "đ   -   " + Utils.formatMoney(listDatatelco[i].Cost) + System.Environment.NewLine;
                transelementValueTelco[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The &amp;&amp; stops at the first failing field, so at most one whitespace popup
        /// appears. The confirm callback reads both inputs when the player confirms, not when this
        /// method runs.
        /// </summary>
        private void ClickConfirmCardIn()
        {
            if (CheckSpace(serialIF.text) && CheckSpace(numberIF.text))
            {
                MiniGameManager.Instance.ShowConfirmPopup(string.Format(MyLocalization.GetText("NOTIFY_CASHIN_TELCO"), typeNspCardIn.ToString()), () => { SendCardIn(serialIF.text, numberIF.text); });
            }
        }

        /// <summary>
        /// The pattern requires one or more characters, none of them whitespace, across the whole
        /// string. "1234 5678" and an empty string both fail and show the KHOANG_TRANG popup.
        /// "12345678" passes.
        /// </summary>
        private bool CheckSpace(string content)
        {
            System.Text.RegularExpressions.Regex remove_whitespace = new System.Text.RegularExpressions.Regex(@"^[\S]+$");
            System.Text.RegularExpressions.Regex length = new System.Text.RegularExpressions.Regex(@"^(\S{2,20})$");
            if (!remove_whitespace.IsMatch(content))
            {
                // có khoảng trống
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("KHOANG_TRANG"));
                return false;
            }
            // không có khoảng trống
            return true;
        }

        #endregion

        /// <summary>
        /// Every call resets the timer to 15 seconds, so a second send restarts the full timeout.
        /// </summary>
        public void ShowLoadingShop()
        {
            isShowLoadingShop = true;
            timeCountDown = 15;
            loadingObj.SetActive(isShowLoadingShop);
        }

        /// <summary>
        /// Clearing the flag also stops the countdown in Update.
        /// </summary>
        public void HideLoadingShop()
        {
            isShowLoadingShop = false;
            loadingObj.SetActive(isShowLoadingShop);
        }

        /// <summary>
        /// Running SetUITabCardIN here clears the inputs on every switch to the card sub-tab. The
        /// selected tab's button sits at x -570 and the other at -548, so the active tab juts 22
        /// units to the left. The card button stays at y 180 and the IAP button at y 99.
        /// </summary>
        private void ClickTabCashInCard()
        {
            stateCashIn = STATUS_CASH_IN.CARD;
            SetUITabCardIN();
            tabCashInCard.SetActive(true);
            tabCashInIAP.SetActive(false);
            btnCashInCard.transform.localPosition = new Vector3(-570, 180, 0);
            btnCashInIAP.transform.localPosition = new Vector3(-548, 99, 0);
        }

        /// <summary>
        /// Requests products only while nothing is cached. The mini loader gets LoadInfoFail as its
        /// failure callback, which closes the shop.
        /// </summary>
        private void ClickTabCashInIAP()
        {
            stateCashIn = STATUS_CASH_IN.IAP;
            tabCashInCard.SetActive(false);
            tabCashInIAP.SetActive(true);
            btnCashInCard.transform.localPosition = new Vector3(-548, 180, 0);
            btnCashInIAP.transform.localPosition = new Vector3(-570, 99, 0);
            if (listProduct == null)
            {
                UIManager.Instance.PopupView.ShowMiniLoading(() => LoadInfoFail());
                MyConnector.instance.GetDataNoParam(CONFIG.LIST_PRODUCT, ShowItemIAP);
            }
        }

        /// <summary>
        /// A null or empty product list closes the shop. Otherwise the first five products fill the
        /// five fixed IAP slots, and a slot without a product is hidden.
        /// </summary>
        private void ShowItemIAP(ResponseData response)
        {
            UIManager.Instance.PopupView.HideMiniLoading();
            // On a server error, the localized message is shown and the popup stays open.
            // listProduct stays null, so the next IAP tab click requests again.
            if (response.errorCode != 0)
            {
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText(response.errorMessage));
            }
            else
            {
                // The payload goes through Utils.DecryptionData before JSON parsing.
                ResponseModel<List<ProductIap>> jsResAllData = JsonConvert.DeserializeObject<ResponseModel<List<ProductIap>>>(Utils.DecryptionData(response.data));
                List<ProductIap> products = jsResAllData.DataResponse;
                if (products == null || products.Count == 0)
                {
                    Hide();
                    return;
                }

                listProduct = products.ToArray();
                // The store controller receives the full product list, which may hold more than
                // five items, before any slot becomes clickable.
                InAppPurchaseStoreControler.Instance.InitIAP(products);
                for (int i = 0; i < 5; i++)
                {
                    // The slot root is the button's parent, which is ItemN according to CreateUI's
                    // paths. With 3 products, slots 1 to 3 show and 4 to 5 hide. With 7 products,
                    // only the first 5 show.
                    btnBuyIAP[i].transform.parent.gameObject.SetActive(i < listProduct.Length);
                    if (i >= listProduct.Length)
                        continue;
                    textPriceIAP[i].text = Utils.formatMoney2(listProduct[i].VndCost)+"VND";
                    textValueIAP[i].text = Utils.formatMoney2(listProduct[i].GoldReward) + " " + MyLocalization.GetText("FP_BALANCE_NAME");
                    // The bonus badge appears only for a positive percentage. Zero or less hides
                    // it.
                    if(listProduct[i].BonusPecent>0)
                    {
                        bonusObject[i].SetActive(true);
                        textBonusIAP[i].text = listProduct[i].BonusPecent+ "%"; 
                    }
                    else
                    {
                        bonusObject[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Failure callback for the mini loader. It reports the failure and closes the whole shop.
        /// </summary>
        private void LoadInfoFail()
        {
            MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("FP_GET_DATA_FAIL"));
            Hide();
        }

        /// <summary>
        /// The index is 1-based, taken from the slot. Only visible slots can be clicked, and a slot
        /// is visible only when listProduct has an entry for it.
        /// </summary>
        private void ClickButtonBuyIAP(int index)
        {
            Debug.Log(listProduct[index - 1].ProductId);
            string productID = listProduct[index - 1].ProductId;
            MyConnector.instance.CreateIapOrder(productID, (ResponseData response) =>
            {
                ResponseModel<ResponseCreateOrderIap> jsonResp = JsonConvert.DeserializeObject<ResponseModel<ResponseCreateOrderIap>>(Utils.DecryptionData(response.data));
                // A payload that parses to null ends the flow with no message.
                if(jsonResp==null)
                {
                    return;
                }

                // Any StatusCode other than 1 shows the server's MessageFail and starts no
                // purchase.
                if (jsonResp.DataResponse.StatusCode != 1)
                {
                    MiniGameManager.Instance.ShowNotifyPopup(jsonResp.DataResponse.MessageFail);
                    return;
                }
                // The store purchase goes out with the server's TransId, which ties it to the
                // order just created.
                InAppPurchaseStoreControler.Instance.InitiatePurchase(productID, jsonResp.DataResponse.TransId);
            });
        }

        #region Tab Card Out
        /// <summary>
        /// Handler for the cash-out provider buttons. It stores the provider and redraws the
        /// cash-out view.
        /// </summary>
        private void ChangeTabCardOut(NSP_TYPE type)
        {
            typeNspCardOut = type;
            SetUITabCardOut();
        }

        /// <summary>
        /// Cash-out counterpart of SetUITabCardIN. It does not use typeRecast, and there are no
        /// inputs to clear.
        /// </summary>
        private void SetUITabCardOut()
        {
            Sprite imgTab = new Sprite();

            if (typeNspCardOut == NSP_TYPE.VIETTEL)
            {
                imgTab = btnSelectVietelOut.GetComponent<Image>().sprite;
            }
            else if (typeNspCardOut == NSP_TYPE.MOBIFONE)
            {
                imgTab = btnSelectMobiOut.GetComponent<Image>().sprite;
            }
            else if (typeNspCardOut == NSP_TYPE.VINAPHONE)
            {
                imgTab = btnSelectVinaOut.GetComponent<Image>().sprite;
            }
            else if (typeNspCardOut == NSP_TYPE.BIT)
            {
                imgTab = btnSelectBitOut.GetComponent<Image>().sprite;
            }

            imgCardOutSelect.sprite = imgTab;

            if (listTelcoOut != null)
            {
                ShowTelcoPricesOut(listTelcoOut);
            }
        }

        /// <summary>
        /// This uses the same grow-only pooling as ShowTelcoPrices, but with its own template under
        /// TabCardOut.
        /// </summary>
        private void ShowTelcoPricesOut(CardTelcoTopup[] listDatatelco)
        {
            if (transelementValueTelcoOut == null)
            {
                // cho vào list
                transelementValueTelcoOut = new List<Transform>();
                transelementValueTelcoOut.Add(Utils.FindChildByName<Transform>(gameObject, "TabCardOut/Scroll View/Viewport/Content/imgTelco"));

                // Đây là phần nhân thanh Text
                for (int i = 0; i < listDatatelco.Length - 1; i++)
                {
                    Transform itemText = Instantiate(transelementValueTelcoOut[0].gameObject).transform;
                    itemText.SetParent(transelementValueTelcoOut[0].parent);
                    itemText.localScale = Vector3.one;
                    itemText.localPosition = Vector3.zero;
                    transelementValueTelcoOut.Add(itemText);
                }
            }
            else if (transelementValueTelcoOut.Count < listDatatelco.Length)
            {
                for (int i = transelementValueTelcoOut.Count; i < listDatatelco.Length; i++)
                {
                    Transform itemText = Instantiate(transelementValueTelcoOut[0].gameObject).transform;
                    itemText.SetParent(transelementValueTelcoOut[0].parent);
                    itemText.localScale = Vector3.one;
                    itemText.localPosition = Vector3.zero;
                    transelementValueTelcoOut.Add(itemText);
                }
            }

            // tắt hết
            for (int i = 0; i < transelementValueTelcoOut.Count; i++)
            {
                transelementValueTelcoOut[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < listDatatelco.Length; i++)
            {
                // A cash-out row shows Cost first, then the face value marked with đ, the reverse
                // of the cash-in row order.
                transelementValueTelcoOut[i].Find("textTelco").GetComponent<Text>().text = Utils.formatMoney(listDatatelco[i].Cost) + "   -   " + Utils.formatMoney(listDatatelco[i].CardPrice) + "đ" + System.Environment.NewLine;
                transelementValueTelcoOut[i].gameObject.SetActive(true);
            }
        }

        private void ClickBtnCardOut(NSP_TYPE nspType, int id)
        {
            CARD_AMOUNT_TYPE typeAmount = CARD_AMOUNT_TYPE.NONE;
            if (id == 1)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_1;
            }
            else if (id == 2)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_2;
            }
            else if (id == 3)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_4;
            }
            else if (id == 4)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_5;
            }
            else if (id == 5)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_6;
            }
            else if (id == 6)
            {
                typeAmount = CARD_AMOUNT_TYPE.TYPE_7;
            }
            SendCardOut(nspType, typeAmount);
        }

        /// <summary>
        /// Same index-to-amount mapping as ClickBtnSelectValue, but it updates typeCardOut and the
        /// cash-out label. For example, index 7 gives TYPE_7 and shows 500000.
        /// </summary>
        private void ClickBtnSelectValueOut(int index)
        {
            if (index == 1)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_1;
                textValueCardOut.text = Utils.formatMoney(10000);
            }
            else if (index == 2)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_2;
                textValueCardOut.text = Utils.formatMoney(20000);
            }
            else if (index == 3)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_3;
                textValueCardOut.text = Utils.formatMoney(30000);
            }
            else if (index == 4)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_4;
                textValueCardOut.text = Utils.formatMoney(50000);
            }
            else if (index == 5)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_5;
                textValueCardOut.text = Utils.formatMoney(100000);
            }
            else if (index == 6)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_6;
                textValueCardOut.text = Utils.formatMoney(200000);
            }
            else if (index == 7)
            {
                typeCardOut = CARD_AMOUNT_TYPE.TYPE_7;
                textValueCardOut.text = Utils.formatMoney(500000);
            }

            ClickBtnShowListBtnOut();
        }

        /// <summary>
        /// Opens or closes the cash-out amount dropdown, judging its state by activeInHierarchy.
        /// </summary>
        private void ClickBtnShowListBtnOut()
        {
            if (objListButtonCardOut.activeInHierarchy)
                objListButtonCardOut.SetActive(false);
            else
                objListButtonCardOut.SetActive(true);
        }

        /// <summary>
        /// Turns the amount type into a face value, then finds the price entry with that CardPrice
        /// to show its Cost in the confirm text. For example, TYPE_4 gives 50000; an entry with
        /// CardPrice 50000 supplies its Cost. The loop doesn't break, so when several entries
        /// match, the last one wins.
        /// </summary>
        private void ClickConfirmCardOut()
        {
            string value = string.Empty;
            int amount = 0;

            if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_1) amount = 10000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_2) amount = 20000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_3) amount = 30000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_4) amount = 50000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_5) amount = 100000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_6) amount = 200000;
            else if (typeCardOut == CARD_AMOUNT_TYPE.TYPE_7) amount = 500000;


            for (int i = 0; i < listTelcoOut.Length; i++)
            {
                if (listTelcoOut[i].CardPrice == amount)
                {
                    value = Utils.formatMoney(listTelcoOut[i].Cost);
                }
            }
            // No matching entry, or an amount type with no mapping (amount stays 0), leaves value
            // empty. The error popup then appears and no request is sent.
            if (value == string.Empty)
            {
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("CAST_OUT_AMOUNT_ERROR"));
                return;
            }
            string text = string.Format(MyLocalization.GetText("CAST_OUT_NOTIFY"), value);

            MiniGameManager.Instance.ShowConfirmPopup(text, () =>
            {
                // The callback reads provider and amount when the player confirms, so a change
                // made while the popup is open is what gets sent.
                SendCardOut(typeNspCardOut, typeCardOut);
            });
        }
        #endregion

        #region utility

        /// <summary>
        /// Replaces the serial input with the clipboard text.
        /// </summary>
        private void CopySerial()
        {
            serialIF.text = UniClipboard.GetText();
        }

        /// <summary>
        /// Replaces the number input with the clipboard text.
        /// </summary>
        private void CopyNumber()
        {
            numberIF.text = UniClipboard.GetText();
        }
        #endregion
        #endregion


        #region NETWOKRK
        /// <summary>
        /// Key 1 carries the amount type, 2 the provider, 3 the serial and 4 the number. The
        /// overlay stays up until something calls HideLoadingShop or Hide, or the 15-second timeout
        /// runs out.
        /// </summary>
        private void SendCardIn(string serial, string number)
        {
            ShowLoadingShop();
            SendRequest.MST_Client_Telco_CashIn(new Dictionary<byte, object>()
            {
                {1, typeCardIn},
                {2, typeNspCardIn},
                {3, serial},
                {4, number},
            });
        }

        /// <summary>
        /// Here key 1 carries the provider and key 2 the amount type, the reverse of the key order
        /// in SendCardIn.
        /// </summary>
        private void SendCardOut(NSP_TYPE nspType, CARD_AMOUNT_TYPE type)
        {
            ShowLoadingShop();
            SendRequest.MST_Client_Telco_CashOut(new Dictionary<byte, object>()
            {
                {1, nspType},
                {2, type},
            });
        }
        #endregion



        /// <summary>
        /// Counts the overlay timer down by frame time. At 60 frames per second, the 15 seconds
        /// from ShowLoadingShop last about 900 frames before the overlay hides itself.
        /// </summary>
        private void Update()
        {
            if (isShowLoadingShop)
            {
                timeCountDown -= Time.deltaTime;
                if (timeCountDown <= 0)
                {
                    HideLoadingShop();
                }
            }
        }

        /// <summary>
        /// Lets other code check which top-level tab is active.
        /// </summary>
        public STATUS_SHOP GetStatusShop()
        {
            return stateShop;
        }

        /// <summary>
        /// Lets other code check whether the card or IAP sub-tab was chosen last.
        /// </summary>
        public STATUS_CASH_IN GetStatusCashIn()
        {
            return stateCashIn;
        }

        /// <summary>
        /// The first two blocks show each sub-tab and its button by that sub-tab's flag. The third
        /// block then turns both sub-tab roots on when both flags are open and off otherwise, so
        /// only the buttons keep the per-flag result. The caller's later sub-tab click decides
        /// which root ends up visible.
        /// </summary>
        public void CheckCashIn()
        {
            //1: Nạp tiền thẻ cào
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature == EFeatureStatus.Open)
            {
                tabCashInCard.SetActive(true);
                btnCashInCard.gameObject.SetActive(true);
            }
            else
            {
                tabCashInCard.SetActive(false);
                btnCashInCard.gameObject.SetActive(false);
            }
            //5: Nạp IAP
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByIAPFeature == EFeatureStatus.Open)
            {
                tabCashInIAP.SetActive(true);
                btnCashInIAP.gameObject.SetActive(true);
            }
            else
            {
                tabCashInIAP.SetActive(false);
                btnCashInIAP.gameObject.SetActive(false);
            }

            if ((GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature == EFeatureStatus.Open)
                && (GameConfig.Instance.gameData.FeatureConfig.CashInByIAPFeature == EFeatureStatus.Open))
            {
                tabCashInCard.SetActive(true);
                tabCashInIAP.SetActive(true);
            }
            else
            {
                tabCashInCard.SetActive(false);
                tabCashInIAP.SetActive(false);
            }

            CheckCardCashIn();
        }

        /// <summary>
        /// Shows or hides each provider button by its flag. The provider becomes the last open one
        /// in the order Bit, Vina, Mobi, Viettel, so Viettel wins whenever it is open. For example,
        /// with only Bit and Mobi open, MOBIFONE is selected. When none are open, the previous
        /// provider stays.
        /// </summary>
        public void CheckCardCashIn()
        {
            int closeCount = 0;
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByBitFeature == EFeatureStatus.Open)
            {
                btnSelectBitIn.gameObject.SetActive(true);
                typeNspCardIn = NSP_TYPE.BIT;
            }
            else
            {
                btnSelectBitIn.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByVinaFeature == EFeatureStatus.Open)
            {
                btnSelectVinaIn.gameObject.SetActive(true);
                typeNspCardIn = NSP_TYPE.VINAPHONE;
            }
            else
            {
                btnSelectVinaIn.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByMobiFeature == EFeatureStatus.Open)
            {
                btnSelectMobiIn.gameObject.SetActive(true);
                typeNspCardIn = NSP_TYPE.MOBIFONE;
            }
            else
            {
                btnSelectMobiIn.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashInByViettelFeature == EFeatureStatus.Open)
            {
                btnSelectVietelIn.gameObject.SetActive(true);
                typeNspCardIn = NSP_TYPE.VIETTEL;
            }
            else
            {
                btnSelectVietelIn.gameObject.SetActive(false);
                closeCount++;
            }

            // Runs after the provider is chosen so the logo and prices match it, and a pending
            // typeRecast can still override the choice.
            SetUITabCardIN();
            // Fewer visible buttons get wider spacing: 37.5 with none hidden, 102 with one, 350
            // with two. With three or four hidden, the spacing from the previous call stays.
            if (closeCount == 0)
            {
                groupCashIn.spacing = new Vector2(37.5f, 0f);
            }
            else if (closeCount == 1)
            {
                groupCashIn.spacing = new Vector2(102f, 0f);
            }
            else if (closeCount == 2)
            {
                groupCashIn.spacing = new Vector2(350f, 0f);
            }
        }

        /// <summary>
        /// Cash-out counterpart of CheckCardCashIn. It uses the same order, so Viettel wins
        /// whenever it is open, and the same spacing steps. No typeRecast is involved.
        /// </summary>
        public void CheckCardCashOut()
        {
            int closeCount = 0;
            if (GameConfig.Instance.gameData.FeatureConfig.CashOutByBitFeature == EFeatureStatus.Open)
            {
                btnSelectBitOut.gameObject.SetActive(true);
                typeNspCardOut = NSP_TYPE.BIT;
            }
            else
            {
                btnSelectBitOut.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashOutByVinaFeature == EFeatureStatus.Open)
            {
                btnSelectVinaOut.gameObject.SetActive(true);
                typeNspCardOut = NSP_TYPE.VINAPHONE;
            }
            else
            {
                btnSelectVinaOut.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashOutByMobiFeature == EFeatureStatus.Open)
            {
                btnSelectMobiOut.gameObject.SetActive(true);
                typeNspCardOut = NSP_TYPE.MOBIFONE;
            }
            else
            {
                btnSelectMobiOut.gameObject.SetActive(false);
                closeCount++;
            }
            if (GameConfig.Instance.gameData.FeatureConfig.CashOutByViettelFeature == EFeatureStatus.Open)
            {
                btnSelectVietelOut.gameObject.SetActive(true);
                typeNspCardOut = NSP_TYPE.VIETTEL;
            }
            else
            {
                btnSelectVietelOut.gameObject.SetActive(false);
                closeCount++;
            }

            SetUITabCardOut();

            if (closeCount == 0)
            {
                groupCashOut.spacing = new Vector2(37.5f, 0f);
            }
            else if (closeCount == 1)
            {
                groupCashOut.spacing = new Vector2(102f, 0f);
            }
            else if (closeCount == 2)
            {
                groupCashOut.spacing = new Vector2(350f, 0f);
            }
        }
    }
}
