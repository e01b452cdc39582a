/*
 * Runs a five-card mini poker spin panel with three stake rooms. ClickSpin checks the balance,
 * locks the spin and room buttons, starts the spin animation and sends the request. The panel then
 * waits for two separate signals: OnSpinSuccess from the animation side and OnGetResult from the
 * server. CheckStopSpin shows the result once both have arrived, in either order. ShowTextSuccess
 * then ends the turn, releases the pending balance and, in auto mode, starts the next spin. Update
 * force-closes the panel if a turn stays open for SPIN_TIMEOUT_SECONDS.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseNetWork;
using UnityEngine.UI;
using DG.Tweening;
using DorreRix;
using System;

namespace MiniGame
{
    public class MiniPokerView : MonoBehaviour
    {

        /// <summary>
        /// Selected room. (int)roomId - 1 indexes priceRoom and jackpotValueArray, so room values 1
        /// to 3 map to indices 0 to 2.
        /// </summary>
        private MINIGAME_ROOM_ID roomId = MINIGAME_ROOM_ID.TIEU_NONG;

        /// <summary>
        /// Flipped by ClickMiniPoker; Close clears it so the next call reopens the panel.
        /// </summary>
        private bool isShow = false;

        private Button btnClose;
        private Button btnSpin;
        private Button btnHelp;
        private Button btnHistory;
        private Transform imgSpin;

        private SpinCardRunning[] spinRunner;
        private Toggle[] groupToggle;
        private Toggle btnAuto;

        private Text textAuto;
        private Text textResult;
        private Text textBalance;
        private Text textHistory;
        private TextJackpot textJackpot;

        private Animator animSpin;
        private Animator animText;
        private Animator animMessage;

        /// <summary>
        /// Spin cost per room, also written into the room toggle labels.
        /// </summary>
        private long[] priceRoom = new long[] { 100, 1000, 10000 };
        /// <summary>
        /// Last known jackpot per room. OnGetResult and UpdateJackpot update it, and the current
        /// room's entry drives the jackpot text.
        /// </summary>
        private long[] jackpotValueArray = new long[] { 10000, 100000, 1000000 };

        /// <summary>
        /// Cards of the latest result. OnGetResult fills them and ShowResult draws them onto the
        /// five spinRunner slots.
        /// </summary>
        private Card[] cardResult;

        /// <summary>
        /// Prize and unadjusted result type of the latest result. ShowResult checks the jackpot
        /// case against cacheResultType, and UpdateTextHistory shows cachePrize.
        /// </summary>
        private long cachePrize;
        private CARD_RESULT_TYPE cacheResultType;

        /// <summary>
        /// Seconds since the current spin began; Update force-closes the game once it reaches
        /// SPIN_TIMEOUT_SECONDS.
        /// </summary>
        private float countTime = 0;

        /// <summary>
        /// Set to false by ClickSpin and back to true by ShowTextSuccess or ForceStop. While it is
        /// false, Update runs the timeout and OnAuto will not start a spin.
        /// </summary>
        private bool isEndTurn = true;

        private MiniGameView miniGameView;
        /// <summary>
        /// Handle returned by miniGameView.PushBalance for the current spin's pending balance
        /// change; it is handed back through TakeBalance.
        /// </summary>
        private int idBalance;

        /// <summary>
        /// The two conditions CheckStopSpin waits for: the spin animation finishing and the server
        /// result arriving.
        /// </summary>
        private bool isSpinSuccess = false;
        private bool isGetResult = false;
        private bool isAuto = false;

        private static Action fl = null;

        /// <summary>
        /// The timeout in seconds for a spin waiting on a result.
        /// </summary>
        private const int SPIN_TIMEOUT_SECONDS = 15;

        private void Awake()
        {
            CreateUI();
        }

        private void CreateUI()
        {
            btnClose = MiniGameUtils.FindChild<Button>(gameObject, "BtnClose");
            btnClose.onClick.AddListener(ForceStop);

            btnHelp = MiniGameUtils.FindChild<Button>(gameObject, "MainGame/BtnHelp");
            btnHelp.onClick.AddListener(ClickButtonHelp);

            btnHistory = MiniGameUtils.FindChild<Button>(gameObject, "MainGame/BtnHistory");
            btnHistory.onClick.AddListener(ClickButtonHistory);

            btnSpin = MiniGameUtils.FindChild<Button>(gameObject, "MainGame/SpinButton/Button");
            btnSpin.onClick.AddListener(ClickSpin);

            imgSpin = transform.Find("MainGame/SpinButton/Image");

            // Adds a SpinCardRunning to each of Card1 to Card5; this count of five must match the
            // length of cardResult.
            spinRunner = new SpinCardRunning[5];
            for (int i = 0; i < 5; i++)
            {
                spinRunner[i] = transform.Find("MainGame/Cards/Card" + (i + 1)).gameObject.AddComponent<SpinCardRunning>();
                spinRunner[i].Init();
            }

            groupToggle = new Toggle[3];
            for (int i = 0; i < 3; i++)
            {
                groupToggle[i] = MiniGameUtils.FindChild<Toggle>(gameObject, "MainGame/RoomType/BtnType" + (i + 1));
                // Copy of the loop variable, so each listener keeps its own room index instead of
                // sharing the single i.
                int index = i;
                groupToggle[i].GetComponentInChildren<Text>().text = MiniGameUtils.FormatPrice(priceRoom[i]);
                groupToggle[i].onValueChanged.AddListener((bool isSelected) =>
                {
                    // Events from the toggle being switched off are ignored, so a room change
                    // requests the jackpot only once.
                    if (!isSelected)
                    {
                        return;
                    }
                    ChangeValue(index);
                });
            }

            btnAuto = MiniGameUtils.FindChild<Toggle>(gameObject, "BtnAutoSpin");
            btnAuto.onValueChanged.AddListener((bool isSelected) =>
            {
                ClickAuto(isSelected);
            });

            animSpin = MiniGameUtils.FindChild<Animator>(gameObject, "MainGame/Cards");
            animText = MiniGameUtils.FindChild<Animator>(gameObject, "MainGame/TextContent");
            animMessage = MiniGameUtils.FindChild<Animator>(gameObject, "MessageContent");

            textAuto = MiniGameUtils.FindChild<Text>(gameObject, "BtnAutoSpin/Text");
            textResult = MiniGameUtils.FindChild<Text>(gameObject, "MainGame/TextContent/TxtResult");
            textBalance = MiniGameUtils.FindChild<Text>(gameObject, "MainGame/TextContent/TxtBalance");
            textHistory = MiniGameUtils.FindChild<Text>(gameObject, "TextHistory");

            textJackpot = MiniGameUtils.FindChild<TextJackpot>(gameObject, "MainGame/Jackpot/Balance");

            cardResult = new Card[5];

            // cachePrize is still 0 here, so the history text starts with a zero win.
            UpdateTextHistory();
        }

        public void ClickMiniPoker(MiniGameView miniGameView)
        {
            this.miniGameView = miniGameView;
            isShow = !isShow;
            if (isShow)
            {
                gameObject.SetActive(true);
                RequestJackpotValue();
                // Fixed spawn position and scale; VibrateProgress later shakes the panel around
                // the position set here.
                transform.localPosition = new Vector3(-325, 150, 0);
                transform.localScale = Vector3.one * 0.8f;

            }
            else
            {
                ForceStop();
            }
        }

        private void ChangeValue(int index)
        {
            // Example: the second toggle (index 1) selects room 2, whose spin costs priceRoom[1] =
            // 1000.
            roomId = (MINIGAME_ROOM_ID)(index + 1);
            RequestJackpotValue();
        }

        private void ClickSpin()
        {
            // Example: in room 2, a balance of 900 is below the 1000 cost, so the panel plays its
            // message animation, ends auto mode and sends nothing.
            if (MainPlayerInfo.Instance.InGameBalance < priceRoom[(int)roomId - 1])
            {
                animMessage.SetTrigger("message");
                ClickAuto(false);
                return;
            }

            ActiveButton(false);
            Sequence seq = DOTween.Sequence();
            isSpinSuccess = false;

            // Zero-length moves with delays: the spin image jumps to y 30, drops to -55 after 0.1
            // s, then returns to 30 after another 0.2 s.
            seq.Append(imgSpin.DOLocalMove(new Vector2(3, 30), 0));
            seq.Append(imgSpin.DOLocalMove(new Vector2(3, -55), 0).SetDelay(0.1f));
            seq.Append(imgSpin.DOLocalMove(new Vector2(3, 30), 0).SetDelay(0.2f));

            // The flags are reset before the request goes out, so CheckStopSpin and the timeout
            // both start fresh for this turn.
            isGetResult = false;
            isEndTurn = false;
            countTime = 0;
            animSpin.SetTrigger("spin");

            // The payload carries the room id under key 1.
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {
                { 1, roomId }
            };
            SendRequest.MST_Client_Spin_MiniPoker(data);
        }

        private void ClickAuto(bool isSelected)
        {
            if (!isSelected)
            {
                textAuto.text = MyLocalization.GetText("AUTO_SPIN");
                // Toggle.isOn raises onValueChanged only when the value changes. When this runs
                // from the toggle's own listener, no extra call follows. When ClickSpin turns auto
                // off, the listener runs ClickAuto(false) once more.
                btnAuto.isOn = false;
            }
            else
            {
                textAuto.text = MyLocalization.GetText("STOP_SPIN");
                btnAuto.isOn = true;

            }

            isAuto = isSelected;

            // A spin starts right away only when no turn is running; otherwise ShowTextSuccess
            // continues auto mode at the end of the current turn.
            if (isAuto)
            {
                OnAuto();
            }
        }

        private void OnAuto()
        {
            if (isEndTurn)
            {
                AutoSpin();
            }
        }

        /// <summary>
        /// Called through ListennerEventSpin when the spin animation side reports success.
        /// </summary>
        public void OnSpinSuccess()
        {
            isSpinSuccess = true;
            CheckStopSpin();
        }

        public void OnGetResult(string[] cardList, CARD_RESULT_TYPE resultType, long jackpotValue, long prize, long accountBalance)
        {
            // Stored before the reclassification below, so the jackpot check in ShowResult sees
            // the type the server sent.
            cacheResultType = resultType;
            // Registers the cost, prize and new balance with miniGameView. The returned id is
            // released in ShowTextSuccess or ForceStop.
            idBalance = miniGameView.PushBalance(priceRoom[(int)roomId - 1], prize, accountBalance);
            UIManager.Instance.LobbyView.CheckCastOut();
            cachePrize = prize;
            for (int i = 0; i < cardList.Length; i++)
            {
                cardResult[i] = JsonConvert.DeserializeObject<Card>(cardList[i]);
            }
            // A BAI_CAO result with any two cards of equal CardValue is shown as DOI_BE. For
            // values 3, 7, 3, 9, 11, the pair at positions 0 and 2 triggers it. The break leaves
            // only the inner loop, and later matches just repeat the same assignment.
            if (resultType == CARD_RESULT_TYPE.BAI_CAO)
            {
                for (int i = 0; i < cardResult.Length - 1; i++)
                {
                    for (int j = i + 1; j < cardResult.Length; j++)
                    {
                        if (cardResult[i].CardValue == cardResult[j].CardValue)
                        {
                            resultType = CARD_RESULT_TYPE.DOI_BE;
                            break;
                        }
                    }
                }
            }

            textBalance.text = MiniGameUtils.formatMoney(prize, true);
            textResult.text = MiniGameUtils.GetNameResult(resultType);
            isGetResult = true;

            textJackpot.StartIncreaseTo(jackpotValue);
            // Caches the server's jackpot for the current room.
            jackpotValueArray[(int)roomId - 1] = jackpotValue;
            CheckStopSpin();
        }

        private void CheckStopSpin()
        {
            // Reached from both OnSpinSuccess and OnGetResult; whichever arrives second shows the
            // result.
            if (isSpinSuccess && isGetResult)
            {
                animSpin.SetTrigger("stop");
                ShowResult();

            }
        }

        /// <summary>
        /// The close button and auto toggle stay usable during a spin.
        /// </summary>
        private void ActiveButton(bool isActive)
        {
            btnSpin.interactable = isActive;
            for (int i = 0; i < groupToggle.Length; i++)
            {
                groupToggle[i].interactable = isActive;
            }
        }

        private void ShowResult()
        {
            for (int i = 0; i < cardResult.Length; i++)
            {
                spinRunner[i].SetImage(cardResult[i]);
            }

            animText.SetTrigger("result");


            // Jackpot hand: shows the jackpot popup at the panel's position, shakes the panel for
            // 1.5 s and ends auto mode.
            if (cacheResultType == CARD_RESULT_TYPE.THUNG_PHA_SANH_DAI)
            {
                UIManager.Instance.PopupView.ShowJackpotMiniPoker(cachePrize, this.transform.position);
                Vibrate(1.5f);
                ClickAuto(false);
            }
        }

        /// <summary>
        /// Second callback through ListennerEventSpin; it closes the turn.
        /// </summary>
        public void ShowTextSuccess()
        {
            miniGameView.TakeBalance(idBalance);
            UIManager.Instance.LobbyView.CheckCastOut();

            ActiveButton(true);
            isEndTurn = true;
            UpdateTextHistory();
            if (isAuto)
            {
                AutoSpin();
            }
        }

        private void UpdateTextHistory()
        {
            textHistory.text = MyLocalization.GetText("WON") + Utils.formatMoney(cachePrize, false);
        }

        private void AutoSpin()
        {
            ClickSpin();
        }

        /// <summary>
        /// Returns the panel to its idle state, releases the pending balance id and closes. The
        /// close button, ClickMiniPoker when hiding, and the timeout in Update all call it.
        /// </summary>
        public void ForceStop()
        {
            isSpinSuccess = false;
            isGetResult = false;
            isAuto = false;
            isEndTurn = true;
            textAuto.text = MyLocalization.GetText("AUTO_SPIN");
            textBalance.gameObject.SetActive(false);
            textResult.gameObject.SetActive(false);
            animMessage.gameObject.SetActive(false);
            ActiveButton(true);
            btnAuto.isOn = false;


            for (int i = 0; i < spinRunner.Length; i++)
            {
                spinRunner[i].Force();
            }

            UpdateTextHistory();
            miniGameView.TakeBalance(idBalance);
            UIManager.Instance.LobbyView.CheckCastOut();
            Close();
        }

        private void ClickButtonHelp()
        {
            UIManager.Instance.LobbyView.HelpMinipokerView.Show();
        }

        private void ClickButtonHistory()
        {
            // Shows a loading indicator with a callback that displays the FP_NOT_LOAD_INFO
            // message; UpdateHistory hides the indicator when the history arrives.
            UIManager.Instance.PopupView.ShowMiniLoading(() => MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"), null));
            SendGetHistory();
        }

        private void Close()
        {
            isShow = false;
            gameObject.SetActive(false);
        }

        public void Vibrate(float timeVibrate)
        {
            StartCoroutine(VibrateProgress(timeVibrate));
        }

        public void StopVibrate(float x, float y)
        {
            // Stops every coroutine on this component, not only the shake, then restores the given
            // position and a zero rotation.
            StopAllCoroutines();
            transform.localPosition = new Vector3(x, y, 0);
            transform.localEulerAngles = Vector3.zero;
        }

        private IEnumerator VibrateProgress(float timeVibrate)
        {
            // The start position is truncated to whole units.
            int startX = (int)transform.localPosition.x;
            int startY = (int)transform.localPosition.y;
            // Local timer, separate from the countTime field used by Update.
            float countTime = 0;
            // Each shake step lasts 4/60 s, so a 1.5 s shake runs about 23 steps.
            float stepTime = 4f / 60;
            int x = 0;
            int y = 0;
            int count = 1;
            while (timeVibrate > 0)
            {
                // count cycles through 2, 3, 1. Step 2 picks a random offset, step 3 reverses it,
                // and step 1 snaps back to the start before that step's drift. Random.Range on
                // ints excludes the maximum, so offsets run from -5 to 4.
                count++;
                if (count > 3)
                {
                    count = 1;
                }
                // On the final step, when less than one step remains, no new offset is chosen and
                // the previous one is reused.
                if (timeVibrate - stepTime > 0)
                {
                    if (count % 2 == 0)
                    {
                        x = UnityEngine.Random.Range(-OSCILLATE_X, OSCILLATE_X);
                        y = UnityEngine.Random.Range(-OSCILLATE_Y, OSCILLATE_Y);
                    }
                    else if (count % 3 == 0)
                    {
                        x = -x;
                        y = -y;
                    }
                    else
                    {
                        transform.localPosition = new Vector3(startX, startY, 0);
                    }
                }
                // Spreads the offset over the step using deltaTime, so each step moves the panel
                // by about (x, y) in total.
                while (countTime < stepTime)
                {
                    countTime += Time.deltaTime;
                    transform.localPosition += new Vector3(x * Time.deltaTime / stepTime, y * Time.deltaTime / stepTime, 0);
                    yield return new WaitForEndOfFrame();
                }
                countTime = 0;
                timeVibrate -= stepTime;

            }
            StopVibrate(startX, startY);

        }

        private const int MIN_EULER = -21;
        private const int MAX_EULER = 20;
        private const int OSCILLATE_X = 5;
        private const int OSCILLATE_Y = 5;

        private void Update()
        {
            if (!isEndTurn)
            {

                // A turn still open after SPIN_TIMEOUT_SECONDS is ended by ForceStop.
                countTime += Time.deltaTime;
                if (countTime >= SPIN_TIMEOUT_SECONDS)
                {
                    ForceStop();
                }
            }
            else
            {
                // Kept at zero between turns, so each spin's timeout starts fresh.
                countTime = 0;
            }

        }

        public void UpdateJackpot(string[] jackpotDataArray)
        {
            // Any parse or index error is caught and ignored. Entries already written are kept,
            // and the text animation is skipped.
            try
            {
                // Each entry sets the jackpot of its RoomTypeId, with ids 1 to 3 mapping to
                // indices 0 to 2.
                for (int i = 0; i < jackpotDataArray.Length; i++)
                {
                    MiniPokerJackpotModel data = JsonConvert.DeserializeObject<MiniPokerJackpotModel>(jackpotDataArray[i]);
                    jackpotValueArray[data.RoomTypeId - 1] = data.JackpotValue;

                }

                textJackpot.StartIncreaseTo(jackpotValueArray[(int)roomId - 1]);
            }
            catch
            {
            }

        }

        public void UpdateHistory(string[] historyDataArray)
        {
            // One model per JSON string, in the order received; the view then shows them and the
            // loading indicator opened by ClickButtonHistory is hidden.
            MiniPokerHistoryModel[] historyList = new MiniPokerHistoryModel[historyDataArray.Length];
            for (int i = 0; i < historyList.Length; i++)
            {
                historyList[i] = JsonConvert.DeserializeObject<MiniPokerHistoryModel>(historyDataArray[i]);
            }

            UIManager.Instance.LobbyView.HistoryMinipokerView.Show(historyList);

            UIManager.Instance.PopupView.HideMiniLoading();
        }

        private void RequestJackpotValue()
        {
            // Sends nothing while disconnected; otherwise the request goes out with an empty
            // payload.
            if (!MyNetworkManager.Inst.IsConnecting)
            {
                return;
            }
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {  };
            SendRequest.MST_Client_Get_Jackpot_MiniPoker(data);
        }

        private void SendGetHistory()
        {
            if (!MyNetworkManager.Inst.IsConnecting)
            {
                return;
            }
            Dictionary<byte, object> data = new Dictionary<byte, object>
            {  };
            SendRequest.MST_Client_Get_MiniPoker_History(data);
        }
    }
}
