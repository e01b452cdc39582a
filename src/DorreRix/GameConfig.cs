/*
 * Loads the game config from the web API on request, through a lazily made singleton. Load issues
 * a GET to CONFIG.CONFIG_GAME_URL, decrypts the body, parses it as ResponseModel<GameData> and
 * replaces gameData only on success, so until then readers see the defaults below. The GameData
 * classes mirror the JSON the server sends. Their properties start filled, so a field absent from
 * the JSON leaves an empty list or object rather than null.
 */
using System.Collections.Generic;
using BaseConnect;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace DorreRix
{
    /// <summary>
    /// The game config the web API serves at CONFIG.CONFIG_GAME_URL: fish, feature switches,
    /// notices and the game's own URLs.
    /// </summary>
    public class GameConfig
    {
        private static GameConfig instance;

        /// <summary>
        /// Replaced whole by a successful Load; a failed Load leaves the previous data.
        /// </summary>
        public GameData gameData = new GameData();

        private GameConfig()
        {
        }

        public static GameConfig Instance
        {
            get
            {
                // Made on first access; no web call happens until Load.
                if (instance == null)
                {
                    instance = new GameConfig();
                }
                return instance;
            }
        }

        /// <summary>
        /// Fetches the config; loaded is called with null on success, else with the error.
        /// </summary>
        public void Load(UnityAction<string> loaded)
        {
            // Needs MyConnector.instance set and CONFIG_GAME_URL filled from the web API's own
            // config before this call.
            MyConnector.instance.GetDataNoParam(CONFIG.CONFIG_GAME_URL, response =>
            {
                if (response.errorCode != 0)
                {
                    // Transport failures pass the HTTP reason or the exception text; server
                    // failures pass Messenger, a localization key.
                    loaded(response.errorMessage);
                    return;
                }
                ResponseModel<GameData> model = JsonConvert.DeserializeObject<ResponseModel<GameData>>(Utils.DecryptionData(response.data));
                if (model.Code != 0)
                {
                    loaded(model.Messenger);
                    return;
                }
                gameData = model.DataResponse;
                loaded(null);
            });
        }
    }

    public class GameData
    {
        public List<FishConfigModel> ListFishConfig { get; set; } = new List<FishConfigModel>();

        public FeatureConfigModel FeatureConfig { get; set; } = new FeatureConfigModel();

        public string TextNotifiAlterLogin { get; set; }

        public int MaxCardCashOutInday { get; set; }

        public UrlGameLogicModel UrlGameLogic { get; set; } = new UrlGameLogicModel();
    }

    public class FishConfigModel
    {
        public int FishMulti { get; set; }
    }

    public class UrlGameLogicModel
    {
        public string EventConfigUrl { get; set; }

        public string JackpotUrl { get; set; }
    }

    /// <summary>
    /// The feature switches; the game server can change them later (TogetherLogicManager).
    /// </summary>
    public class FeatureConfigModel
    {
        public EFeatureStatus CashinLobbyFeature { get; set; }
        public EFeatureStatus CashinIngameFeature { get; set; }
        public EFeatureStatus CashOutFeature { get; set; }
        public EFeatureStatus CashInByCardFeature { get; set; }
        public EFeatureStatus CashInByIAPFeature { get; set; }
        public EFeatureStatus CashInByViettelFeature { get; set; }
        public EFeatureStatus CashInByVinaFeature { get; set; }
        public EFeatureStatus CashInByMobiFeature { get; set; }
        public EFeatureStatus CashInByBitFeature { get; set; }
        public EFeatureStatus CashOutByViettelFeature { get; set; }
        public EFeatureStatus CashOutByVinaFeature { get; set; }
        public EFeatureStatus CashOutByMobiFeature { get; set; }
        public EFeatureStatus CashOutByBitFeature { get; set; }
        public EFeatureStatus EventsStatus { get; set; }
        public EFeatureStatus MiniGameStatus { get; set; }
    }
}
