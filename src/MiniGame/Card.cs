using System.Reflection;

namespace MiniGame
{
    /// <summary>
    /// One card of a mini poker deal, as the server writes it: {"CardValue":14,"CardSuit":1}.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class Card
    {
        public CARD_VALUE_TYPE CardValue { get; set; }
        public CARD_SUIT_TYPE CardSuit { get; set; }
    }
}
