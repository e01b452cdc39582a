/*
 * Fills a top-win row with time, a green player name and amount, and sets its background color;
 * CreateUI must run before SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix {
    public class TopWinView : MonoBehaviour {
        [HideInInspector] public Text timeText, nameText, moneyText;
        [HideInInspector] public Image bg;

        public void CreateUI() {
            timeText = gameObject.FindChildByName<Text>("Time");
            nameText = gameObject.FindChildByName<Text>("Name");
            moneyText = gameObject.FindChildByName<Text>("Win");
            bg = GetComponent<Image>();
        }

        public void SetInfo(int index, string time, string playerName, string money) {
            timeText.text = time;
            // The name is shortened by formatUsername with a limit of 12 before it is colored.
            nameText.text = "<color=#1aff1a>"+Utils.formatUsername(playerName, 12) + "</color>";
            moneyText.text = money;
            
            // Both branches set the same color, so every row gets the same background.
            if (index % 2 == 0) {
                bg.color = new Color32(32, 32, 69, 0);
            } else {
                bg.color = new Color32(32, 32, 69, 0);
            }
        }
    }
}
