/*
 * Shows one history row of four texts with a background that alternates by index, and moves
 * element2 according to the history type; CreateUI must run before SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix {
    public class HistoryGameView : MonoBehaviour {
        [HideInInspector] public Text element1, element2, element3, element4;
        [HideInInspector] public Image bg;

        public void CreateUI() {
            element1 = gameObject.FindChildByName<Text>("Element1");
            element2 = gameObject.FindChildByName<Text>("Element2");
            element3 = gameObject.FindChildByName<Text>("Element3");
            element4 = gameObject.FindChildByName<Text>("Element4");
            bg = GetComponent<Image>();
        }

        public void SetInfo(int index, string data1, string data2, string data3, string data4, HISTORY_TYPE historyType) {
            element1.text = data1;
            element2.text = data2;
            element3.text = data3;
            element4.text = data4;
            // Even and odd rows get different colors, both with alpha 0.
            if (index % 2 == 0) {
                bg.color = new Color32(0, 51, 58, 0);
            } else {
                bg.color = new Color32(2, 77, 88, 0);
            }

            // Play-game rows center element2 at x -83, while other types right-align it at x -120.
            if (historyType == HISTORY_TYPE.PLAY_GAME) {
                element2.transform.localPosition = new Vector3(-83, 0, 0);
                element2.alignment = TextAnchor.MiddleCenter;
            } else {
                element2.transform.localPosition = new Vector3(-120, 0, 0);
                element2.alignment = TextAnchor.MiddleRight;
            }
        }
    }
}
