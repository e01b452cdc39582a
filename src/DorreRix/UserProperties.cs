/*
 * Holds a player's identity and balance. The constructor sets the account id, names, merchant id
 * and source id, while IngameBalance, RemoteId and PhoneNumber keep their defaults of 0 or null
 * until assigned.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class UserProperties
    {
        public UserProperties(int accountId, string username, string nickname,int merchantId,int sourceId)
        {
            this.AccountId = accountId;
            this.Username = username;
            this.NickName = nickname;
            this.MerchantId = merchantId;
            this.SourceId = sourceId;
        }

        public string Username { get; set; }

        public string NickName { get; set; }

        /// <summary>
        /// Declared as a long, wider than the int IngameBalance on AccountModel.
        /// </summary>
        public long IngameBalance { get; set; }

        public int AccountId { get; set; }

        public int MerchantId { get; set; }

        public int SourceId { get; set; }

        public string RemoteId { get; set; }

        public string PhoneNumber { get; set; }
    } 
}
