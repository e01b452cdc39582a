/*
 * Shows one mail item, with header, send time and a new-mail marker styled by read state, and lets
 * the user open or delete it. SetInfo stores the mail and its owning popup; opening asks that
 * popup to show the mail, sends a read request if it was unread, and restyles the item as read
 * locally. Deleting asks for confirmation and then sends a delete request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseNetWork;

namespace DorreRix {
    public class MailElementView : MonoBehaviour {
        [HideInInspector] public Image imgIcon;
        [HideInInspector] public Text headerText;
        public MailObject mailObject;
        [HideInInspector] public Text timeText;
        private Button btnClick;
        private MailPopup mailPopup;
        private GameObject textNewObj;
        private Button btnDeleteMail;

        /// <summary>
        /// Building the UI in Awake means the references exist before any SetInfo call.
        /// </summary>
        private void Awake() {
            CreateUI();
        }

        public void CreateUI() {
            imgIcon = gameObject.FindChildByName<Image>("icon");
            headerText = gameObject.FindChildByName<Text>("Content");
            timeText = gameObject.FindChildByName<Text>("timeSend");
            textNewObj = transform.Find("iconNew").gameObject;

            btnClick = gameObject.FindChildByName<Button>("btnShow");
            btnClick.onClick.AddListener(ShowMess);

            btnDeleteMail = gameObject.FindChildByName<Button>("btnRemoveMail");
            btnDeleteMail.onClick.AddListener(ClickDeleteMail);
        }

        public void SetInfo(MailObject mailObject, MailPopup mailPopup) {
            this.mailObject = mailObject;
            this.mailPopup = mailPopup;

            // The header is cut by formatMail with a limit of 60 before the color tags are wrapped
            // around it.
            headerText.text = Utils.formatMail(mailObject.MailHeader, 60);
            timeText.text = "Thời gian: " + mailObject.SendTime;
            // 0 is unread (white, new marker shown) and 1 is read (grey, icon at 0.4 alpha); any
            // other value leaves the previous styling unchanged.
            if (mailObject.IsReaded == 0) {
                textNewObj.SetActive(true);
                imgIcon.color = new Color(1, 1, 1, 1);
                headerText.text = "<color=#FFFFFFFF>" + headerText.text + "</color>";
                timeText.text = "<color=#FFFFFFFF>" + timeText.text + "</color>";
            } else if (mailObject.IsReaded == 1) {
                textNewObj.SetActive(false);
                imgIcon.color = new Color(1f, 1f, 1f, 0.4f);
                headerText.text = "<color=#A5A5A5FF>" + headerText.text + "</color>";
                timeText.text = "<color=#A5A5A5FF>" + timeText.text + "</color>";
            }
        }



        void ShowMess() {

            mailPopup.ShowMailById(mailObject.MailId);
            if (mailObject.IsReaded == 0) {
                // The read request and the lobby notice are sent only for unread mail, so opening
                // a read mail again sends nothing.
                SendRequest.MST_Client_Read_Mail(new Dictionary<byte, object>()
                {
                    {(byte)MST_Stage_Key.MAIL_ID, mailObject.MailId}
                });
                // The lobby view is told about the read only on the lobby or boss-lobby screen.
                if (ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY || ScreenManager.Instance.currentScreen == SCREEN_CODE.LOBBY_BOSS) {
                    UIManager.Instance.LobbyView.ReadMail();
                }
            }

            // IsReaded is still 0 here because it is set only inside this block.
            if (mailObject.IsReaded == 0) {
                textNewObj.SetActive(false);
                imgIcon.color = new Color(1f, 1f, 1f, 0.4f);
                mailObject.IsReaded = 1;
                // The texts are rebuilt from the raw header and time, so the grey tags are not
                // nested inside the earlier white ones.
                headerText.text = Utils.formatMail(mailObject.MailHeader, 60);
                timeText.text = "Thời gian: " + mailObject.SendTime;
                headerText.text = "<color=#A5A5A5FF>" + headerText.text + "</color>";
                timeText.text = "<color=#A5A5A5FF>" + timeText.text + "</color>";
            }
        }

        private void ClickDeleteMail() {
            // SendDeleteMail runs only if the user confirms; the null action is used on cancel.
            MiniGame.MiniGameManager.Instance.ShowConfirmPopup("Bạn có muốn xóa mail không?", SendDeleteMail, null);

        }

        void SendDeleteMail() {
            // Nothing is sent while not connected, and this view never removes itself after a
            // delete.
            if (!MyNetworkManager.Inst.IsConnecting) return;
            SendRequest.MST_Client_Delete_Mail(new Dictionary<byte, object>(){
                {(byte)MST_Stage_Key.MAIL_ID, mailObject.MailId}
            });
        }
    }
}
