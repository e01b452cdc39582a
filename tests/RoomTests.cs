/*
 * RoomTest, the base of the room tests, starts each test with a room that spawns no fish on its
 * own. Fish live 600000 ms, and items, free turns and lucky spins cannot be won. Dispose sets
 * these settings back, along with the catch factor. The helpers find a player's room and seat
 * path, seat one or two players, and spawn fish through the server while waiting for the client to
 * show them. RoomTests then covers joining and leaving, fish timing, catches seen by a second
 * client, guns, chat, notices, lost replies, help and shot rules.
 */
extern alias StandIn;
using System.Linq;
using BaseNetWork;
using DorreRix;
using StandIn::StandIn.Server;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in a room. Fish come only when a test puts them in, and stay nearly still, and a catch
    /// wins no item, free turn or lucky spin, unless a test says otherwise.
    /// </summary>
    public abstract class RoomTest : GameTest
    {
        protected const string Area = "Canvas/InGamePanel/PlayArea";
        protected const string Chat = "Canvas/InGamePanel/ChatInGame";

        protected RoomTest()
        {
            lock (Server.Lock)
            {
                // Settings are changed only under Server.Lock, the same lock every test takes
                // before touching server state.
                Server.MaxFish = 0;
                Server.FishLiveTime = 600000;
                Server.ItemChance = Server.FreeTurnChance = Server.SpinChance = 0;
            }
        }

        public override void Dispose()
        {
            lock (Server.Lock)
            {
                // 12 fish, 20 s of life, a catch factor of 1, an item chance of 0.05 and 0.02 for
                // free turns and spins. Changes made by one test do not carry over to the next.
                Server.MaxFish = 12;
                Server.FishLiveTime = 20000;
                Server.CatchFactor = 1;
                Server.ItemChance = 0.05;
                Server.FreeTurnChance = Server.SpinChance = 0.02;
            }
            base.Dispose();
        }

        /// <summary>A new player in a room of the type, from the lobby's button.</summary>
        protected Account EnterRoom(int roomType)
        {
            Account account = NewAccount();
            LoginToLobby(account);
            Run("click Canvas/LobbyPanel/Rooms/btnRoom" + roomType);
            // The player's nick name in the seats shows the room has been entered and drawn.
            WaitShown(Area + "/Seats", account.NickName);
            return account;
        }

        /// <summary>This game and another client, each logged in as its player, in one room of the type.</summary>
        protected OtherClient TwoInRoom(Account mine, Account theirs, int roomType)
        {
            // This game logs in first. The other client then logs in with "secret1" and waits to
            // see itself seated before this game joins. Waiting here for their name confirms both
            // share one room. The caller must dispose the returned client.
            LoginToLobby(mine);
            OtherClient other = new OtherClient();
            other.Login(theirs.UserName, "secret1");
            other.Run("click Canvas/LobbyPanel/Rooms/btnRoom" + roomType);
            other.WaitShown(Area + "/Seats", theirs.NickName);
            Run("click Canvas/LobbyPanel/Rooms/btnRoom" + roomType);
            WaitShown(Area + "/Seats", theirs.NickName);
            return other;
        }

        protected static Room RoomOf(Account account)
        {
            lock (Server.Lock)
            {
                // First throws if the account has no seat in any room.
                return Server.Rooms.First(r => r.Seats.Any(s => s.Session.Account == account));
            }
        }

        protected static string SeatPath(Account account)
        {
            lock (Server.Lock)
            {
                // Seat indexes start at 0 and the seat objects at Seat1, so index 0 maps to Seat1.
                // Calling RoomOf inside the lock is fine, because a lock can be taken again by the
                // thread that holds it.
                return Area + "/Seats/Seat" + (RoomOf(account).Seats.First(s => s.Session.Account == account).Index + 1);
            }
        }

        protected Fish Spawn(Account account, int fishType)
        {
            Fish fish;
            lock (Server.Lock)
            {
                fish = Server.SpawnFish(RoomOf(account), fishType);
            }
            // The spawn is finished only once the client shows the fish object under its id.
            WaitShown(Area + "/Fish", "Fish_" + fish.FishId);
            return fish;
        }

    }

    public class RoomTests : RoomTest
    {
        [Fact]
        public void TwoClientsJoinOneRoomSeeEachOtherAndLeave()
        {
            Account mine = NewAccount(), theirs = NewAccount();
            using (OtherClient other = TwoInRoom(mine, theirs, 2))
            {
                string seats = WaitShown(Area + "/Seats", mine.NickName);
                Assert.Contains("textName \"" + theirs.NickName + "\"", seats);
                Assert.Contains("textPrice \"" + Utils.formatMoney(Server.BulletPricesRoom2[0]) + "\"", seats);
                // Both players, the price of room 2's cheapest gun, the in-game background and no
                // lobby panel show that the room was entered.
                Assert.Contains("BackgroundIn [image InGameBgIn", Show("BackgroundManager"));
                Assert.DoesNotContain("LobbyPanel", Show("Canvas"));
                other.WaitShown(Area + "/Seats", mine.NickName);

                other.Run("click Canvas/InGamePanel/btnLeave");
                // The other player's departure must reach this game. Back in the lobby, its Info
                // shows their name.
                WaitGone(Area + "/Seats", theirs.NickName, 15f);
                other.WaitShown("Canvas/LobbyPanel/Info", theirs.NickName);
                Run("click Canvas/InGamePanel/btnLeave");
                WaitShown("Canvas/LobbyPanel/Info", Utils.formatMoney(Read(() => mine.Balance)));
                Assert.DoesNotContain("InGamePanel", Show("Canvas"));
                // After leaving, the session's RoomId returns to 0.
                Assert.Equal(0, Read(() => Server.Sessions.First(s => s.Account == mine).RoomId));
            }
        }

        [Fact]
        public void FishComeOnATimerMoveAndKeepInStepWithTheServer()
        {
            Account account = EnterRoom(1);
            Room room = RoomOf(account);
            double bombChance, jackpotChance;
            lock (Server.Lock)
            {
                bombChance = Server.BombFishChance;
                jackpotChance = Server.JackpotFishChance;
                // Two fish at most, each living 20 s, and no bomb or jackpot fish, so the first
                // fish to come is an ordinary swimmer. Spawning stops again once it has arrived.
                Server.MaxFish = 2;
                Server.FishLiveTime = 20000;
                Server.BombFishChance = Server.JackpotFishChance = 0;
            }
            WaitShown(Area + "/Fish", "Fish_");
            Fish swimmer;
            lock (Server.Lock)
            {
                swimmer = room.Fish[0];
                Server.MaxFish = 0;
                Server.BombFishChance = bombChance;
                Server.JackpotFishChance = jackpotChance;
            }
            Transform fish = Player.FindPath(Area + "/Fish/Fish_" + swimmer.FishId).transform;
            Vector3 start = fish.localPosition;
            Run("wait 0.5");
            // Within 0.5 s the fish must have moved more than 10 units along x.
            Assert.True(Mathf.Abs(fish.localPosition.x - start.x) > 10, "the fish stood still at " + start);

            Fish bomb = Spawn(account, GameLogic.BOMB_FISH);
            lock (Server.Lock)
            {
                Server.NewWave(room);
            }
            // The trailing newline ends the object's name, so Fish_12 cannot match Fish_123. A new
            // wave clears the swimmer but keeps the bomb fish.
            WaitGone(Area + "/Fish", "Fish_" + swimmer.FishId + "\n");
            Assert.Contains("Fish_" + bomb.FishId, Show(Area + "/Fish"));
            // A simulated clear-special-fish reply names the bomb under key 1 and removes it.
            MyNetworkManager.Inst.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_SEND_CLEAR_SPECIAL_FISH, (1, bomb.FishId)));
            WaitGone(Area + "/Fish", "Fish_" + bomb.FishId);

            // Back from the background, the room is asked for again.
            Fish kept = Spawn(account, 2), lost = Spawn(account, 3);
            lock (Server.Lock)
            {
                // The fish is dropped from the server only. After the room is asked for again, the
                // client keeps the fish the server still has and drops the other.
                room.Fish.Remove(lost);
            }
            Run("send Canvas/InGamePanel InGameView.OnApplicationPause false");
            WaitGone(Area + "/Fish", "Fish_" + lost.FishId);
            Assert.Contains("Fish_" + kept.FishId, Show(Area + "/Fish"));
        }

        [Fact]
        public void ShotsAndCatchesReachTheWholeRoom()
        {
            Account mine = NewAccount(), theirs = NewAccount();
            using (OtherClient other = TwoInRoom(mine, theirs, 1))
            {

                // Fish 15 pays 20 times the bullet: a big catch, told to the room.
                long start = Read(() => mine.Balance), reward = Server.BulletPricesRoom1[0] * Server.FishMultipliers[14];
                lock (Server.Lock)
                {
                    Server.CatchFactor = 1000;
                }
                Fish fish = Spawn(mine, 15);
                Run("click " + Area + "/Fish/Fish_" + fish.FishId);
                WaitShown(Area, "Score \"" + Utils.formatMoney(reward, true) + "\"");
                string balance = Utils.formatMoney(start - Server.BulletPricesRoom1[0] + reward);
                WaitShown(SeatPath(mine), "textBalance \"" + balance + "\"");
                Assert.DoesNotContain("Fish_" + fish.FishId, Show(Area + "/Fish"));
                Assert.Equal(start - Server.BulletPricesRoom1[0] + reward, Read(() => mine.Balance));
                WaitShown(Chat, Text("FP_WIN_BIG_FISH"));
                other.WaitShown(SeatPath(mine), "textBalance \"" + balance + "\"");
                // A change of balance outside a shot (a jackpot, a free turn, a lucky spin) reaches the room too.
                lock (Server.Lock)
                {
                    // AddBalance, unlike a direct change to the field, reaches the other client as
                    // well.
                    Server.AddBalance(mine, 1000, "test");
                }
                other.WaitShown(SeatPath(mine), "textBalance \"" + Utils.formatMoney(start - Server.BulletPricesRoom1[0] + reward + 1000) + "\"");

                // The other player moves to gun 2 and fires once, paying BulletPricesRoom1[1].
                // This game must show their new balance and the b2 gun.
                other.Run("click Canvas/InGamePanel/btnGunUp", "wait 0.5", "click " + Area + "/Bullets");
                string seat = WaitShown(SeatPath(theirs), "textBalance \"" + Utils.formatMoney(Server.StartBalance - Server.BulletPricesRoom1[1]) + "\"", 15f);
                Assert.Contains("Gun [image b2]", seat);
                Assert.Equal(Server.StartBalance - Server.BulletPricesRoom1[1], Read(() => theirs.Balance));
            }
        }

        [Fact]
        public void ChangingGunGoesRoundTheRoomsGuns()
        {
            Account account = EnterRoom(1);
            Run("click Canvas/InGamePanel/btnGunDown");
            // From gun 1, down goes round to gun 8 (image b8, price BulletPricesRoom1[7]), and up
            // from there goes back to gun 1.
            string seat = WaitShown(SeatPath(account), "[image b8]");
            Assert.Contains("textPrice \"" + Utils.formatMoney(Server.BulletPricesRoom1[7]) + "\"", seat);
            Run("click Canvas/InGamePanel/btnGunUp");
            WaitShown(SeatPath(account), "[image b1]");
        }

        [Fact]
        public void RoomChatCarriesTextAndEmoticons()
        {
            Account mine = NewAccount(), theirs = NewAccount();
            using (OtherClient other = TwoInRoom(mine, theirs, 1))
            {

                other.Run("toggle " + Chat + "/ToggleChat", "wait 1", "type " + Chat + "/BoxChat/ImgBackgroundShow/IFChat hi room", "click " + Chat + "/BoxChat/ImgBackgroundShow/BtnEnterChat");
                // A chat line shows the sender's name in yellow, followed by the text.
                WaitShown(Chat, "<color=#ffff00ff>" + theirs.NickName + "</color>: hi room", 15f);
                Run("toggle " + Chat + "/ToggleChat", "click " + Chat + "/BoxChat/ImgBackgroundShow/ListIconChat/ChatIcon2");
                // The emoticon shows on the sender's seat in both clients and is gone within 3.1
                // s.
                WaitShown(SeatPath(mine), "Emoticon [image flat-smiley2]");
                other.WaitShown(SeatPath(mine), "Emoticon [image flat-smiley2]");
                Run("wait 3.1");
                Assert.DoesNotContain("Emoticon", Show(SeatPath(mine)));
            }
        }

        [Fact]
        public void AProfileShowsThePlayerAndTheFishCaught()
        {
            Account account = EnterRoom(1);
            lock (Server.Lock)
            {
                Server.CatchFactor = 1000;
            }
            Fish fish = Spawn(account, 3);
            Run("click " + Area + "/Fish/Fish_" + fish.FishId);
            WaitGone(Area + "/Fish", "Fish_" + fish.FishId);
            Run("click " + SeatPath(account) + "/btnInfo");
            string profile = WaitShown("Canvas/PopupPanel/ProfilePopup", "textNumber");
            Assert.Contains("textName \"" + account.NickName + "\"", profile);
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", profile);
            // The newline and indentation follow the layout of the shown tree: the count of 1 is
            // the child of the Fish3 row.
            Assert.Contains("Fish3\n      textNumber \"1\"", profile);
            Run("click Canvas/PopupPanel/ProfilePopup/btnClose");
            Assert.DoesNotContain("ProfilePopup", Show("Canvas/PopupPanel"));
        }

        [Fact]
        public void NoticesAndCashOutsReachTheRoom()
        {
            Account account = EnterRoom(1);
            lock (Server.Lock)
            {
                Server.SendRoomNotice(RoomOf(account), "Play fair", 4, 0);
                // The server's own RESPONSE_CODE, under the StandIn alias, carries the name,
                // amount and network type. They are shown as "Ncash", "50.000" and "VIETTEL".
                Server.SendToAll(StandIn::BaseNetWork.RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION, (1, "Ncash"), (2, 50000L), (3, (int)NSP_TYPE.VIETTEL));
            }
            WaitShown(Chat, "Admin</color>: <color=#ff0000ff>Play fair</color>");
            WaitShown("Canvas/InGamePanel/NotifyCash", string.Format(Text("NOTIFY_CASH_OUT"), "Ncash", "50.000", "VIETTEL"));
        }

        [Fact]
        public void AShotWithoutAReplyEndsTheSession()
        {
            Account account = EnterRoom(1);
            lock (Server.Lock)
            {
                // Unknown to the client, which shoots on; the server answers nothing.
                account.Balance = 0;
            }
            Run("click " + Area + "/Bullets");
            // The shot gets no answer, and within 12 s the client shows LOST_CONNECTION. Closing
            // the popup returns it to the login screen.
            WaitShown(Popup, Text("LOST_CONNECTION"), 12f);
            Run("wait 0.1", "click Canvas/PopupPanel/CommandPopup/btnClose");
            WaitLoginScreen();
        }

        [Fact]
        public void ABrokenJoinReplyShowsAnErrorAndGoesBack()
        {
            LoginToLobby(NewAccount());
            // A join reply whose key 1 holds a string instead of room data makes the client show
            // CREATE_ROOM_ERROR and stay in the lobby.
            MyNetworkManager.Inst.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_PLAYER_JOIN_ROOM, (1, "broken")));
            WaitShown(Popup, Text("CREATE_ROOM_ERROR"));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose");
            Assert.Contains("LobbyPanel", Show("Canvas"));
            Assert.DoesNotContain("InGamePanel", Show("Canvas"));
        }

        [Fact]
        public void RoomHelpShowsGunPricesFishAndRoom3ToCome()
        {
            EnterRoom(1);
            const string Help = "Canvas/PopupPanel/HelpPopup/";
            Run("click Canvas/InGamePanel/btnHelp", "click " + Help + "ListHelp/Gun/Button");
            // Gun 8 is index 7 of each room's price table. Here the price is shown as a plain
            // number, without money formatting.
            Assert.Contains("Text \"" + Server.BulletPricesRoom1[7] + "\"", Show(Help + "ContentHelp/Gun/ContentGun8"));
            Run("click " + Help + "ContentHelp/Gun/ButtonRoom2");
            Assert.Contains("Text \"" + Server.BulletPricesRoom2[7] + "\"", Show(Help + "ContentHelp/Gun/ContentGun8"));
            Run("click " + Help + "ContentHelp/Gun/ButtonRoom3");
            Assert.Contains(Text("COMMING_SOON"), Show(Popup));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose", "click " + Help + "ContentHelp/ButtonBack", "click " + Help + "ListHelp/Fish/Button");
            Assert.Contains("textMoneyFish20 \"X" + Server.FishMultipliers[19] + "\"", Show(Help + "ContentHelp/Fish"));
        }

        [Fact]
        public void RoomsWantTheirCheapestBulletAndRoom3IsToCome()
        {
            Account account = NewAccount();
            lock (Server.Lock)
            {
                // One below room 2's cheapest bullet: entry is refused, and the message quotes
                // that price.
                account.Balance = Server.BulletPricesRoom2[0] - 1;
            }
            LoginToLobby(account);
            Run("click Canvas/LobbyPanel/Rooms/btnRoom2");
            WaitShown(Popup, string.Format(Text("NOT_ENOUGH_MONEY_ROOM"), Utils.formatMoney(Server.BulletPricesRoom2[0])));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose", "click Canvas/LobbyPanel/Rooms/btnRoom3");
            WaitShown(Popup, Text("COMMING_SOON"));
            Assert.DoesNotContain("InGamePanel", Show("Canvas"));
        }

        [Fact]
        public void ShotsWaitTheirIntervalAndNeedTheGunsPrice()
        {
            Account account = EnterRoom(1);
            long price = Server.BulletPricesRoom1[0], start = Read(() => account.Balance);
            // Two clicks in a row charge only one bullet. The balance holding for a further 0.5 s
            // confirms the second shot was dropped.
            Run("click " + Area + "/Bullets", "click " + Area + "/Bullets");
            WaitShown(SeatPath(account), Utils.formatMoney(start - price));
            Run("wait 0.5");
            Assert.Equal(start - price, Read(() => account.Balance));

            lock (Server.Lock)
            {
                // Adding price - 1 - balance leaves exactly one below the price. For example, a
                // price of 100 and a balance of 5000 add -4901, leaving 99.
                Server.AddBalance(account, price - 1 - account.Balance, "test");
            }
            WaitShown(SeatPath(account), "textBalance \"" + (price - 1) + "\"");
            Run("click " + Area + "/Bullets");
            WaitShown(Popup, Text("NOT_ENOUGH_MONEY_SHOOT"));
            Run("wait 0.3");
            Assert.Equal(price - 1, Read(() => account.Balance));
        }

        [Fact]
        public void AHitMayMissAndAFishTheServerLostIsDropped()
        {
            Account account = EnterRoom(1);
            lock (Server.Lock)
            {
                // A factor of 0 means a hit never catches, so the fish stays and only the bullet
                // is charged.
                Server.CatchFactor = 0;
            }
            Fish fish = Spawn(account, 1);
            Run("click " + Area + "/Fish/Fish_" + fish.FishId);
            WaitShown(Area + "/Bullets", "Bullet_");
            WaitGone(Area + "/Bullets", "Bullet_");
            Run("wait 0.3");
            Assert.Contains("Fish_" + fish.FishId, Show(Area + "/Fish"));
            Assert.Equal(Server.StartBalance - Server.BulletPricesRoom1[0], Read(() => account.Balance));

            lock (Server.Lock)
            {
                // Once the server no longer holds the fish, a shot at it makes the client remove
                // it.
                RoomOf(account).Fish.Remove(fish);
            }
            Run("click " + Area + "/Fish/Fish_" + fish.FishId);
            WaitGone(Area + "/Fish", "Fish_" + fish.FishId);
        }
    }
}
