// Stand-in for the game server's telco card shop (card in, card out) and the web API's in-app purchase endpoints.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BaseNetWork;
using Newtonsoft.Json;

namespace StandIn.Server
{
    /// <summary>Serialized as the client's BillingLogModel.</summary>
    public class BillingLog
    {
        public DateTime DateTime;
        public long BeforeActionBalance;
        public long AfterActionBalance;
        public long ActionMoney;
        /// <summary>"Cash In" or "IAP" for cash-ins, "Cash Out" for cash-outs: the client's history tabs filter on these.</summary>
        public string Description;
        /// <summary>TELCO_LOG_TYPE: 1 CASHIN, 2 CASHOUT.</summary>
        [JsonIgnore]
        public int LogType;
    }

    /// <summary>Serialized as the client's ProductIap.</summary>
    public class ProductIap
    {
        public string ProductId;
        public long VndCost;
        public long GoldReward;
        public int BonusPecent;
    }

    public class IapOrder
    {
        public string TransId;
        public int AccountId;
        public string ProductId;
        public bool Paid;
    }

    public partial class ServerHost
    {
        public const int TelcoLogCashIn = 1, TelcoLogCashOut = 2;
        /// <summary>Face value of CARD_AMOUNT_TYPE 1..7 (0 is NONE).</summary>
        public static readonly long[] CardAmounts = { 0, 10000, 20000, 30000, 50000, 100000, 200000, 500000 };
        /// <summary>Carrier name of NSP_TYPE 1..4, as the cash-out mail spells it.</summary>
        public static readonly string[] CarrierNames = { "", "Viettel", "Vinaphone", "Mobifone", "BIT" };
        static readonly string[] CashOutCarrierFeatures = { "", "CashOutByViettelFeature", "CashOutByVinaFeature", "CashOutByMobiFeature", "CashOutByBitFeature" };
        /// <summary>The client only offers re-submitting a mailed card when the header is exactly this.</summary>
        public const string CashOutMailHeader = "Đổi thẻ thành công";

        public List<ProductIap> IapProducts = new List<ProductIap>
        {
            new ProductIap { ProductId = "gold_1", VndCost = 20000, GoldReward = 20000, BonusPecent = 0 },
            new ProductIap { ProductId = "gold_2", VndCost = 50000, GoldReward = 55000, BonusPecent = 10 },
            new ProductIap { ProductId = "gold_3", VndCost = 100000, GoldReward = 115000, BonusPecent = 15 },
            new ProductIap { ProductId = "gold_4", VndCost = 200000, GoldReward = 240000, BonusPecent = 20 },
            new ProductIap { ProductId = "gold_5", VndCost = 500000, GoldReward = 625000, BonusPecent = 25 },
        };
        public Dictionary<string, IapOrder> IapOrders = new Dictionary<string, IapOrder>();
        readonly Random cardRandom = new Random();

        void RegisterShop()
        {
            On(REQUEST_CODE.MST_CLIENT_TELCO_CASHIN, TelcoCashIn);
            On(REQUEST_CODE.MST_CLIENT_TELCO_CASHOUT, TelcoCashOut);
            Web("/api/iap/products", WebIapProducts);
            Web("/api/iap/create-order", WebIapCreateOrder);
            Web("/api/iap/confirm-order", WebIapConfirmOrder);
        }

        /// <summary>Changes the balance through AddBalance and logs a billing entry.</summary>
        public BillingLog AddBilling(Account account, long amount, string playDescription, string billingDescription, int logType)
        {
            lock (Lock)
            {
                long before = account.Balance;
                long after = AddBalance(account, amount, playDescription);
                BillingLog log = new BillingLog { DateTime = DateTime.Now, BeforeActionBalance = before, AfterActionBalance = after, ActionMoney = Math.Abs(amount), Description = billingDescription, LogType = logType };
                account.BillingLog.Add(log);
                return log;
            }
        }

        /// <summary>Key 1 CARD_AMOUNT_TYPE (int), key 2 NSP_TYPE (int), key 3 serial (string), key 4 number (string).</summary>
        void TelcoCashIn(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            int amountType = RequestValue<int>(request, 1);
            int nsp = RequestValue<int>(request, 2);
            string serial = RequestValue<string>(request, 3) ?? "";
            string number = RequestValue<string>(request, 4) ?? "";
            Card card = FindCard(CashInCards, amountType);
            if (!IsCardCode(serial) || !IsCardCode(number))
            {
                SendConfirm(session, "CASHIN_CARD_INVALID", ConfirmDefault);
                return;
            }
            AddBilling(session.Account, card.Cost, "Cash In " + CarrierNames[nsp] + " " + card.CardPrice, "Cash In", TelcoLogCashIn);
            SendConfirm(session, "CASHIN_SUCCESS", ConfirmCloseShop);
        }

