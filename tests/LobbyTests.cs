extern alias StandIn;
using System.Linq;
using BaseNetWork;
using DorreRix;
using StandIn::StandIn.Server;
using Xunit;

namespace Tests
{
    public class LobbyTests : GameTest
    {
        /// <summary>
        /// Ends in '/' so that a child name can be appended directly to build a full path.
        /// </summary>
        const string Chat = "Canvas/LobbyPanel/ChatLobby/";

        [Fact]
        public void LoginFillsTheLobby()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            string lobby = Show("Canvas/LobbyPanel");
            Assert.Contains("textName \"" + account.NickName + "\"", lobby);
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", lobby);
            Assert.Contains("textJackpot \"" + Utils.formatMoney(Read(() => Server.JackpotRoom1)) + "\"", lobby);
            Assert.Contains("textJackpot \"" + Utils.formatMoney(Read(() => Server.JackpotRoom2)) + "\"", lobby);
            Assert.Contains("textNumber \"1\"", lobby);
            Assert.Contains(Server.AdminLine, lobby);
            Assert.Contains(Server.LobbyNotices[0], lobby);
            Assert.Contains("btnCashOut [button]", lobby);
            Assert.Contains(Server.TextNotifiAlterLogin, Show("Canvas/PopupPanel/NotifyPopup"));
            Assert.DoesNotContain("LoadingPopup", Show("Canvas/PopupPanel"));
            // Guns are numbered from 1 and the server's list from 0, so gun 8 reads index 7.
            Assert.Equal(Server.GunTakeJackpotPercent[7], JackpotManager.Instance.JackpotTakeRatePerGun(8));
            Assert.Equal(Server.BulletPricesRoom2[0], GameConfigServer.Instance.gunConfigModelRoom2[0].BulletPrice);
        }

        [Fact]
        public void TwoClientsSeeEachOthersChat()
        {
            Account mine = NewAccount(), theirs = NewAccount();
            LoginToLobby(mine);
            using (OtherClient other = new OtherClient())
            {
                other.Login(theirs.UserName, "secret1");
                // The wait puts the click more than a second after the client's start, past the
                // gap the chat keeps between lines, as the chat-gap test below shows.
                other.Run("type " + Chat + "InputField hi from " + theirs.NickName, "wait 1.1", "click " + Chat + "btnEnter");
                // The other player's name shows in yellow and the player's own name in orange. The
                // other client checks only the name and the text, not the colour.
                WaitShown(Chat + "boxChat", "<color=#ffff00ff>" + theirs.NickName + "</color>: hi from " + theirs.NickName);
                Run("wait 1", "type " + Chat + "InputField hello back", "key Return");
                WaitShown(Chat + "boxChat", "<color=#ffa500ff>" + mine.NickName + "</color>: hello back");
                other.WaitShown(Chat + "boxChat", mine.NickName + "</color>: hello back");
            }
        }

