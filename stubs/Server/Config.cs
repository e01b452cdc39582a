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
            string baseUrl = web.BaseUrl;
            return Ok(new
            {
                LastestClientVersion,
                IsForceUpdate,
                LoginUrl = baseUrl + "/api/login",
                LoginFbUrl = baseUrl + "/api/login-facebook",
                UpdateInfoUrl = baseUrl + "/api/update-nickname",
                RegisterUrl = baseUrl + "/api/register",
                GameConfigUrl = baseUrl + "/api/game-config",
                UpdateNewestAndroid = baseUrl + "/store/android",
                UpdateNewestIos = baseUrl + "/store/ios",
                UpdateNewestPc = baseUrl + "/store/pc",
                ServerLogicStatus,
                RegisterFeature,
                HotLine,
                Localization = Json(Texts),
                GetListProductIap = baseUrl + "/api/iap/products",
                CreateIapOrder = baseUrl + "/api/iap/create-order",
                ConfirmIapOrder = baseUrl + "/api/iap/confirm-order",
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
