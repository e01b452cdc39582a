/*
 * Shows a panel of 20 line-toggle buttons that chooses which slot lines are active. Every toggle
 * change is passed to SlotLineView through SelectLine(isSelect, lineNumber), with line numbers
 * starting at 1. Init must run before Show, because it finds the buttons and stores lineView. Show
 * clears all toggles, then reapplies the lines that SlotLineView reports as selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniGame;

namespace MiniSlot
{
    public class SelectLineView : MonoBehaviour
    {

        Button[] groupLines;
        ToggleImageView[] toogle;
        SlotLineView lineView;
        List<int> listLineSelect;

        Button closeBtn;
        Button oddBtn;
        Button evenBtn;
        Button allBtn;
        Button cancelBtn;

        public SelectLineView() { }

        public void Init(SlotLineView lineView)
        {
            // CreateUI only looks up buttons and registers listeners, so assigning lineView
            // afterwards is fine as long as no click arrives in between.
            CreateUI();
            this.lineView = lineView;
        }

        public void Show()
        {
            this.gameObject.SetActive(true);

            // The line numbers are fetched before Reset, which sends SelectLine(false) for all 20
            // lines.
            int[] lines = lineView.GetLineSelect();

            Reset();

            for (int i = 0; i < lines.Length; i++)
            {
                toogle[lines[i] - 1].SetStatus(true);
                lineView.SelectLine(toogle[lines[i] - 1].isSelect, lines[i]);
            }

        }

        void CreateUI()
        {
            groupLines = new Button[20];
            toogle = new ToggleImageView[20];
            for (int i = 0; i < 20; i++)
            {
                // Each button is found by the child name "PanelContent/1" through
                // "PanelContent/20", matching its line number.
                groupLines[i] = MiniGameUtils.FindChild<Button>(this.gameObject, "PanelContent/" + (i + 1));
                toogle[i] = groupLines[i].GetComponent<ToggleImageView>();
                toogle[i].Init();
                // The per-iteration copy gives each listener its own value, so clicking button "5"
                // calls ChoiceLine(5).
                var iClosure = i;
                groupLines[i].onClick.AddListener(() =>
                {
                    ChoiceLine(iClosure + 1);
                });
            }
            closeBtn = MiniGameUtils.FindChild<Button>(this.gameObject, "ButtonClose");
            closeBtn.onClick.AddListener(Close);
            oddBtn = MiniGameUtils.FindChild<Button>(this.gameObject, "ButtonOdd");
            oddBtn.onClick.AddListener(SelectOdd);
            evenBtn = MiniGameUtils.FindChild<Button>(this.gameObject, "ButtonEven");
            evenBtn.onClick.AddListener(SelectEven);
            allBtn = MiniGameUtils.FindChild<Button>(this.gameObject, "ButtonAll");
            allBtn.onClick.AddListener(SelectAll);
            cancelBtn = MiniGameUtils.FindChild<Button>(this.gameObject, "ButtonCancel");
            cancelBtn.onClick.AddListener(CancelSelect);
        }

        /// <summary>
        /// Flips the toggle for a line number starting at 1 and sends its new state on.
        /// </summary>
        public void ChoiceLine(int index)
        {
            toogle[index - 1].ChangeStatus();
            lineView.SelectLine(toogle[index - 1].isSelect, index);
        }

        void Reset()
        {
            for (int i = 0; i < toogle.Length; i++)
            {
                toogle[i].SetStatus(false);
                lineView.SelectLine(toogle[i].isSelect, i + 1);
            }
        }

        void SelectOdd()
        {
            for (int i = 0; i < toogle.Length; i++)
            {
                if (i % 2 == 0)
                {
                    toogle[i].SetStatus(true);
                    lineView.SelectLine(toogle[i].isSelect, i + 1);
                }
                else
                {
                    toogle[i].SetStatus(false);
                    lineView.SelectLine(toogle[i].isSelect, i + 1);
                }
            }
        }

        void SelectEven()
        {
            for (int i = 0; i < toogle.Length; i++)
            {
                if (i % 2 == 0)
                {
                    toogle[i].SetStatus(false);
                    lineView.SelectLine(toogle[i].isSelect, i + 1);
                }
                else
                {
                    toogle[i].SetStatus(true);
                    lineView.SelectLine(toogle[i].isSelect, i + 1);
                }
            }
        }

        void SelectAll()
        {
            for (int i = 0; i < toogle.Length; i++)
            {
                toogle[i].SetStatus(true);
                lineView.SelectLine(toogle[i].isSelect, i + 1);
            }
        }

        void CancelSelect()
        {
            Reset();
        }

        void Close()
        {
            // Hiding the panel keeps the current selection and sends no SelectLine calls.
            this.gameObject.SetActive(false);
        }
    }
}
