// Stand-in for the game server's rooms: seats, fish spawned on a timer, shots and catches, guns, in-room chat and notices, player info and ping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BaseNetWork;
using Newtonsoft.Json;

namespace StandIn.Server
{
    /// <summary>A room of one type (1 or 2, the client's ROOM_TYPE) with up to four seats.</summary>
    public class Room
    {
        public int RoomId;
        public int RoomType;
        public List<Seat> Seats = new List<Seat>();
        public List<Fish> Fish = new List<Fish>();
        internal long NextSpawn, NextWave;
    }

    /// <summary>A player in a room; Index is the seat, 0 to 3.</summary>
    public class Seat
    {
        public Session Session;
        public Room Room;
        public int Index;
        public int GunId = 1;
        /// <summary>Bullets shot and not yet spent on a fish: bullet id to the price paid.</summary>
        public Dictionary<int, long> Bullets = new Dictionary<int, long>();
    }

    /// <summary>Serialized as the client's FishProperties.</summary>
    public class Fish
    {
        public int FishId;
        public int FishType;
        /// <summary>Points x0, y0, x1, y1 across the play area (1280 x 720 about its centre).</summary>
        public float[] Path;
        /// <summary>Server time (ms) the fish set off, and the ms it takes along its path.</summary>
        public long CreateTime;
        public long LiveTime;
    }

    /// <summary>Serialized as the client's ShotModel.</summary>
    public class Shot
    {
        public int PlayerId;
        public int BulletId;
        public int GunId;
        public float X;
        public float Y;
        public int FishId;
    }

    public partial class ServerHost
    {
        public readonly List<Room> Rooms = new List<Room>();
        /// <summary>Every SpawnMilliseconds a room with fewer than MaxFish gets up to FishPerSpawn new fish.</summary>
        public int SpawnMilliseconds = 2000, FishPerSpawn = 2, MaxFish = 12;
        public long FishLiveTime = 20000;
        /// <summary>Each WaveMilliseconds the normal fish of a room are cleared for a new wave.</summary>
        public long WaveMilliseconds = 120000;
        /// <summary>A hit fish dies with chance CatchFactor / its multiplier; tests raise it for a sure catch.</summary>
        public double CatchFactor = 1;
        /// <summary>A catch of a fish with at least this multiplier is told to the room.</summary>
        public int BigFishMultiplier = 20;
        /// <summary>Account id to fish type to the number of that type caught.</summary>
        public readonly Dictionary<int, Dictionary<int, int>> FishCaught = new Dictionary<int, Dictionary<int, int>>();
        int nextRoomId = 1, nextFishId = 1;
        Timer roomTimer;

        public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

