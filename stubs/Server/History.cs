// Stand-in for the game server's history requests: the play history and the card/IAP billing history.
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        void RegisterHistory()
        {
            On(REQUEST_CODE.MST_CLIENT_ACCOUNT_HISTORY, AccountHistory);
            On(REQUEST_CODE.MST_CLIENT_ACCOUNT_TELCO_HISTORY, TelcoHistory);
        }

        void AccountHistory(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            Send(session, RESPONSE_CODE.MST_SERVER_ACCOUNT_HISTORY, (1, JsonList(Enumerable.Reverse(session.Account.PlayLog))));
        }

        /// <summary>Key 1 TELCO_LOG_TYPE (int): 1 cash-ins, 2 cash-outs, anything else all.</summary>
        void TelcoHistory(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            int type = RequestValue<int>(request, 1);
            IEnumerable<BillingLog> logs = Enumerable.Reverse(session.Account.BillingLog)
                .Where(log => type != TelcoLogCashIn && type != TelcoLogCashOut || log.LogType == type);
            Send(session, RESPONSE_CODE.MST_SERVER_TELCO_HISTORY, (1, JsonList(logs)));
        }
    }
}
