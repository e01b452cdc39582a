/*
 * Fills one row of the mini poker history list and opens that row's card detail when its card cell
 * is clicked. CreateUI must run before SetInfo, because SetInfo writes to the Text fields that
 * CreateUI looks up. SetInfo keeps the card string, which ShowDetail later passes to the history
 * view.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DorreRix;

namespace MiniGame
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class HistoryMiniPokerElement : MonoBehaviour
    {
        [HideInInspector]
        public Text timeText;
        [HideInInspector]
        public Text sessionText;
        [HideInInspector]
        public Text betText;
        [HideInInspector]
        public Text winMoneyText;
        [HideInInspector]
        public Text cardText;

        Button detailBtn;

        string card;

        public void CreateUI()
        {
            timeText = transform.Find("TxtTimer").GetComponent<Text>();
            sessionText = transform.Find("TxtAcc").GetComponent<Text>();
            betText = transform.Find("TxtBet").GetComponent<Text>();
            winMoneyText = transform.Find("TxtWin").GetComponent<Text>();
            cardText = transform.Find("TxtCard").GetComponent<Text>();

            // The card cell carries both the Text and the Button, so a click on the card text
            // opens the detail.
            detailBtn = transform.Find("TxtCard").GetComponent<Button>();
            detailBtn.onClick.AddListener(ShowDetail);
        }

        public void SetInfo(string time, string session, string bet, string money, string card)
        {
            timeText.text = time;
            sessionText.text = session;
            betText.text = bet;
            winMoneyText.text = money;
            this.card = card;
        }

        void ShowDetail()
        {
            UIManager.Instance.LobbyView.HistoryMinipokerView.ShowDetailHistoryMiniPoker(card);
        }
    }
}
