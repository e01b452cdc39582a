using System;
using UnityEngine;

namespace MiniGame
{
    public class Card
    {
        public CARD_VALUE_TYPE CardValue { get; set; }
    }

    public class MiniGameView : MonoBehaviour
    {
        public int PushBalance(long bet, long prize, long accountBalance) { throw new NotImplementedException("issue 7"); }
        public void TakeBalance(int idBalance) { throw new NotImplementedException("issue 7"); }
    }

    public class TextJackpot : MonoBehaviour
    {
        public void SetToNull() { throw new NotImplementedException("issue 7"); }
        public void StartIncreaseTo(long value, float p2 = 1, float p3 = 0, float duration = 1) { throw new NotImplementedException("issue 7"); }
    }

    public class HelpMiniPokerView : MonoBehaviour
    {
        public void Show() { throw new NotImplementedException("issue 7"); }
    }

    public class HistoryMiniPokerView : MonoBehaviour
    {
        public void Show(MiniPokerHistoryModel[] historyList) { throw new NotImplementedException("issue 7"); }
        public void ShowDetailHistoryMiniPoker(string card) { throw new NotImplementedException("issue 7"); }
    }
}
