// Stand-in for the game server's mini poker: five cards from a shuffled deck, a pay table, a jackpot pool per room and each account's history.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;
using MiniGame;

namespace StandIn.Server
{
    /// <summary>Serialized as the client's MiniGame.Card: CardValue 2..14 (CARD_VALUE_TYPE, ace 14), CardSuit 1..4 (CARD_SUIT_TYPE).</summary>
    public class PokerCard
    {
        public int CardValue;
        public int CardSuit;
    }

    /// <summary>Serialized as the client's MiniPokerHistoryModel; Description is the JSON array of the five cards.</summary>
    public class MiniPokerHistory
    {
        public DateTime WriteDate;
        public int RoomTypeId;
        public long AfterAccountBalance;
        public string Description;
        public long TurnPrice;
        public long RewardMoney;
    }

    public partial class ServerHost
    {
        /// <summary>Stake of rooms 1..3, as in MiniPokerView.priceRoom.</summary>
        public long[] MiniPokerStakes = { 100, 1000, 10000 };
        /// <summary>GameType of its jackpot wins in the rankings (the client does not read it); GunType is the room.</summary>
        public const int MiniPokerGameType = 10;
        /// <summary>Prize as a multiple of the stake; the royal flush takes the room's pool instead.</summary>
        public Dictionary<CARD_RESULT_TYPE, long> MiniPokerPays = new Dictionary<CARD_RESULT_TYPE, long>
        {
            { CARD_RESULT_TYPE.THUNG_PHA_SANH, 1000 },
            { CARD_RESULT_TYPE.TU_QUY, 150 },
            { CARD_RESULT_TYPE.CU_LU, 50 },
            { CARD_RESULT_TYPE.THUNG, 20 },
            { CARD_RESULT_TYPE.SANH, 13 },
            { CARD_RESULT_TYPE.SAM_CO, 8 },
            { CARD_RESULT_TYPE.HAI_DOI, 5 },
            { CARD_RESULT_TYPE.DOI, 2 },
        };
        /// <summary>A pool starts (and restarts after a win) at this multiple of its room's stake.</summary>
        const long MiniPokerJackpotInitTimes = 2000;
        /// <summary>Each stake adds stake / this to the room's pool.</summary>
        const long MiniPokerJackpotShare = 50;
        public long[] MiniPokerJackpots;
        /// <summary>When set, the next spin deals these five cards (then it is cleared): tests make a round certain.</summary>
        public List<PokerCard> MiniPokerNextDeal;
        /// <summary>Account id to its spins, newest first.</summary>
        public Dictionary<int, List<MiniPokerHistory>> MiniPokerHistories = new Dictionary<int, List<MiniPokerHistory>>();

        void RegisterMiniPoker()
        {
            MiniPokerJackpots = MiniPokerStakes.Select(stake => stake * MiniPokerJackpotInitTimes).ToArray();
            On(REQUEST_CODE.MST_CLIENT_MINIGAME_SPIN, MiniPokerSpin);
            On(REQUEST_CODE.MST_CLIENT_MINIPOKER_GETJACKPOTINFO, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_MINIPOKER_JACKPOT_INFO, (1, JsonList(MiniPokerJackpots, (pool, i) =>
                    new { RoomTypeId = i + 1, JackpotValue = pool, JackpotInitValue = MiniPokerStakes[i] * MiniPokerJackpotInitTimes }))));
            On(REQUEST_CODE.MST_CLIENT_GET_MINIPOKER_HISTORY, HistoryRequest(MiniPokerHistories, RESPONSE_CODE.MST_SERVER_MINIPOKER_HISTORY));
        }

