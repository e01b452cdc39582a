using System.Collections.Generic;
using DorreRix;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    /// <summary>
    /// Sits on the lobby's mini-game button: its two buttons open and close mini poker and mini
    /// slot. While a round runs, its prize is held back from the shown balance, so the balance
    /// shows the stake gone at once and the prize only when the round's result is shown.
    /// </summary>
    public class MiniGameView : MonoBehaviour
    {
        /// <summary>
        /// The prize of each round whose result is not shown yet, by the round's id.
        /// </summary>
        private readonly Dictionary<int, long> heldPrizes = new Dictionary<int, long>();
        private int lastIdBalance;

        private void Awake()
        {
            MiniGameUtils.FindChild<Button>(gameObject, "BtnMiniPoker").onClick.AddListener(() => UIManager.Instance.LobbyView.MiniPokerView.ClickMiniPoker(this));
            MiniGameUtils.FindChild<Button>(gameObject, "BtnMiniSlot").onClick.AddListener(() => UIManager.Instance.LobbyView.MiniSlotView.ClickMiniSlot(this));
        }

        /// <summary>
        /// What the shown balance lacks of the real one.
        /// </summary>
        public long HeldPrize
        {
            get
            {
                long held = 0;
                foreach (long prize in heldPrizes.Values)
                {
                    held += prize;
                }
                return held;
            }
        }

        /// <summary>
        /// A round's result came: accountBalance is the balance after it, stake paid and prize
        /// won, so the bet is already out of it. Returns the id that TakeBalance settles.
        /// </summary>
        public int PushBalance(long bet, long prize, long accountBalance)
        {
            heldPrizes[++lastIdBalance] = prize;
            MainPlayerInfo.Instance.SetupMoney(accountBalance, 0L);
            ShowBalance();
            return lastIdBalance;
        }

        /// <summary>
        /// The round's result is shown (or its game closed): its prize joins the shown balance.
        /// An id already settled changes nothing.
        /// </summary>
        public void TakeBalance(int idBalance)
        {
            if (heldPrizes.Remove(idBalance))
            {
                ShowBalance();
            }
        }

        private void ShowBalance()
        {
            UIManager.Instance.LobbyView.UpdateInfoView(MainPlayerInfo.Instance.NickName, (long)MainPlayerInfo.Instance.InGameBalance);
        }
    }
}
