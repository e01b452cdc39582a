// Stand-in for the web API's game config endpoint (the client's GameData) and the room jackpot endpoint it points to.
using System.Collections.Generic;
using System.Linq;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        /// <summary>Multiplier of fish types 1..20.</summary>
        public int[] FishMultipliers = { 2, 2, 3, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 40, 50, 100 };
        /// <summary>1 Open, 2 Close, 3 CommingSoon.</summary>
        public int EventsStatus = 1;
        public int MiniGameStatus = 1;
        /// <summary>Shown after login when longer than 3 characters.</summary>
        public string TextNotifiAlterLogin = "Welcome back! Good luck and happy fishing.";
        public int MaxCardCashOutInday = 5;

        void RegisterGameConfig()
        {
            Web("/api/game-config", WebGameConfig);
            Web("/api/jackpot", web => Ok(new long[] { JackpotRoom1, JackpotRoom2 }));
        }

        WebReply WebGameConfig(WebContext web)
        {
            Dictionary<string, int> featureConfig = new Dictionary<string, int>(Features);
            featureConfig["EventsStatus"] = EventsStatus;
            featureConfig["MiniGameStatus"] = MiniGameStatus;
            return Ok(new
            {
                ListFishConfig = FishMultipliers.Select((multi, i) => new { FishType = i + 1, FishMulti = multi }).ToList(),
                FeatureConfig = featureConfig,
                TextNotifiAlterLogin,
                MaxCardCashOutInday,
                UrlGameLogic = new
                {
                    EventConfigUrl = web.BaseUrl + "/api/events/ranking",
                    JackpotUrl = web.BaseUrl + "/api/jackpot",
                },
            });
        }
    }
}
