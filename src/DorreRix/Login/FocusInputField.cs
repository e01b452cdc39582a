/*
 * An InputField that opens the touch keyboard on select, copies the keyboard's text into
 * cacheString each frame, and forces the field's shown text back to cacheString on end-edit, on
 * deselect and again 0.2 seconds after deselect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DorreRix.Login {
    public class FocusInputField : InputField {
        TouchScreenKeyboard keyboard;
        string cacheString = string.Empty;

        private void Start() {
            onEndEdit.AddListener(EndEdit);

        }

        public override void OnSelect(BaseEventData eventData) {
            base.OnSelect(eventData);
            // The keyboard opens with the last captured text, not the field's current text.
            keyboard = TouchScreenKeyboard.Open(cacheString);
        }

        public override void OnDeselect(BaseEventData eventData) {
            base.OnDeselect(eventData);
            textComponent.text = cacheString;
            text = cacheString;
            keyboard = null;
            // Writes cacheString again after 0.2 seconds so it wins over any later change to the
            // field.
            StartCoroutine(SetText());
        }

        void EndEdit(string str) {
            if (!str.Equals(cacheString)) {
                textComponent.text = cacheString;
                text = cacheString;
            }
        }

        IEnumerator SetText() {
            yield return new WaitForSeconds(0.2f);
            textComponent.text = cacheString;
            text = cacheString;
        }

        // Update is called once per frame
        void Update() {
            if (keyboard != null) {
                // Empty keyboard text is ignored, so clearing the text never reaches cacheString.
                if (keyboard.text.Length > 0) {
                    if (!cacheString.Equals(keyboard.text)) {
                        cacheString = keyboard.text;
                        EndEdit(cacheString);
                    }
                }
            }
        }
    }
}
