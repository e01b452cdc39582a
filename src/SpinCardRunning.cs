/*
 * Animates a looping card spin. Init must run first to find the children; Update then scrolls the
 * spin image downward, Force hides the spin and blur, and SetImage shows the chosen card.
 */
using DorreRix;
using UnityEngine;
using UnityEngine.UI;

public class SpinCardRunning : MonoBehaviour {
    private Transform imgSpin;
    private GameObject blur;
    private Image imgCard;

    public void Init() {
        imgSpin = transform.Find("ImgSpin");
        blur = transform.Find("Blur").gameObject;
        imgCard = Utils.FindChildByName<Image>(gameObject, "ImgCard");
    }

    public void Force() {
        blur.SetActive(false);
        imgSpin.gameObject.SetActive(false);
    }

    public void SetImage(MiniGame.Card card) {
        imgCard.sprite = PrefabControl.MiniPokerSprite(MiniGame.MiniGameUtils.GetNameCard(card));
    }

    void Update() {
        imgSpin.localPosition = new Vector3(0, imgSpin.localPosition.y - 30, 0);
        // For example, y -540 steps to -570, passes -548 and jumps to 548, so the image loops over
        // a 1096-unit span.
        if (imgSpin.localPosition.y <= -548) {
            imgSpin.localPosition = new Vector3(0, 548, 0);
        }
    }
}
