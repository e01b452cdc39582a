/*
 * Data-transfer classes that Json.NET fills from decrypted server replies. AccountModel carries
 * the signed-in account, and ConfigUrlModel carries the endpoints, flags and version data read on
 * the login screen.
 */
using System;
using System.Reflection;

namespace DorreRix.Login
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class AccountModel
    {
        public int AccountId {get; set;}

        public string UserName {get; set;}

        public string NickName {get; set;}

        public int AvatarId {get; set;}

        public int SpecialStatus { get; set; }

        public int IngameBalance { get; set; }

        public DateTime BirthDay { get; set; }

        public string AccountLinker { get; set; }

        public int MerchantId { get; set; }

        public string PhoneNumber { get; set; }

    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ConfigUrlModel
    {
        /// <summary>
        /// Must be three dot-separated integers, since IsSmallVersion parses exactly three parts.
        /// </summary>
        public string LastestClientVersion { get; set; }

        public bool IsForceUpdate { get; set; }

        public string LoginUrl { get; set; }

        public string LoginFbUrl { get; set; }

        public string UpdateInfoUrl { get; set; }

        public string RegisterUrl { get; set; }

        public string GameConfigUrl { get; set; }

        public string UpdateNewestAndroid { get; set; }

        public string UpdateNewestIos { get; set; }

        public string UpdateNewestPc { get; set; }

        /// <summary>
        /// Busy or Maintain makes the login view show a popup whose only action quits the app.
        /// </summary>
        public EServerStatus ServerLogicStatus { get; set; }

        /// <summary>
        /// Only the value 1 shows the register tab button; any other value hides it.
        /// </summary>
        public int RegisterFeature { get; set; }

        /// <summary>
        /// An empty string hides the hotline button. Any other value is shown as text and stored in
        /// CONFIG.HOTLINE.
        /// </summary>
        public string HotLine { get; set; }

        public string Localization { get; set; }

        public string GetListProductIap { get; set; }

        public string CreateIapOrder { get; set; }

        public string ConfirmIapOrder { get; set; }
    }
}
