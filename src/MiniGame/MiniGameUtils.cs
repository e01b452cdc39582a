using DorreRix;
using UnityEngine;

namespace MiniGame
{
    /// <summary>
    /// Lookups and formats of the mini games.
    /// </summary>
    public static class MiniGameUtils
    {
        public static T FindChild<T>(GameObject go, string path) where T : Component
        {
            return Utils.FindChildByName<T>(go, path);
        }

        public static string formatMoney(long money, bool withSign = false)
        {
            return Utils.formatMoney(money, withSign);
        }

        /// <summary>
        /// A room price in thousands, 10000 as "10K".
        /// </summary>
        public static string FormatPrice(long price)
        {
            return price >= 1000 && price % 1000 == 0 ? price / 1000 + "K" : Utils.formatMoney(price);
        }

        /// <summary>
        /// The card's slice on the card sheet: value and suit, such as "A_BICH" or "MUOI_CO".
        /// </summary>
        public static string GetNameCard(Card card)
        {
            return card.CardValue + "_" + card.CardSuit;
        }

        /// <summary>
        /// The shown name of a hand, such as "Full house" for CU_LU.
        /// </summary>
        public static string GetNameResult(CARD_RESULT_TYPE type)
        {
            return MyLocalization.GetText("MINI_POKER_" + type);
        }
    }
}
