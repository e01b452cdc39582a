using System.Reflection;

namespace Hotfix.Popup.Shop
{
    /// <summary>
    /// A gold pack sold in the app store, as the web API lists it.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ProductIap
    {
        public string ProductId { get; set; }

        public long VndCost { get; set; }

        public long GoldReward { get; set; }

        public int BonusPecent { get; set; }
    }
}
