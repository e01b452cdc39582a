/*
 * Plain data model for one mini poker history entry, filled by JSON deserialization in
 * MiniPokerView.UpdateHistory and then passed to the history view.
 */
using System;
using System.Reflection;

namespace MiniGame
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class MiniPokerHistoryModel
    {
        public DateTime WriteDate { get; set; }
        public int RoomTypeId { get; set; }
        public long AfterAccountBalance { get; set; }
        public string Description { get; set; }
        public long TurnPrice { get; set; }
        public long RewardMoney { get; set; }
    }
}
