// Stand-in for the game server's and web API's account store: one account model shared by both.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace StandIn.Server
{
    public class Account
    {
        public int AccountId;
        public string UserName;
        public string Password;
        public string NickName;
        public long Balance;
        public string PhoneNumber = "";
        public int MerchantId;
        public int SourceId;
        public string FacebookToken;
        public List<Mail> Mails = new List<Mail>();
        public List<AccountLog> PlayLog = new List<AccountLog>();
        public List<BillingLog> BillingLog = new List<BillingLog>();

        /// <summary>The web API's AccountModel.</summary>
        public object ToAccountModel()
        {
            return new { AccountId, UserName, NickName, AvatarId = 0, SpecialStatus = 0, IngameBalance = Balance, MerchantId, PhoneNumber };
        }

        /// <summary>The game server's UserProperties JSON.</summary>
        public string ToUserProperties()
        {
            return JsonConvert.SerializeObject(new { AccountId, Username = UserName, NickName, IngameBalance = Balance, PhoneNumber, MerchantId, SourceId });
        }
    }

    /// <summary>Serialized as the client's AccountLogModel.</summary>
    public class AccountLog
    {
        public string Nickname;
        public long NewAccountBalance;
        public string ActionDescription;
        public DateTime DateTime;
    }

    /// <summary>Serialized as the client's MailObject.</summary>
    public class Mail
    {
        public long MailId;
        public string SenderNickname;
        public string MailHeader;
        public string MailContent;
        public DateTime SendTime;
        public int IsReaded;
    }
}
