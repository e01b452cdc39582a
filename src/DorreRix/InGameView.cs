using System.Collections;
using System.Collections.Generic;
using BaseNetWork;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// Sits on the in-game panel: the play area with its fish, bullets and seats, the room's chat
    /// and notices, the items, free turns and lucky spins, and the buttons to change gun and
    /// leave.
    /// </summary>
    public class InGameView : MonoBehaviour
    {
        public Transform PlayArea;
        public Transform FishLayer;
        public Transform BulletLayer;
        public Transform Seats;
        public ChatInGame ChatInGame;
        public FreeTurnController FreeTurn;

        private TouchManager touchManager;
        private GameLogic gameLogic;
        private Text textNotifyCash;
        private GameObject autoOn;
        private Text textJackpotRate;
        private Text textSpins;
        /// <summary>
        /// Per item (ITEM_TYPE - 1): the time its state ends, and the seconds left shown.
        /// </summary>
        private readonly float[] itemEnds = new float[3];
        private readonly Text[] itemTimes = new Text[3];

        private void Awake()
        {
            touchManager = Utils.FindChildByName<TouchManager>(gameObject, "PlayArea");
            PlayArea = touchManager.transform;
            FishLayer = PlayArea.Find("Fish");
            BulletLayer = PlayArea.Find("Bullets");
            Seats = PlayArea.Find("Seats");
            ChatInGame = Utils.FindChildByName<ChatInGame>(gameObject, "ChatInGame");
            textNotifyCash = Utils.FindChildByName<Text>(gameObject, "NotifyCash/textContent");
            autoOn = transform.Find("Items/Item1/On").gameObject;
            autoOn.SetActive(false);
            for (int i = 0; i < itemEnds.Length; i++)
            {
                ITEM_TYPE itemType = (ITEM_TYPE)(i + 1);
                Utils.FindChildByName<Button>(gameObject, "Items/Item" + (i + 1)).onClick.AddListener(() => gameLogic.ClickItem(itemType));
                itemTimes[i] = Utils.FindChildByName<Text>(gameObject, "Items/Item" + (i + 1) + "/textTime");
            }
            FreeTurn = Utils.FindChildByName<FreeTurnController>(gameObject, "FreeTurn");
            textJackpotRate = Utils.FindChildByName<Text>(gameObject, "Jackpot/textRate");
            textSpins = Utils.FindChildByName<Text>(gameObject, "btnLuckySpin/textNumber");
            Utils.FindChildByName<Button>(gameObject, "btnLuckySpin").onClick.AddListener(() => gameLogic.ShowLuckySpin());
            Utils.FindChildByName<Button>(gameObject, "btnLeave").onClick.AddListener(() => SendRequest.MST_Client_LeaveRoom(new Dictionary<byte, object>()));
            Utils.FindChildByName<Button>(gameObject, "btnGunUp").onClick.AddListener(() => gameLogic.SendChangeGun(1));
            Utils.FindChildByName<Button>(gameObject, "btnGunDown").onClick.AddListener(() => gameLogic.SendChangeGun(-1));
            Utils.FindChildByName<Button>(gameObject, "btnHelp").onClick.AddListener(() => Singleton<UIManager>.Instance.PopupView.ShowHelp());
        }

        private void Update()
        {
            for (int i = 0; i < itemEnds.Length; i++)
            {
                itemTimes[i].text = itemEnds[i] > Time.time ? Mathf.CeilToInt(itemEnds[i] - Time.time).ToString() : string.Empty;
            }
        }

        public void SetGameLogic(GameLogic gameLogic)
        {
            this.gameLogic = gameLogic;
            touchManager.gameLogic = gameLogic;
        }

        /// <summary>
        /// Back from the background the room is asked for again, as it may have moved on.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                SendRequest.MST_Client_Update_Room_Info(new Dictionary<byte, object>());
            }
        }

        public void HandleChat(string nickName, string content, bool isSelf)
        {
            ChatInGame.ShowMessengerChat(nickName, content, isSelf);
        }

        public void ShowNotifyCash(string userName, long cash, NSP_TYPE type)
        {
            textNotifyCash.text = Utils.formatNotifyCash(userName, cash, type);
        }

        /// <summary>
        /// Auto fire has stopped: its sign goes.
        /// </summary>
        public void HideUIAuto()
        {
            autoOn.SetActive(false);
        }

        public void ShowUIAuto()
        {
            autoOn.SetActive(true);
        }

        public bool IsAutoShown()
        {
            return autoOn.activeSelf;
        }

        /// <summary>
        /// An item's number, and the seconds left of its use or cool-down; it can be clicked
        /// unless cooling down.
        /// </summary>
        public void ShowItem(ItemModel item)
        {
            Utils.FindChildByName<Text>(gameObject, "Items/Item" + item.ItemId + "/textNumber").text = item.Number.ToString();
            Utils.FindChildByName<Button>(gameObject, "Items/Item" + item.ItemId).interactable = item.State != (int)STATE_ITEM.COOL_DOWN;
            itemEnds[item.ItemId - 1] = item.State == (int)STATE_ITEM.NONE ? 0 : Time.time + item.Time;
        }

        /// <summary>
        /// The share of the jackpot this player's gun takes, in percent.
        /// </summary>
        public void ShowJackpotRate(double rate)
        {
            textJackpotRate.text = string.Format(MyLocalization.GetText("JACKPOT_RATE"), rate);
        }

        public void ShowSpins(int numberSpin)
        {
            textSpins.text = numberSpin.ToString();
        }

        public void HideLater(GameObject target, float seconds)
        {
            StartCoroutine(Hide(target, seconds));
        }

        private IEnumerator Hide(GameObject target, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            target.SetActive(false);
        }
    }
}
