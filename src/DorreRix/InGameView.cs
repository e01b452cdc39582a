using System;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Sits on the in-game panel.
    /// </summary>
    public class InGameView : MonoBehaviour
    {
        public void HandleChat(string nickName, string content, bool isSelf) { throw new NotImplementedException("issue 8"); }
        public void ShowNotifyCash(string userName, long cash, NSP_TYPE type) { throw new NotImplementedException("issue 8"); }
        public void HideUIAuto() { throw new NotImplementedException("issue 9"); }
    }
}
