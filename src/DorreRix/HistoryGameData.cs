/*
 * Plain record of one past game result: game and gun type as strings, creation time, money
 * rewarded, the balance afterwards and a description.
 */
using System;
using System.Reflection;
namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class HistoryGameData
    {
        public string GameType { get; set; }
        public string GunType { get; set; }
        public DateTime CreateTime { get; set; }
        public long RewardMoney { get; set; }
        public long AfterAccountBalance { get; set; }
        public string Description { get; set; }

        public HistoryGameData()
        {
        }

    }
}
