/*
 * One ranking row with a time string, a player name and a money amount; the constructor copies its
 * three arguments into the public fields.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class BigfishPlayerRanking
    {
        public string time;
        public string playerName;
        public long money;

        public BigfishPlayerRanking(string time, string playerName, long money)
        {
            this.time = time;
            this.playerName = playerName;
            this.money = money;
        }
    }
}
