/*
 * Lets the player set music and sound volume with two scrollbars backed by AudioManager. Awake
 * finds the controls and loads the stored volumes into the scrollbars and value labels once. Every
 * frame, Update copies the scrollbar values into the fill images. When the left mouse button is
 * released anywhere, it writes both values to AudioManager and refreshes the labels.
 */
namespace DorreRix
{
	using UnityEngine;
	using UnityEngine.UI;

	public class SettingPopup : BasePopup
	{
		private Scrollbar scrollMusic;
		private Scrollbar scrollSound;

		private Text valueMusicText;
		private Text valueSoundText;

		private Button btnClose;

		private Image barMusic;
		private Image barSound;

		void Awake()
		{
			this.CreateUI();
			this.Setup();
		}

		private void CreateUI()
		{
			scrollMusic = Utils.FindChildByName<Scrollbar>(this.gameObject, "Music/Scrollbar");
			scrollSound = Utils.FindChildByName<Scrollbar>(this.gameObject, "Sound/Scrollbar");

			valueMusicText = Utils.FindChildByName<Text>(this.gameObject, "Music/value");
			valueSoundText = Utils.FindChildByName<Text>(this.gameObject, "Sound/value");

			btnClose = Utils.FindChildByName<Button>(this.gameObject, "btnClose");
			btnClose.onClick.AddListener(this.Hide);

			barMusic = Utils.FindChildByName<Image>(this.gameObject, "Music/Scrollbar/Image");
			barSound = Utils.FindChildByName<Image>(this.gameObject, "Sound/Scrollbar/Image");
		}

		private void Setup()
		{
			this.scrollMusic.value = AudioManager.Instance.GetValueMusic();
			this.scrollSound.value = AudioManager.Instance.GetValueSound();
			this.valueMusicText.text = Utils.formatNumberRound(AudioManager.Instance.GetValueMusic());
			this.valueSoundText.text = Utils.formatNumberRound(AudioManager.Instance.GetValueSound());

		}

		private void Update()
		{
            // Values are committed on release, not every frame, so AudioManager gets one change
            // per drag; both values are sent even if only one moved.
            if (Input.GetMouseButtonUp(0))
            {
                float valueMusic = scrollMusic.value;
                float valueSound = scrollSound.value;
                ChangeValue(valueMusic, valueSound);
            }
			// The fill follows the scrollbar every frame, including during a drag before the
			// values are committed.
			barMusic.fillAmount = this.scrollMusic.value;
			barSound.fillAmount = this.scrollSound.value;
		}

		private void ChangeValue(float valueMusic, float valueSound)
		{
            AudioManager.Instance.ChangeValueMusic(valueMusic);
			AudioManager.Instance.ChangeValueSound(valueSound);
			this.valueMusicText.text = Utils.formatNumberRound(valueMusic);
			this.valueSoundText.text = Utils.formatNumberRound(valueSound);
		}

		public void Show()
		{
			this.BaseShow();
		}

		public void Hide()
		{
			this.BaseHide();
		}
	}
}
