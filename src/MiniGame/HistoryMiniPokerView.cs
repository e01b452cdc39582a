/*
 * Lays out the mini poker history as a table that grows from one template row found in the panel.
 * Each Show reuses the rows already made, clones more only when the list is longer than any
 * before, and hides the rows it does not fill. A separate detail panel shows the five card sprites
 * of a round. That detail panel is closed whenever the history itself is closed.
 */
using System.Collections.Generic;
using DorreRix;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    /// <summary>
    /// The player's mini poker rounds, newest first, a row each; a row's cards open the detail
    /// with that round's five cards.
    /// </summary>
    public class HistoryMiniPokerView : MonoBehaviour
    {
        private List<HistoryMiniPokerElement> rows;
        private GameObject detail;
        private Image[] detailCards;

        private void Awake()
        {
            MiniGameUtils.FindChild<Button>(gameObject, "ButtonClose").onClick.AddListener(Hide);

            // The template row is the first row; more are cloned from it when a history is longer.
            HistoryMiniPokerElement row = transform.Find("PanelMask/Table/Row").gameObject.AddComponent<HistoryMiniPokerElement>();
            row.CreateUI();
            row.gameObject.SetActive(false);
            rows = new List<HistoryMiniPokerElement> { row };

            detail = transform.Find("MarkDetail").gameObject;
            MiniGameUtils.FindChild<Button>(gameObject, "MarkDetail/ButtonClose").onClick.AddListener(HideDetail);
            // The detail has five fixed card slots, found as Card1 to Card5.
            detailCards = new Image[5];
            for (int i = 0; i < detailCards.Length; i++)
            {
                detailCards[i] = MiniGameUtils.FindChild<Image>(gameObject, "MarkDetail/Card" + (i + 1));
            }
            detail.SetActive(false);
        }

        public void Show(MiniPokerHistoryModel[] historyList)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < historyList.Length; i++)
            {
                // Rows grow by at most one per step. For example, with one row and a list of three
                // entries, a row is cloned at i = 1 and again at i = 2.
                if (i == rows.Count)
                {
                    // The clone gets the template's parent, so it lands in the same table. It also
                    // gets its own CreateUI call, just as the template did.
                    GameObject clone = Instantiate(rows[0].gameObject, rows[0].transform.parent);
                    clone.name = rows[0].name;
                    HistoryMiniPokerElement element = clone.GetComponent<HistoryMiniPokerElement>();
                    element.CreateUI();
                    rows.Add(element);
                }
                MiniPokerHistoryModel data = historyList[i];
                rows[i].SetInfo(data.WriteDate.ToString("dd/MM/yyyy HH:mm:ss"), Utils.formatMoney(data.AfterAccountBalance), Utils.formatMoney(data.TurnPrice), MiniGameUtils.formatMoney(data.RewardMoney), data.Description);
                rows[i].gameObject.SetActive(true);
            }
            // Rows left over from a longer earlier list are hidden. For example, with five rows
            // and two entries, rows 2 to 4 go hidden.
            for (int i = historyList.Length; i < rows.Count; i++)
            {
                rows[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// card is the round's five cards as a JSON array.
        /// </summary>
        public void ShowDetailHistoryMiniPoker(string card)
        {
            // The JSON must hold at least five cards, one for each detail slot.
            Card[] cards = JsonConvert.DeserializeObject<Card[]>(card);
            for (int i = 0; i < detailCards.Length; i++)
            {
                detailCards[i].sprite = PrefabControl.MiniPokerSprite(MiniGameUtils.GetNameCard(cards[i]));
            }
            detail.SetActive(true);
        }

        private void HideDetail()
        {
            detail.SetActive(false);
        }

        private void Hide()
        {
            // The detail is closed first, so that reopening the history never shows an old round's
            // cards.
            HideDetail();
            gameObject.SetActive(false);
        }
    }
}
