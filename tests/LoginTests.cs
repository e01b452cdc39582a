/*
 * Drives the login screen with scripted clicks and typing, then checks the shown UI tree, the
 * client's MainPlayerInfo and the server's account records. Most tests start at the login screen.
 * The config tests change server settings under Server.Lock and restart the game through
 * StartWithConfig. Dispose resets those settings under the same lock before the base cleanup, so a
 * changed config does not carry into the next test.
 */
extern alias StandIn;
using System;
using DorreRix;
using Firebase.Messaging;
using StandIn::StandIn.Server;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LoginTests : GameTest
    {
        const string Login = "Canvas/LoginPanel/LoginTab/";
        const string Register = "Canvas/LoginPanel/RegisterTab/";

        /// <summary>
        /// Opens the register tab through the login tab's btnRegister before filling it; `again`
        /// goes to the confirm field, so passing a different value exercises the mismatch rule.
        /// </summary>
        void TypeRegister(string name, string password, string again)
        {
            Run("click " + Login + "btnRegister",
                "type " + Register + "NickNameInputField " + name,
                "type " + Register + "PassInputField " + password,
                "type " + Register + "PassAgainInputField " + again,
                "click " + Register + "btnRegister");
        }

        /// <summary>
        /// Closes the shared CommandPopup; the rule tests close it between checks before the next
        /// submit.
        /// </summary>
        void CloseCommandPopup()
        {
            Run("click Canvas/PopupPanel/CommandPopup/btnClose");
        }

        [Fact]
        public void RegisterSetsTheNicknameAndReachesTheLobby()
        {
            WaitLoginScreen();
            string name = NewName();
            TypeRegister(name, "secret1", "secret1");
            WaitShown("Canvas/PopupPanel", "SetNamePopup");
            // The account id is only known once the server has made the account, so it is looked
            // up by the typed name.
            Account account = Server.FindAccount(name);
            Assert.Contains("[input \"Player" + account.AccountId + "\"]", Show("Canvas/PopupPanel/SetNamePopup"));
            // btnBack is clicked with the prefilled "Player<id>" left as is, and the asserts below
            // then see it stored on both sides; for id 42 that is "Player42" on the server account
            // and in MainPlayerInfo.
            Run("click Canvas/PopupPanel/SetNamePopup/btnBack");
            WaitShown("Canvas", "LobbyPanel");
            Assert.Equal("Player" + account.AccountId, Read(() => account.NickName));
            Assert.Equal("Player" + account.AccountId, MainPlayerInfo.Instance.NickName);
            Assert.Equal(account.AccountId, MainPlayerInfo.Instance.PlayerID);
        }

        [Fact]
        public void RegisterRulesShowTheirPopups()
        {
            WaitLoginScreen();
            // A one-character password, then a mismatched confirm, then a one-character name; each
            // popup is read at once with Show, without waiting.
            TypeRegister(NewName(), "a", "a");
            Assert.Contains(Text("PASSWORD_DO_DAI"), Show(Popup));
            CloseCommandPopup();
            TypeRegister(NewName(), "secret1", "secret2");
            Assert.Contains(Text("PASSWORD_KHAC_NHAU"), Show(Popup));
            CloseCommandPopup();
            TypeRegister("x", "secret1", "secret1");
            Assert.Contains(Text("NAME_DO_DAI"), Show(Popup));
            CloseCommandPopup();
            // Quoting the field path lets the typed text itself contain a space.
            Run("type " + Register + "NickNameInputField " + NewName(), "type \"" + Register + "PassInputField\" has space", "click " + Register + "btnRegister");
            Assert.Contains(Text("PASSWORD_KHOANG_TRANG"), Show(Popup));
        }

        [Fact]
        public void RegisterWithATakenNameShowsTheServerMessage()
        {
            WaitLoginScreen();
            Account taken = NewAccount();
            TypeRegister(taken.UserName, "secret1", "secret1");
            // WaitShown is used here because this message comes back from the server and is not
            // shown at once.
            WaitShown(Popup, Text("REGISTER_NAME_EXISTS"));
        }

        [Fact]
        public void LoginKeepsTheAccountForTheNextStart()
        {
            WaitLoginScreen();
            Account account = NewAccount();
            // The password typed is "secret1", the one NewAccount's accounts are logged in with
            // here.
            Run("type " + Login + "NickNameInputField " + account.UserName, "type " + Login + "PassInputField secret1", "click " + Login + "btnLogin");
            WaitShown("Canvas", "LobbyPanel");
            Assert.Equal(account.NickName, MainPlayerInfo.Instance.NickName);
            Assert.Contains("user_" + account.AccountId, FirebaseMessaging.SubscribedTopics);
            // Start() restarts the game, and the saved name and password come back prefilled in
            // the login fields.
            Start();
            WaitLoginScreen();
            string shown = Show("Canvas/LoginPanel/LoginTab");
            Assert.Contains("NickNameInputField [input \"" + account.UserName + "\"]", shown);
            Assert.Contains("PassInputField [input \"secret1\"]", shown);
        }

        [Fact]
        public void LoginRulesAndAWrongPasswordShowTheirPopups()
        {
            WaitLoginScreen();
            Account account = NewAccount();
            // The one-character name is refused by the length rule; the wrong password then needs
            // a server reply, hence WaitShown, and the lobby must not open.
            Run("type " + Login + "NickNameInputField x", "type " + Login + "PassInputField secret1", "click " + Login + "btnLogin");
            Assert.Contains(Text("NAME_DO_DAI"), Show(Popup));
            CloseCommandPopup();
            Run("type " + Login + "NickNameInputField " + account.UserName, "type " + Login + "PassInputField wrong1", "click " + Login + "btnLogin");
            WaitShown(Popup, Text("LOGIN_WRONG"));
            Assert.DoesNotContain("LobbyPanel", Show("Canvas"));
        }

        [Fact]
        public void ALoginTheWebApiRefusesShowsTheReason()
        {
            WaitLoginScreen();
            // With the server stopped the login request fails and the popup shows the error text;
            // the finally block restarts the server even if the wait fails.
            Server.Stop();
            try
            {
                Run("type " + Login + "NickNameInputField player1", "type " + Login + "PassInputField secret1", "click " + Login + "btnLogin");
                WaitShown(Popup, "Connection refused");
            }
            finally
            {
                Server.Start();
            }
        }

        [Fact]
        public void AnAccountWithoutNicknameMustPickAValidOne()
        {
            WaitLoginScreen();
            // CreateAccount leaves NickName unset, which is why login goes to SetNamePopup instead
            // of the lobby.
            Account account = Server.CreateAccount(NewName(), "secret1");
            Run("type " + Login + "NickNameInputField " + account.UserName, "type " + Login + "PassInputField secret1", "click " + Login + "btnLogin");
            WaitShown("Canvas/PopupPanel", "SetNamePopup");
            // "x" is refused by the name length rule, and the server nickname stays null.
            Run("type Canvas/PopupPanel/SetNamePopup/InputField x", "click Canvas/PopupPanel/SetNamePopup/btnBack");
            Assert.Contains(Text("NAME_DO_DAI"), Show(Popup));
            Assert.Null(Read(() => account.NickName));
            CloseCommandPopup();
            Run("type Canvas/PopupPanel/SetNamePopup/InputField Captain" + account.AccountId, "click Canvas/PopupPanel/SetNamePopup/btnBack");
            WaitShown("Canvas", "LobbyPanel");
            Assert.Equal("Captain" + account.AccountId, Read(() => account.NickName));
        }

        [Fact]
        public void FacebookLoginUsesTheDialogsToken()
        {
            WaitLoginScreen();
            // The variable supplies the token that the Facebook login uses; building it from
            // NewName gives a different token per run.
            Environment.SetEnvironmentVariable("FACEBOOK_ACCESS_TOKEN", "token-" + NewName());
            try
            {
                Run("click " + Login + "btnFacebook");
                WaitShown("Canvas/PopupPanel", "SetNamePopup");
                Run("click Canvas/PopupPanel/SetNamePopup/btnBack");
                WaitShown("Canvas", "LobbyPanel");
                // PlayerID is cast to int for the FindAccount lookup; the account made for the
                // token has a user name starting with "fb".
                Assert.StartsWith("fb", Read(() => Server.FindAccount((int)MainPlayerInfo.Instance.PlayerID).UserName));
            }
            finally
            {
                // Cleared in finally so that FacebookLoginWithoutATokenFails sees no token.
                Environment.SetEnvironmentVariable("FACEBOOK_ACCESS_TOKEN", null);
            }
        }

        [Fact]
        public void FacebookLoginWithoutATokenFails()
        {
            WaitLoginScreen();
            Run("click " + Login + "btnFacebook");
            Assert.Contains(Text("LOGIN_FACEBOOK_FAIL"), Show(Popup));
        }

        /// <summary>Restarts the game against a config changed for one test.</summary>
        void StartWithConfig(Action<ServerHost> change)
        {
            // The change is applied under Server.Lock, and only then does Start() restart the
            // game.
            lock (Server.Lock)
            {
                change(Server);
            }
            Start();
        }

        /// <summary>
        /// Puts back the four settings that the config tests change: register shown, status 1,
        /// version "1.0.0", no forced update.
        /// </summary>
        public override void Dispose()
        {
            lock (Server.Lock)
            {
                Server.RegisterFeature = 1;
                Server.ServerLogicStatus = 1;
                Server.LastestClientVersion = "1.0.0";
                Server.IsForceUpdate = false;
            }
            base.Dispose();
        }

        [Fact]
        public void ConfigHidesRegisterAndOpensTheHotline()
        {
            StartWithConfig(s => s.RegisterFeature = 0);
            WaitLoginScreen();
            Assert.DoesNotContain("btnRegister", Show(Login.TrimEnd('/')));
            // The "open <hotline>" line is looked for in Run's returned text together with
            // Player.Out.
            Assert.Contains("open " + Server.HotLine, Run("click Canvas/LoginPanel/imgBoxHotline") + Player.Out);
        }

        [Fact]
        public void ABusyServerQuitsWhenItsPopupCloses()
        {
            // Status 2 shows the busy popup; the quit is only requested once that popup is closed.
            StartWithConfig(s => s.ServerLogicStatus = 2);
            WaitShown(Popup, Text("SERVER_BUSY"));
            Assert.False(Player.QuitRequested);
            CloseCommandPopup();
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void ANewerVersionOffersTheUpdate()
        {
            // "1.0.1" is newer than the "1.0.0" that Dispose restores, so an optional update is
            // offered; accepting opens the store page on the local HttpPort and quits.
            StartWithConfig(s => s.LastestClientVersion = "1.0.1");
            WaitShown("Canvas/PopupPanel/ConfirmPopup/content", Text("FP_CAN_UPDATE"));
            Run("click Canvas/PopupPanel/ConfirmPopup/btnAccept");
            Assert.Contains("open http://127.0.0.1:" + Server.HttpPort + "/store/android", Player.Out.ToString());
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void AForcedUpdateOnlyOffersTheStore()
        {
            // With IsForceUpdate there is no choice: closing the popup still opens the store and
            // quits.
            StartWithConfig(s => { s.LastestClientVersion = "2.0.0"; s.IsForceUpdate = true; });
            WaitShown(Popup, Text("FP_FORCE_UPDATE"));
            CloseCommandPopup();
            Assert.Contains("/store/android", Player.Out.ToString());
            Assert.True(Player.QuitRequested);
        }
    }
}
