using System.Collections;
using System.Collections.Generic;
using BaseNetWork;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// Sits on the in-game panel: the play area with its fish, bullets and seats, the room's chat
    /// and notices, and the buttons to change gun and leave.
    /// </summary>
    public class InGameView : MonoBehaviour
    {
        public Transform PlayArea;
        public Transform FishLayer;
        public Transform BulletLayer;
        public Transform Seats;
        public ChatInGame ChatInGame;

        private TouchManager touchManager;
        private GameLogic gameLogic;
        private Text textNotifyCash;
        private GameObject autoOn;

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
            Utils.FindChildByName<Button>(gameObject, "btnLeave").onClick.AddListener(() => SendRequest.MST_Client_LeaveRoom(new Dictionary<byte, object>()));
            Utils.FindChildByName<Button>(gameObject, "btnGunUp").onClick.AddListener(() => gameLogic.SendChangeGun(1));
            Utils.FindChildByName<Button>(gameObject, "btnGunDown").onClick.AddListener(() => gameLogic.SendChangeGun(-1));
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
            textNotifyCash.text = string.Format(MyLocalization.GetText("NOTIFY_CASH_OUT"), Utils.formatUsername(userName, 12), Utils.formatMoney(cash), type);
        }

        /// <summary>
        /// Auto fire has stopped: its sign goes.
        /// </summary>
        public void HideUIAuto()
        {
            autoOn.SetActive(false);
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
