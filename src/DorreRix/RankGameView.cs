/*
 * Fills a three-text rank row, with the second text in green, and sets a background that
 * alternates between two colors by index; CreateUI must run before SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix {
    public class RankGameView : MonoBehaviour {
        [HideInInspector] public Text element1, element2, element3;
        [HideInInspector] public Image bg;
        public void CreateUI() {
            element1 = gameObject.FindChildByName<Text>("Element1");
            element2 = gameObject.FindChildByName<Text>("Element2");
            element3 = gameObject.FindChildByName<Text>("Element3");
            bg = GetComponent<Image>();
        }

        public void SetInfo(int index, string data1, string data2, string data3) {
            element1.text = data1;
            element2.text = "<color=#1aff1a>" + data2 + "</color>";
            element3.text = data3;
            // Even and odd indexes pick different colors, both with alpha 0.
            if (index % 2 == 0) {
                bg.color = new Color32(0, 51, 58, 0);
            } else {
                bg.color = new Color32(2, 77, 88, 0);
            }
        }
    }
}
