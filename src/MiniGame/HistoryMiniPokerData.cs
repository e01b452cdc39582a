/*
 * Data holder for one mini poker history record: its session, bet, time, reward and the dealt
 * cards.
 */
using System;
using System.Reflection;

namespace MiniGame
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class HistoryMiniPokerData {

        public string Session { get; set; }
        public string BetValue { get; set; }
        public DateTime CreateTime { get; set; }
        public long RewardMoney { get; set; }
        public Card[] ListCard { get; set; }
    }
}
