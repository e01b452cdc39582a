/*
 * Each test creates an account and lets a callback seed its server history under Server.Lock. It
 * then logs in, closes the notify popup and opens one lobby popup: history, ranking, events,
 * settings or help. The shown text is compared with the seeded values or with the server's tables.
 * The events test changes shared server lists, and its finally block restores them so that later
 * tests see the original events.
 */
extern alias StandIn;
using System;
using System.Linq;
using DorreRix;
using StandIn::StandIn.Server;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RecordsTests : GameTest
    {
        const string History = "Canvas/PopupPanel/HistoryPopup/";
        const string Rank = "Canvas/PopupPanel/RankPopup/";
        const string Event = "Canvas/PopupPanel/EventPopup/";

        /// <summary>
        /// Runs the seeding callback under the lock before logging in, so the data already exists
        /// when the client first asks for it.
        /// </summary>
        Account LoginWith(System.Action<Account> history)
        {
            Account account = NewAccount();
            lock (Server.Lock)
            {
                history(account);
            }
            LoginToLobby(account);
            Run("click Canvas/PopupPanel/NotifyPopup/btnClose");
            return account;
        }

        [Fact]
        public void HistoryShowsPlayAndCardLogsInPages()
        {
            LoginWith(account =>
            {
                for (int i = 1; i <= 12; i++)
                {
                    Server.AddBalance(account, i, "Bonus " + i);
                }
                // Two billing entries, a cash-in of 20000 and a cash-out of -12000, shown as
                // "20.000" and "12.000". The first tab lists only the cash-in, and ButtonTabRight
                // lists the cash-out.
                Server.AddBilling(account, 20000, "Cash In", "Cash In", 1);
                Server.AddBilling(account, -12000, "Cash Out", "Cash Out", 2);
            });
            Run("click Canvas/LobbyPanel/btnHistory");
            WaitShown(History + "Box/ContentRow", "20.000");
            Assert.DoesNotContain("12.000", Show(History + "Box/ContentRow"));
            Run("click " + History + "ButtonTabRight");
            WaitShown(History + "Box/ContentRow", "12.000");
            Run("click " + History + "ButtonTabHistory");
            string page = WaitShown(History + "Box/ContentRow", "Bonus 12");
            // Bonus 12, the last entry added, is on the first page, and Bonus 2 appears only after
            // BtnNextPage, so later entries are listed first. The closing quote ties the match to
            // the whole shown value.
            Assert.DoesNotContain("Bonus 2\"", page);
            Run("click " + History + "Box/BtnNextPage");
            Assert.Contains("Bonus 2\"", Show(History + "Box/ContentRow"));
        }

        [Fact]
        public void HistoryWithoutAnAnswerShowsTheFailure()
        {
            LoginWith(account => { });
            // With the connection dropped, the history request gets no answer. The mini loading
            // popup shows first, and the failure text follows only once the client gives up, so
            // this wait is allowed 17 s.
            BaseNetWork.MyNetworkManager.Inst.Disconnect();
            Run("click Canvas/LobbyPanel/btnHistory");
            Assert.Contains("MiniLoadingPopup", Show("Canvas/PopupPanel"));
            WaitShown(Popup, Text("FP_NOT_LOAD_INFO"), 17f);
        }

        [Fact]
        public void RankingShowsJackpotWinnersInTwoTabs()
        {
            LoginWith(account =>
            {
                for (int i = 0; i < 100; i++)
                {
                    Server.RecordJackpotWin(NewAccount(), 1000, 1, 8);
                }
                // These two wins by the test player total 12.000.000, the figure the opening tab
                // shows, so that tab sums wins per player.
                Server.RecordJackpotWin(account, 5000000, 1, 8);
                Server.RecordJackpotWin(account, 7000000, 1, 8);
            });
            Run("click Canvas/LobbyPanel/btnRank");
            WaitShown(Rank + "Box/ContentRow", "12.000.000");
            Run("click " + Rank + "Box/BtnNextPage");
            // Rank 11 heading page 2 means ten rows per page. There are 101 winners (the 100 new
            // accounts plus this player), so nine more pages reach page 11, which holds rank 101.
            Assert.Contains("Element1 \"11\"", Show(Rank + "Box/ContentRow"));
            NextPage(Rank + "Box/BtnNextPage", 9);
            Assert.Contains("Element1 \"101\"", Show(Rank + "Box/ContentRow"));
            Run("click " + Rank + "ButtonTabLeft");
            string take = WaitShown(Rank + "Box/ContentRow", "7.000.000");
            // The other tab lists single wins, so 7.000.000 and 5.000.000 appear as separate rows.
            Assert.Contains("5.000.000", take);
        }

        [Fact]
        public void EventsShowHelpEventsAndRankings()
        {
            Account account = LoginWith(a => { });
            Run("click Canvas/LobbyPanel/btnEvent", "click " + Event + "BoxHelp/ListHelp/Fish/Button");
            Assert.Contains("X" + Server.FishMultipliers[19], Show(Event + "BoxHelp"));
            Run("click " + Event + "ButtonTabInfoEvent");
            Assert.Contains("tieu de so 1", Show(Event + "BoxEvent/EventGame"));
            Run("click " + Event + "BoxEvent/EventGame/ContentRow/EventRow/Button");
            Assert.Contains("tieu de so 1", Show(Event + "BoxEvent/DetailEvent/Title"));

            // The session keys are copied to an array first, so the dictionary is not changed
            // while the query still enumerates it.
            string[] sessions = Read(() => Server.WebSessions.Where(s => s.Value == account).Select(s => s.Key).ToArray());
            lock (Server.Lock)
            {
                Array.ForEach(sessions, s => Server.WebSessions.Remove(s));
            }
            // With the player's web sessions removed, the ranking tab's request is answered with
            // SESSION_EXPIRED.
            Run("click " + Event + "ButtonTabRankEvent");
            WaitShown(Popup, Text("SESSION_EXPIRED"));
            Run("click Canvas/PopupPanel/CommandPopup/btnClose", "click " + Event + "BoxEvent/EventGame/BtnNextPage");
            // The next page shows no "tieu de so" title, so the original events all fit on the
            // first page.
            Assert.DoesNotContain("tieu de so", Show(Event + "BoxEvent/EventGame"));
            lock (Server.Lock)
            {
                Array.ForEach(sessions, s => Server.WebSessions[s] = account);
                for (int index = 3; index <= 72; index++)
                {
                    // Seventy more events, indexes 3 to 72. The last one added gets the
                    // hundred-and-one point entries below.
                    Server.Events.Add(new RankingEvent { Index = index, Title = "Extra event " + index });
                }
                for (int i = 1; i <= 101; i++)
                {
                    // Points of 1000 - i give Extra1 999 and Extra101 899, so Extra1 ranks first
                    // and Extra101 last.
                    Server.Events.Last().Points["Extra" + i] = 1000 - i;
                }
            }
            try
            {
                Run("click " + Event + "ButtonTabInfoEvent", "click " + Event + "ButtonTabRankEvent");
                WaitShown(Event + "BoxEvent/EventGame", "Fishing contest");
                Run("click " + Event + "BoxEvent/EventGame/ContentRow/EventRow/Button");
                string table = WaitShown(Event + "BoxEvent/RankingEvent", "Fisher01");
                Assert.Contains("Fishing contest", table);
                // Fisher11 is missing from the first page and present on the second, so the
                // ranking also shows ten rows per page.
                Assert.DoesNotContain("Fisher11", table);
                Run("click " + Event + "BoxEvent/RankingEvent/TopRanking/BtnNextPage");
                Assert.Contains("Fisher11", Show(Event + "BoxEvent/RankingEvent"));

                Run("click " + Event + "BoxEvent/RankingEvent/btnBack");
                NextPage(Event + "BoxEvent/EventGame/BtnNextPage", 10);
                Assert.Contains("Extra event 72", Show(Event + "BoxEvent/EventGame"));
                Run("click " + Event + "BoxEvent/EventGame/ContentRow/EventRow(Clone)/Button");
                WaitShown(Event + "BoxEvent/RankingEvent", "Extra1\"");
                NextPage(Event + "BoxEvent/RankingEvent/TopRanking/BtnNextPage", 10);
                // With ten rows per page, ten clicks on from page 1 reach page 11, whose first row
                // is rank 101.
                Assert.Contains("Rank \"101\"", Show(Event + "BoxEvent/RankingEvent"));
            }
            finally
            {
                lock (Server.Lock)
                {
                    // Removing every event with Index above 2 leaves only the original ones, even
                    // if an assert above failed.
                    Server.Events.RemoveAll(e => e.Index > 2);
                }
            }
        }

        [Fact]
        public void SettingsKeepTheVolumesAcrossStarts()
        {
            LoginWith(account => { });
            Run("click Canvas/LobbyPanel/btnSetting",
                "set Canvas/PopupPanel/SettingPopup/Music/Scrollbar 0.3",
                "set Canvas/PopupPanel/SettingPopup/Sound/Scrollbar 0",
                "mouseup");
            // The music volume must be 0.3 to three decimal places straight away and shown as
            // "30%". After Start() and the login screen, both volumes must still hold, 0.3 for
            // music and 0 for sound.
            Assert.Equal(0.3f, GameObject.Find("BackgroundSource").GetComponent<AudioSource>().volume, 3);
            Assert.Contains("value \"30%\"", Show("Canvas/PopupPanel/SettingPopup/Music"));
            Start();
            WaitLoginScreen();
            Assert.Equal(0.3f, GameObject.Find("BackgroundSource").GetComponent<AudioSource>().volume, 3);
            Assert.Equal(0f, GameObject.Find("UISource").GetComponent<AudioSource>().volume);
            Assert.Equal(0.3f, AudioManager.Instance.GetValueMusic(), 3);
        }

        [Fact]
        public void HelpShowsGunPricesAndFishMultipliers()
        {
            LoginWith(account => { });
            const string Content = "Canvas/PopupPanel/HelpPopupV2/Box/ContentHelp/ScrollView/Viewport/Content/";
            Run("click Canvas/LobbyPanel/btnHelp", "click Canvas/PopupPanel/HelpPopupV2/Box/HelpPage/Tab1/ContentRow/EventRow1/Button",
                "click " + Content + "Page1/btnRoom2");
            // Gun 1 of room 2 shows BulletPricesRoom2[0], formatted as money.
            Assert.Contains("textMoneyGun1 \"" + Utils.formatMoney(Server.BulletPricesRoom2[0]) + "\"", Show(Content + "Page1/Room2"));
            Run("click Canvas/PopupPanel/HelpPopupV2/Box/ContentHelp/btnBack", "click Canvas/PopupPanel/HelpPopupV2/Box/HelpPage/Tab1/ContentRow/EventRow2/Button");
            // Fish 14 shows FishMultipliers[13], because the table's index is the fish number
            // minus one.
            Assert.Contains("textMoneyFish14 \"X" + Server.FishMultipliers[13] + "\"", Show(Content + "Page2"));
        }
    }
}
