/*
 * Plain record of one top jackpot entry: ranking type, game and gun type as strings, nickname,
 * reward money and creation date.
 */
using System;
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class TopJackpotData
    {
        public TopJackpotData()
        {
        }

        public int RankingType { get; set; }
        public string GameType { get; set; }
        public string GunType { get; set; }
        public string NickName { get; set; }
        public long RewardMoney { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
