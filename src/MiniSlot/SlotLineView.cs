using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiniSlot
{
    /// <summary>
    /// Sits on the slot's line panel: keeps the lines chosen for the next spin (all twenty at
    /// first), draws a spin's winning lines (Line1 to Line20) and previews a line while the
    /// pointer is on its number (Point1 to Point20).
    /// </summary>
    public class SlotLineView : MonoBehaviour
    {
        private const int NUMBER_LINE = 20;

        private MiniSlotView miniSlotView;
        private GameObject[] lines;
        private readonly List<int> lineSelect = new List<int>();
        private int[] lineWin = new int[0];

        public void Init(MiniSlotView miniSlotView)
        {
            this.miniSlotView = miniSlotView;
            lines = new GameObject[NUMBER_LINE];
            for (int i = 0; i < NUMBER_LINE; i++)
            {
                lines[i] = transform.Find("Line" + (i + 1)).gameObject;
                lines[i].SetActive(false);
                transform.Find("Point" + (i + 1)).gameObject.AddComponent<IPointerHandler>().Init(i + 1, this);
                lineSelect.Add(i + 1);
            }
        }

        /// <summary>
        /// The slot's labels are found after Init, so the first line count is shown here.
        /// </summary>
        private void Start()
        {
            miniSlotView.UpdateLine(lineSelect.Count);
        }

        /// <summary>
        /// The chosen line numbers, 1 to 20, in order.
        /// </summary>
        public int[] GetLineSelect()
        {
            return lineSelect.ToArray();
        }

        public void SelectLine(bool isSelect, int line)
        {
            lineSelect.Remove(line);
            if (isSelect)
            {
                lineSelect.Add(line);
                lineSelect.Sort();
            }
            miniSlotView.UpdateLine(lineSelect.Count);
        }

        /// <summary>
        /// The lines stay drawn until the next spin or the slot closes, in auto spin as well.
        /// </summary>
        public void ShowLine(int[] lineResult, bool isAuto)
        {
            lineWin = lineResult;
            foreach (int line in lineResult)
            {
                lines[line - 1].SetActive(true);
            }
        }

        public void HideLine()
        {
            lineWin = new int[0];
            foreach (GameObject line in lines)
            {
                line.SetActive(false);
            }
        }

        public void OnEnterShowLine(int id)
        {
            lines[id - 1].SetActive(true);
        }

        /// <summary>
        /// A winning line stays drawn.
        /// </summary>
        public void OnExitHideLine(int id)
        {
            lines[id - 1].SetActive(Array.IndexOf(lineWin, id) >= 0);
        }
    }
}
