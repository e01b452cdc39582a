/*
 * Fills one row of the mini slot history list. CreateUI looks up the row's Text cells and wires
 * the TxtLineWin button, so it must run before SetInfo. SetInfo shows the visible values and
 * stores the line win data, which ShowDetail later passes to the slot history view.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DorreRix;

namespace MiniGame
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class HistoryMiniSlotElement : MonoBehaviour
    {
        [HideInInspector]
        public Text roomText;
        [HideInInspector]
        public Text timeText;
        [HideInInspector]
        public Text lineSelectText;
        [HideInInspector]
        public Text betText;
        [HideInInspector]
        public Text winMoneyText;

        /// <summary>
        /// These two values are not shown in the row; they are kept only for ShowDetail.
        /// </summary>
        string lineWin;
        string winLines;

        Button detailBtn;

        public void CreateUI()
        {
            roomText = transform.Find("TxtRoom").GetComponent<Text>();
            timeText = transform.Find("TxtTimer").GetComponent<Text>();
            lineSelectText = transform.Find("TxtLineSelect").GetComponent<Text>();
            betText = transform.Find("TxtBet").GetComponent<Text>();
            winMoneyText = transform.Find("TxtTotalWin").GetComponent<Text>();

            detailBtn = transform.Find("TxtLineWin").GetComponent<Button>();
            detailBtn.onClick.AddListener(ShowDetail);
        }

        public void SetInfo(string room, string time, string lineSelect, string bet, string winMoney, string lineWin, string winLines)
        {
            roomText.text = room;
            timeText.text = time;
            // Replaces each " - " separator with a comma, so "1 - 5 - 9" is shown as "1,5,9".
            lineSelectText.text = lineSelect.Replace(" - ",",");
            betText.text = bet;
            winMoneyText.text = winMoney;
            this.lineWin = lineWin;
            this.winLines = winLines;
        }

        void ShowDetail()
        {
            UIManager.Instance.LobbyView.HistoryMiniSlotView.ShowDetail(lineWin, winLines);
        }
    }
}
