/*
 * Fills the lobby profile from MainPlayerInfo on each opening, and sends the password and phone
 * fields to the game server as typed.
 */
using System.Collections.Generic;
using BaseNetWork;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// The lobby's profile popup: the player's name, balance and phone, with forms to change the
    /// password and the phone number. The game server checks both and answers.
    /// </summary>
    public class ProfileLobby : BasePopup
    {
        private Text textName;
        private Text textBalance;
        private Text textPhone;
        private InputField oldPasswordIF;
        private InputField newPasswordIF;
        private InputField phoneIF;

        private void Awake()
        {
            // Close goes straight to Hide, which only calls BaseHide.
            Utils.FindChildByName<Button>(gameObject, "btnClose").onClick.AddListener(Hide);
            textName = Utils.FindChildByName<Text>(gameObject, "Info/textName");
            textBalance = Utils.FindChildByName<Text>(gameObject, "Info/textBalance");
            textPhone = Utils.FindChildByName<Text>(gameObject, "Info/textPhone");
            oldPasswordIF = Utils.FindChildByName<InputField>(gameObject, "Password/OldPassIF");
            newPasswordIF = Utils.FindChildByName<InputField>(gameObject, "Password/NewPassIF");
            Utils.FindChildByName<Button>(gameObject, "Password/btnChange").onClick.AddListener(ClickChangePassword);
            phoneIF = Utils.FindChildByName<InputField>(gameObject, "Phone/PhoneIF");
            Utils.FindChildByName<Button>(gameObject, "Phone/btnUpdate").onClick.AddListener(ClickUpdatePhone);
        }

        public void Show()
        {
            // Every opening rereads MainPlayerInfo and empties the three inputs, so text typed
            // before a close is not kept. The balance is cast to long, dropping any fraction.
            BaseShow();
            textName.text = MainPlayerInfo.Instance.NickName;
            textBalance.text = Utils.formatMoney((long)MainPlayerInfo.Instance.InGameBalance);
            textPhone.text = MainPlayerInfo.Instance.PhoneNumber;
            oldPasswordIF.text = string.Empty;
            newPasswordIF.text = string.Empty;
            phoneIF.text = string.Empty;
        }

        public void Hide()
        {
            BaseHide();
        }

        private void ClickChangePassword()
        {
            // The old and new passwords go under keys 1 and 2 exactly as typed; no check runs here
            // before sending.
            SendRequest.MST_Client_Change_Password(new Dictionary<byte, object>
            {
                { 1, oldPasswordIF.text },
                { 2, newPasswordIF.text },
            });
        }

        private void ClickUpdatePhone()
        {
            // The phone goes under key 1 as typed. The shown phone keeps MainPlayerInfo's value
            // until the next opening rereads it.
            SendRequest.MST_Client_Update_PhoneNumber(new Dictionary<byte, object>
            {
                { 1, phoneIF.text },
            });
        }
    }
}