        /// <summary>Key 1 is the room (int 1..3).</summary>
        void MiniPokerSpin(Session session, Dictionary<byte, object> request)
        {
            Account account = session.Account;
            if (account == null)
            {
                return;
            }
            int room = RequestValue<int>(request, 1);
            long stake = MiniPokerStakes[room - 1];
            if (account.Balance < stake)
            {
                SendConfirm(session, "MINI_POKER_NOT_ENOUGH_MONEY", ConfirmDefault);
                return;
            }

            List<PokerCard> cards = MiniPokerNextDeal;
            MiniPokerNextDeal = null;
            List<PokerCard> deck = new List<PokerCard>();
            for (int suit = 1; suit <= 4; suit++)
            {
                for (int cardValue = 2; cardValue <= 14; cardValue++)
                {
                    deck.Add(new PokerCard { CardValue = cardValue, CardSuit = suit });
                }
            }
            for (int i = 0; i < 5; i++)
            {
                int j = Random.Shared.Next(i, deck.Count);
                (deck[i], deck[j]) = (deck[j], deck[i]);
            }
            cards = cards ?? deck.GetRange(0, 5);
            CARD_RESULT_TYPE hand = EvaluatePoker(cards);

            MiniPokerJackpots[room - 1] += stake / MiniPokerJackpotShare;
            long prize;
            if (hand == CARD_RESULT_TYPE.THUNG_PHA_SANH_DAI)
            {
                prize = MiniPokerJackpots[room - 1];
                MiniPokerJackpots[room - 1] = stake * MiniPokerJackpotInitTimes;
                RecordJackpotWin(account, prize, MiniPokerGameType, room);
            }
            else
            {
                long times;
                MiniPokerPays.TryGetValue(hand, out times);
                prize = stake * times;
            }
            long balance = account.Balance + prize - stake;

            AddHistory(MiniPokerHistories, account, new MiniPokerHistory { WriteDate = DateTime.Now, RoomTypeId = room, AfterAccountBalance = balance, Description = Json(cards), TurnPrice = stake, RewardMoney = prize });

            // The view takes key 4 as the room's jackpot and key 5 as the new balance. The reply
            // goes before the balance push, so the client holds the prize back before the push comes.
            Send(session, RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE, (1, JsonList(cards)), (2, (int)hand), (3, prize),
                (4, MiniPokerJackpots[room - 1]), (5, balance));
            AddBalance(account, prize - stake, "Mini poker");
        }

        /// <summary>A pair below jacks is BAI_CAO; the client shows it as DOI_BE. Ace counts low in A-2-3-4-5.</summary>
        public static CARD_RESULT_TYPE EvaluatePoker(IList<PokerCard> cards)
        {
            List<IGrouping<int, PokerCard>> groups = cards.GroupBy(c => c.CardValue).OrderByDescending(g => g.Count()).ToList();
            List<int> values = cards.Select(c => c.CardValue).OrderBy(v => v).ToList();
            bool flush = cards.All(c => c.CardSuit == cards[0].CardSuit);
            bool straight = groups.Count == 5 && (values[4] - values[0] == 4 || values.SequenceEqual(new[] { 2, 3, 4, 5, 14 }));
            if (straight && flush)
            {
                return values[0] == 10 ? CARD_RESULT_TYPE.THUNG_PHA_SANH_DAI : CARD_RESULT_TYPE.THUNG_PHA_SANH;
            }
            if (groups[0].Count() == 4)
            {
                return CARD_RESULT_TYPE.TU_QUY;
            }
            if (groups[0].Count() == 3 && groups[1].Count() == 2)
            {
                return CARD_RESULT_TYPE.CU_LU;
            }
            if (flush)
            {
                return CARD_RESULT_TYPE.THUNG;
            }
            if (straight)
            {
                return CARD_RESULT_TYPE.SANH;
            }
            if (groups[0].Count() == 3)
            {
                return CARD_RESULT_TYPE.SAM_CO;
            }
            if (groups[0].Count() == 2 && groups[1].Count() == 2)
            {
                return CARD_RESULT_TYPE.HAI_DOI;
            }
            if (groups[0].Count() == 2 && groups[0].Key >= 11)
            {
                return CARD_RESULT_TYPE.DOI;
            }
            return CARD_RESULT_TYPE.BAI_CAO;
        }
    }
}
