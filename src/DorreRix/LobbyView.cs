using System;
using System.Collections.Generic;
using DorreRix.Lobby;
using MiniGame;
using MiniSlot;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Sits on the lobby panel.
    /// </summary>
    public class LobbyView : MonoBehaviour
    {
        public MiniPokerView MiniPokerView;
        public MiniSlotView MiniSlotView;
        public HistoryMiniPokerView HistoryMinipokerView;
        public HelpMiniPokerView HelpMinipokerView;
        public HistoryMiniSlotView HistoryMiniSlotView;
        public HelpMiniSlotView HelpMiniSlotView;

        public void UpdateInfoView(string nickName, long balance) { throw new NotImplementedException("issue 4"); }
        public void CheckCastOut() { throw new NotImplementedException("issue 4"); }
        public void CheckShowMiniGame() { throw new NotImplementedException("issue 4"); }
        public void SendGetJackpot() { throw new NotImplementedException("issue 4"); }
        public void SendGetRatePerGun() { throw new NotImplementedException("issue 4"); }
        public void GetJackpotValue(long[] jackpotValue) { throw new NotImplementedException("issue 4"); }
        public void HandleChatLobby(ChatObject chatObject) { throw new NotImplementedException("issue 4"); }
        public void HandleChatLobby(ChatObject[] chatObjects) { throw new NotImplementedException("issue 4"); }
        public void HandleNotifyLobby(ChatObject chatObject) { throw new NotImplementedException("issue 4"); }
        public void UpdateNotify(List<LobbyNotification> notifications) { throw new NotImplementedException("issue 4"); }
        public void ShowNotifyCash(string userName, long cash, NSP_TYPE type) { throw new NotImplementedException("issue 4"); }
        public void SetInfoTopJackpot(TopTakeJackpotModel[] data) { throw new NotImplementedException("issue 4"); }
        public void UpdateNumberMail(int number) { throw new NotImplementedException("issue 4"); }
        public void ReadMail() { throw new NotImplementedException("issue 4"); }
    }
}