        void RegisterRoom()
        {
            On(REQUEST_CODE.MST_CLIENT_JOIN_ROOM, JoinRoom);
            On(REQUEST_CODE.MST_CLIENT_LEAVE_ROOM, (session, request) => InSeat(session, Leave));
            On(REQUEST_CODE.MST_CLIENT_PING, (session, request) =>
                Send(session, RESPONSE_CODE.MST_SERVER_PING, (1, RequestValue<long>(request, 1)), (2, Now)));
            On(REQUEST_CODE.MST_CLIENT_SHOOTING, Shoot);
            On(REQUEST_CODE.MST_CLIENT_FISH_COLLISION, FishCollision);
            On(REQUEST_CODE.MST_CLIENT_CHANGE_GUN, (session, request) => InSeat(session, seat =>
            {
                seat.GunId = RequestValue<int>(request, 1);
                SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_CHANGE_GUN, (1, seat.Session.Account.AccountId), (2, seat.GunId));
            }));
            // Key 1 the CHAT_TYPE_INGAME, key 2 the text or the emoticon number, passed on as they came.
            On(REQUEST_CODE.MST_CLIENT_INGAME_CHAT, (session, request) => InSeat(session, seat =>
                SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_INGAME_CHAT, (1, session.Account.NickName), (2, RequestValue<int>(request, 1)), (3, request[2]))));
            On(REQUEST_CODE.MST_CLIENT_GET_PLAYER_INFO, PlayerInfo);
            On(REQUEST_CODE.MST_CLIENT_UPDATE_ROOM_INFO, (session, request) => InSeat(session, seat =>
                Send(session, RESPONSE_CODE.MST_SERVER_UPDATE_ROOM_INFO, (1, seat.Room.Seats.Select(Actor).ToArray()), (2, JsonList(seat.Room.Fish)))));
        }

        Seat SeatOf(Session session)
        {
            return Rooms.SelectMany(r => r.Seats).FirstOrDefault(s => s.Session == session);
        }

        void InSeat(Session session, Action<Seat> action)
        {
            Seat seat = SeatOf(session);
            if (seat != null)
            {
                action(seat);
            }
        }

        /// <summary>The client's ActorProperties.</summary>
        static string Actor(Seat seat)
        {
            Account account = seat.Session.Account;
            return Json(new { account.AccountId, account.NickName, account.Balance, Seat = seat.Index, seat.GunId });
        }

        public long BulletPrice(Seat seat)
        {
            return (seat.Room.RoomType == 2 ? BulletPricesRoom2 : BulletPricesRoom1)[seat.GunId - 1];
        }

        /// <summary>Key 1 the room type: the first room of that type with a free seat, or a new one.</summary>
        void JoinRoom(Session session, Dictionary<byte, object> request)
        {
            if (session.Account == null)
            {
                return;
            }
            InSeat(session, Leave);
            DropGoneSeats();
            int roomType = RequestValue<int>(request, 1);
            Room room = Rooms.Find(r => r.RoomType == roomType && r.Seats.Count < 4);
            if (room == null)
            {
                room = new Room { RoomId = nextRoomId++, RoomType = roomType, NextWave = Now + WaveMilliseconds };
                Rooms.Add(room);
            }
            Seat seat = new Seat { Session = session, Room = room, Index = Enumerable.Range(0, 4).First(i => room.Seats.All(s => s.Index != i)) };
            string[] others = room.Seats.Select(Actor).ToArray();
            SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_ANOTHER_PLAYER_JOIN_ROOM, (1, Actor(seat)));
            room.Seats.Add(seat);
            session.RoomId = room.RoomId;
            Send(session, RESPONSE_CODE.MST_SERVER_PLAYER_JOIN_ROOM, (1, others), (2, Json(new { room.RoomId, room.RoomType })), (3, Now), (4, Actor(seat)));
            Send(session, RESPONSE_CODE.MST_SERVER_CREATE_FISH, (1, JsonList(room.Fish)));
            SendExtras(session);
        }

        /// <summary>The leaver hears its account id (a long); the others hear who left.</summary>
        void Leave(Seat seat)
        {
            Room room = seat.Room;
            room.Seats.Remove(seat);
            seat.Session.RoomId = 0;
            Send(seat.Session, RESPONSE_CODE.MST_SERVER_PLAYER_LEAVE_ROOM, (1, (long)seat.Session.Account.AccountId));
            SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_PLAYER_ANOTHER_LEAVEROOM, (1, Actor(seat)));
            if (room.Seats.Count == 0)
            {
                Rooms.Remove(room);
            }
        }

        /// <summary>A player whose link dropped leaves the room.</summary>
        void DropGoneSeats()
        {
            foreach (Seat gone in Rooms.SelectMany(r => r.Seats).Where(s => !Sessions.Contains(s.Session)).ToList())
            {
                Leave(gone);
            }
        }

        void RoomTick()
        {
            long now = Now;
            DropGoneSeats();
            foreach (Room room in Rooms.ToList())
            {
                foreach (Seat seat in room.Seats)
                {
                    TickItems(seat);
                }
                foreach (Fish fish in room.Fish.Where(f => now > f.CreateTime + f.LiveTime).ToList())
                {
                    room.Fish.Remove(fish);
                    if (fish.FishType == JackpotFishType)
                    {
                        SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_REMOVE_JACKPOT);
                    }
                    else if (IsSpecial(fish))
                    {
                        SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_SEND_CLEAR_SPECIAL_FISH, (1, fish.FishId));
                    }
                }
                if (now >= room.NextWave)
                {
                    NewWave(room);
                }
                if (now >= room.NextSpawn)
                {
                    room.NextSpawn = now + SpawnMilliseconds;
                    Fish[] made = Enumerable.Range(0, Math.Max(0, Math.Min(FishPerSpawn, MaxFish - room.Fish.Count)))
                        .Select(i => AddFish(room, NextFishType(room))).ToArray();
                    if (made.Length > 0)
                    {
                        SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_CREATE_FISH, (1, JsonList(made)));
                    }
                }
            }
        }

        /// <summary>Fish of types past the multiplier table (bomb, jackpot) stay through a new wave.</summary>
        bool IsSpecial(Fish fish)
        {
            return fish.FishType > FishMultipliers.Length;
        }

        /// <summary>A fish swims from one side of the play area to the other; the jackpot fish has its own id.</summary>
        Fish AddFish(Room room, int fishType)
        {
            float x = Random.Shared.Next(2) == 0 ? -700 : 700;
            if (nextFishId == JackpotFishId)
            {
                nextFishId++;
            }
            Fish fish = new Fish
            {
                FishId = fishType == JackpotFishType ? JackpotFishId : nextFishId++, FishType = fishType, CreateTime = Now, LiveTime = FishLiveTime,
                Path = new float[] { x, Random.Shared.Next(-250, 251), -x, Random.Shared.Next(-250, 251) },
            };
            room.Fish.Add(fish);
            return fish;
        }

        /// <summary>Puts a fish of the type in the room now.</summary>
        public Fish SpawnFish(Room room, int fishType)
        {
            Fish fish = AddFish(room, fishType);
            SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_CREATE_FISH, (1, new[] { Json(fish) }));
            return fish;
        }

        public void NewWave(Room room)
        {
            room.NextWave = Now + WaveMilliseconds;
            room.Fish.RemoveAll(f => !IsSpecial(f));
            SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_CLEAR_ALL_NORMAL_FISH);
        }

        /// <summary>Key 1 the client's ShotModel JSON; the shot costs the gun's price and goes to the whole room.</summary>
        void Shoot(Session session, Dictionary<byte, object> request)
        {
            Seat seat = SeatOf(session);
            if (seat == null || session.Account.Balance < BulletPrice(seat))
            {
                return;
            }
            Shot shot = JsonConvert.DeserializeObject<Shot>(RequestValue<string>(request, 1));
            shot.PlayerId = session.Account.AccountId;
            shot.GunId = seat.GunId;
            seat.Bullets[shot.BulletId] = BulletPrice(seat);
            AddToJackpot(seat.Room, BulletPrice(seat) * JackpotPercent / 100);
            long balance = AddBalance(session.Account, -BulletPrice(seat), "Fish shooting: bullet");
            SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_SHOOTING, (1, Json(shot)), (2, Now), (3, balance));
        }

        /// <summary>
        /// Key 1 the fish id, key 2 the bullet id: the fish the bullet killed, gone from the room, or
        /// null. Each bullet counts once; a fish the room lacks is told NOT_FIND_FISH.
        /// </summary>
        Fish Hit(Session session, Dictionary<byte, object> request, out Seat seat, out long price)
        {
            seat = SeatOf(session);
            price = 0;
            if (seat == null || !seat.Bullets.Remove(RequestValue<int>(request, 2), out price))
            {
                return null;
            }
            int fishId = RequestValue<int>(request, 1);
            Fish fish = seat.Room.Fish.Find(f => f.FishId == fishId);
            if (fish == null)
            {
                Send(session, RESPONSE_CODE.MST_SERVER_NOT_FIND_FISH, (1, fishId));
                return null;
            }
            if (Random.Shared.NextDouble() >= CatchFactor / Multiplier(fish.FishType))
            {
                return null;
            }
            Caught(seat, fish);
            return fish;
        }

        /// <summary>A killed fish pays the bullet's price times its multiplier.</summary>
        void FishCollision(Session session, Dictionary<byte, object> request)
        {
            Seat seat;
            long price;
            Fish fish = Hit(session, request, out seat, out price);
            if (fish == null)
            {
                return;
            }
            long reward = price * Multiplier(fish.FishType);
            long balance = AddBalance(session.Account, reward, "Fish shooting: catch");
            SendToRoom(seat.Room.RoomId, RESPONSE_CODE.MST_SERVER_FISH_DEATH, (1, fish.FishId.ToString()), (2, session.Account.AccountId), (3, Now), (4, reward), (5, balance));
            if (Multiplier(fish.FishType) >= BigFishMultiplier)
            {
                SendRoomNotice(seat.Room, session.Account.NickName, 1, reward);
            }
            Earn(seat);
        }

        /// <summary>The fish leaves the room and counts as caught.</summary>
        void Caught(Seat seat, Fish fish)
        {
            seat.Room.Fish.Remove(fish);
            int accountId = seat.Session.Account.AccountId;
            if (!FishCaught.ContainsKey(accountId))
            {
                FishCaught[accountId] = new Dictionary<int, int>();
            }
            FishCaught[accountId].TryGetValue(fish.FishType, out int caught);
            FishCaught[accountId][fish.FishType] = caught + 1;
        }

        /// <summary>The client's NotifyData; type is a NOTIFICATION_TYPE (1 big fish, 2 bomb, 3 jackpot, 4 admin, whose text goes in NickName).</summary>
        public void SendRoomNotice(Room room, string nickName, int type, long reward)
        {
            SendToRoom(room.RoomId, RESPONSE_CODE.MST_SERVER_SEND_NOTIFICATION, (1, Json(new { NickName = nickName, NoticationType = type, Reward = reward })));
        }

        /// <summary>Key 1 the account id of a player in a room; key 2 of the reply lists "type|number;" of the fish they caught.</summary>
        void PlayerInfo(Session session, Dictionary<byte, object> request)
        {
            int accountId = RequestValue<int>(request, 1);
            Seat seat = Rooms.SelectMany(r => r.Seats).FirstOrDefault(s => s.Session.Account.AccountId == accountId);
            if (seat == null)
            {
                return;
            }
            Dictionary<int, int> caught;
            FishCaught.TryGetValue(accountId, out caught);
            string caughtList = string.Concat((caught ?? new Dictionary<int, int>()).Select(c => c.Key + "|" + c.Value + ";"));
            Send(session, RESPONSE_CODE.MST_SERVER_GET_PLAYER_INFO, (1, Actor(seat)), (2, caughtList));
        }
    }
}
