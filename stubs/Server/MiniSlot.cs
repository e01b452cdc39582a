// Stand-in for the game server's mini slot: a 3x3 grid, 20 fixed lines, a pay table, a jackpot pool per room and each account's history.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;

namespace StandIn.Server
{
    /// <summary>Serialized as the client's SlotCell.</summary>
    public class MiniSlotCell
    {
        public int ItemId;
    }

    /// <summary>A symbol: its id (as MiniSlotView.MapName reads it), its name (as HistoryMiniSlotView.MapId reads it), draw weight and line pay.</summary>
    public class MiniSlotItem
    {
        public int ItemId;
        public string Name;
        public int Weight;
        /// <summary>Multiple of the line stake for three on a line; 0 for the wild, whose three take the jackpot.</summary>
        public long Pay;
    }

    /// <summary>Serialized as the client's MiniSlotHistoryModel.</summary>
    public class MiniSlotHistory
    {
        public int RoomType;
        /// <summary>Selected line ids joined by " - ".</summary>
        public string LineCollection;
        /// <summary>The nine symbol names, column by column, joined by " - ".</summary>
        public string TotalLineCollection;
        public string WinLineCollection;
        public long TotalBet;
        public long TotalReward;
        public long AccountBalance;
        public DateTime LogTime;
    }

    public partial class ServerHost
    {
        /// <summary>Stake per line of rooms 1..3, as in MiniSlotView.priceRoom.</summary>
        public long[] MiniSlotStakes = { 100, 1000, 10000 };
        /// <summary>GameType of its jackpot wins in the rankings (the client does not read it); GunType is the room.</summary>
        public const int MiniSlotGameType = 11;
        public const int MiniSlotWildId = 2;
        public List<MiniSlotItem> MiniSlotItems = new List<MiniSlotItem>
        {
            new MiniSlotItem { ItemId = MiniSlotWildId, Name = "WILD", Weight = 1, Pay = 0 },
            new MiniSlotItem { ItemId = 3, Name = "RUA", Weight = 3, Pay = 150 },
            new MiniSlotItem { ItemId = 5, Name = "NGOC", Weight = 4, Pay = 50 },
            new MiniSlotItem { ItemId = 7, Name = "XE", Weight = 6, Pay = 20 },
            new MiniSlotItem { ItemId = 11, Name = "KEO", Weight = 9, Pay = 8 },
            new MiniSlotItem { ItemId = 13, Name = "BANH_MI", Weight = 15, Pay = 4 },
        };
        /// <summary>
        /// Line n (1-based) is MiniSlotLines[n - 1]: the row (0 top .. 2 bottom) in columns 1..3.
        /// Cells go column by column, so the cell of column c and row r is c * 3 + r.
        /// </summary>
        public static readonly int[][] MiniSlotLines =
        {
            new[] { 1, 1, 1 }, new[] { 0, 0, 0 }, new[] { 2, 2, 2 }, new[] { 0, 1, 2 }, new[] { 2, 1, 0 },
            new[] { 0, 1, 0 }, new[] { 2, 1, 2 }, new[] { 1, 0, 1 }, new[] { 1, 2, 1 }, new[] { 0, 0, 1 },
            new[] { 2, 2, 1 }, new[] { 1, 0, 0 }, new[] { 1, 2, 2 }, new[] { 0, 1, 1 }, new[] { 2, 1, 1 },
            new[] { 1, 1, 0 }, new[] { 1, 1, 2 }, new[] { 0, 2, 0 }, new[] { 2, 0, 2 }, new[] { 1, 0, 2 },
        };
        /// <summary>A pool starts (and restarts after a win) at this multiple of its room's line stake.</summary>
        const long MiniSlotJackpotInitTimes = 2000;
        /// <summary>Each spin adds its total bet / this to the room's pool.</summary>
        const long MiniSlotJackpotShare = 50;
        public long[] MiniSlotJackpots;
        /// <summary>When set, the next spin shows these nine item ids, column by column (then it is cleared): tests make a round certain.</summary>
        public int[] MiniSlotNextCells;
        /// <summary>Account id to its spins, newest first.</summary>
        public Dictionary<int, List<MiniSlotHistory>> MiniSlotHistories = new Dictionary<int, List<MiniSlotHistory>>();

