// Stand-in for the game server's request plumbing shared by the feature handlers: typed request values, confirm messages and the mini games' round histories.
using System;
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

        /// <summary>Rounds of a mini game kept per account.</summary>
        const int HistoryKept = 100;

        /// <summary>Puts a mini game's round first in the account's history, which keeps the newest HistoryKept.</summary>
        static void AddHistory<T>(Dictionary<int, List<T>> histories, Account account, T round)
        {
            List<T> history;
            if (!histories.TryGetValue(account.AccountId, out history))
            {
                history = new List<T>();
                histories[account.AccountId] = history;
            }
            history.Insert(0, round);
            if (history.Count > HistoryKept)
            {
                history.RemoveAt(history.Count - 1);
            }
        }

        /// <summary>The handler of a mini game's history request: key 1 of the reply is the session's rounds, newest first.</summary>
        Action<Session, Dictionary<byte, object>> HistoryRequest<T>(Dictionary<int, List<T>> histories, RESPONSE_CODE reply)
        {
            return (session, request) =>
            {
                if (session.Account == null)
                {
                    return;
                }
                List<T> history;
                histories.TryGetValue(session.Account.AccountId, out history);
                Send(session, reply, (1, JsonList(history ?? new List<T>())));
            };
        }
    }
}
