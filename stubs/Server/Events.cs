// Stand-in for the web API's event rankings: the list of ranking events and each event's ranking table.
using System.Collections.Generic;
using System.Linq;

namespace StandIn.Server
{
    public class RankingEvent
    {
        public int Index;
        public string Title;
        /// <summary>Player nickname (no commas) to points.</summary>
        public Dictionary<string, long> Points = new Dictionary<string, long>();
    }

    public partial class ServerHost
    {
        /// <summary>Column keys of every ranking table, in the order of each row's fields.</summary>
        public static readonly string[] EventRankKeys = { "Rank", "NickName", "Points" };
        static readonly string[] EventRankHeaders = { "Rank", "Player", "Points" };
        static readonly int[] EventColumnX = { -330, -40, 300 };
        static readonly int[] EventColumnWidth = { 150, 350, 250 };

        public List<RankingEvent> Events = new List<RankingEvent>
        {
            SeedEvent(1, "Fishing contest", 25),
            SeedEvent(2, "Big fish week", 12),
        };

        static RankingEvent SeedEvent(int index, string title, int players)
        {
            RankingEvent ev = new RankingEvent { Index = index, Title = title };
            for (int i = 1; i <= players; i++)
            {
                ev.Points["Fisher" + i.ToString("00")] = (players - i + 1) * 1000L * index + i * 7;
            }
            return ev;
        }

        void RegisterEvents()
        {
            Web("/api/events/ranking", WebEventRanking);
            Web("/api/events/ranking-detail", WebEventRankingDetail);
        }

        /// <summary>With the session cookie; DataResponse is a JSON string of the client's List&lt;EventRankingData&gt;.</summary>
        WebReply WebEventRanking(WebContext web)
        {
            if (web.Account == null)
            {
                return Fail(-4, "SESSION_EXPIRED");
            }
            return Ok(Json(Events.Select(ev => new
            {
                index = ev.Index,
                title = ev.Title,
                link = web.BaseUrl + "/api/events/ranking-detail?id=" + ev.Index,
                listContent = EventRankKeys.Select((key, i) => new
                {
                    headerPosX = EventColumnX[i],
                    headerPosY = 0,
                    headerSizeX = EventColumnWidth[i],
                    headerSizeY = 40,
                    contentPosX = EventColumnX[i],
                    contentPosY = 0,
                    contentSizeX = EventColumnWidth[i],
                    contentSizeY = 40,
                    alignmentContent = 4,
                    headerName = EventRankHeaders[i],
                    contentObjectName = key,
                }).ToList(),
            }).ToList()));
        }

        /// <summary>Query id = the event's index; DataResponse is {Keys, Values}, one "rank,nickname,points" row per player, best first.</summary>
        WebReply WebEventRankingDetail(WebContext web)
        {
            RankingEvent ev = Events.Find(e => e.Index.ToString() == web.Field("id"));
            if (ev == null)
            {
                return Fail(-30, "EVENT_NOT_FOUND");
            }
            string[] values = ev.Points.OrderByDescending(p => p.Value)
                .Select((p, i) => (i + 1) + "," + p.Key + "," + p.Value).ToArray();
            return Ok(new { Keys = EventRankKeys, Values = values });
        }
    }
}
