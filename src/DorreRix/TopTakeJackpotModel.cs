/*
 * Same fields as TopJackpotData except that GameType and GunType are ints: ranking type, nickname,
 * reward money and creation date.
 */
using System;
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class TopTakeJackpotModel
    {
        public TopTakeJackpotModel()
        {
        }

        public int RankingType { get; set; }

        public int GameType { get; set; }

        public int GunType { get; set; }

        public string NickName { get; set; }

        public long RewardMoney { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
