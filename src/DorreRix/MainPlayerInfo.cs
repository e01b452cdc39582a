using System.Collections.Generic;
using DorreRix.Login;

namespace DorreRix
{
    /// <summary>
    /// The logged-in player: account, name, balance, phone and mailbox.
    /// </summary>
    public class MainPlayerInfo
    {
        private static MainPlayerInfo instance;

        public long PlayerID;
        public string NickName;
        public double InGameBalance;
        public string PhoneNumber;
        public MailObject[] listMail = new MailObject[0];
        public int numbetMailNotRead;

        private MainPlayerInfo()
        {
        }

        public static MainPlayerInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainPlayerInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// From the web API's login.
        /// </summary>
        public void SetUpInfo(AccountModel accountModel)
        {
            PlayerID = accountModel.AccountId;
            NickName = accountModel.NickName;
            InGameBalance = accountModel.IngameBalance;
            PhoneNumber = accountModel.PhoneNumber;
        }

        /// <summary>
        /// From the game server's login.
        /// </summary>
        public void SetUpInfo(UserProperties userProperties)
        {
            PlayerID = userProperties.AccountId;
            NickName = userProperties.NickName;
            InGameBalance = userProperties.IngameBalance;
            PhoneNumber = userProperties.PhoneNumber;
        }

        /// <summary>
        /// other is not kept: the balance is all this client shows.
        /// </summary>
        public void SetupMoney(long balance, long other)
        {
            InGameBalance = balance;
        }

        public void SetUpMail(MailObject[] mails, int numberNotRead)
        {
            listMail = mails;
            numbetMailNotRead = numberNotRead;
        }

        /// <summary>
        /// A new mail goes first and counts as unread.
        /// </summary>
        public void UpdateNewMail(MailObject mail)
        {
            List<MailObject> mails = new List<MailObject>(listMail);
            mails.Insert(0, mail);
            listMail = mails.ToArray();
            if (mail.IsReaded == 0)
            {
                numbetMailNotRead++;
            }
        }
    }
}
