using System.Collections.Generic;
using BaseNetWork;
using DorreRix;
using UnityEngine.Events;

namespace MiniGame
{
    /// <summary>
    /// Shows the message popups: a command popup with one button, a confirm popup with accept and
    /// cancel, a notice, and the server's confirm messages.
    /// </summary>
    public class MiniGameManager : Singleton<MiniGameManager>
    {
        public void ShowCommandPopup(string content, UnityAction callBack = null)
        {
            Singleton<UIManager>.Instance.PopupView.CommandPopup.Show(content, callBack);
        }

        public void ShowConfirmPopup(string content, UnityAction okCallBack, UnityAction cancelCallBack = null)
        {
            Singleton<UIManager>.Instance.PopupView.ConfirmPopup.Show(content, okCallBack, cancelCallBack);
        }

        public void ShowNotifyPopup(string content)
        {
            Singleton<UIManager>.Instance.PopupView.NotifyPopup.Show(content);
        }

        /// <summary>
        /// A server message (a localization key). Its code says what closing it does: open the shop
        /// or the mail box, close the shop, or leave the room as its Leave button does; DEFAULT
        /// only closes.
        /// </summary>
        public void ShowTogetherConfirmMessenge(string message, CONFIRM_CODE type)
        {
            PopupView popupView = Singleton<UIManager>.Instance.PopupView;
            UnityAction accept = null;
            if (type == CONFIRM_CODE.SHOW_SHOP)
            {
                accept = () => popupView.ShowShop(STATUS_SHOP.CASH_IN);
            }
            else if (type == CONFIRM_CODE.SHOW_MAIL)
            {
                accept = popupView.ShowMail;
            }
            else if (type == CONFIRM_CODE.CLOSE_SHOP)
            {
                accept = popupView.HideShopPopup;
            }
            else if (type == CONFIRM_CODE.OUT_GAME)
            {
                accept = () => SendRequest.MST_Client_LeaveRoom(new Dictionary<byte, object>());
            }
            ShowCommandPopup(MyLocalization.GetText(message), accept);
        }
    }
}