        [Fact]
        public void ChatNeedsTextAndASecondBetweenLines()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            // Trace: the first click has an empty input and sends nothing. After the one-second
            // wait, "first" is sent. "second" follows within the same second, so it is refused and
            // stays in the input field.
            Run("click " + Chat + "btnEnter", "wait 1", "type " + Chat + "InputField first", "click " + Chat + "btnEnter",
                "type " + Chat + "InputField second", "click " + Chat + "btnEnter");
            WaitShown(Chat + "boxChat", ": first");
            lock (Server.Lock)
            {
                Assert.Equal(new[] { "first" }, Server.Chat.Where(line => line.NickName == account.NickName).Select(line => line.Content));
            }
            Assert.Contains("InputField [input \"second\"]", Show("Canvas/LobbyPanel/ChatLobby"));
        }

        [Fact]
        public void ABalancePushUpdatesTheLobbyAndCashOut()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            lock (Server.Lock)
            {
                // Subtracting the whole balance brings it to 0, and the server's push should reach
                // the lobby without any client action.
                Server.AddBalance(account, -account.Balance, "test");
            }
            WaitShown("Canvas/LobbyPanel/Info", "textBalance \"0\"");
            // At a zero balance the cash-out button is shown disabled.
            Assert.Contains("btnCashOut [button disabled]", Show("Canvas/LobbyPanel"));
        }

        [Fact]
        public void JackpotValuesAndWinnersAreReadAgainBackInTheLobby()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            // Entering room 1 and leaving it brings the player back to the lobby, where the
            // jackpot values and winners are read again.
            Run("click Canvas/LobbyPanel/Rooms/btnRoom1");
            WaitShown("Canvas/InGamePanel/PlayArea/Seats", account.NickName);
            Run("click Canvas/InGamePanel/btnLeave");
            WaitShown("Canvas", "LobbyPanel");
            long before = Read(() => Server.JackpotRoom1);
            lock (Server.Lock)
            {
                Server.JackpotRoom1 = before + 777;
                // The win of 4321 should appear in the rank box as 4.321.
                Server.RecordJackpotWin(account, 4321, 1, 8);
            }
            try
            {
                // Waits up to 12 seconds instead of the default 5.
                WaitShown("Canvas/LobbyPanel/Rooms/btnRoom1", Utils.formatMoney(before + 777), 12f);
                WaitShown(Chat + "boxRank", account.NickName + "</color> " + Text("FP_TAKE_JACKPOT") + " <color=#ffff1a>4.321", 12f);
                Assert.Equal(before + 777, JackpotManager.Instance.GetValueJackpotRoom1());
            }
            finally
            {
                lock (Server.Lock)
                {
                    // The server is shared by every test in the run, so the jackpot is put back
                    // even if an assertion fails.
                    Server.JackpotRoom1 = before;
                }
            }
        }

        [Fact]
        public void ALostLinkEndsTheSession()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            lock (Server.Lock)
            {
                // Cutting the link from the server side should bring up the lost-connection popup.
                // Closing that popup returns the player to the login screen.
                Server.Sessions.First(s => s.Account == account).Disconnect();
            }
            WaitShown(Popup, Text("LOST_CONNECTION"));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose");
            WaitLoginScreen();
            Assert.DoesNotContain("LobbyPanel", Show("Canvas"));
        }

        [Fact]
        public void RepliesReachTheManagersOfTheirScreen()
        {
            LoginToLobby(NewAccount());
            MyNetworkManager network = MyNetworkManager.Inst;
            // Parameter 1 holds the mail as JSON. The count goes from 1 to 2, and the new mail
            // goes to the front of the list, at index 0.
            network.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_NEW_MAIL, (1, "{\"MailId\":900,\"MailHeader\":\"h\",\"IsReaded\":0}")));
            Assert.Contains("textNumber \"2\"", Show("Canvas/LobbyPanel/btnMail"));
            Assert.Equal(900, MainPlayerInfo.Instance.listMail[0].MailId);

            network.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_CHAT, (1, "{\"NickName\":\"x1\",\"Content\":\"lobby line\"}")));
            Assert.Contains("lobby line", Show(Chat + "boxChat"));

            // With the current screen set to in-game, the chat line should go to the room's
            // managers and not to the lobby box. The gun list in parameter 1 fills room 1's gun
            // config.
            ScreenManager.Instance.currentScreen = SCREEN_CODE.INGAME_NORMAL;
            network.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_CHAT, (1, "{\"NickName\":\"x2\",\"Content\":\"room line\"}")));
            network.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_GUN_INFO, (1, new[] { "{\"BulletPrice\":7}" }), (2, new string[0])));
            // The screen is set back to the lobby before the lobby chat box is shown and checked.
            ScreenManager.Instance.currentScreen = SCREEN_CODE.LOBBY;
            Assert.DoesNotContain("room line", Show(Chat + "boxChat"));
            Assert.Equal(7, GameConfigServer.Instance.gunConfigModelRoom1[0].BulletPrice);
        }
    }
}
