/*
 * Plain record of one jackpot ranking row: a top id, a nickname and a total money amount.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class TopWinJackpotData
    {
        public TopWinJackpotData()
        {
        }

        public int TopId { get; set; }
        public string NickName { get; set; }
        public long TotalMoney { get; set; }
    }
}
