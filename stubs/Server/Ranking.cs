// Stand-in for the game server's jackpot rankings: the latest jackpot wins and the players with the biggest jackpot totals.
using System;
using System.Linq;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        void RegisterRanking()
        {
            On(REQUEST_CODE.MST_CLIENT_RANK_TAKE_JACKPOT, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT_RANK, (1, JsonList(JackpotWins))));
            On(REQUEST_CODE.MST_CLIENT_RANK_TOP_TAKE_JACKPOT, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_TOP_TAKE_JACKPOT_RANK, (1, JsonList(JackpotWins
                    .GroupBy(w => w.NickName)
                    .Select(g => new { NickName = g.Key, TotalMoney = g.Sum(w => w.RewardMoney) })
                    .OrderByDescending(t => t.TotalMoney)))));
        }

        /// <summary>
        /// Records a paid jackpot for the rankings (newest first). gameType and gunType are the
        /// caller's game and gun ids; RankingType is RANK_TYPE.TAKE_JACKPOT (2).
        /// </summary>
        public JackpotWin RecordJackpotWin(Account account, long amount, int gameType, int gunType)
        {
            lock (Lock)
            {
                JackpotWin win = new JackpotWin { RankingType = 2, GameType = gameType, GunType = gunType, NickName = account.NickName ?? account.UserName, RewardMoney = amount, CreateDate = DateTime.Now };
                JackpotWins.Insert(0, win);
                return win;
            }
        }
    }
}
