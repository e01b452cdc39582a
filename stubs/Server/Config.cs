// Stand-in for the web API's client config endpoint and its localization table.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        public string LastestClientVersion = "1.0.0";
        public bool IsForceUpdate;
        /// <summary>0 None, 1 Ready, 2 Busy, 3 Maintain.</summary>
        public int ServerLogicStatus = 1;
        public int RegisterFeature = 1;
        public string HotLine = "1900 0000";
        /// <summary>Localization key to English text, from localization.json.</summary>
        public Dictionary<string, string> Texts = LoadTexts();

        void RegisterConfig()
        {
            Web("/api/config", WebConfig);
        }

        WebReply WebConfig(WebContext web)
        {
            string b = web.BaseUrl;
            return Ok(new
            {
                LastestClientVersion,
                IsForceUpdate,
                LoginUrl = b + "/api/login",
                LoginFbUrl = b + "/api/login-facebook",
                UpdateInfoUrl = b + "/api/update-nickname",
                RegisterUrl = b + "/api/register",
                GameConfigUrl = b + "/api/game-config",
                UpdateNewestAndroid = b + "/store/android",
                UpdateNewestIos = b + "/store/ios",
                UpdateNewestPc = b + "/store/pc",
                ServerLogicStatus,
                RegisterFeature,
                HotLine,
                Localization = Json(Texts),
                GetListProductIap = b + "/api/iap/products",
                CreateIapOrder = b + "/api/iap/create-order",
                ConfirmIapOrder = b + "/api/iap/confirm-order",
            });
        }

        static Dictionary<string, string> LoadTexts()
        {
            using (Stream stream = typeof(ServerHost).Assembly.GetManifestResourceStream("localization.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }
    }
}
