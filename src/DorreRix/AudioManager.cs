/*
 * Keeps one persistent audio object that owns six child AudioSources, one for background music and
 * five for effects grouped by kind, so a clip on one effect source does not cut off a clip on
 * another. Awake publishes the static Instance, finds the sources by child name and only then
 * applies the saved volumes, because the volume setters need the sources. Music and sound volumes
 * are held in two fields and written to encrypted player prefs on every change. Each play method
 * swaps the clip on its source and restarts it, cutting off whatever that source was playing.
 */
using UnityEngine;

namespace DorreRix
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake with no check for an existing instance, so the most recently awakened
        /// AudioManager is the one other code reaches.
        /// </summary>
        public static AudioManager Instance;

        AudioSource backgroundMusicAudio, effectSoundAudio, otherSoundEffect, fishSoundEffect, jackpotSoundEffect, soundUI;

        private AudioClip[] gamePlayMusic;

        private AudioClip[] lobbyMusic;

        private float musicValue;

        private float soundValue;

        private void Awake()
        {
            Instance = this;
            // Passed the component, Unity keeps the whole GameObject, child sources included,
            // across scene loads.
            DontDestroyOnLoad(this);
            CreateUI();
            SetUpAudioStartGame();
        }

        void CreateUI()
        {
            backgroundMusicAudio = Utils.FindChildByName<AudioSource>(gameObject, "BackgroundSource");
            effectSoundAudio = Utils.FindChildByName<AudioSource>(gameObject, "EffectSource");
            otherSoundEffect = Utils.FindChildByName<AudioSource>(gameObject, "OtherSource");
            fishSoundEffect = Utils.FindChildByName<AudioSource>(gameObject, "FishSource");
            jackpotSoundEffect = Utils.FindChildByName<AudioSource>(gameObject, "JackpotSource");
            soundUI = Utils.FindChildByName<AudioSource>(gameObject, "UISource");
        }

        void SetUpAudioStartGame()
        {
            // With no saved key the field becomes 1, but the sources keep whatever volume they
            // already have in the scene.
            if (!EncryptedPlayerPrefs.HasKey("Sound_V2"))
            {
                soundValue = 1f;
            }
            else
            {
                float value = EncryptedPlayerPrefs.GetFloat("Sound_V2");
                SetUpSound(value);
                soundValue = value;
            }

            if (!EncryptedPlayerPrefs.HasKey("Music_V2"))
            {
                musicValue = 1f;
            }
            else
            {
                float value = EncryptedPlayerPrefs.GetFloat("Music_V2");
                SetUpMusic(value);
                musicValue = value;
            }

            // Writes both values back, so after a first run with no keys both are stored as 1 and
            // the else branches are taken from then on.
            SaveStatusAudio();
        }

        /// <summary>
        /// One sound value drives all five effect sources. At exactly 0 each source is also
        /// stopped, so a clip already playing is cut off rather than left running silently; a value
        /// such as 0.001 only lowers the volume.
        /// </summary>
        void SetUpSound(float value)
        {
            effectSoundAudio.volume = value;
            otherSoundEffect.volume = value;
            fishSoundEffect.volume = value;
            jackpotSoundEffect.volume = value;
            soundUI.volume = value;
            if (value == 0)
            {
                effectSoundAudio.Stop();
                otherSoundEffect.Stop();
                fishSoundEffect.Stop();
                jackpotSoundEffect.Stop();
                soundUI.Stop();
            }
        }

        void SetUpMusic(float value)
        {
            // Music is never stopped here, so at 0 the background track keeps playing inaudibly
            // and is heard again once the volume is raised.
            backgroundMusicAudio.volume = value;
        }

        public void SaveStatusAudio()
        {
            EncryptedPlayerPrefs.SetFloat("Music_V2", musicValue);
            EncryptedPlayerPrefs.SetFloat("Sound_V2", soundValue);
        }

        /// <summary>
        /// Stores, applies and saves in one call, so each call writes both keys to player prefs,
        /// not only the music one.
        /// </summary>
        public void ChangeValueMusic(float value)
        {
            musicValue = value;
            SetUpMusic(value);
            SaveStatusAudio();
        }

        public void ChangeValueSound(float value)
        {
            soundValue = value;
            SetUpSound(value);
            SaveStatusAudio();
        }

        public float GetValueMusic()
        {
            return musicValue;
        }

        public float GetValueSound()
        {
            return soundValue;
        }

        public void PlayMusicLogin()
        {
            backgroundMusicAudio.clip = PrefabControl.LoadSound("LoginMusic");
            backgroundMusicAudio.Play();
        }

        public void PlayMusicLobby()
        {
            // Clips LobbyMusic1 to LobbyMusic3 are loaded on the first call and cached. The
            // integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
            if (lobbyMusic == null)
            {
                lobbyMusic = new AudioClip[3];
                for (int i = 0; i < lobbyMusic.Length; i++)
                {
                    lobbyMusic[i] = PrefabControl.LoadSound("LobbyMusic" + (i + 1).ToString());
                }
            }
            backgroundMusicAudio.clip = lobbyMusic[Random.Range(0, lobbyMusic.Length)];
            backgroundMusicAudio.Play();
        }

        public void PlayMusicInGame()
        {
            // Same lazy cache as the lobby list, with four clips, InGameMusic1 to InGameMusic4,
            // and a random index from 0 to 3.
            if(gamePlayMusic == null)
            {
                gamePlayMusic = new AudioClip[4];
                for (int i = 0; i < gamePlayMusic.Length; i++)
                {
                    gamePlayMusic[i] = PrefabControl.LoadSound("InGameMusic" + (i + 1).ToString());
                }
            }          
            backgroundMusicAudio.clip = gamePlayMusic[Random.Range(0, gamePlayMusic.Length)];
            backgroundMusicAudio.Play();
        }

        /// <summary>
        /// The clip is fetched through PrefabControl.LoadSound on each press, and restarting the UI
        /// source cuts off a click that is still sounding.
        /// </summary>
        public void ClickButton()
        {
            soundUI.clip = PrefabControl.LoadSound("ClickButton");
            soundUI.Play();
        }

        public void PlayStartJackpotAudio()
        {
            jackpotSoundEffect.clip = PrefabControl.LoadSound("StartJackpot");
            jackpotSoundEffect.Play();
        }

        /// <summary>
        /// The gun sounds, FishBoom and CoinMusic1 all share effectSoundAudio, so starting any of
        /// them cuts off another one still playing on that source.
        /// </summary>
        public void PlaySoundGun123()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("GunMusic1");
            effectSoundAudio.Play();
        }
        public void PlaySoundGun456()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("GunMusic4");
            effectSoundAudio.Play();
        }
        public void PlaySoundGun7()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("GunMusic7");
            effectSoundAudio.Play();
        }
        public void PlaySoundGun8()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("GunMusic8");
            effectSoundAudio.Play();
        }

        public void PlayFishBoomSound()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("FishBoom");
            effectSoundAudio.Play();
        }

        /// <summary>
        /// Plays on its own fish source, so it can overlap a gun or money sound on
        /// effectSoundAudio.
        /// </summary>
        public void PlayKillFish()
        {
            fishSoundEffect.clip = PrefabControl.LoadSound("CoinMusic2");
            fishSoundEffect.Play();
        }

        public void PlayMoneySound()
        {
            effectSoundAudio.clip = PrefabControl.LoadSound("CoinMusic1");
            effectSoundAudio.Play();
        }

        /// <summary>
        /// Shares the jackpot source with PlayStartJackpotAudio, so calling one interrupts the
        /// other.
        /// </summary>
        public void PlayMegaWin()
        {
            jackpotSoundEffect.clip = PrefabControl.LoadSound("KillJackpot");
            jackpotSoundEffect.Play();
        }

        /// <summary>
        /// The three X2 clips share otherSoundEffect, so a win or lose clip replaces a start clip
        /// that is still playing.
        /// </summary>
        public void StartX2()
        {
            otherSoundEffect.clip = PrefabControl.LoadSound("startX2");
            otherSoundEffect.Play();
        }

        public void WinX2()
        {
            otherSoundEffect.clip = PrefabControl.LoadSound("WinX2");
            otherSoundEffect.Play();
        }

        public void LoseX2()
        {
            otherSoundEffect.clip = PrefabControl.LoadSound("LoseX2");
            otherSoundEffect.Play();
        }
    }
}