        /// <summary>The card of the list with the face value of the CARD_AMOUNT_TYPE, or null.</summary>
        static Card FindCard(List<Card> cards, int amountType)
        {
            return cards.Find(c => c.CardPrice == CardAmounts[amountType]);
        }

        static bool IsCardCode(string code)
        {
            return Regex.IsMatch(code, "^[0-9]{6,15}$");
        }

        /// <summary>Key 1 NSP_TYPE (int), key 2 CARD_AMOUNT_TYPE (int).</summary>
        void TelcoCashOut(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            Account account = session.Account;
            int nsp = RequestValue<int>(request, 1);
            int amountType = RequestValue<int>(request, 2);
            Card card = FindCard(CashOutCards, amountType);
            if (card == null)
            {
                SendConfirm(session, "CAST_OUT_AMOUNT_ERROR", ConfirmDefault);
                return;
            }
            int open;
            if (!Features.TryGetValue("CashOutFeature", out open) || open != 1
                || !Features.TryGetValue(CashOutCarrierFeatures[nsp], out open) || open != 1)
            {
                SendConfirm(session, "CASHOUT_CLOSED", ConfirmDefault);
                return;
            }
            if (account.Balance < card.Cost)
            {
                SendConfirm(session, "CASHOUT_NOT_ENOUGH_MONEY", ConfirmDefault);
                return;
            }
            AddBilling(account, -card.Cost, "Cash Out " + CarrierNames[nsp] + " " + card.CardPrice, "Cash Out", TelcoLogCashOut);
            SendMail(account, "System", CashOutMailHeader, CashOutMailContent(CarrierNames[nsp], card.CardPrice, RandomDigits(13), RandomDigits(11)));
            SendConfirm(session, "CASHOUT_SUCCESS", ConfirmShowMail);
            SendToAll(RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION, (1, account.NickName ?? account.UserName), (2, card.CardPrice), (3, nsp));
        }

        /// <summary>
        /// MailPopup splits the text on spaces: word 5 is the carrier, word 12 the card number and
        /// word 16 the serial (each cut at its first comma).
        /// </summary>
        public static string CashOutMailContent(string carrier, long price, string number, string serial)
        {
            return "Your cash-out card from carrier " + carrier + " is ready: value " + price + " VND, number " + number
                + ", with serial number " + serial + ", keep it safe.";
        }

        string RandomDigits(int length)
        {
            char[] digits = new char[length];
            for (int i = 0; i < length; i++)
            {
                digits[i] = (char)('0' + cardRandom.Next(10));
            }
            return new string(digits);
        }

        WebReply WebIapProducts(WebContext web)
        {
            return Ok(IapProducts);
        }

        /// <summary>POST ProductId with the session cookie; DataResponse is the client's ResponseCreateOrderIap.</summary>
        WebReply WebIapCreateOrder(WebContext web)
        {
            if (web.Account == null)
            {
                return Fail(-4, "SESSION_EXPIRED", new { StatusCode = 0, MessageFail = Texts["SESSION_EXPIRED"], TransId = "" });
            }
            ProductIap product = IapProducts.Find(p => p.ProductId == web.Field("ProductId"));
            if (product == null)
            {
                return Fail(-20, "IAP_PRODUCT_UNKNOWN", new { StatusCode = 0, MessageFail = Texts["IAP_PRODUCT_UNKNOWN"], TransId = "" });
            }
            IapOrder order = new IapOrder { TransId = Guid.NewGuid().ToString("N"), AccountId = web.Account.AccountId, ProductId = product.ProductId };
            IapOrders[order.TransId] = order;
            return Ok(new { StatusCode = 1, MessageFail = "", order.TransId });
        }

        /// <summary>POST TransId and Receipt with the session cookie; DataResponse is the client's ResponseIapBilling.</summary>
        WebReply WebIapConfirmOrder(WebContext web)
        {
            if (web.Account == null)
            {
                return Fail(-4, "SESSION_EXPIRED");
            }
            IapOrder order;
            if (!IapOrders.TryGetValue(web.Field("TransId"), out order) || order.AccountId != web.Account.AccountId || order.Paid || web.Field("Receipt") == "")
            {
                return Fail(-21, "IAP_ORDER_INVALID");
            }
            order.Paid = true;
            ProductIap product = IapProducts.Find(p => p.ProductId == order.ProductId);
            BillingLog log = AddBilling(web.Account, product.GoldReward, "IAP " + product.ProductId, "IAP", TelcoLogCashIn);
            return Ok(new { ResponseCode = 1, GoldAdd = product.GoldReward, ItemName = product.ProductId, NewBalance = log.AfterActionBalance });
        }
    }
}
