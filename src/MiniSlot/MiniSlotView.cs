/*
 * Runs a three-by-three mini slot machine panel with three bet rooms. A spin starts in StartSpin,
 * which checks balance, selected lines and turn state, sends the play request and animates the
 * columns as spinning. The server's answer arrives through OnGetResult, which stores the result
 * and sets the final symbols. Update then waits until at least 2 seconds have passed since the
 * spin began; after that, IEStop reveals the columns and ShowEffect shows the win, updates the
 * jackpot and balance, and chains the next auto spin. isEndTurn keeps spins from overlapping, and
 * ForceStop resets all of this and closes the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Newtonsoft.Json;
using DorreRix;
using MiniGame;

namespace MiniSlot
{
    public class MiniSlotView : MonoBehaviour
    {
        private bool isShow = false;
        /// <summary>
        /// Room ids are used one-based: (int)roomId - 1 indexes priceRoom and jackpotValue, and
        /// ChangeValue sets roomId to the toggle index plus one.
        /// </summary>
        private MINIGAME_ROOM_ID roomId = MINIGAME_ROOM_ID.TIEU_NONG;
        /// <summary>
        /// Price per selected line for each room; a spin in the second room with 5 lines needs 1000
        /// * 5 = 5000.
        /// </summary>
        private long[] priceRoom = { 100, 1000, 10000 };
        /// <summary>
        /// Last known jackpot for each room, overwritten by UpdateJackpot and by each spin's result
        /// in ShowEffect.
        /// </summary>
        private long[] jackpotValue = { 10000, 100000, 1000000 };
        /// <summary>
        /// For each column, PrimaryObj holds the three result images and SecondaryObj holds the
        /// spinning look; the spin, stop and force-stop code switch them as pairs.
        /// </summary>
        private GameObject[] PrimaryObj;
        private GameObject[] SecondaryObj;
        private Toggle[] groupRoomBtn;
        private Image[] item;
        /// <summary>
        /// False from the moment a spin is sent until 0.5 seconds into ShowEffect; while it is
        /// false, StartSpin refuses and auto spin waits.
        /// </summary>
        private bool isEndTurn = true;

        private Button closeBtn;
        private Button spinBtn;
        private Button lineBtn;
        private Button helpBtn;
        private Button historyBtn;        
        private Toggle autoBtn;
        private TextJackpot textJackpot;
        private TextJackpot textPrizeValue;
        private TextJackpot textBigWinValue;
        private TextJackpot textJackpotValue;
        private SlotLineView slotLineView;
        private SelectLineView selectLineView;
        private GameObject effectFlare;
        private GameObject effectBigWin;
        private GameObject effectJackpot;
        private Text textBet;
        private Text textLineNumber;
        private Text textNotice;
        private Animator animBet;
        private Animator animNotice;
        private Image noticeImage;
        /// <summary>
        /// Seconds since the last spin request; Update lets a stored result stop the reels only
        /// after 2 seconds.
        /// </summary>
        private float countTime;
        /// <summary>
        /// Set when OnGetResult stores a result and cleared once Update starts the stop, so each
        /// result stops the reels only once.
        /// </summary>
        private bool isShowResult = false;
        private bool isAuto = false;
        private long totalBet = 0;
        private long totalPrize = 0;
        private long currentJackpotValue = 0;
        private bool isJackpot;
        private int[] lineResult;
        private MiniGameView miniGameView;
        /// <summary>
        /// Handle returned by miniGameView.PushBalance, passed back to TakeBalance when the result
        /// is shown or when the panel is force stopped.
        /// </summary>
        private int idBalance = 0;
        private static System.Action fp;

        private void Awake()
        {
            CreateUI();
        }

        private void CreateUI()
        {
            PrimaryObj = new GameObject[3];
            SecondaryObj = new GameObject[3];
            item = new Image[9];
            // Cells run column by column, cell = x * 3 + y, so column 2, row 3 is cell 5.
            // SetImageResult fills item in this same order from the server's cell array.
            int cell = 0;
            for (int x = 0; x < 3; x++)
            {
                PrimaryObj[x] = transform.Find("Bg/PanelSpin/Column" + (x + 1) + "/PrimaryObjects").gameObject;
                SecondaryObj[x] = transform.Find("Bg/PanelSpin/Column" + (x + 1) + "/SecondaryObjects").gameObject;

                for (int y = 0; y < 3; y++)
                {
                    item[cell++] = MiniGameUtils.FindChild<Image>(PrimaryObj[x].gameObject, (y+1).ToString());
                }
            }

            slotLineView = transform.Find("Bg/PanelSlotLines").gameObject.AddComponent<SlotLineView>();
            slotLineView.Init(this);

            selectLineView = transform.Find("Bg/PanelSelectLine").gameObject.AddComponent<SelectLineView>();
            // SelectLineView works on slotLineView, so slotLineView must be created first.
            selectLineView.Init(slotLineView);

            groupRoomBtn = new Toggle[3];
            for (int i = 0; i < 3; i++)
            {
                groupRoomBtn[i] = MiniGameUtils.FindChild<Toggle>(gameObject, "Bg/PanelSelectRoom/ButtonRoom" + (i + 1));
                // A copy for each iteration, so that each toggle's listener keeps its own room
                // index.
                int index = i;
                groupRoomBtn[i].GetComponentInChildren<Text>().text = MiniGameUtils.FormatPrice(priceRoom[i]);
                groupRoomBtn[i].onValueChanged.AddListener((isSelected) => {
                    // Toggles report both turning on and turning off; only the newly selected
                    // toggle changes the room.
                    if (!isSelected)
                        return;
                    ChangeValue(index);                    
                });
            }

            textJackpot = MiniGameUtils.FindChild<TextJackpot>(gameObject, "Bg/PanelJackpot/Content/TextJackpot");
            textPrizeValue = MiniGameUtils.FindChild<TextJackpot>(gameObject, "Bg/PanelEffect/TextPrizeValue");
            textBigWinValue = MiniGameUtils.FindChild<TextJackpot>(gameObject, "Bg/PanelEffect/TextBigWinValue");
            textJackpotValue = MiniGameUtils.FindChild<TextJackpot>(gameObject, "Bg/PanelEffect/TextJackpotValue");            
            textBet = MiniGameUtils.FindChild<Text>(gameObject, "Bg/PanelEffect/TextBet");
            textLineNumber = MiniGameUtils.FindChild<Text>(gameObject, "Bg/PanelButtonSpin/ButtonLine/TextLineNumber");
            animBet = textBet.GetComponent<Animator>();
            effectFlare = transform.Find("Bg/PanelEffect/ImageFlare").gameObject;
            effectBigWin = transform.Find("Bg/PanelEffect/PanelEffectBigWin").gameObject;
            effectJackpot = transform.Find("Bg/PanelEffect/PanelEffectJackpot").gameObject;

            textNotice = MiniGameUtils.FindChild<Text>(gameObject, "Bg/PanelPopup/TextPopup");
            noticeImage = MiniGameUtils.FindChild<Image>(gameObject, "Bg/PanelPopup");
            animNotice = MiniGameUtils.FindChild<Animator>(gameObject, "Bg/PanelPopup");

            closeBtn = MiniGameUtils.FindChild<Button>(gameObject, "Bg/ButtonClose");
            closeBtn.onClick.AddListener(ForceStop);

            helpBtn = MiniGameUtils.FindChild<Button>(gameObject, "Bg/PanelMenu/ButtonHelp");
            helpBtn.onClick.AddListener(ClickButtonHelp);

            historyBtn = MiniGameUtils.FindChild<Button>(gameObject, "Bg/PanelMenu/btnHistory");
            historyBtn.onClick.AddListener(ClickButtonHistory);

            spinBtn = MiniGameUtils.FindChild<Button>(gameObject, "Bg/PanelButtonSpin/ButtonSpin");            
            spinBtn.onClick.AddListener(StartSpin);

            lineBtn = MiniGameUtils.FindChild<Button>(gameObject, "Bg/PanelButtonSpin/ButtonLine");
            lineBtn.onClick.AddListener(ShowPanelLine);

            autoBtn = MiniGameUtils.FindChild<Toggle>(gameObject, "Bg/PanelButtonSpin/ButtonAutoSpin");
            autoBtn.onValueChanged.AddListener((isSelected) => {                
                // If a turn is still running, no spin starts here; ShowEffect starts one through
                // AutoSpin once the turn ends.
                isAuto = isSelected;
                autoBtn.isOn = isSelected;
                if(isSelected && isEndTurn)
                    StartSpin();
            });

            // The bet text stays hidden until a result arrives.
            textBet.gameObject.SetActive(false);
        }
        public void ClickMiniSlot(MiniGameView miniGameView)
        {
            this.miniGameView = miniGameView;
            // Each call flips the panel between open and closed; closing goes through ForceStop,
            // which also clears isShow through Close.
            isShow = !isShow;
            if (isShow)
            {
                RequestJackpotValue();
                gameObject.SetActive(true);
                transform.localPosition = new Vector3(250, -65, 0);

            }
            else
            {
                ForceStop();
            }            
        }
        /// <summary>
        /// The checks run in order: balance, then selected lines, then turn state. Only a balance
        /// failure also turns auto spin off, which ends an auto loop. The cost is price per line
        /// times lines, e.g. 100 * 3 = 300 in the first room.
        /// </summary>
        private void StartSpin()
        {
            if(MainPlayerInfo.Instance.InGameBalance < priceRoom[(int)roomId - 1] * slotLineView.GetLineSelect().Length)
            {
                ShowNotice(MyLocalization.GetText("MINI_SLOT_NOT_ENOUGH_MONEY"));
                isAuto = false;
                autoBtn.isOn = false;
                return;
            }     
            if(slotLineView.GetLineSelect().Length == 0)
            {
                ShowNotice(MyLocalization.GetText("MINI_SLOT_NO_LINE"));
                return;
            }
            if (!isEndTurn)
            {
                ShowNotice(MyLocalization.GetText("MINI_SLOT_NOT_END_TURN"));
                return;
            }
            // The room toggles stay locked until ShowEffect or ForceStop enables them again, so
            // the room cannot change during a spin.
            ActiveButton(false);
            BaseNetWork.SendRequest.MST_Client_Play_Mini_Slot(new System.Collections.Generic.Dictionary<byte, object>()
            {
                { (byte)MSTParameterCode.ROOM_TYPE, (int)roomId },
                { (byte)MSTParameterCode.SELECTED_LINE_ARRAY, slotLineView.GetLineSelect() }
            });            
            // The timer and result flag are reset so that Update waits for this spin's own result
            // and its own 2 seconds.
            countTime = 0;
            isShowResult = false;

            isEndTurn = false;
            slotLineView.HideLine();
            HideEffect();
            StartCoroutine(IESpin());
        }
        private void ActiveButton(bool isActive)
        {
            for (int i = 0; i < 3; i++)
            {
                groupRoomBtn[i].interactable = isActive;
            }
        }

        /// <summary>
        /// After 0.2 seconds, each column switches to its spinning objects, 0.1 seconds apart, from
        /// left to right.
        /// </summary>
        private IEnumerator IESpin()
        {
            yield return new WaitForSeconds(0.2f);
            for (int x = 0; x < 3; x++)
            {
                PrimaryObj[x].SetActive(false);
                SecondaryObj[x].SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }
        private void StopSpin()
        {
            StartCoroutine(IEStop());
        }
        /// <summary>
        /// Reveals the columns left to right, 0.3 seconds apart, then starts the effects after
        /// another 0.3 seconds, 1.2 seconds in all.
        /// </summary>
        private IEnumerator IEStop()
        {
            //show
            for (int x = 0; x < 3; x++)
            {
                PrimaryObj[x].SetActive(true);
                SecondaryObj[x].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(ShowEffect());
        }
        private IEnumerator ShowEffect()
        {
            // Settles the balance held since OnGetResult.
            miniGameView.TakeBalance(idBalance);
            UIManager.Instance.LobbyView.CheckCastOut();
            slotLineView.ShowLine(lineResult,isAuto);
            // The effects are chosen in order: jackpot, then big win, then plain prize. A big win
            // needs the prize to exceed 80 times the total bet, so a 5000 bet needs more than
            // 400000.
            if(totalPrize > 0)
            {
                effectFlare.SetActive(true);
                if (isJackpot)
                {
                    effectJackpot.SetActive(true);
                    textJackpotValue.StartIncreaseTo(totalPrize, 1, 0, 1.5f);
                }
                else if (totalBet * 80L < totalPrize)
                {
                    effectBigWin.SetActive(true);
                    textBigWinValue.StartIncreaseTo(totalPrize, 1, 0, 1.5f);
                }                    
                else
                    textPrizeValue.StartIncreaseTo(totalPrize, 1, 0, 1.5f);
            }
            else
                textPrizeValue.StartIncreaseTo(0, 1, 0, 1.5f);
            // The jackpot counter and the stored value both take the value sent with this spin's
            // result.
            textJackpot.StartIncreaseTo(currentJackpotValue, 1, 0, 1);
            jackpotValue[(int)roomId - 1] = currentJackpotValue;
            yield return new WaitForSeconds(0.5f);
            // A new spin may start from this point, while the win effects stay on screen for 2.2
            // more seconds.
            isEndTurn = true;
            if (totalPrize > 0)
            {
                yield return new WaitForSeconds(2.2f);
                // A spin started meanwhile owns the effects, the room toggles and auto spin.
                if (!isEndTurn)
                    yield break;
            }            
            // For losing spins, effects are cleared right after the 0.5 second wait; for wins,
            // they are cleared after 2.7 seconds.
            HideEffect();            
            ActiveButton(true);
            if (isAuto)
                AutoSpin();
        }
        /// <summary>
        /// SetToNull resets the three counters between spins.
        /// </summary>
        private void HideEffect()
        {
            textBet.gameObject.SetActive(false);
            effectFlare.SetActive(false);
            textPrizeValue.SetToNull();
            effectBigWin.SetActive(false);
            textBigWinValue.SetToNull();
            effectJackpot.SetActive(false);
            textJackpotValue.SetToNull();
        }
        /// <summary>
        /// Only sends a jackpot request; the display updates when UpdateJackpot receives the
        /// answer.
        /// </summary>
        private void ChangeValue(int index)
        {
            roomId = (MINIGAME_ROOM_ID)index + 1;
            RequestJackpotValue();
        }
        /// <summary>
        /// Returns the panel to idle: effects, lines and auto spin off, columns showing results,
        /// popup made transparent, held balance settled, then closed. Called by the close button
        /// and by ClickMiniSlot.
        /// </summary>
        public void ForceStop()
        {
            ActiveButton(true);
            slotLineView.HideLine();
            HideEffect();
            isShowResult = false;

            isEndTurn = true;
            isAuto = false;
            autoBtn.isOn = false;
            for(int i = 0; i < 3; i++)
            {
                PrimaryObj[i].SetActive(true);
                SecondaryObj[i].SetActive(false);
            }
            noticeImage.color = new Color(1,1,1,0);
            textNotice.color = new Color(1, 1, 1, 0);
            miniGameView.TakeBalance(idBalance);
            UIManager.Instance.LobbyView.CheckCastOut();
            Close();
        }
        /// <summary>
        /// Stores the result for ShowEffect, which runs after Update's 2-second wait. The sprites
        /// are set now, while the result images are hidden under the spinning objects, so that
        /// IEStop reveals them. The bet is shown negated, so a 5000 bet appears as -5000 after
        /// formatting.
        /// </summary>
        public void OnGetResult(string[] cellDataArray, int[] lineResult, long totalBet, long totalPrize, long currentJackpotValue, bool isJackpot, long accountBalance)
        {
            isShowResult = true;
            this.totalPrize = totalPrize;
            this.currentJackpotValue = currentJackpotValue;
            this.isJackpot = isJackpot;
            this.lineResult = lineResult;
            this.totalBet = totalBet;
            idBalance = miniGameView.PushBalance(totalBet,totalPrize, accountBalance);
            UIManager.Instance.LobbyView.CheckCastOut();
            textBet.text = Utils.formatMoney2(-totalBet);
            textBet.gameObject.SetActive(true);
            animBet.SetTrigger("bet");
            // Each cell string is the JSON for one SlotCell; cell i goes to image i, in the
            // column-by-column order set up in CreateUI.
            SlotCell[] slotCell = new SlotCell[cellDataArray.Length];
            for (int i = 0; i < cellDataArray.Length; i++)
            {
                slotCell[i] = JsonConvert.DeserializeObject<SlotCell>(cellDataArray[i]);
            }            
            SetImageResult(slotCell);            
        }
        public void UpdateJackpot(string[] jackpotDataArray)
        {
            // RoomId in each entry counts from 1. Any parsing or indexing error is caught and
            // ignored: entries already stored are kept, and the counter is not updated.
            try
            {
                for (int i = 0; i < jackpotDataArray.Length; i++)
                {
                    MiniSlotJackpotModel item = JsonConvert.DeserializeObject<MiniSlotJackpotModel>(jackpotDataArray[i]);
                    jackpotValue[item.RoomId - 1] = item.JackpotValue;
                }
                textJackpot.StartIncreaseTo(jackpotValue[(int)roomId - 1]);
            }
            catch
            {

            }
            
        }
        private void RequestJackpotValue()
        {
            // Sends the jackpot request with no parameters.
            System.Collections.Generic.Dictionary<byte, object> sendParams = new System.Collections.Generic.Dictionary<byte, object>();            
            BaseNetWork.SendRequest.MST_Client_Get_Jackpot_MiniSlot(sendParams);
        }
        private void SetImageResult(SlotCell[] slotCell)
        {
            for(int i = 0; i < slotCell.Length; i++)
            {
                item[i].sprite = PrefabControl.MiniSlotSprite(MapName(slotCell[i].ItemId));
                item[i].SetNativeSize();
            }
        }
        /// <summary>
        /// Maps the server item ids listed here to sprite keys "1" to "6"; any other id falls back
        /// to "6".
        /// </summary>
        private string MapName(int itemId)
        {
            if (itemId == 2)
                return "1";
            if (itemId == 3)
                return "2";
            if (itemId == 5)
                return "3";
            if (itemId == 7)
                return "4";
            if (itemId == 11)
                return "5";
            if (itemId == 13)
                return "6";
            return "6";
        }

        private void Close()
        {
            isShow = false;
            gameObject.SetActive(false);
        }

        private void ShowPanelLine()
        {
            selectLineView.Show();
        }
        public void UpdateLine(int number)
        {
            // Shows the number of selected lines on the line button.
            textLineNumber.text = number.ToString();
        }
        private void AutoSpin()
        {            
            StartSpin();
        }

        private void ShowNotice(string text)
        {
            // The popup is shown by the notice animation trigger; ForceStop hides it by making its
            // image and text transparent.
            textNotice.text = text;
            animNotice.SetTrigger("notice");
        }

        private void ClickButtonHelp()
        {                       
            UIManager.Instance.LobbyView.HelpMiniSlotView.Show();
        }
        private void ClickButtonHistory()
        {
            // A loading popup is shown before the request, and UpdateHistory hides it.
            // ShowMiniLoading is given a callback that shows the FP_NOT_LOAD_INFO message.
            UIManager.Instance.PopupView.ShowMiniLoading(() => {
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("FP_NOT_LOAD_INFO"));
            });
            SendGetHistory();            
        }
        public void UpdateHistory(string[] historyDataArray)
        {
            // Parses each string as one history record, keeps them in the order received, and
            // passes them to HistoryMiniSlotView.Show.
            MiniSlotHistoryModel[] listHistory = new MiniSlotHistoryModel[historyDataArray.Length];
            for (int i = 0; i < listHistory.Length; i++)
            {
                listHistory[i] = JsonConvert.DeserializeObject<MiniSlotHistoryModel>(historyDataArray[i]);
            }
            UIManager.Instance.PopupView.HideMiniLoading();
            UIManager.Instance.LobbyView.HistoryMiniSlotView.Show(listHistory);
        }
        private void Update()
        {
            countTime += Time.deltaTime;
            // The reels stop only once a result is stored and at least 2 seconds have passed since
            // StartSpin reset countTime; a result that arrives later stops them on the next frame.
            if (countTime >= 2 && isShowResult)
            {                                             
                StopSpin();
                isShowResult = false;
            }
        }
        private void SendGetHistory()
        {
            // Sends nothing while the network manager reports no connection.
            if (!BaseNetWork.MyNetworkManager.Inst.IsConnecting)
            {
                return;
            }
            System.Collections.Generic.Dictionary<byte, object> sendParams = new System.Collections.Generic.Dictionary<byte, object>();          
            BaseNetWork.SendRequest.MST_Client_Get_MiniSlot_History(sendParams);
        }
    }
}
