// Stand-in for the game server's profile requests: changing the password and the phone number.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        void RegisterProfile()
        {
            On(REQUEST_CODE.MST_CLIENT_CHANGE_PASSWORD, ChangePassword);
            On(REQUEST_CODE.MST_CLIENT_UPDATE_PHONENUMBER, UpdatePhoneNumber);
        }

        /// <summary>Key 1 the old password, key 2 the new one (strings); the new one follows LoginView.CheckPassword.</summary>
        void ChangePassword(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            string oldPassword = RequestValue<string>(request, 1);
            string newPassword = RequestValue<string>(request, 2) ?? "";
            if (session.Account.Password == null || session.Account.Password != oldPassword)
            {
                SendConfirm(session, "CHANGE_PASSWORD_WRONG", ConfirmDefault);
            }
            else if (!Regex.IsMatch(newPassword, @"^\S+$"))
            {
                SendConfirm(session, "PASSWORD_KHOANG_TRANG", ConfirmDefault);
            }
            else if (!Regex.IsMatch(newPassword, @"^\S{2,20}$"))
            {
                SendConfirm(session, "PASSWORD_DO_DAI", ConfirmDefault);
            }
            else
            {
                session.Account.Password = newPassword;
                SendConfirm(session, "CHANGE_PASSWORD_SUCCESS", ConfirmDefault);
            }
        }

        /// <summary>Key 1 the phone number (string), 10 or 11 digits.</summary>
        void UpdatePhoneNumber(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            string phone = RequestValue<string>(request, 1) ?? "";
            if (!Regex.IsMatch(phone, "^[0-9]{10,11}$"))
            {
                SendConfirm(session, "PHONE_INVALID", ConfirmDefault);
                return;
            }
            session.Account.PhoneNumber = phone;
            Send(session, RESPONSE_CODE.MST_SERVER_UPDATE_PHONENUMBER, (1, phone));
        }
    }
}
