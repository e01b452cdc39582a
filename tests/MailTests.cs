/*
 * Checks the lobby mail box: the unread badge, paging, opening a mail, deleting with a confirm,
 * and the copy and recast buttons of a card mail. Every test uses a fresh account, which already
 * holds a welcome mail. LoginWithNotes adds the notes before login, so the badge and the box count
 * them together with that welcome mail.
 */
extern alias StandIn;
using StandIn::StandIn.Server;
using UtilClipboard;
using Xunit;

namespace Tests
{
    public class MailTests : GameTest
    {
        const string Mail = "Canvas/PopupPanel/MailPopup/";
        /// <summary>
        /// Row buttons are reached by this path; each click takes the first HistoryMailRow on the
        /// current page.
        /// </summary>
        const string Rows = Mail + "Box/MailGame/ContentRow/";
        const string Badge = "Canvas/LobbyPanel/btnMail";

        /// <summary>An account with notes 1..count mailed after its welcome mail, logged in.</summary>
        Account LoginWithNotes(int count)
        {
            Account account = NewAccount();
            for (int i = 1; i <= count; i++)
            {
                // Added before LoginToLobby, so the client already has them when it logs in.
                Server.AddMail(account, "Admin", "Note " + i, "Text of note " + i);
            }
            LoginToLobby(account);
            return account;
        }

        [Fact]
        public void TheMailBoxPagesAndOpensAMailOnce()
        {
            Account account = LoginWithNotes(6);
            // Six notes plus the welcome mail make seven unread.
            Assert.Contains("textNumber \"7\"", Show(Badge));
            Run("click " + Badge);
            // A page holds five rows, newest first: Note 6 down to Note 2 on page one. The second
            // page holds Note 1 and has no next button, so it is the last.
            string box = Show(Mail + "Box");
            Assert.Contains("Note 6", box);
            Assert.Contains("Note 2", box);
            Assert.DoesNotContain("Note 1", box);
            Assert.Contains("ButtonPage(Clone) [button]", box);
            Assert.DoesNotContain("BtnPreviousPage", box);

            Run("click " + Mail + "Box/MailGame/BtnNextPage");
            box = Show(Mail + "Box");
            Assert.Contains("Note 1", box);
            Assert.DoesNotContain("Note 2", box);
            Assert.DoesNotContain("BtnNextPage", box);

            // The first row on page two is Note 1; opening it drops the badge from 7 to 6, and
            // reopening it leaves the badge at 6.
            Run("click " + Rows + "HistoryMailRow/btnShow");
            string mail = Show(Mail + "ContentMail");
            Assert.Contains("Header \"Note 1\"", mail);
            Assert.Contains("Content \"Text of note 1\"", mail);
            Assert.Contains("username \"Admin\"", mail);
            Assert.Contains("textNumber \"6\"", Show(Badge));
            Run("click " + Mail + "ContentMail/btnBack", "click " + Rows + "HistoryMailRow/btnShow");
            Assert.Contains("textNumber \"6\"", Show(Badge));
            // The read flag reaches the server later, hence WaitUntil.
            WaitUntil(() => Read(() => account.Mails.Find(m => m.MailHeader == "Note 1").IsReaded) == 1);
        }

        [Fact]
        public void MailsPastTheTenthPageAreReached()
        {
            // Fifty notes plus the welcome mail are 51 mails, which is 11 pages of five, so ten
            // next-page clicks reach the oldest mail, the welcome.
            LoginWithNotes(50);
            Run("click " + Badge);
            NextPage(Mail + "Box/MailGame/BtnNextPage", 10);
            Assert.Contains("Welcome", Show(Mail + "Box"));
        }

        [Fact]
        public void AMailIsDeletedOnlyAfterTheConfirm()
        {
            Account account = NewAccount();
            Server.AddMail(account, "Admin", "Old news", "Nothing new.");
            LoginToLobby(account);
            // Cancel must keep both mails; the half-second wait gives a delete request time to
            // land before the count is checked.
            Run("click " + Badge, "click " + Rows + "HistoryMailRow/btnRemoveMail", "click Canvas/PopupPanel/ConfirmPopup/btnCancel", "wait 0.5");
            lock (Server.Lock)
            {
                Assert.Equal(2, account.Mails.Count);
            }
            Run("click " + Rows + "HistoryMailRow/btnRemoveMail", "click Canvas/PopupPanel/ConfirmPopup/btnAccept");
            // A badge of 1 is the unread welcome mail left after the delete.
            WaitShown(Badge, "textNumber \"1\"");
            string box = Show(Mail + "Box");
            Assert.DoesNotContain("Old news", box);
            Assert.Contains("Welcome", box);
            Assert.Single(Read(() => account.Mails.ToArray()));
        }

        [Fact]
        public void ACardMailIsCopiedOrRecastIntoTheShop()
        {
            Account account = NewAccount();
            // The content is built from a carrier name, an amount, a card number and a serial; the
            // test checks the last two.
            Server.AddMail(account, "System", ServerHost.CashOutMailHeader, ServerHost.CashOutMailContent("Mobifone", 20000, "1234567890123", "98765432101"));
            LoginToLobby(account);
            Run("click " + Badge, "click " + Rows + "HistoryMailRow/btnShow", "click " + Mail + "ContentMail/btnCopySerial");
            Assert.Equal("98765432101", UniClipboard.GetText());
            Run("click " + Mail + "ContentMail/btnCopyNumber");
            Assert.Equal("1234567890123", UniClipboard.GetText());

            // Recast closes the mail popup and prefills the shop's card tab with the serial, the
            // number and the carrier logo.
            Run("click " + Mail + "ContentMail/btnReCast");
            const string Card = "Canvas/PopupPanel/ShopPopup/TabCardIn/TabCard";
            string card = Show(Card);
            Assert.Contains("SerialIF [input \"98765432101\"]", card);
            Assert.Contains("NumberIF [input \"1234567890123\"]", card);
            Assert.Contains("imgIconBuy [image mobifonelogo]", card);
            Assert.DoesNotContain("MailPopup", Show("Canvas/PopupPanel"));
            // After "x" is typed over it, the shop's copy-number button brings the card number
            // back into the field.
            Run("type " + Card + "/NumberIF x", "click " + Card + "/btnCopyNumber");
            Assert.Contains("NumberIF [input \"1234567890123\"]", Show(Card));
        }
    }
}