        void RegisterMiniSlot()
        {
            MiniSlotJackpots = MiniSlotStakes.Select(stake => stake * MiniSlotJackpotInitTimes).ToArray();
            On(REQUEST_CODE.MST_CLIENT_PLAY_MINISLOT, MiniSlotPlay);
            On(REQUEST_CODE.MST_CLIENT_MINISLOT_GETJACKPOTINFO, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_MINISLOT_JACKPOT_INFO, (1, JsonList(MiniSlotJackpots, (pool, i) =>
                    new { RoomId = i + 1, JackpotValue = pool, JackpotInit = MiniSlotStakes[i] * MiniSlotJackpotInitTimes }))));
            On(REQUEST_CODE.MST_CLIENT_GET_MINISLOT_HISTORY, HistoryRequest(MiniSlotHistories, RESPONSE_CODE.MST_SERVER_MINISLOT_HISTORY));
        }

        /// <summary>Key 1 is the room (int 1..3), key 2 the selected line ids (int[] of 1..20).</summary>
        void MiniSlotPlay(Session session, Dictionary<byte, object> request)
        {
            Account account = session.Account;
            if (account == null)
            {
                return;
            }
            int room = RequestValue<int>(request, 1);
            int[] lines = RequestValue<int[]>(request, 2);
            long stake = MiniSlotStakes[room - 1];
            long totalBet = stake * lines.Length;
            if (account.Balance < totalBet)
            {
                SendConfirm(session, "MINI_SLOT_NOT_ENOUGH_MONEY", ConfirmDefault);
                return;
            }

            int totalWeight = MiniSlotItems.Sum(item => item.Weight);
            MiniSlotItem[] cells = new MiniSlotItem[9];
            for (int i = 0; i < cells.Length; i++)
            {
                if (MiniSlotNextCells != null)
                {
                    cells[i] = MiniSlotItems.First(item => item.ItemId == MiniSlotNextCells[i]);
                    continue;
                }
                int roll = Random.Shared.Next(totalWeight);
                foreach (MiniSlotItem item in MiniSlotItems)
                {
                    roll -= item.Weight;
                    if (roll < 0)
                    {
                        cells[i] = item;
                        break;
                    }
                }
            }

            MiniSlotNextCells = null;
            MiniSlotJackpots[room - 1] += totalBet / MiniSlotJackpotShare;
            List<int> winLines = new List<int>();
            long prize = 0;
            bool jackpot = false;
            foreach (int line in lines)
            {
                MiniSlotItem[] onLine = MiniSlotLines[line - 1].Select((row, column) => cells[column * 3 + row]).ToArray();
                MiniSlotItem symbol = onLine.FirstOrDefault(item => item.ItemId != MiniSlotWildId);
                if (symbol == null)
                {
                    // Three wilds: each such line takes the pool, which restarts at once.
                    prize += MiniSlotJackpots[room - 1];
                    RecordJackpotWin(account, MiniSlotJackpots[room - 1], MiniSlotGameType, room);
                    MiniSlotJackpots[room - 1] = stake * MiniSlotJackpotInitTimes;
                    jackpot = true;
                    winLines.Add(line);
                }
                else if (onLine.All(item => item.ItemId == symbol.ItemId || item.ItemId == MiniSlotWildId))
                {
                    prize += stake * symbol.Pay;
                    winLines.Add(line);
                }
            }
            long balance = account.Balance + prize - totalBet;

            AddHistory(MiniSlotHistories, account, new MiniSlotHistory
            {
                RoomType = room,
                LineCollection = string.Join(" - ", lines),
                TotalLineCollection = string.Join(" - ", cells.Select(item => item.Name)),
                WinLineCollection = string.Join(" - ", winLines),
                TotalBet = totalBet,
                TotalReward = prize,
                AccountBalance = balance,
                LogTime = DateTime.Now,
            });

            // The view takes keys 4..8 as total bet, total prize, the room's jackpot, jackpot hit and the new balance;
            // the reply goes before the balance push, as in mini poker.
            Send(session, RESPONSE_CODE.MST_SERVER_MINISLOT_PLAY_SPIN, (1, room),
                (2, JsonList(cells, (item, i) => new MiniSlotCell { ItemId = item.ItemId })), (3, winLines.ToArray()),
                (4, totalBet), (5, prize), (6, MiniSlotJackpots[room - 1]), (7, jackpot), (8, balance));
            AddBalance(account, prize - totalBet, "Mini slot");
        }
    }
}
