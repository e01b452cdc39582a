// Stand-in for the game server's lobby: what a login receives, lobby chat, jackpot values and gun settings.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;

namespace StandIn.Server
{
    /// <summary>Serialized as the client's CardTelcoTopup.</summary>
    public class Card
    {
        public long CardPrice;
        public long Cost;
    }

    /// <summary>Serialized as the client's ChatObject.</summary>
    public class ChatLine
    {
        public string NickName;
        public string Content;
        public DateTime ChatTime;
    }

    /// <summary>Serialized as the client's TopTakeJackpotModel.</summary>
    public class JackpotWin
    {
        public int RankingType;
        public int GameType;
        public int GunType;
        public string NickName;
        public long RewardMoney;
        public DateTime CreateDate;
    }

    public partial class ServerHost
    {
        /// <summary>A card of each face value of CardAmounts.</summary>
        public List<Card> CashOutCards = CardAmounts.Skip(1).Select(p => new Card { CardPrice = p, Cost = p * 12 / 10 }).ToList();
        public List<Card> CashInCards = CardAmounts.Skip(1).Select(p => new Card { CardPrice = p, Cost = p }).ToList();
        /// <summary>Bullet price of guns 1..8 in each room.</summary>
        public long[] BulletPricesRoom1 = { 10, 20, 50, 100, 200, 500, 1000, 2000 };
        public long[] BulletPricesRoom2 = { 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };
        /// <summary>Jackpot take percent of guns 1..8.</summary>
        public double[] GunTakeJackpotPercent = { 0.1, 0.2, 0.3, 0.5, 1, 2, 3, 5 };
        /// <summary>Feature name to status (1 Open, 2 Close, 3 CommingSoon).</summary>
        public Dictionary<string, int> Features = new[]
        {
            "CashinLobbyFeature", "CashinIngameFeature", "CashOutFeature", "CashInByCardFeature", "CashInByIAPFeature",
            "CashInByViettelFeature", "CashInByVinaFeature", "CashInByMobiFeature", "CashInByBitFeature",
            "CashOutByViettelFeature", "CashOutByVinaFeature", "CashOutByMobiFeature", "CashOutByBitFeature",
        }.ToDictionary(name => name, name => 1);
        public List<ChatLine> Chat = new List<ChatLine>();
        const int ChatKept = 20;
        public List<string> LobbyNotices = new List<string> { "Welcome to the fish hunting game!" };
        public string AdminLine = "Play fair and have fun.";
        public long JackpotRoom1 = 5000000;
        public long JackpotRoom2 = 50000000;
        public List<JackpotWin> JackpotWins = new List<JackpotWin>();

        void RegisterLobby()
        {
            On(REQUEST_CODE.MST_CLIENT_CHAT, GameChat);
            On(REQUEST_CODE.MST_CLIENT_JACKPOT_INFO, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_JACKPOT_INFO, (1, JackpotRoom1), (2, JackpotRoom2)));
            On(REQUEST_CODE.MST_CLIENT_GET_GUN_TAKE_JACKPOT_PERCENT, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_GUN_TAKE_JACKPOT_PERCENT_INFO, (1, JsonList(GunTakeJackpotPercent,
                    (percent, i) => new { GunId = i + 1, TakeJackpotPercent = percent }))));
        }

        /// <summary>What a session gets after MST_SERVER_LOGIN, in this order.</summary>
        void SendLobbyInfo(Session session)
        {
            Send(session, RESPONSE_CODE.MST_SERVER_TOPUP_INFO, (1, JsonList(CashOutCards)), (2, JsonList(CashInCards)));
            Send(session, RESPONSE_CODE.MST_SERVER_GUN_INFO,
                (1, JsonList(BulletPricesRoom1, (price, i) => new { GunId = i + 1, BulletPrice = price })),
                (2, JsonList(BulletPricesRoom2, (price, i) => new { GunId = i + 1, BulletPrice = price })));
            Send(session, RESPONSE_CODE.MST_SERVER_GET_FEATURE_CONFIG, (1, FeatureList()));
            Send(session, RESPONSE_CODE.MST_SERVER_CHAT_LIST, (1, JsonList(Chat)));
            Send(session, RESPONSE_CODE.MST_SERVER_NOTIFICATION_LOBBY_INFO, (1, LobbyNotices.ToArray()), (2, AdminLine));
            Send(session, RESPONSE_CODE.MST_SERVER_GET_ALLMAIL, (1, JsonList(session.Account.Mails)));
            Send(session, RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT_RANK, (1, JsonList(JackpotWins)));
        }

        /// <summary>Sets a feature switch and pushes all switches to every session.</summary>
        public void SetFeature(string name, int status)
        {
            lock (Lock)
            {
                Features[name] = status;
                SendToAll(RESPONSE_CODE.MST_SERVER_GET_FEATURE_CONFIG, (1, FeatureList()));
            }
        }

        string[] FeatureList()
        {
            return JsonList(Features, (f, i) => new { FeatureName = f.Key, FeatureStatus = f.Value });
        }

        /// <summary>Key 1 is the text.</summary>
        void GameChat(Session session, Dictionary<byte, object> request)
        {
            string text = RequestValue<string>(request, 1);
            if (session.Account == null || text == null)
            {
                return;
            }
            ChatLine line = new ChatLine { NickName = session.Account.NickName, Content = text, ChatTime = DateTime.Now };
            Chat.Add(line);
            if (Chat.Count > ChatKept)
            {
                Chat.RemoveAt(0);
            }
            SendToAll(RESPONSE_CODE.MST_SERVER_CHAT, (1, Json(line)));
        }

        static string[] JsonList<T>(IEnumerable<T> items)
        {
            return items.Select(item => Json(item)).ToArray();
        }

        static string[] JsonList<T>(IEnumerable<T> items, Func<T, int, object> map)
        {
            return items.Select((item, i) => Json(map(item, i))).ToArray();
        }
    }
}
