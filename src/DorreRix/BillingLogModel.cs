/*
 * Plain record of one billing entry: when it happened, the balance before and after, the amount
 * moved and a text description.
 */
using System;
namespace DorreRix
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
    public class BillingLogModel
    {
        public DateTime DateTime { get; set; }
        public long BeforeActionBalance { get; set; }
        public long AfterActionBalance { get; set; }
        public long ActionMoney { get; set; }
        public String Description { get; set; }

        public BillingLogModel()
        {
        }

    }
}
