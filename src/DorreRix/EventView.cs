/*
 * Holds an event entry's number text, description text and button, found by child name in
 * CreateUI, which must run before SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix {
    public class EventView : MonoBehaviour {
        [HideInInspector] public Text indexText, descriptionText;
        [HideInInspector] public Button button;
        public void CreateUI() {
            indexText = gameObject.FindChildByName<Text>("STT");
            descriptionText = gameObject.FindChildByName<Text>("Description");
            button = gameObject.FindChildByName<Button>("Button");
        }

        public void SetInfo(string index, string description) {
            indexText.text = index;
            descriptionText.text = description;
        }
    }
}
