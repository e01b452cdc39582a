/*
 * Checks client start-up: the login screen that opens, recovery when the config request fails,
 * localization lookups and encrypted player prefs. CONFIG.CONFIG_AUTHEN_URL is changed by one test
 * and restored in a finally block so a failure does not affect later tests.
 */
using BaseConnect;
using DorreRix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartOpensTheFilledLoginScreen()
        {
            WaitLoginScreen();
            string shown = Show("Canvas/LoginPanel");
            Assert.Contains("LoginTab", shown);
            Assert.Contains("NickNameInputField [input", shown);
            Assert.Contains("PassInputField [input", shown);
            Assert.Contains("btnLogin [button]", shown);
            Assert.Contains("btnRegister [button]", shown);
            Assert.Contains("btnFacebook [button]", shown);
            // Both versions read 1.0.0 here, shown as two lines in a single text.
            Assert.Contains("\"Current version: 1.0.0\\nLast version: 1.0.0\"", shown);
            Assert.Contains("Text \"" + Server.HotLine + "\"", shown);
            Assert.DoesNotContain("LoadingPopup", Show("Canvas/PopupPanel"));
        }

        [Fact]
        public void ConfigFailureShowsItsPopupAndRetriesOnClosing()
        {
            string url = CONFIG.CONFIG_AUTHEN_URL;
            // Port 9 on loopback is not expected to answer, so the config request fails and the
            // command popup appears.
            CONFIG.CONFIG_AUTHEN_URL = "http://127.0.0.1:9/api/config";
            try
            {
                WaitShown("Canvas/PopupPanel", "CommandPopup");
                // The real URL is restored before closing, so the retry that closing triggers can
                // succeed and reach the login screen.
                CONFIG.CONFIG_AUTHEN_URL = url;
                Run("click Canvas/PopupPanel/CommandPopup/btnClose");
                WaitLoginScreen();
                Assert.DoesNotContain("CommandPopup", Show("Canvas/PopupPanel"));
            }
            finally
            {
                CONFIG.CONFIG_AUTHEN_URL = url;
            }
        }

        [Fact]
        public void LocalizationShowsAMissingKeyAsItIs()
        {
            MyLocalization.ReadLocalizationCfg("{\"WON\":\"Won \"}");
            Assert.Equal("Won ", MyLocalization.GetText("WON"));
            // A key with no entry comes back unchanged as its own text.
            Assert.Equal("NO_SUCH_KEY", MyLocalization.GetText("NO_SUCH_KEY"));
        }

        [Fact]
        public void EncryptedPrefsKeepValuesHiddenAcrossStarts()
        {
            EncryptedPlayerPrefs.SetString("USER_NAME_Vip", "alice");
            EncryptedPlayerPrefs.SetFloat("Music_V2", 0.25f);
            // Start runs again, so the values must survive a restart. The raw key must also be
            // absent from PlayerPrefs, and the prefs file named by PLAYERPREFS_FILE must not
            // contain the plain value.
            Start();
            Assert.Equal("alice", EncryptedPlayerPrefs.GetString("USER_NAME_Vip"));
            Assert.Equal(0.25f, EncryptedPlayerPrefs.GetFloat("Music_V2"));
            Assert.False(PlayerPrefs.HasKey("USER_NAME_Vip"));
            Assert.DoesNotContain("alice", System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
        }
    }
}
