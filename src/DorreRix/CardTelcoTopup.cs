/*
 * Pairs a card's price with its cost, both as long values.
 */
namespace DorreRix
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
    public class CardTelcoTopup
    {
        public long CardPrice { get; set; }
        public long Cost { get; set; }
    }
}
