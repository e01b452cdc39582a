// Stand-in for the game server's mailbox: reading and deleting mails, and pushing new ones.
using System.Collections.Generic;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        void RegisterMail()
        {
            On(REQUEST_CODE.MST_CLIENT_READ_MAIL, ReadMail);
            On(REQUEST_CODE.MST_CLIENT_DELETE_MAIL, DeleteMail);
        }

        /// <summary>Adds a mail and pushes it to the account's sessions as MST_SERVER_NEW_MAIL.</summary>
        public Mail SendMail(Account account, string sender, string header, string content)
        {
            lock (Lock)
            {
                Mail mail = AddMail(account, sender, header, content);
                SendToAccount(account.AccountId, RESPONSE_CODE.MST_SERVER_NEW_MAIL, (1, Json(mail)));
                return mail;
            }
        }

        /// <summary>Key 1 the mail id (long). No reply: the client marks it read itself.</summary>
        void ReadMail(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            long mailId = RequestValue<long>(request, 1);
            Mail mail = session.Account.Mails.Find(m => m.MailId == mailId);
            if (mail != null)
            {
                mail.IsReaded = 1;
            }
        }

        /// <summary>Key 1 the mail id (long); answers the remaining mailbox.</summary>
        void DeleteMail(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            long mailId = RequestValue<long>(request, 1);
            session.Account.Mails.RemoveAll(m => m.MailId == mailId);
            Send(session, RESPONSE_CODE.MST_SERVER_DELETE_MAIL_RESPONSE, (1, JsonList(session.Account.Mails)));
        }
    }
}
