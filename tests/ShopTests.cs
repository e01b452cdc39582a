/*
 * Drives the game client through its shop against the Server object. Each test logs a fresh
 * account into the lobby, issues click and type commands on UI paths, and checks the rendered text
 * with Show and WaitShown alongside the server's own records. Tests that change shared server data
 * (the product list, cash-out cards, feature switches) hold Server.Lock while doing so. They put
 * the data back in a finally block so later tests see it as before.
 */
extern alias StandIn;
using System;
using System.Collections.Generic;
using System.Linq;
using DorreRix;
using StandIn::StandIn.Server;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// UI paths are built by concatenation, and Shop and the tab paths end with a slash so a
        /// child name can be appended directly. For example, Card + "btnComfirm" gives
        /// Canvas/PopupPanel/ShopPopup/TabCardIn/TabCard/btnComfirm.
        /// </summary>
        const string Panel = "Canvas/PopupPanel";
        const string Shop = Panel + "/ShopPopup/";
        const string Card = Shop + "TabCardIn/TabCard/";
        const string Out = Shop + "TabCardOut/";
        const string Iap = Shop + "TabCardIn/TabIAP/";
        const string Confirm = Panel + "/ConfirmPopup";
        const string Balance = "Canvas/LobbyPanel/Info";

        /// <summary>
        /// Builds a click command for a numbered value button inside a scroll list. The path is
        /// quoted because it contains "Scroll View" with a space, so index 4 gives a quoted path
        /// ending in /Content/btnSelectValue4.
        /// </summary>
        static string Value(string list, int index)
        {
            return "click \"" + list + "/Scroll View/Viewport/Content/btnSelectValue" + index + "\"";
        }

        [Fact]
        public void CashInByCardCreditsTheCardsValue()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            // The balance is read before cashing in so the expected total after crediting can be
            // computed.
            long balance = Read(() => account.Balance);
            Run("click Canvas/LobbyPanel/btnCashIn", "click " + Shop + "btnTabCard");
            Assert.Contains("textTelco \"50.000đ   -   50.000\\n\"", Show(Card + "Scroll View"));
            // Value button 4 is expected to be the 50000 card, since the balance check below adds
            // exactly 50000.
            Run("click " + Card + "NSP/btnTabVina", "click " + Card + "btnSelectValue", Value(Card + "listBtnSelectValue", 4),
                "type " + Card + "SerialIF 12345678901", "type " + Card + "NumberIF 9876543210123", "click " + Card + "btnComfirm");
            Assert.Contains(string.Format(Text("NOTIFY_CASHIN_TELCO"), NSP_TYPE.VINAPHONE), Show(Confirm));
            Run("click " + Confirm + "/btnAccept");
            WaitShown(Popup, Text("CASHIN_SUCCESS"));
            WaitShown(Balance, "textBalance \"" + Utils.formatMoney(balance + 50000) + "\"");
            // After success no loading indicator may remain in the shop, and closing the result
            // popup must also close the shop.
            Assert.DoesNotContain("Loading", Show(Panel + "/ShopPopup"));
            Run("click " + Panel + "/CommandPopup/btnClose");
            Assert.DoesNotContain("ShopPopup", Show(Panel));
        }

        [Fact]
        public void CardFieldsMustBeFilledWithoutSpaces()
        {
            LoginToLobby(NewAccount());
            Run("click Canvas/LobbyPanel/btnCashIn", "click " + Shop + "btnTabCard", "type " + Card + "NumberIF 9876543210123",
                "click " + Card + "btnComfirm");
            // Confirming with only the number filled must raise the popup with the KHOANG_TRANG
            // text. A serial containing a space must raise it again, and neither attempt may reach
            // the confirm popup.
            Assert.Contains(Text("KHOANG_TRANG"), Show(Popup));
            Run("click " + Panel + "/CommandPopup/btnClose", "type " + Card + "SerialIF 123 456", "click " + Card + "btnComfirm");
            Assert.Contains(Text("KHOANG_TRANG"), Show(Popup));
            Assert.DoesNotContain("ConfirmPopup", Show(Panel));
        }

        [Fact]
        public void APurchaseTheStoreDeclinesGivesNoGold()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            long balance = Read(() => account.Balance);
            Run("click Canvas/LobbyPanel/btnCashIn");
            // Index 1 is the second product, which the shop shows in slot Item2, because slot
            // names count from one.
            ProductIap product = Server.IapProducts[1];
            WaitShown(Iap + "Item2", "TextCoin \"" + Utils.formatMoney2(product.GoldReward) + " coins\"");
            Assert.Contains("TextBuy \"" + Utils.formatMoney2(product.VndCost) + "VND\"", Show(Iap + "Item2"));
            // Unlike the paid-purchase test, no payment is queued with AppStore before this click,
            // and the test expects the failure popup.
            Run("click " + Iap + "Item2/Button");
            WaitShown(Popup, Text("IAP_PURCHASE_FAILED"));
            // The order is looked up and the balance compared under the lock. Single also fails if
            // the account made more or fewer than one order, so exactly one unpaid order must
            // exist.
            lock (Server.Lock)
            {
                IapOrder order = Server.IapOrders.Values.Single(o => o.AccountId == account.AccountId);
                Assert.Equal(product.ProductId, order.ProductId);
                Assert.False(order.Paid);
                Assert.Equal(balance, account.Balance);
            }
        }

        [Fact]
        public void AShortProductListFillsOnlyItsSlots()
        {
            LoginToLobby(NewAccount());
            List<ProductIap> products = Read(() => Server.IapProducts.ToList());
            lock (Server.Lock)
            {
                // Keeps only the first three products, and a list shorter than three would make
                // RemoveRange throw. With five products, RemoveRange(3, 2) leaves indices 0 to 2,
                // shown as Item1 to Item3.
                Server.IapProducts.RemoveRange(3, products.Count - 3);
            }
            try
            {
                Run("click Canvas/LobbyPanel/btnCashIn");
                WaitShown(Iap + "Item3", "TextBuy \"" + Utils.formatMoney2(products[2].VndCost) + "VND\"");
                Assert.DoesNotContain("Item4", Show(Iap));
            }
            finally
            {
                lock (Server.Lock)
                {
                    // Restores the copy taken before trimming, whether or not the assertions
                    // passed.
                    Server.IapProducts.Clear();
                    Server.IapProducts.AddRange(products);
                }
            }
        }

        [Fact]
        public void APaidPurchaseIsConfirmedWithTheWebApi()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            long balance = Read(() => account.Balance);
            Run("click Canvas/LobbyPanel/btnCashIn");
            long gold = Server.IapProducts[2].GoldReward;
            WaitShown(Iap + "Item3", "TextCoin \"" + Utils.formatMoney2(gold));
            // Queues a paid result for the next purchase, with a receipt carrying the account id.
            // It has to come before the click that starts the purchase.
            AppStore.PayNextPurchase("receipt-" + account.AccountId);
            Run("click " + Iap + "Item3/Button");
            WaitShown(Popup, string.Format(Text("IAP_PURCHASE_SUCCESS"), Utils.formatMoney(gold)));
            WaitShown(Balance, "textBalance \"" + Utils.formatMoney(balance + gold) + "\"");
            // On the server side, the single order for this account must now be marked paid.
            Assert.True(Read(() => Server.IapOrders.Values.Single(o => o.AccountId == account.AccountId).Paid));
        }

        [Fact]
        public void CashOutTakesTheCostAndMailsTheCard()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            long balance = Read(() => account.Balance);
            Run("click Canvas/LobbyPanel/btnCashOut", "click " + Out + "NSP/btnCastMobifone", "click " + Out + "btnSelectValueOut",
                Value(Out + "listBtnSelectValueOut", 2), "click " + Out + "btnComfirm");
            // Value button 2 on the cash-out list costs 24000. The confirm text shows it with a
            // dot separator, and the same amount is subtracted from the balance on success.
            Assert.Contains(string.Format(Text("CAST_OUT_NOTIFY"), "24.000"), Show(Confirm));
            Run("click " + Confirm + "/btnAccept");
            WaitShown(Popup, Text("CASHOUT_SUCCESS"));
            WaitShown(Balance, "textBalance \"" + Utils.formatMoney(balance - 24000) + "\"");
            Run("click " + Panel + "/CommandPopup/btnClose");
            // The card arrives as mail: the mail row shows the cash-out header, and the first mail
            // of the fresh account names the chosen operator.
            Assert.Contains(ServerHost.CashOutMailHeader, Show(Panel + "/MailPopup/Box/MailGame/ContentRow/HistoryMailRow"));
            Assert.Contains(" Mobifone ", Read(() => account.Mails.First().MailContent));
        }

        [Fact]
        public void ACardValueMissingFromTheListIsAnAmountError()
        {
            Card card;
            lock (Server.Lock)
            {
                // Removes the 30000 card from the server's list, and the test expects value button
                // 3 to hit that missing price. Confirming must then give the amount error without
                // a confirm popup.
                card = Server.CashOutCards.Find(c => c.CardPrice == 30000);
                Server.CashOutCards.Remove(card);
            }
            try
            {
                LoginToLobby(NewAccount());
                Run("click Canvas/LobbyPanel/btnCashOut", "click " + Out + "btnSelectValueOut", Value(Out + "listBtnSelectValueOut", 3),
                    "click " + Out + "btnComfirm");
                Assert.Contains(Text("CAST_OUT_AMOUNT_ERROR"), Show(Popup));
                Assert.DoesNotContain("ConfirmPopup", Show(Panel));
            }
            finally
            {
                lock (Server.Lock)
                {
                    // Puts the card back at index 2 in finally, even if login or the assertions
                    // fail.
                    Server.CashOutCards.Insert(2, card);
                }
            }
        }

        [Fact]
        public void ClosingAServerMessageDoesWhatItsCodeSays()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            Session session = Read(() => Server.Sessions.First(s => s.Account == account));
            // Sends a server confirm carrying the given code to this session, waits for its popup
            // and closes it. The close is what triggers the action tied to the code.
            Action<int> message = code =>
            {
                lock (Server.Lock)
                {
                    Server.SendConfirm(session, "COMMING_SOON", code);
                }
                WaitShown(Popup, Text("COMMING_SOON"));
                Run("click " + Panel + "/CommandPopup/btnClose");
            };
            message(ServerHost.ConfirmShowShop);
            Assert.Contains("ShopPopup", Show(Panel));
            message(ServerHost.ConfirmCloseShop);
            Assert.DoesNotContain("ShopPopup", Show(Panel));
            message(ServerHost.ConfirmShowMail);
            Assert.Contains("MailPopup", Show(Panel));
            Run("click " + Panel + "/MailPopup/btnClose");
            // The default code only closes the popup, so no shop, mail or command popup may
            // remain.
            message(ServerHost.ConfirmDefault);
            string shown = Show(Panel);
            Assert.DoesNotContain("ShopPopup", shown);
            Assert.DoesNotContain("MailPopup", shown);
            Assert.DoesNotContain("CommandPopup", shown);

            // Leaving a room as its Leave button does: the seat is given up and the lobby comes back.
            Run("click Canvas/LobbyPanel/Rooms/btnRoom1");
            WaitShown("Canvas/InGamePanel/PlayArea/Seats", account.NickName);
            // ConfirmOutGame must return the client to the lobby and remove this account from
            // every seat of every room.
            message(ServerHost.ConfirmOutGame);
            WaitShown("Canvas", "LobbyPanel");
            Assert.DoesNotContain("InGamePanel", Show("Canvas"));
            lock (Server.Lock)
            {
                Assert.DoesNotContain(Server.Rooms.SelectMany(r => r.Seats), seat => seat.Session.Account == account);
            }
        }

        [Fact]
        public void FeatureSwitchesTrimOrCloseTheOpenShop()
        {
            LoginToLobby(NewAccount());
            Run("click Canvas/LobbyPanel/btnCashIn", "click " + Shop + "btnTabCard");
            Assert.Contains("btnTabVina", Show(Card + "NSP"));
            try
            {
                // Value 2 maps to EFeatureStatus.Close, as the wait below checks. The already open
                // tab list must drop that operator's tab while keeping the others.
                Server.SetFeature("CashInByVinaFeature", 2);
                WaitUntil(() => GameConfig.Instance.gameData.FeatureConfig.CashInByVinaFeature == EFeatureStatus.Close);
                Assert.DoesNotContain("btnTabVina", Show(Card + "NSP"));
                Assert.Contains("btnTabMobifone", Show(Card + "NSP"));
                // Closing card cash-in as a whole closes the shop popup itself.
                Server.SetFeature("CashInByCardFeature", 2);
                WaitUntil(() => GameConfig.Instance.gameData.FeatureConfig.CashInByCardFeature == EFeatureStatus.Close);
                Assert.DoesNotContain("ShopPopup", Show(Panel));
            }
            finally
            {
                // Both switches are set to 1 in finally, so a failing test does not leave them
                // closed on the shared server.
                Server.SetFeature("CashInByVinaFeature", 1);
                Server.SetFeature("CashInByCardFeature", 1);
            }
        }
    }
}
