using System;
using UnityEngine;

namespace MiniSlot
{
    public enum MSTParameterCode
    {
        ROOM_TYPE = 1,
        SELECTED_LINE_ARRAY = 2,
    }

    public class SlotCell
    {
        public int ItemId { get; set; }
    }

    public class SlotLineView : MonoBehaviour
    {
        public void Init(MiniSlotView miniSlotView) { throw new NotImplementedException("issue 7"); }
        public int[] GetLineSelect() { throw new NotImplementedException("issue 7"); }
        public void SelectLine(bool isSelect, int line) { throw new NotImplementedException("issue 7"); }
        public void ShowLine(int[] lineResult, bool isAuto) { throw new NotImplementedException("issue 7"); }
        public void HideLine() { throw new NotImplementedException("issue 7"); }
        public void OnEnterShowLine(int id) { throw new NotImplementedException("issue 7"); }
        public void OnExitHideLine(int id) { throw new NotImplementedException("issue 7"); }
    }

    public class ToggleImageView : MonoBehaviour
    {
        public bool isSelect;
        public void Init() { throw new NotImplementedException("issue 7"); }
        public void ChangeStatus() { throw new NotImplementedException("issue 7"); }
        public void SetStatus(bool isSelect) { throw new NotImplementedException("issue 7"); }
    }
}
