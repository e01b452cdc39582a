/*
 * Pairs a nickname with a total money amount.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class TrackingTopTakeJackpot
    {
        public string NickName { get; set; }
        public long TotalMoney { get; set; }
    }
}
