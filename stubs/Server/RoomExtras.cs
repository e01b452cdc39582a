// Stand-in for the game server's room extras: items with their use and cool-down, bomb and jackpot fish, the room jackpots they pay, free turns and lucky spins won by play.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;

namespace StandIn.Server
{
    /// <summary>
    /// ItemId is the client's ITEM_TYPE (1 auto, 2 speed, 3 target), State its STATE_ITEM (0 ready,
    /// 1 in use, 2 cooling down), kept until EndTime (server ms).
    /// </summary>
    public class Item
    {
        public int ItemId;
        public int Number;
        public int State;
        public long EndTime;
    }

    /// <summary>What a player keeps from room to room.</summary>
    public class PlayerExtras
    {
        public Item[] Items;
        public int FreeTurns;
        public int Spins;
    }

    public partial class ServerHost
    {
        public const int BombFishType = 21, JackpotFishType = 22, JackpotFishId = 100;
        public int BombMultiplier = 10, JackpotMultiplier = 100;
        /// <summary>Chances that a fish the timer spawns is a bomb, or (when the room has none) the jackpot fish.</summary>
        public double BombFishChance = 0.05, JackpotFishChance = 0.02;
        /// <summary>Percent of each bullet's price that goes to the room's jackpot.</summary>
        public long JackpotPercent = 5;
        public int StartItems = 3;
        public long ItemUseMilliseconds = 30000, ItemCoolDownMilliseconds = 30000;
        /// <summary>Chances that a catch wins an item, a free turn, a lucky spin.</summary>
        public double ItemChance = 0.05, FreeTurnChance = 0.02, SpinChance = 0.02;
        public long[] FreeTurnRewards = { 1000, 2000, 5000, 10000, 20000 };
        public long[] SpinRewards = { 0, 500, 1000, 2000, 5000, 10000, 20000, 50000 };
        /// <summary>Account id to what the player keeps.</summary>
        public readonly Dictionary<int, PlayerExtras> Extras = new Dictionary<int, PlayerExtras>();

        void RegisterRoomExtras()
        {
            On(REQUEST_CODE.MST_CLIENT_USING_ITEM, UseItem);
            On(REQUEST_CODE.MST_CLIENT_SHOOTING_BOOM_FISH, BombFish);
            On(REQUEST_CODE.MST_CLIENT_SHOOTING_JACKPOT, JackpotFish);
            On(REQUEST_CODE.MST_CLIENT_PLAY_JACKPOT_FREETURN, (session, request) => InSeat(session, seat =>
            {
                PlayerExtras extras = ExtrasOf(session.Account);
                if (extras.FreeTurns == 0)
                {
                    return;
                }
                extras.FreeTurns--;
                PayTurn(session, FreeTurnRewards, RESPONSE_CODE.MST_SERVER_PLAY_JACKPOT_FREETURN, "Free turn");
            }));
            On(REQUEST_CODE.MST_CLIENT_PLAY_NORMAL_FREETURN, (session, request) => InSeat(session, seat =>
            {
                PlayerExtras extras = ExtrasOf(session.Account);
                if (extras.Spins == 0)
                {
                    return;
                }
                extras.Spins--;
                PayTurn(session, SpinRewards, RESPONSE_CODE.MST_SERVER_PLAY_NORMAL_FREETURN, "Lucky spin");
            }));
        }

        /// <summary>A new player starts with StartItems of each item.</summary>
        public PlayerExtras ExtrasOf(Account account)
        {
            PlayerExtras extras;
            if (!Extras.TryGetValue(account.AccountId, out extras))
            {
                extras = new PlayerExtras { Items = Enumerable.Range(1, 3).Select(id => new Item { ItemId = id, Number = StartItems }).ToArray() };
                Extras[account.AccountId] = extras;
            }
            return extras;
        }

        /// <summary>The client's ItemModel: Time is the seconds left of the state.</summary>
        static string ItemJson(Item item)
        {
            return Json(new { item.ItemId, item.Number, item.State, Time = (int)Math.Ceiling(Math.Max(0, item.EndTime - Now) / 1000.0) });
        }

        int Multiplier(int fishType)
        {
            return fishType == BombFishType ? BombMultiplier : fishType == JackpotFishType ? JackpotMultiplier : FishMultipliers[fishType - 1];
        }

        int NextFishType(Room room)
        {
            double roll = Random.Shared.NextDouble();
            if (roll < JackpotFishChance && !room.Fish.Any(f => f.FishType == JackpotFishType))
            {
                return JackpotFishType;
            }
            if (roll < JackpotFishChance + BombFishChance)
            {
                return BombFishType;
            }
            return Random.Shared.Next(1, FishMultipliers.Length + 1);
        }

        public long JackpotOf(Room room)
        {
            return room.RoomType == 2 ? JackpotRoom2 : JackpotRoom1;
        }

        void AddToJackpot(Room room, long amount)
        {
            if (room.RoomType == 2)
            {
                JackpotRoom2 += amount;
            }
            else
            {
                JackpotRoom1 += amount;
            }
        }

        /// <summary>A player joining a room hears of their items, free turns, and spins with their rewards.</summary>
        void SendExtras(Session session)
        {
            PlayerExtras extras = ExtrasOf(session.Account);
            foreach (Item item in extras.Items)
            {
                Send(session, RESPONSE_CODE.MST_SERVER_GET_ITEM_INFO, (1, ItemJson(item)));
            }
            Send(session, RESPONSE_CODE.MST_SERVER_GET_CURRENT_JACKPOT_FREETURN, (1, extras.FreeTurns));
            Send(session, RESPONSE_CODE.MST_SERVER_GET_CURRENT_NORMAL_FREETURN, (1, extras.Spins), (2, SpinRewards));
        }

