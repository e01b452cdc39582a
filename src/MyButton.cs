/*
 * A Button that swaps the mouse cursor for a custom texture while highlighted and resets it to the
 * default in the normal or disabled state. After a press, pointer down or click, a coroutine
 * restores the default cursor 0.2 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyButton : UnityEngine.UI.Button, IPointerDownHandler, IPointerUpHandler {
    Texture2D cursorTexture;
    protected override void Awake() {
        base.Awake();
        // The texture is loaded once per button in Awake, before any state change can use it.
        cursorTexture = LoadResource.Instance.Load<Texture2D>("Assets/CaPro/FishResources/Common/Sprites/IconMouse.png");

    }

    protected override void DoStateTransition(SelectionState state, bool instant) {
        base.DoStateTransition(state, instant);
        if (state == SelectionState.Disabled) {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        } else if (state == SelectionState.Normal) {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        } else if (state == SelectionState.Highlighted) {
            // ForceSoftware makes Unity draw the cursor in software instead of handing the texture
            // to the hardware cursor.
            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
        }
        else if(state == SelectionState.Pressed) {
            StartCoroutine(HideIcon());
        }
    }

    public override void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);
        // Unity's overloaded null check is false for a destroyed button, and coroutines can only
        // start on a live one.
        if (this != null) {
            StartCoroutine(HideIcon());
        } else {
            HideIcon();
        }
    }

    public  override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);
        StartCoroutine(HideIcon());
    }

    /// <summary>
    /// The 0.2-second delay lets the custom cursor stay briefly before the default returns.
    /// </summary>
    IEnumerator HideIcon() {
        yield return new WaitForSeconds(0.2f);
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
