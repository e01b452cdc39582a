// Stand-in for the game server's request plumbing shared by the feature handlers: typed request values and confirm messages.
using System.Collections.Generic;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        /// <summary>The CONFIRM_CODE values the server sends.</summary>
        public const int ConfirmShowShop = 1, ConfirmDefault = 2, ConfirmCloseShop = 3, ConfirmOutGame = 4, ConfirmShowMail = 5;

        /// <summary>The value under key if it has type T, else T's default.</summary>
        static T RequestValue<T>(Dictionary<byte, object> request, byte key)
        {
            object value;
            return request.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        /// <summary>MST_SERVER_CONFIRM_MESSAGE: key 1 a localization key, key 2 the CONFIRM_CODE.</summary>
        public void SendConfirm(Session session, string messageKey, int confirmCode)
        {
            Send(session, RESPONSE_CODE.MST_SERVER_CONFIRM_MESSAGE, (1, messageKey), (2, confirmCode));
        }
    }
}
