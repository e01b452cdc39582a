/*
 * Logs a new account into the lobby and opens the profile popup. One test checks the name, balance
 * and phone shown there, then tries a password change with a wrong old password and again with the
 * right one. The other test sends a malformed phone number, then a valid one, and checks that the
 * valid number is kept by the client's MainPlayerInfo and by the server's account.
 */
extern alias StandIn;
using DorreRix;
using StandIn::StandIn.Server;
using Xunit;

namespace Tests
{
    public class ProfileTests : GameTest
    {
        const string Profile = "Canvas/PopupPanel/ProfileLobby/";

        [Fact]
        public void TheProfileShowsThePlayerAndChangesThePassword()
        {
            Account account = NewAccount();
            lock (Server.Lock)
            {
                // The phone number is set under Server.Lock before login, so it is in place when
                // the client loads the profile.
                account.PhoneNumber = "0911111111";
            }
            LoginToLobby(account);
            Run("click Canvas/LobbyPanel/btnProfile");
            string info = Show(Profile + "Info");
            Assert.Contains("textName \"" + account.NickName + "\"", info);
            // The expected balance is passed through Utils.formatMoney so it matches the text as
            // displayed.
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", info);
            Assert.Contains("textPhone \"0911111111\"", info);
            Run("type " + Profile + "Password/OldPassIF wrong1", "type " + Profile + "Password/NewPassIF better1",
                "click " + Profile + "Password/btnChange");
            WaitShown(Popup, Text("CHANGE_PASSWORD_WRONG"));
            // Only OldPassIF is retyped, so NewPassIF still holds "better1" from the first try.
            // The asserts then check that this value reached the server.
            Run("click Canvas/PopupPanel/CommandPopup/btnClose", "type " + Profile + "Password/OldPassIF secret1",
                "click " + Profile + "Password/btnChange");
            WaitShown(Popup, Text("CHANGE_PASSWORD_SUCCESS"));
            Assert.Equal("better1", Read(() => account.Password));
        }

        [Fact]
        public void ThePhoneNumberIsCheckedAndKept()
        {
            Account account = NewAccount();
            LoginToLobby(account);
            // "12ab" contains letters and is refused with PHONE_INVALID. The ten-digit
            // "0912345678" is accepted.
            Run("click Canvas/LobbyPanel/btnProfile", "type " + Profile + "Phone/PhoneIF 12ab", "click " + Profile + "Phone/btnUpdate");
            WaitShown(Popup, Text("PHONE_INVALID"));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose", "type " + Profile + "Phone/PhoneIF 0912345678",
                "click " + Profile + "Phone/btnUpdate");
            WaitShown(Popup, Text("MOBILE_SUCCESS"));
            // After a successful update the profile popup is no longer under PopupPanel.
            Assert.DoesNotContain("ProfileLobby", Show("Canvas/PopupPanel"));
            Assert.Equal("0912345678", MainPlayerInfo.Instance.PhoneNumber);
            Assert.Equal("0912345678", Read(() => account.PhoneNumber));
        }
    }
}
