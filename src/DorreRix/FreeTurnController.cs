/*
 * Runs the free-turn envelope round. The button sends a play request and shows a loading
 * indicator, and PlayFreeTurn then resets the five CardEnvelopeView cards, stores the reward and
 * new balance, and plays the "show" animation. Cards accept a click only after ShowComplete and
 * only once per round; the chosen card opens with the reward while the others hide. When that card
 * finishes, Complete refreshes the turn count, and 2.25 seconds later Hide closes the panel and
 * applies the stored balance through GameLogic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    public class FreeTurnController : MonoBehaviour
    {
        private Text numberFreeTurnText;
        private Button buttonFreeTurn;
        private int currentFreeTurn;
        private Animator animShowFreeTurn;
        private Animator animButton;
        private Button[] listBtnEnvelope;
        private CardEnvelopeView[] listCard;
        private int currentIndex;
        private bool isShowComplete;
        private long freeturnJackpotReward;
        private long currentAccountBalance;
        private GameLogic gameLogic;
        private bool isChoiceCard;

        void Awake()
        {
            CreateReference();
        }

        private void CreateReference()
        {
            // Each envelope N from 1 to 5 has its button at GroupEnvelope/EnvelopeN/Envelope and
            // its card component on GroupEnvelope/EnvelopeN itself.
            numberFreeTurnText = Utils.FindChildByName<Text>(gameObject, "ButtonFree/bobNumber/Text");
            animShowFreeTurn = GetComponent<Animator>();
            animButton = Utils.FindChildByName<Animator>(gameObject, "ButtonFree");
            buttonFreeTurn = Utils.FindChildByName<Button>(gameObject, "ButtonFree");
            buttonFreeTurn.onClick.AddListener(ClickPlayFreeTurn);

            listBtnEnvelope = new Button[5];
            listCard = new CardEnvelopeView[5];

            for (int i = 0; i < 5; i++)
            {
                listBtnEnvelope[i] = Utils.FindChildByName<Button>(gameObject, "GroupEnvelope/Envelope" + (i + 1) + "/Envelope");
                // A copy of i per pass gives each lambda its own index.
                int index = i;
                listBtnEnvelope[i].onClick.AddListener(() =>
                {
                    ClickChoiseCard(index);
                });
                listCard[i] = Utils.FindChildByName<CardEnvelopeView>(gameObject, "GroupEnvelope/Envelope" + (i + 1));
            }
        }

        private void ClickPlayFreeTurn()
        {
            if (currentFreeTurn > 0)
            {
                // Sibling index 8 draws the panel after lower-indexed siblings; Hide moves it back
                // to 7. isChoiceCard is cleared so the coming round accepts one pick.
                transform.SetSiblingIndex(8);
                isChoiceCard = false;
                SendRequestPlayFreeTurn();
                // The callback shows the FP_GET_DATA_FAIL popup; PlayFreeTurn hides this loading
                // again.
                UIManager.Instance.PopupView.ShowMiniLoading(()=>
                {
                    MiniGame.MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("FP_GET_DATA_FAIL"), null);
                });
            }
            else
            {
                UIManager.Instance.PopupView.HideMiniLoading();
                MiniGame.MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("NOT_ENOUGH_FREE_TURN"), null);
            }
        }

        private void SendRequestPlayFreeTurn()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            BaseNetWork.SendRequest.MST_Client_Play_FreeTurn(parameters);
        }

        public void UpdateNumberFreeTurn(int numb)
        {
            // Stores the count and shows it; the button animator gets "hasItem" for a positive
            // count and "noItem" for zero or less.
            currentFreeTurn = numb;
            numberFreeTurnText.text = numb.ToString();
            // anim effect cho nút spin miniGame
            if(currentFreeTurn > 0)
            {
                animButton.SetTrigger("hasItem");
            }
            else
            {
                animButton.SetTrigger("noItem");
            }
        }

        public void GetFreeTurn(int numb)
        {
            // The count is stored at once, but UpdateText waits 1 second before showing it, so the
            // label changes after the "get" animation has started.
            currentFreeTurn = numb;
            animShowFreeTurn.SetTrigger("get");
            StartCoroutine(UpdateText());
        }

        IEnumerator UpdateText()
        {
            yield return new WaitForSeconds(1.0f);
            UpdateNumberFreeTurn(currentFreeTurn);
        }

        public void PlayFreeTurn(GameLogic gameLogic, long freeturnJackpotReward, long currentAccountBalance, int numberFreeTurn)
        {
            UIManager.Instance.PopupView.HideMiniLoading();
            for (int i = 0; i < listCard.Length; i++)
            {
                // Every card is reset before the "show" trigger, so cards from an earlier round
                // come back closed and at their start poses; isShowComplete is cleared below so
                // clicks wait for ShowComplete.
                listCard[i].Reset();
            }
            UIManager.Instance.InGameView.HideUIAuto();
            this.gameLogic = gameLogic;
            animShowFreeTurn.SetTrigger("show");
            isShowComplete = false;
            this.freeturnJackpotReward = freeturnJackpotReward;
            this.currentAccountBalance = currentAccountBalance;
            currentFreeTurn = numberFreeTurn;
        }

        public void ShowComplete()
        {
            isShowComplete = true;
        }

        private void ClickChoiseCard(int index)
        {
            // Clicks before ShowComplete and any second click in the same round are ignored.
            // Example: picking card 2 hides cards 0, 1, 3 and 4 and opens card 2 with the stored
            // reward.
            if(!isShowComplete)
            {
                return;
            }
            if(isChoiceCard)
            {
                return;
            }
            isChoiceCard = true;
            currentIndex = index;
            for (int i = 0; i < 5; i++)
            {
                if (i != index)
                {
                    listCard[i].PlayHide();
                }
                else
                {
                    listCard[index].PlaySelect(freeturnJackpotReward, Complete);
                }
            }
        }

        private void Complete()
        {
            // Runs as the chosen card's callback, about 1.8 seconds after the pick.
            UpdateNumberFreeTurn(currentFreeTurn);
            StartCoroutine(Hide());
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(2.25f);
            animShowFreeTurn.SetTrigger("hide");
            // Puts the chosen button back under its own holder; with currentIndex 2 that is
            // GroupEnvelope/Envelope3.
            listBtnEnvelope[currentIndex].transform.SetParent(transform.Find("GroupEnvelope/Envelope" + (currentIndex + 1)));
            // The balance received in PlayFreeTurn is applied only now, after the reveal.
            gameLogic.UpdateMainBalance(currentAccountBalance);
            transform.SetSiblingIndex(7);
        }
    }
}
