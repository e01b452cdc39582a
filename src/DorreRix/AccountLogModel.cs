/*
 * Plain record of one account log entry: the nickname, the resulting balance, a text describing
 * the action and when it happened.
 */
using System;
namespace DorreRix
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
    public class AccountLogModel
    {
        public string Nickname { get; set; }
        public long NewAccountBalance { get; set; }
        public String ActionDescription { get; set; }
        public DateTime DateTime { get; set; }

        public AccountLogModel()
        {
        }

    }
}
