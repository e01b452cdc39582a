/*
 * Plain record of one top win entry: account id, profit amount, write date and nickname.
 */
using System;

namespace DorreRix
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
    public class TopWinData
    {
        public int AccountId { get; set; }

        public long Profit { get; set; }

        public DateTime WriteDate { get; set; }

        public string NickName { get; set; }
    }
}