        /// <summary>A catch may win an item (the room sees it), a free turn, a lucky spin.</summary>
        void Earn(Seat seat)
        {
            Account account = seat.Session.Account;
            PlayerExtras extras = ExtrasOf(account);
            if (Random.Shared.NextDouble() < ItemChance)
            {
                Item item = extras.Items[Random.Shared.Next(extras.Items.Length)];
                item.Number++;
                SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_TAKE_ITEM, (1, ItemJson(item)), (2, account.AccountId));
            }
            if (Random.Shared.NextDouble() < FreeTurnChance)
            {
                Send(seat.Session, RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT_FREETURN, (1, ++extras.FreeTurns));
            }
            if (Random.Shared.NextDouble() < SpinChance)
            {
                Send(seat.Session, RESPONSE_CODE.MST_SERVER_TAKE_NORMAL_FREETURN, (1, ++extras.Spins), (2, SpinRewards));
            }
        }

        /// <summary>An item in use cools down when its time is up, and is ready again after that.</summary>
        void TickItems(Seat seat)
        {
            foreach (Item item in ExtrasOf(seat.Session.Account).Items.Where(i => i.State != 0 && Now >= i.EndTime))
            {
                item.State = item.State == 1 ? 2 : 0;
                item.EndTime = item.State == 2 ? Now + ItemCoolDownMilliseconds : 0;
                Send(seat.Session, RESPONSE_CODE.MST_SERVER_GET_ITEM_INFO, (1, ItemJson(item)));
            }
        }

        /// <summary>Key 1 the ITEM_TYPE: a ready item at hand is used, and the room sees it.</summary>
        void UseItem(Session session, Dictionary<byte, object> request)
        {
            Seat seat = SeatOf(session);
            if (seat == null)
            {
                return;
            }
            Item item = ExtrasOf(session.Account).Items.First(i => i.ItemId == RequestValue<int>(request, 1));
            if (item.State != 0 || item.Number == 0)
            {
                return;
            }
            item.Number--;
            item.State = 1;
            item.EndTime = Now + ItemUseMilliseconds;
            SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_USING_ITEM, (1, session.Account.AccountId), (2, item.ItemId));
            Send(session, RESPONSE_CODE.MST_SERVER_GET_ITEM_INFO, (1, ItemJson(item)));
        }

        /// <summary>
        /// Keys 1 and 2 as a hit, key 3 the ids of the fish around the bomb: when the bomb dies they
        /// die with it, each paying the bullet's price times its multiplier. The room hears before
        /// the balance push, so it can add the whole pot to the shooter's seat.
        /// </summary>
        void BombFish(Session session, Dictionary<byte, object> request)
        {
            Seat seat;
            long price;
            Fish bomb = Hit(session, request, out seat, out price);
            if (bomb == null)
            {
                return;
            }
            List<Fish> dead = new List<Fish> { bomb };
            foreach (int fishId in RequestValue<int[]>(request, 3) ?? new int[0])
            {
                Fish fish = seat.Room.Fish.Find(f => f.FishId == fishId);
                if (fish == null)
                {
                    continue;
                }
                Caught(seat, fish);
                dead.Add(fish);
            }
            int[] rewards = dead.Select(f => (int)(price * Multiplier(f.FishType))).ToArray();
            long pot = rewards.Sum(r => (long)r);
            SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_TAKE_BOOM_FISH, (1, dead.Select(f => f.FishId).ToArray()), (2, rewards),
                (3, Enumerable.Repeat(RequestValue<int>(request, 2), dead.Count).ToArray()), (4, Now), (5, session.Account.AccountId), (6, pot));
            AddBalance(session.Account, pot, "Fish shooting: bomb");
            // The room's chat words a bomb's haul as a big catch (NOTIFICATION_TYPE.BIG_FISH).
            SendRoomNotice(seat.Room, session.Account.NickName, 1, pot);
            Earn(seat);
        }

        /// <summary>
        /// Keys 1 and 2 as a hit: the jackpot fish pays its catcher the gun's share
        /// (GunTakeJackpotPercent) of the room's jackpot, which is recorded for the rankings; the
        /// others see the fish go.
        /// </summary>
        void JackpotFish(Session session, Dictionary<byte, object> request)
        {
            Seat seat;
            long price;
            Fish fish = Hit(session, request, out seat, out price);
            if (fish == null)
            {
                return;
            }
            long pot = (long)(JackpotOf(seat.Room) * GunTakeJackpotPercent[seat.GunId - 1] / 100);
            AddToJackpot(seat.Room, -pot);
            long balance = AddBalance(session.Account, pot, "Fish shooting: jackpot");
            RecordJackpotWin(session.Account, pot, seat.Room.RoomType, seat.GunId);
            Send(session, RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT, (1, fish.FishId), (2, balance), (3, RequestValue<int>(request, 2)), (4, Now), (5, pot));
            foreach (Seat other in seat.Room.Seats.Where(s => s != seat))
            {
                Send(other.Session, RESPONSE_CODE.MST_SERVER_REMOVE_JACKPOT);
            }
            SendRoomNotice(seat.Room, session.Account.NickName, 3, pot);
            Earn(seat);
        }

        /// <summary>A free turn or spin pays one of its rewards: key 1 the gold, key 2 the balance after, key 3 the player.</summary>
        void PayTurn(Session session, long[] rewards, RESPONSE_CODE code, string description)
        {
            long reward = rewards[Random.Shared.Next(rewards.Length)];
            Send(session, code, (1, reward), (2, session.Account.Balance + reward), (3, session.Account.AccountId));
            AddBalance(session.Account, reward, description);
        }
    }
}
