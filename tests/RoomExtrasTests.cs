/*
 * Tests the room's extras on top of RoomTest. Place adds a motionless fish at an offset from the
 * player's seat straight into the server's room. ShowPlaced then has the client ask for the room
 * again, by sending InGameView.OnApplicationPause false, and waits for the fish to appear. With a
 * CatchFactor of 1000 a hit catches, so each test can check balances, the jackpot and rewards
 * exactly against the server. Dispose puts item use and cool-down back to 30000 ms before the base
 * class restores its own settings.
 */
extern alias StandIn;
using System.Linq;
using BaseNetWork;
using DorreRix;
using StandIn::StandIn.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The room's extras: items, bomb and jackpot fish, free turns and lucky spins.
    /// </summary>
    public class RoomExtrasTests : RoomTest
    {
        const string Items = "Canvas/InGamePanel/Items";
        /// <summary>
        /// Shared by all tests. Each placed fish without a given id takes the next value, starting
        /// at 90001.
        /// </summary>
        static int placed = 90000;

        public override void Dispose()
        {
            lock (Server.Lock)
            {
                Server.ItemUseMilliseconds = 30000;
                Server.ItemCoolDownMilliseconds = 30000;
            }
            base.Dispose();
        }

        /// <summary>A still fish at an offset from the player's seat, shown once the room is asked for again.</summary>
        Fish Place(Account account, int fishType, float dx, float dy, int fishId = 0)
        {
            // The fish is positioned relative to the seat's local position as the client shows it,
            // so a dy of 200 puts it 200 units along y from the player's gun.
            Vector3 seat = Player.FindPath(SeatPath(account)).transform.localPosition;
            Fish fish = new Fish { FishId = fishId == 0 ? ++placed : fishId, FishType = fishType, CreateTime = ServerHost.Now, LiveTime = 600000 };
            // The path starts and ends at the same point and LiveTime is 600000 ms, so the fish
            // stays put for the whole test.
            fish.Path = new[] { seat.x + dx, seat.y + dy, seat.x + dx, seat.y + dy };
            lock (Server.Lock)
            {
                RoomOf(account).Fish.Add(fish);
            }
            return fish;
        }

        void ShowPlaced(Fish fish)
        {
            // As a return from the background, this makes the client request the room again, which
            // picks up fish added to the server directly.
            Run("send Canvas/InGamePanel InGameView.OnApplicationPause false");
            WaitShown(Area + "/Fish", "Fish_" + fish.FishId);
        }

        /// <summary>A sure catch of a fish placed in the way of the player's gun.</summary>
        void Catch(Account account)
        {
            lock (Server.Lock)
            {
                // A factor of 1000 makes any hit a catch. RoomTest's Dispose sets it back to 1.
                Server.CatchFactor = 1000;
            }
            Fish fish = Place(account, 1, 0, 200);
            ShowPlaced(fish);
            Run("click " + Area + "/Fish/Fish_" + fish.FishId);
            WaitGone(Area + "/Fish", "Fish_" + fish.FishId);
        }

        [Fact]
        public void AutoFireShootsWhileTheItemLastsThenItCoolsDown()
        {
            Account account = EnterRoom(1);
            // A new player starts with Server.StartItems of each item. Use and cool-down are then
            // cut to 1 s, so the whole cycle fits in the test.
            Assert.Contains("textNumber \"" + Server.StartItems + "\"", WaitShown(Items + "/Item1", "textNumber"));
            lock (Server.Lock)
            {
                Server.ItemUseMilliseconds = 1000;
                Server.ItemCoolDownMilliseconds = 1000;
            }
            long start = Read(() => account.Balance);
            Run("click " + Items + "/Item1");
            WaitShown(Items + "/Item1", "On");
            // Shots go only while the item lasts (1 s).
            WaitUntil(() => Read(() => account.Balance) <= start - 2 * Server.BulletPricesRoom1[0]);

            WaitGone(Items + "/Item1", "On");
            Assert.Contains("Item1 [button disabled]", Show(Items));
            // The 0.2 s pause lets the last replies arrive. The balance must then stay the same
            // for 0.5 s, which shows no shots are fired after the item has ended.
            Run("wait 0.2");
            long stopped = Read(() => account.Balance);
            Run("wait 0.5");
            Assert.Equal(stopped, Read(() => account.Balance));
            // The button becomes enabled again after the 1 s cool-down, within the 3 s allowed,
            // with one item fewer.
            WaitShown(Items, "Item1 [button]", 3f);
            Assert.Contains("textNumber \"" + (Server.StartItems - 1) + "\"", Show(Items + "/Item1"));
        }

        [Fact]
        public void SpeedShootsTwiceAsOftenAndTargetLocksAFish()
        {
            Account account = EnterRoom(1);
            long price = Server.BulletPricesRoom1[0], start = Read(() => account.Balance);
            Run("click " + Items + "/Item2");
            WaitShown(Items + "/Item2", "textNumber \"" + (Server.StartItems - 1) + "\"");
            // With speed on, two clicks 0.2 s apart both charge a bullet, bringing the balance to
            // start - 2 * price.
            Run("click " + Area + "/Bullets", "wait 0.2", "click " + Area + "/Bullets");
            WaitShown(SeatPath(account), Utils.formatMoney(start - 2 * price));

            // Locked, the shots pass the fish in the way and go after the target.
            lock (Server.Lock)
            {
                Server.CatchFactor = 1000;
            }
            Run("click " + Items + "/Item3");
            WaitShown(Items + "/Item3", "textNumber \"" + (Server.StartItems - 1) + "\"");
            // The decoy sits at 200 in the line of fire and the target behind it at 400. With
            // CatchFactor at 1000, a bullet that hit the decoy would catch it.
            Fish decoy = Place(account, 2, 0, 200), target = Place(account, 3, 0, 400);
            // Only the target is awaited. The one room request also brings the decoy, which was
            // added first.
            ShowPlaced(target);
            Run("wait 0.3", "click " + Area + "/Fish/Fish_" + target.FishId);
            Assert.Contains("ItemLockFish", Show(Area + "/Fish/Fish_" + target.FishId));
            WaitGone(Area + "/Fish", "Fish_" + target.FishId);
            // The target has the lock marker and is caught while the decoy is still there, so the
            // locked shots passed it.
            Assert.Contains("Fish_" + decoy.FishId, Show(Area + "/Fish"));
        }

        [Fact]
        public void ABombFishTakesTheFishAroundIt()
        {
            Account account = EnterRoom(1);
            lock (Server.Lock)
            {
                Server.CatchFactor = 1000;
            }
            // The bomb is straight ahead. The near fish is 150 and 350 away from the seat on the
            // two axes, and the far one 600 to the side. The far fish was placed last, so showing
            // it shows all three.
            Fish bomb = Place(account, ServerHost.BombFishType, 0, 200), near = Place(account, 5, 150, 350), far = Place(account, 6, 600, 0);
            ShowPlaced(far);
            long price = Server.BulletPricesRoom1[0], start = Read(() => account.Balance);
            // The bomb pays its own BombMultiplier plus the multiplier of the fish it takes. Near
            // is type 5, hence FishMultipliers[4]. With a bullet of 100, a multiplier of 10 and a
            // fish multiplier of 5, pot is 1500 and the balance ends at start + 1400.
            long pot = price * (Server.BombMultiplier + Server.FishMultipliers[4]);
            Run("click " + Area + "/Fish/Fish_" + bomb.FishId);
            WaitShown(Area, "BoomEffect");
            WaitGone(Area + "/Fish", "Fish_" + near.FishId);
            Assert.DoesNotContain("Fish_" + bomb.FishId, Show(Area + "/Fish"));
            Assert.Contains("Fish_" + far.FishId, Show(Area + "/Fish"));
            WaitShown(SeatPath(account), "textBalance \"" + Utils.formatMoney(start - price + pot) + "\"");
            Assert.Equal(start - price + pot, Read(() => account.Balance));
            Assert.Contains(Utils.formatMoney(pot), WaitShown(Chat, Text("FP_WIN_BIG_FISH")));
        }

        [Fact]
        public void AJackpotFishPaysTheGunsShareOfTheJackpot()
        {
            Account account = EnterRoom(1);
            long jackpot, start, price = Server.BulletPricesRoom1[0];
            lock (Server.Lock)
            {
                jackpot = Server.JackpotRoom1;
                start = account.Balance;
            }
            // The shot adds its share to the jackpot, then the catch takes the gun's share of that.
            long atCatch = jackpot + price * Server.JackpotPercent / 100;
            // Example: a jackpot of 1000000, a price of 100, a JackpotPercent of 2 and a gun share
            // of 10 give atCatch 1000002 and pot 100000, leaving 900002 in the jackpot.
            long pot = (long)(atCatch * Server.GunTakeJackpotPercent[0] / 100);
            Assert.Contains(string.Format(Text("JACKPOT_RATE"), Server.GunTakeJackpotPercent[0]), Show("Canvas/InGamePanel/Jackpot"));
            try
            {
                // The jackpot fish is placed under ServerHost.JackpotFishId, so the client knows
                // it by that id.
                Fish fish = Place(account, ServerHost.JackpotFishType, 0, 200, ServerHost.JackpotFishId);
                ShowPlaced(fish);
                // A simulated remove-jackpot reply takes the fish off the client only. It stays in
                // the server's room, so ShowPlaced brings it back.
                MyNetworkManager.Inst.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_REMOVE_JACKPOT));
                WaitGone(Area + "/Fish", "Fish_" + fish.FishId);
                ShowPlaced(fish);
                lock (Server.Lock)
                {
                    // The sure catch is set only now, after the fish is back on screen.
                    Server.CatchFactor = 1000;
                }
                Run("click " + Area + "/Fish/Fish_" + fish.FishId);
                Assert.Contains("textValue \"" + Utils.formatMoney(pot) + "\"", WaitShown(Area, "EffectKillJackpot"));
                WaitShown(SeatPath(account), "textBalance \"" + Utils.formatMoney(start - price + pot) + "\"");
                lock (Server.Lock)
                {
                    Assert.Equal(atCatch - pot, Server.JackpotRoom1);
                    // The new win must head JackpotWins, carrying the player's nick name and the
                    // paid share.
                    Assert.Equal(account.NickName, Server.JackpotWins[0].NickName);
                    Assert.Equal(pot, Server.JackpotWins[0].RewardMoney);
                }
                WaitShown(Chat, Text("FP_TAKE_JACKPOT"));
            }
            finally
            {
                lock (Server.Lock)
                {
                    // The jackpot is restored even if an assert failed, so later tests start from
                    // the same pot.
                    Server.JackpotRoom1 = jackpot;
                }
            }
        }

        [Fact]
        public void AFreeTurnWonByACatchOpensAnEnvelopeOfGold()
        {
            Account account = EnterRoom(1);
            const string free = "Canvas/InGamePanel/FreeTurn";
            lock (Server.Lock)
            {
                // A chance of 1 makes the catch below certain to win a free turn, shown as 1 on
                // the button's badge.
                Server.FreeTurnChance = 1;
            }
            Catch(account);
            WaitShown(free + "/ButtonFree/bobNumber", "Text \"1\"");
            long before = Read(() => account.Balance);
            Run("click " + free + "/ButtonFree");
            WaitGone("Canvas/PopupPanel", "MiniLoadingPopup");
            // The server pays the gold when the turn is opened, so the change in balance is the
            // amount the envelope must show.
            long gold = Read(() => account.Balance) - before;
            // ShowComplete is sent directly to end the opening step, so an envelope can be clicked
            // at once.
            Run("send " + free + " FreeTurnController.ShowComplete", "click " + free + "/GroupEnvelope/Envelope3/Envelope");
            Assert.Equal(Utils.formatMoney(gold), Player.FindPath(free + "/GroupEnvelope/Envelope3/Text").GetComponent<Text>().text);
            WaitShown(free + "/GroupEnvelope/Envelope3", "Light", 3f);
            WaitShown(free + "/ButtonFree/bobNumber", "Text \"0\"", 3f);
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", WaitShown(SeatPath(account), "textBalance", 3f));
        }

        [Fact]
        public void ALuckySpinWonByACatchTurnsTheWheel()
        {
            Account account = EnterRoom(1);
            const string wheel = "Canvas/PopupPanel/LuckySpin";
            lock (Server.Lock)
            {
                Server.SpinChance = 1;
            }
            Catch(account);
            WaitShown("Canvas/InGamePanel/btnLuckySpin", "textNumber \"1\"");
            Run("click Canvas/InGamePanel/btnLuckySpin");
            string shown = WaitShown(wheel, "value24");
            // The wheel has 24 slots filled by cycling through SpinRewards. With eight rewards,
            // slot 24 shows SpinRewards[23 % 8], that is SpinRewards[7].
            Assert.Contains("value24 \"" + Utils.formatMoney2(Server.SpinRewards[23 % Server.SpinRewards.Length]) + "\"", shown);
            long before = Read(() => account.Balance);
            Run("click " + wheel + "/btnSpin");
            WaitShown(wheel + "/boxNumber", "number \"0\"");
            long win = Read(() => account.Balance) - before;
            // The rotation and effect methods are sent one by one, so the wheel reaches its result
            // and effect without waiting for the animation.
            Run("send " + wheel + " LuckySpin.ChangeRotation");
            Run(Enumerable.Repeat("send " + wheel + " LuckySpin.CheckRotation", 5).ToArray());
            Run("send " + wheel + " LuckySpin.PlayEffect", "send " + wheel + " LuckySpin.EndEffect");
            Assert.Contains("Text \"" + Utils.formatMoney2(win) + "\"", Show(wheel + "/Effect"));
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", Show(SeatPath(account)));
            Assert.Contains("textNumber \"0\"", Show("Canvas/InGamePanel/btnLuckySpin"));
            Run("click " + wheel + "/btnClose");
            Assert.DoesNotContain("LuckySpin", Show("Canvas/PopupPanel"));
        }
    }
}
