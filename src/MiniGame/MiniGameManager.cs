using DorreRix;
using UnityEngine;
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

        public void ShowTogetherConfirmMessenge(string message, CONFIRM_CODE type)
        {
            throw new System.NotImplementedException("issue 5");
        }
    }
}
