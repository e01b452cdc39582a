/*
 * Exercises the lobby's two mini games, a five-card poker and a slot, against the server. Helpers
 * set the server's next outcome under Server.Lock (Deal for poker cards, Cells for slot items),
 * drive a round from the UI, and count rounds in the server's per-account history lists. A poker
 * round only ends when the card and text animations report back, and EndPokerRound stands in for
 * them by sending both events. The shown balance drops by the stake once the result is in, but the
 * prize shows only after that. The account field set by Open is what every helper works on.
 */
extern alias StandIn;
using System.Collections.Generic;
using System.Linq;
using BaseNetWork;
using DorreRix;
using MiniGame;
using StandIn::StandIn.Server;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MiniGameTests : GameTest
    {
        const string Info = "Canvas/LobbyPanel/Info";
        const string Button = "Canvas/LobbyPanel/ButtonMiniGame/";
        const string Poker = "Canvas/LobbyPanel/MiniPoker/";
        const string Cards = Poker + "MainGame/Cards";
        const string Slot = "Canvas/LobbyPanel/MiniSlot/Bg/";
        const string Lines = Slot + "PanelSelectLine/";

        /// <summary>
        /// Set by Open, or directly in the last test; the helpers read it, so it must be set before
        /// they run.
        /// </summary>
        Account account;

        /// <summary>
        /// Makes and logs in a fresh account, then opens the game and waits 1.1 s before using it.
        /// </summary>
        void Open(string game)
        {
            account = NewAccount();
            LoginToLobby(account);
            Run("click " + Button + game, "wait 1.1");
        }

        /// <summary>Value and suit pairs, as the server deals them.</summary>
        void Deal(params int[] valueSuit)
        {
            // valueSuit needs ten ints: card i takes value valueSuit[2i] and suit valueSuit[2i+1],
            // so Deal(13, 1, 5, 4, ...) starts with value 13 in suit 1, then value 5 in suit 4.
            // Fewer than ten throws, and extras are ignored.
            lock (Server.Lock)
            {
                Server.MiniPokerNextDeal = Enumerable.Range(0, 5).Select(i => new PokerCard { CardValue = valueSuit[2 * i], CardSuit = valueSuit[2 * i + 1] }).ToList();
            }
        }

        /// <summary>A spin; its result is in once the stake is off the shown balance.</summary>
        void SpinPoker(long stake = 100)
        {
            // Waits for the shown balance to fall by the stake, e.g. 100.000 with stake 100 waits
            // for "99.900". Room 1 stakes 100 and room 2 stakes 1000.
            long before = Read(() => account.Balance);
            Run("click " + Poker + "MainGame/SpinButton/Button");
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(before - stake) + "\"");
        }

        /// <summary>The card animation's and then the result animation's events.</summary>
        void EndPokerRound()
        {
            // Sends the cards' event first and the text's event second, the same order in which
            // the tests below send them one at a time.
            Run("send " + Cards + " ListennerEventSpin.SpinSuccess", "send " + Poker + "MainGame/TextContent ListennerEventSpin.ShowTextSuccess");
        }

        int PokerRounds()
        {
            lock (Server.Lock)
            {
                // A player with no rounds yet has no history list, which counts as 0.
                return Server.MiniPokerHistories.TryGetValue(account.AccountId, out List<MiniPokerHistory> rounds) ? rounds.Count : 0;
            }
        }

        int SlotRounds()
        {
            lock (Server.Lock)
            {
                return Server.MiniSlotHistories.TryGetValue(account.AccountId, out List<MiniSlotHistory> rounds) ? rounds.Count : 0;
            }
        }

        void SetBalance(long balance)
        {
            lock (Server.Lock)
            {
                // Adds the difference, which may be negative: from 100.000 to 50 it adds -99.950.
                // The method then waits until the new balance is shown.
                Server.AddBalance(account, balance - account.Balance, "test");
            }
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(balance) + "\"");
        }

        [Fact]
        public void TheMiniGameButtonOpensAndClosesEachGame()
        {
            Open("BtnMiniPoker");
            // Room 1's jackpot is index 0 of MiniPokerJackpots; room 2 uses index 1.
            Assert.Contains("Balance \"" + Utils.formatMoney(Read(() => Server.MiniPokerJackpots[0])) + "\"", Show(Poker + "MainGame/Jackpot"));
            Run("click " + Button + "BtnMiniSlot", "wait 1.1");
            Assert.Contains("TextJackpot \"" + Utils.formatMoney(Read(() => Server.MiniSlotJackpots[0])) + "\"", Show(Slot + "PanelJackpot"));
            // The slot starts with all 20 lines chosen.
            Assert.Contains("TextLineNumber \"20\"", Show(Slot + "PanelButtonSpin"));
            Run("click " + Button + "BtnMiniPoker", "click " + Slot + "ButtonClose");
            // The two leading spaces and the newline match only a direct child line of LobbyPanel
            // in Show's indented output.
            Assert.DoesNotContain("  MiniPoker\n", Show("Canvas/LobbyPanel"));
            Assert.DoesNotContain("  MiniSlot\n", Show("Canvas/LobbyPanel"));
        }

        [Fact]
        public void APokerRoundShowsTheCardsTheHandAndItsPrize()
        {
            Open("BtnMiniPoker");
            Run("toggle " + Poker + "MainGame/RoomType/BtnType2", "wait 1.1");
            Assert.Contains("Balance \"" + Utils.formatMoney(Read(() => Server.MiniPokerJackpots[1])) + "\"", Show(Poker + "MainGame/Jackpot"));
            long before = Read(() => account.Balance);
            // Three 13s and two 5s make a full house, which the stake of 1000 turns into +50.000.
            Deal(13, 1, 13, 2, 13, 3, 5, 1, 5, 4);
            SpinPoker(1000);
            // During a round the room toggle is disabled and no card image is shown until
            // SpinSuccess.
            Assert.Contains("BtnType1 [toggle off disabled]", Show(Poker + "MainGame/RoomType"));
            Assert.DoesNotContain("[image", Show(Cards));
            Run("send " + Cards + " ListennerEventSpin.SpinSuccess");
            string game = Show(Poker + "MainGame");
            Assert.Contains("Card1\n      ImgSpin\n      Blur\n      ImgCard [image K_BICH]", game);
            Assert.Contains("ImgCard [image NAM_CO]", game);
            Assert.Contains("TxtResult \"" + Text("MINI_POKER_CU_LU") + "\"", game);
            Assert.Contains("TxtBalance \"+50.000\"", game);
            Assert.Contains("textBalance \"" + Utils.formatMoney(before - 1000) + "\"", Show(Info));
            Run("send " + Poker + "MainGame/TextContent ListennerEventSpin.ShowTextSuccess");
            // Only after the text event does the prize reach the shown balance: before - 1000 +
            // 50.000 = before + 49.000.
            Assert.Contains("textBalance \"" + Utils.formatMoney(before + 49000) + "\"", Show(Info));
            Assert.Contains("TextHistory \"" + Text("WON") + "50.000\"", Show(Poker + "TextHistory"));
            Assert.Contains("BtnType1 [toggle off]", Show(Poker + "MainGame/RoomType"));
        }

        [Fact]
        public void ALowPairIsNamedApartFromAHighCard()
        {
            Open("BtnMiniPoker");
            // The server calls a pair below jacks a high card (BAI_CAO).
            Deal(5, 1, 5, 2, 13, 3, 9, 1, 2, 4);
            SpinPoker();
            EndPokerRound();
            Assert.Contains("TxtResult \"" + Text("MINI_POKER_DOI_BE") + "\"", Show(Poker + "MainGame/TextContent"));
        }

        [Fact]
        public void PokerAutoSpinGoesOnUntilStoppedOrOutOfCoins()
        {
            Open("BtnMiniPoker");
            long before = Read(() => account.Balance);
            // No two cards share a value, so no spin wins and the auto spin keeps going.
            Deal(3, 1, 5, 2, 13, 3, 9, 1, 2, 4);
            Run("toggle " + Poker + "BtnAutoSpin");
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(before - 100) + "\"");
            Assert.Contains("Text \"" + Text("STOP_SPIN") + "\"", Show(Poker + "BtnAutoSpin"));
            EndPokerRound();
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(before - 200) + "\"");
            // Auto spin is turned off while the second round is still running, so that round ends
            // and no third one starts.
            Run("toggle " + Poker + "BtnAutoSpin");
            EndPokerRound();
            Run("wait 0.3");
            Assert.Equal(2, PokerRounds());

            // 50 is below the stake of 100, so turning auto spin on turns itself off again, fires
            // the message animation and starts no round.
            SetBalance(50);
            Run("toggle " + Poker + "BtnAutoSpin");
            Assert.Contains("BtnAutoSpin [toggle off]", Show(Poker + "BtnAutoSpin"));
            Assert.Contains("message", Player.FindPath(Poker + "MessageContent").GetComponent<Animator>().firedTriggers);
            Assert.Equal(2, PokerRounds());
        }

        [Fact]
        public void APokerRoundWithoutItsAnimationTimesOut()
        {
            Open("BtnMiniPoker");
            SpinPoker();
            // With no animation events, the game is still open after 14 s but closed by 15.1 s,
            // and the shown balance then matches the server.
            Run("wait 14");
            Assert.Contains("  MiniPoker\n", Show("Canvas/LobbyPanel"));
            Run("wait 1.1");
            Assert.DoesNotContain("  MiniPoker\n", Show("Canvas/LobbyPanel"));
            Assert.Contains("textBalance \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"", Show(Info));
        }

        [Fact]
        public void ARoyalFlushTakesThePokerJackpot()
        {
            Open("BtnMiniPoker");
            // The expected prize is the room-1 jackpot read before the spin, plus 2.
            long prize = Read(() => Server.MiniPokerJackpots[0]) + 2;
            long before = Read(() => account.Balance);
            // Values 10 to 14 in one suit; value 14 shows as A_BICH in the history test below.
            Deal(10, 4, 11, 4, 12, 4, 13, 4, 14, 4);
            Run("toggle " + Poker + "BtnAutoSpin");
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(before - 100) + "\"");
            // The jackpot stops auto spin, and the shown jackpot starts again at 200.000.
            Run("send " + Cards + " ListennerEventSpin.SpinSuccess", "wait 1.1");
            Assert.Contains("TextPrize \"" + Utils.formatMoney(prize) + "\"", Show("Canvas/PopupPanel/JackpotMiniGame"));
            Assert.Contains("BtnAutoSpin [toggle off]", Show(Poker + "BtnAutoSpin"));
            Assert.Contains("Balance \"200.000\"", Show(Poker + "MainGame/Jackpot"));
            Run("click Canvas/PopupPanel/JackpotMiniGame/BtnClose");
            Assert.DoesNotContain("JackpotMiniGame", Show("Canvas/PopupPanel"));
        }

        [Fact]
        public void PokerHistoryShowsARoundsCardsAndHelpReads()
        {
            Open("BtnMiniPoker");
            // Two 14s and two 7s win 500 on a stake of 100, the TxtWin this history waits for.
            Deal(14, 1, 14, 2, 7, 3, 7, 1, 2, 4);
            SpinPoker();
            EndPokerRound();
            Run("click " + Poker + "MainGame/BtnHistory");
            string history = WaitShown("Canvas/LobbyPanel/HistoryMinipokerPopup", "TxtWin \"500\"");
            Assert.Contains("TxtAcc \"" + Utils.formatMoney(Read(() => account.Balance)) + "\"\n        TxtBet \"100\"", history);
            Run("click Canvas/LobbyPanel/HistoryMinipokerPopup/PanelMask/Table/Row/TxtCard");
            string detail = Show("Canvas/LobbyPanel/HistoryMinipokerPopup/MarkDetail");
            Assert.Contains("Card1 [image A_BICH]", detail);
            Assert.Contains("Card5 [image HAI_CO]", detail);
            Run("click Canvas/LobbyPanel/HistoryMinipokerPopup/ButtonClose", "click " + Poker + "MainGame/BtnHelp");
            Assert.Contains(Text("MINI_POKER_HELP"), Show("Canvas/LobbyPanel/HelpMinipokerPopup"));
            Run("click Canvas/LobbyPanel/HelpMinipokerPopup/ButtonClose");
            Assert.DoesNotContain("HelpMinipokerPopup", Show("Canvas/LobbyPanel"));
        }

        [Fact]
        public void LinesAreChosenOneByOneOddEvenAllOrNone()
        {
            Open("BtnMiniSlot");
            Run("click " + Slot + "PanelButtonSpin/ButtonLine", "click " + Lines + "ButtonCancel");
            Assert.Contains("TextLineNumber \"0\"", Show(Slot + "PanelButtonSpin"));
            Run("click " + Slot + "PanelButtonSpin/ButtonSpin");
            Assert.Contains("TextPopup \"" + Text("MINI_SLOT_NO_LINE") + "\"", Show(Slot + "PanelPopup"));
            // Odd chooses 1, 3, …, 19; clicking 19 turns it off and clicking 4 turns it on, which
            // leaves ten lines: 1, 3, 4, 5, 7, …, 17.
            Run("click " + Lines + "ButtonOdd", "click " + Lines + "PanelContent/19", "click " + Lines + "PanelContent/4");
            string panel = Show(Lines + "PanelContent");
            Assert.Contains("3 [button] [image line_on]\n  4 [button] [image line_on]\n  5 [button] [image line_on]\n  6 [button] [image line_off]", panel);
            Assert.Contains("19 [button] [image line_off]", panel);
            Assert.Contains("TextLineNumber \"10\"", Show(Slot + "PanelButtonSpin"));
            // Even replaces the choice with 2, 4, …, 20, and reopening the panel shows it.
            Run("click " + Lines + "ButtonEven", "click " + Lines + "ButtonClose", "click " + Slot + "PanelButtonSpin/ButtonLine");
            Assert.Contains("  1 [button] [image line_off]\n  2 [button] [image line_on]", Show(Lines + "PanelContent"));
            Assert.Equal(Enumerable.Range(1, 10).Select(i => 2 * i), LineSelect());
            Run("click " + Lines + "ButtonAll");
            Assert.Equal(Enumerable.Range(1, 20), LineSelect());
        }

        static int[] LineSelect()
        {
            // Reads the chosen lines straight from the line view instead of from its text.
            return Player.FindPath(Slot + "PanelSlotLines").GetComponent<MiniSlot.SlotLineView>().GetLineSelect();
        }

        void ChooseLines(params int[] lines)
        {
            // Cancel first clears every line, so afterwards only the given ones are on.
            Run("click " + Slot + "PanelButtonSpin/ButtonLine", "click " + Lines + "ButtonCancel");
            // Clicks every given line and then closes the panel, all in one Run.
            Run(lines.Select(line => "click " + Lines + "PanelContent/" + line).Concat(new[] { "click " + Lines + "ButtonClose" }).ToArray());
        }

        /// <summary>Item ids column by column.</summary>
        void Cells(params int[] itemIds)
        {
            lock (Server.Lock)
            {
                // Nine ids, three per column. Shown images use other numbers: ids 7, 13, 11 show
                // as images 4, 6, 5, and 3 shows as 2.
                Server.MiniSlotNextCells = itemIds;
            }
        }

        [Fact]
        public void ASlotSpinShowsTheCellsTheWinningLinesAndThePrize()
        {
            Open("BtnMiniSlot");
            long before = Read(() => account.Balance);
            // Three lines at 100 each stake 300, and the server records them as "1 - 2 - 4".
            ChooseLines(1, 2, 4);
            // Hovering a line's point shows that line until the pointer leaves.
            Run("enter " + Slot + "PanelSlotLines/Point4");
            Assert.Contains("Line4", Show(Slot + "PanelSlotLines"));
            Run("exit " + Slot + "PanelSlotLines/Point4");
            Assert.DoesNotContain("Line4", Show(Slot + "PanelSlotLines"));
            Cells(7, 13, 11, 7, 13, 3, 7, 13, 5);
            Run("click " + Slot + "PanelButtonSpin/ButtonSpin");
            WaitShown(Info, "textBalance \"" + Utils.formatMoney(before - 300) + "\"");
            Assert.Contains("TextBet \"-300\"", Show(Slot + "PanelEffect"));
            Assert.Equal("1 - 2 - 4", Read(() => Server.MiniSlotHistories[account.AccountId][0].LineCollection));
            WaitShown(Slot + "PanelEffect", "TextPrizeValue \"2.400\"", 8f);
            string slot = Show(Slot.TrimEnd('/'));
            Assert.Contains("Column1\n      PrimaryObjects\n        1 [image 4]\n        2 [image 6]\n        3 [image 5]", slot);
            Assert.Contains("Column2\n      PrimaryObjects\n        1 [image 4]\n        2 [image 6]\n        3 [image 2]", slot);
            Assert.Contains("Line1\n    Point1\n    Line2\n    Point2", slot);
            Assert.DoesNotContain("Line4", slot);
            Assert.Contains("textBalance \"" + Utils.formatMoney(before + 2100) + "\"", Show(Info));
        }

        [Fact]
        public void ThreeWildsTakeTheSlotJackpotAndAHighPrizeIsABigWin()
        {
            Open("BtnMiniSlot");
            ChooseLines(1);
            // This first layout wins 15.000 as a big win without the jackpot effect, and the big
            // win is gone 2.5 s later.
            Cells(13, 3, 7, 13, 3, 7, 11, 3, 5);
            Run("click " + Slot + "PanelButtonSpin/ButtonSpin");
            WaitShown(Slot + "PanelEffect", "TextBigWinValue \"15.000\"", 8f);
            Assert.DoesNotContain("PanelEffectJackpot", Show(Slot + "PanelEffect"));
            Run("wait 2.5");
            Assert.DoesNotContain("PanelEffectBigWin", Show(Slot + "PanelEffect"));
            long prize = Read(() => Server.MiniSlotJackpots[0]) + 2;
            // The same layout with every 3 made a 2 takes the room-1 jackpot plus 2, leaves the
            // big win text empty and resets the jackpot to 200.000.
            Cells(13, 2, 7, 13, 2, 7, 11, 2, 5);
            Run("click " + Slot + "PanelButtonSpin/ButtonSpin");
            string effect = WaitShown(Slot + "PanelEffect", "TextJackpotValue \"" + Utils.formatMoney(prize) + "\"", 8f);
            Assert.Contains("PanelEffectJackpot", effect);
            Assert.Contains("TextBigWinValue \"\"", effect);
            Assert.Contains("TextJackpot \"200.000\"", Show(Slot + "PanelJackpot"));
        }

        [Fact]
        public void SlotAutoSpinInARoomStopsWhenCoinsRunOut()
        {
            Open("BtnMiniSlot");
            Run("toggle " + Slot + "PanelSelectRoom/ButtonRoom2", "wait 1.1");
            Assert.Contains("TextJackpot \"" + Utils.formatMoney(Read(() => Server.MiniSlotJackpots[1])) + "\"", Show(Slot + "PanelJackpot"));
            ChooseLines(1);
            // Room 2 stakes 1000 a line. From 1500 the one losing spin leaves 500, which is too
            // little for a second spin, so auto spin stops with the not-enough popup.
            SetBalance(1500);
            Cells(13, 7, 13, 13, 11, 13, 13, 3, 13);
            Run("toggle " + Slot + "PanelButtonSpin/ButtonAutoSpin");
            WaitShown(Slot + "PanelPopup", Text("MINI_SLOT_NOT_ENOUGH_MONEY"), 8f);
            Assert.Equal(1, SlotRounds());
            Assert.Equal(2, Read(() => Server.MiniSlotHistories[account.AccountId][0].RoomType));
            Assert.Contains("ButtonAutoSpin [toggle off]", Show(Slot + "PanelButtonSpin"));
            Assert.Contains("textBalance \"500\"", Show(Info));
        }

        [Fact]
        public void StoppingSlotAutoSpinSpinsNoMore()
        {
            Open("BtnMiniSlot");
            // A winning spin: its effect keeps the turn open 2.7 s after the cells stop, so auto
            // spin is stopped between two spins.
            Cells(7, 13, 11, 7, 13, 3, 7, 13, 5);
            // Auto spin is turned off during the first spin's win effect and left off for 3 s, so
            // exactly one round is recorded.
            Run("toggle " + Slot + "PanelButtonSpin/ButtonAutoSpin", "wait 4", "toggle " + Slot + "PanelButtonSpin/ButtonAutoSpin", "wait 3");
            Assert.Equal(1, SlotRounds());
            // Turning auto spin on and closing the game at once gives one more round and, half a
            // second later, still no third.
            Run("toggle " + Slot + "PanelButtonSpin/ButtonAutoSpin", "click " + Slot + "ButtonClose");
            WaitUntil(() => SlotRounds() == 2);
            Run("wait 0.5");
            Assert.Equal(2, SlotRounds());
        }

        [Fact]
        public void SlotHistoryShowsASpinsCellsAndWinningLinesAndHelpReads()
        {
            Open("BtnMiniSlot");
            ChooseLines(1, 2);
            Cells(7, 13, 11, 7, 13, 3, 7, 13, 5);
            Run("click " + Slot + "PanelButtonSpin/ButtonSpin", "wait 3.5");
            lock (Server.Lock)
            {
                // A second history entry is added by hand, with its cells given by name instead of
                // id; it is listed as Row(Clone).
                Server.MiniSlotHistories[account.AccountId].Add(new MiniSlotHistory { RoomType = 1, LineCollection = "1", WinLineCollection = "",
                    TotalLineCollection = "RUA, NGOC, XE, KEO, BANH_MI, WILD, RUA, NGOC, XE", TotalBet = 100, LogTime = System.DateTime.Now });
            }
            Run("click " + Slot + "PanelMenu/btnHistory");
            string history = WaitShown("Canvas/LobbyPanel/HistoryMiniSlotPopup", "TxtTotalWin \"2.400\"");
            // Two lines at 100 show a bet of 200, and the spin's win is 2.400.
            Assert.Contains("TxtLineSelect \"1,2\"\n        TxtBet \"200\"", history);
            Run("click Canvas/LobbyPanel/HistoryMiniSlotPopup/PanelMask/Table/Row/TxtLineWin");
            string detail = Show("Canvas/LobbyPanel/HistoryMiniSlotPopup/MarkDetail");
            Assert.Contains("1 [image 4]\n  2 [image 6]\n  3 [image 5]\n  4 [image 4]", detail);
            Assert.Contains("TextLineWin \"1,2\"", detail);
            Run("click Canvas/LobbyPanel/HistoryMiniSlotPopup/PanelMask/Table/Row(Clone)/TxtLineWin");
            Assert.Contains("1 [image 2]\n  2 [image 3]\n  3 [image 4]\n  4 [image 5]", Show("Canvas/LobbyPanel/HistoryMiniSlotPopup/MarkDetail"));
            Run("click Canvas/LobbyPanel/HistoryMiniSlotPopup/ButtonClose", "click " + Slot + "PanelMenu/ButtonHelp");
            Assert.Contains(Text("MINI_SLOT_HELP"), Show("Canvas/LobbyPanel/HelpMiniSlotPopup"));
        }

        [Fact]
        public void ARoundsPrizeIsHeldFromTheShownBalanceUntilSettled()
        {
            account = NewAccount();
            LoginToLobby(account);
            MiniGameView view = Player.FindPath(Button.TrimEnd('/')).GetComponent<MiniGameView>();
            // The shown balance is the server balance minus every prize still held: 104.900 -
            // 5.000 = 99.900.
            int poker = view.PushBalance(100, 5000, 104900);
            Assert.Contains("textBalance \"99.900\"", Show(Info));
            // Two prizes are now held: 103.700 - (5.000 + 800) = 97.900.
            int slot = view.PushBalance(2000, 800, 103700);
            Assert.Contains("textBalance \"97.900\"", Show(Info));
            // A balance update sent straight to the network manager keeps both prizes held:
            // 113.700 - 5.800 = 107.900.
            MyNetworkManager.Inst.OnOperationResponse(Reply(RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE, (1, account.AccountId), (2, 113700L)));
            Assert.Contains("textBalance \"107.900\"", Show(Info));
            view.TakeBalance(poker);
            // Taking the same handle twice releases its 5.000 only once, which gives 112.900;
            // taking the slot's 800 then reaches 113.700.
            view.TakeBalance(poker);
            Assert.Contains("textBalance \"112.900\"", Show(Info));
            view.TakeBalance(slot);
            Assert.Contains("textBalance \"113.700\"", Show(Info));
        }
    }
}
