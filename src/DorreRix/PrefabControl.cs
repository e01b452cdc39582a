/*
 * Lazily loads and statically caches the prefabs, sprites and audio clips used by the lobby,
 * popups, in-game objects and mini games. Each public property or method checks a static field
 * and, on first use, builds an asset path and loads it through LoadResource.Instance, or through
 * Unity's Resources.Load for a few popups. It then returns the cached object on later calls.
 * Sprite sheets are loaded whole with LoadAll and stored in dictionaries keyed by sprite name, so
 * callers fetch those sprites by exact name. All state is static, so callers never need an
 * instance of the component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorreRix
{
    /// <summary>
    /// Every member is static, so callers reach assets as PrefabControl.Name without finding or
    /// creating this component in a scene.
    /// </summary>
    public class PrefabControl : MonoBehaviour
    {
        #region Prefabs

        /// <summary>
        /// Null until LobbyPanel is first read; the getter fills it and reuses it afterwards.
        /// </summary>
        static GameObject lobbyPanel;
        /// <summary>
        /// The setter body is empty, so an assignment compiles but leaves the cached prefab
        /// unchanged. Because Unity's == treats a missing or destroyed object as null, a load that
        /// returns null is attempted again on the next read.
        /// </summary>
        public static GameObject LobbyPanel { get { if(lobbyPanel == null){lobbyPanel = LoadPanelPrefab("Assets/CaPro/FishResources/Lobby/LobbyPanel.prefab");} return lobbyPanel;}set{}}

        static GameObject loginPanel;
        public static GameObject LoginPanel { get { if(loginPanel == null){loginPanel = LoadPanelPrefab("Assets/CaPro/FishResources/Login/LoginPanel.prefab"); }return loginPanel; } }

        static GameObject inGamePanel;
        public static GameObject InGamePanel { get { if (inGamePanel == null) { inGamePanel = LoadPanelPrefab("Assets/CaPro/FishResources/InGame/InGamePanel.prefab"); } return inGamePanel; } }

        static GameObject popupPanel;
        /// <summary>
        /// Uses Resources.Load, so "PopupPanel" is a name under a Resources folder with no
        /// extension. The as cast gives null for a non-GameObject asset, and that makes the next
        /// read try again.
        /// </summary>
        public static GameObject PopupPanel { get { if (popupPanel == null) { popupPanel = Resources.Load("PopupPanel") as GameObject; } return popupPanel; } }

        static GameObject loadBundle;
        public static GameObject LoadBundle { get { if (loadBundle == null) { loadBundle = LoadPanelPrefab("Assets/CaPro/FishResources/Login/BundleLoad.prefab"); } return loadBundle; } }

        /// <summary>
        /// Expects a full asset path including the extension. The panel getters and the shop popup
        /// share it, so each caller spells out its own folder.
        /// </summary>
        static GameObject LoadPanelPrefab(string panelPath)
        {
            return LoadResource.Instance.Load<GameObject>(panelPath);
        }

        #endregion

        #region Popup

        static GameObject loadingPopupPrefab;
        /// <summary>
        /// Also loaded with Resources.Load by bare name, unlike the other popups below, which go
        /// through the Common/Popup folder.
        /// </summary>
        public static GameObject LoadingPopupPrefab { get { if (loadingPopupPrefab == null) { loadingPopupPrefab = Resources.Load("LoadingPopup") as GameObject; } return loadingPopupPrefab; } }

        static GameObject miniLoadingPopupPrefab;
        public static GameObject MiniLoadingPopupPrefab { get { if (miniLoadingPopupPrefab == null) { miniLoadingPopupPrefab = LoadPopupPrefab("MiniLoadingPopup.prefab"); } return miniLoadingPopupPrefab; } }

        static GameObject commandPopupPrefab;
        public static GameObject CommandPopupPrefab { get { if (commandPopupPrefab == null) { commandPopupPrefab = LoadPopupPrefab("CommandPopup.prefab"); } return commandPopupPrefab; } }

        static GameObject confirmPopupPrefab;
        public static GameObject ConfirmPopupPrefab { get { if (confirmPopupPrefab == null) { confirmPopupPrefab = LoadPopupPrefab("ConfirmPopup.prefab"); } return confirmPopupPrefab; } }

        static GameObject shopPopupPrefab;
        /// <summary>
        /// Lives in the Shop folder rather than Common/Popup, so it goes through LoadPanelPrefab
        /// with a full path instead of LoadPopupPrefab.
        /// </summary>
        public static GameObject ShopPopupPrefab { get { if (shopPopupPrefab == null) { shopPopupPrefab = LoadPanelPrefab("Assets/CaPro/FishResources/Shop/ShopPopup.prefab"); } return shopPopupPrefab; } }

        static GameObject rankPopupPrefab;
        public static GameObject RankPopupPrefab { get { if (rankPopupPrefab == null) { rankPopupPrefab = LoadPopupPrefab("RankPopup.prefab"); } return rankPopupPrefab; } }

        static GameObject luckySpinPrefab;
        public static GameObject LuckySpinPrefab { get { if (luckySpinPrefab == null) { luckySpinPrefab = LoadPopupPrefab("LuckySpin.prefab"); } return luckySpinPrefab; } }

        static GameObject historyPopupPrefab;
        public static GameObject HistoryPopupPrefab { get { if (historyPopupPrefab == null) { historyPopupPrefab = LoadPopupPrefab("HistoryPopup.prefab"); } return historyPopupPrefab; } }

        static GameObject setNamePopupPrefab;
        public static GameObject SetNamePopupPrefab { get { if (setNamePopupPrefab == null) { setNamePopupPrefab = LoadPopupPrefab("SetNamePopup.prefab"); } return setNamePopupPrefab; } }

        static GameObject settingPopupPrefab;
        public static GameObject SettingPopupPrefab { get { if (settingPopupPrefab == null) { settingPopupPrefab = LoadPopupPrefab("SettingPopup.prefab"); } return settingPopupPrefab; } }

        static GameObject helpPopupPrefab;
        public static GameObject HelpPopupPrefab { get { if (helpPopupPrefab == null) { helpPopupPrefab = LoadPopupPrefab("HelpPopup.prefab"); } return helpPopupPrefab; } }

        static GameObject helpPopupV2Prefab;
        public static GameObject HelpPopupV2Prefab { get { if (helpPopupV2Prefab == null) { helpPopupV2Prefab = LoadPopupPrefab("HelpPopupV2.prefab"); } return helpPopupV2Prefab; } }

        static GameObject mailPopupPrefab;
        public static GameObject MailPopupPrefab { get { if (mailPopupPrefab == null) { mailPopupPrefab = LoadPopupPrefab("MailPopup.prefab"); } return mailPopupPrefab; } }

        static GameObject profilePopupPrefab;
        public static GameObject ProfilePopupPrefab { get { if (profilePopupPrefab == null) { profilePopupPrefab = LoadPopupPrefab("ProfilePopup.prefab"); } return profilePopupPrefab; } }

        static GameObject profileLobbyPrefab;
        public static GameObject ProfileLobbyPrefab { get { if (profileLobbyPrefab == null) { profileLobbyPrefab = LoadPopupPrefab("ProfileLobby.prefab"); } return profileLobbyPrefab; } }

        static GameObject notifyPopupPrefab;
        public static GameObject NotifyPopupPrefab { get { if (notifyPopupPrefab == null) { notifyPopupPrefab = LoadPopupPrefab("NotifyPopup.prefab"); } return notifyPopupPrefab; } }

        static GameObject eventPopupPrefab;
        public static GameObject EventPopupPrefab { get { if (eventPopupPrefab == null) { eventPopupPrefab = LoadPopupPrefab("EventPopup.prefab"); } return eventPopupPrefab; } }

        /// <summary>
        /// Callers pass only a file name with its extension. For example, "ConfirmPopup.prefab"
        /// becomes "Assets/CaPro/FishResources/Common/Popup/ConfirmPopup.prefab".
        /// </summary>
        static GameObject LoadPopupPrefab(string prefabName)
        {
            string preFabPath = "Assets/CaPro/FishResources/Common/Popup/" + prefabName;
            return LoadResource.Instance.Load<GameObject>(preFabPath);
        }

        #endregion

        #region InGame

        /// <summary>
        /// Works like LoadPopupPrefab but prefixes the InGame/Objects folder, so "Gun.prefab"
        /// resolves to ".../InGame/Objects/Gun.prefab".
        /// </summary>
        static GameObject LoadInGamePrefab(string prefabName)
        {
            string preFabPath = "Assets/CaPro/FishResources/InGame/Objects/" + prefabName;
            return LoadResource.Instance.Load<GameObject>(preFabPath);
        }

        static GameObject actorInfoPrefab;
        /// <summary>
        /// The concatenation yields "Actor.prefab". The same name-plus-extension form is used by
        /// every in-game object getter below.
        /// </summary>
        public static GameObject ActorInfoPrefab { get { if (actorInfoPrefab == null){actorInfoPrefab = LoadInGamePrefab("Actor" + ".prefab");}return actorInfoPrefab;} }

        static GameObject gunPrefab;
        public static GameObject GunPrefab { get { if (gunPrefab == null){gunPrefab = LoadInGamePrefab("Gun" + ".prefab");}return gunPrefab;} }

        static GameObject bulletPrefab;
        public static GameObject BulletPrefab { get { if (bulletPrefab == null){bulletPrefab = LoadInGamePrefab("Bullet" + ".prefab");} return bulletPrefab;} }

        static GameObject gatePrefab;
        public static GameObject GatePrefab { get { if (gatePrefab == null){gatePrefab = LoadInGamePrefab("Gate" + ".prefab");}return gatePrefab;} }

        static GameObject snarePrefab;
        public static GameObject SnarePrefab { get { if (snarePrefab == null){snarePrefab = LoadInGamePrefab("Snare" + ".prefab");}return snarePrefab;} }

        static GameObject boomNormalPrefab;
        public static GameObject BoomNormalPrefab { get { if (boomNormalPrefab == null){boomNormalPrefab = LoadInGamePrefab("EffectBoomNormal" + ".prefab");}return boomNormalPrefab;} }

        static GameObject boomBigPrefab;
        public static GameObject BoomBigPrefab { get { if (boomBigPrefab == null){boomBigPrefab = LoadInGamePrefab("EffectBoomBig" + ".prefab");}return boomBigPrefab;} }

        static GameObject boomPrefab;
        public static GameObject BoomPrefab { get { if (boomPrefab == null){boomPrefab = LoadInGamePrefab("BoomEffect" + ".prefab");}return boomPrefab;} }

        static GameObject killJackpotPrefab;
        public static GameObject KillJackpotPrefab { get { if (killJackpotPrefab == null){killJackpotPrefab = LoadInGamePrefab("EffectKillJackpot" + ".prefab");}return killJackpotPrefab;} }

        static GameObject shockPrefab;
        public static GameObject ShockPrefab { get { if (shockPrefab == null){shockPrefab = LoadInGamePrefab("Shock" + ".prefab");}return shockPrefab;} }

        static GameObject coinPrefab;
        public static GameObject CoinPrefab { get { if (coinPrefab == null) { coinPrefab = LoadInGamePrefab("Coin" + ".prefab"); } return coinPrefab; } }

        static GameObject itemLockFishPrefab;
        public static GameObject ItemLockFishPrefab { get { if (itemLockFishPrefab == null) { itemLockFishPrefab = LoadInGamePrefab("ItemLockFish" + ".prefab"); } return itemLockFishPrefab; } }

        static GameObject scorePrefab;
        public static GameObject ScorePrefab { get { if (scorePrefab == null) { scorePrefab = LoadInGamePrefab("Score" + ".prefab"); } return scorePrefab; } }

        static GameObject buttonMiniGame;
        /// <summary>
        /// The mini-game getters pass complete paths, because LoadMiniGamePrefab adds no folder
        /// prefix.
        /// </summary>
        public static GameObject ButonMiniGame { get { if (buttonMiniGame == null) { buttonMiniGame = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniGame/ButtonMiniGame.prefab"); } return buttonMiniGame; } }

        static GameObject helpMiniPoker;
        public static GameObject HelpMiniPoker { get { if (helpMiniPoker == null) { helpMiniPoker = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniGame/HelpMinipokerPopup.prefab"); } return helpMiniPoker; } }

        static GameObject historyMiniPoker;
        public static GameObject HistoryMiniPoker { get { if (historyMiniPoker == null) { historyMiniPoker = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniGame/HistoryMinipokerPopup.prefab"); } return historyMiniPoker; } }

        static GameObject jackpotMiniGame;
        public static GameObject JackpotMiniGame { get { if (jackpotMiniGame == null) { jackpotMiniGame = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniGame/JackpotMiniGame.prefab"); } return jackpotMiniGame; } }

        static GameObject miniPokerPrefab;
        public static GameObject MiniPokerPrefab { get { if (miniPokerPrefab == null) { miniPokerPrefab = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniGame/MiniPoker.prefab"); } return miniPokerPrefab; } }

        //Load prefab mini game
        static GameObject LoadMiniGamePrefab(string miniGamePath)
        {
            // Passes the path through unchanged, exactly like LoadPanelPrefab. It is used for both
            // the MiniGame and MiniSlot folders.
            return LoadResource.Instance.Load<GameObject>(miniGamePath);
        }

        static GameObject miniSlotPrefab;
        /// <summary>
        /// Sits in the MiniSlot folder but uses the same loader, which accepts any full path.
        /// </summary>
        public static GameObject MiniSlotPrefab { get { if (miniSlotPrefab == null) { miniSlotPrefab = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniSlot/MiniSlot.prefab"); } return miniSlotPrefab; } }

        static GameObject helpMiniSlot;
        public static GameObject HelpMiniSlot { get { if (helpMiniSlot == null) { helpMiniSlot = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniSlot/HelpMiniSlotPopup.prefab"); } return helpMiniSlot; } }

        static GameObject historyMiniSlot;
        public static GameObject HistoryMiniSlot { get { if (historyMiniSlot == null) { historyMiniSlot = LoadMiniGamePrefab("Assets/CaPro/FishResources/MiniSlot/HistoryMiniSlotPopup.prefab"); } return historyMiniSlot; } }

        #endregion

        #region Image List

        /// <summary>
        /// Each array stays null until its accessor's first call. That call sizes it and fills
        /// every slot at once, and later calls only index into it.
        /// </summary>
        static Sprite[] listImage, listImageBackfroundIngameIn, listImageBackfroundIngameOut;

        /// <summary>
        /// Gun ids are 1-based. Id 1 returns b1.png from slot 0 and id 8 returns b8.png from slot
        /// 7. Any id outside 1..8 throws IndexOutOfRangeException.
        /// </summary>
        public static Sprite ImageBullet(int newGunId)
        {
            if (listImage == null)
            {
                // The size of 8 fixes how many bullet sprites exist and which gun ids are valid.
                // Adding a gun means raising this and adding the matching bN.png.
                listImage = new Sprite[8];
                for (int i = 0; i < listImage.Length; i++)
                {
                    // The file name is built from i + 1, so slot i holds b(i+1).png. This offset
                    // is what the newGunId - 1 lookup relies on.
                    listImage[i] = LoadResource.Instance.Load<Sprite>("Assets/CaPro/FishResources/InGame/Sprite/b" + (i + 1) + ".png");
                }
            }
            return listImage[newGunId - 1];
        }

        /// <summary>
        /// Ids here are 0-based, and valid values are 0, 1 and 2. All three backgrounds load
        /// together on the first call, whichever id is asked for.
        /// </summary>
        public static Sprite ImageBackgroundInGameIn(int newId)
        {
            if (listImageBackfroundIngameIn == null)
            {
                listImageBackfroundIngameIn = new Sprite[3];
                for (int i = 0; i < listImageBackfroundIngameIn.Length; i++)
                {
                    // The loop passes only 0..2, so GetBackgroundInGameIn's default branch is
                    // never reached from here.
                    string spritePath = GetBackgroundInGameIn(i);
                    listImageBackfroundIngameIn[i] = LoadResource.Instance.Load<Sprite>(spritePath);
                }
            }

            return listImageBackfroundIngameIn[newId];
        }

        /// <summary>
        /// Ids are 0-based with two entries, so 0 and 1 are valid. Any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Sprite ImageBackgroundInGameOut(int newId)
        {
            if (listImageBackfroundIngameOut == null)
            {
                listImageBackfroundIngameOut = new Sprite[2];
                for (int i = 0; i < listImageBackfroundIngameOut.Length; i++)
                {
                    string spritePath = GetBackgroundInGameOut(i);
                    listImageBackfroundIngameOut[i] = LoadResource.Instance.Load<Sprite>(spritePath);
                }
            }

            return listImageBackfroundIngameOut[newId];
        }

        //In Game Image
        static Dictionary<string, Sprite> imageIngame = null;
        /// <summary>
        /// On first access, loads every object in the in-game sheet and keys each Sprite by its
        /// name. The empty catch skips any object whose cast to Sprite throws InvalidCastException.
        /// It also skips any repeated name, where Add throws ArgumentException, so the first sprite
        /// with a given name is kept.
        /// </summary>
        static Dictionary<string, Sprite> ImageIngame
        {
            get
            {
                if (imageIngame == null)
                {
                    imageIngame = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/InGame/Sprite/InGame.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageIngame.Add(sprite.name, sprite); } catch { } }
                }
                return imageIngame;
            }
        }
        /// <summary>
        /// The indexer throws KeyNotFoundException for a name not in the sheet, so callers must
        /// pass the exact sprite name.
        /// </summary>
        public static Sprite InGameSprite(string name) { return ImageIngame[name]; }

        //Out Game Image
        static Dictionary<string, Sprite> imageOutgame = null;
        /// <summary>
        /// Same loading and skipping rules as ImageIngame, applied to the lobby's OutGame sheet.
        /// </summary>
        static Dictionary<string, Sprite> ImageOutgame
        {
            get
            {
                if (imageOutgame == null)
                {
                    imageOutgame = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/Lobby/Sprites/OutGame.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageOutgame.Add(sprite.name, sprite); } catch { } }
                }
                return imageOutgame;
            }
        }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown name, like InGameSprite.
        /// </summary>
        public static Sprite OutGameSprite(string name) { return ImageOutgame[name]; }

        //Common Image
        static Dictionary<string, Sprite> imageCommon = null;
        /// <summary>
        /// Built the same way from the shared common sheet. The first read of any CommonSprite name
        /// loads the whole sheet.
        /// </summary>
        static Dictionary<string, Sprite> ImageCommon
        {
            get
            {
                if (imageCommon == null)
                {
                    imageCommon = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/Common/Sprites/common.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageCommon.Add(sprite.name, sprite); } catch { } }
                }
                return imageCommon;
            }
        }
        /// <summary>
        /// The lookup is by exact sprite name, and a missing name throws.
        /// </summary>
        public static Sprite CommonSprite(string name) { return ImageCommon[name]; }

        //Avatar Image
        static Dictionary<string, Sprite> imageAvatar = null;
        /// <summary>
        /// Avatar sprites come from one sheet and are keyed by sprite name, so an avatar is chosen
        /// by passing that name.
        /// </summary>
        static Dictionary<string, Sprite> ImageAvatar
        {
            get
            {
                if (imageAvatar == null)
                {
                    imageAvatar = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/Common/Sprites/Avatar.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageAvatar.Add(sprite.name, sprite); } catch { } }
                }
                return imageAvatar;
            }
        }
        /// <summary>
        /// Throws KeyNotFoundException when the avatar name is not present in Avatar.png.
        /// </summary>
        public static Sprite AvatarSprite(string name) { return ImageAvatar[name]; }

        //Shop Image
        static Dictionary<string, Sprite> imageShop = null;
        /// <summary>
        /// The shop sheet is filled on first use with the same cast-and-skip loop as the other
        /// sheet caches.
        /// </summary>
        static Dictionary<string, Sprite> ImageShop
        {
            get
            {
                if (imageShop == null)
                {
                    imageShop = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/Shop/shop.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageShop.Add(sprite.name, sprite); } catch { } }
                }
                return imageShop;
            }
        }
        /// <summary>
        /// The lookup is by exact name, and unknown names throw.
        /// </summary>
        public static Sprite ShopSprite(string name) { return ImageShop[name]; }

        /// <summary>
        /// Holds the chat emoticon sheet, filled on first access of ChatInGameSprites.
        /// </summary>
        static Dictionary<string, Sprite> chatInGameSprites = null;
        /// <summary>
        /// Uses the same pattern as the other sheet dictionaries, but the public accessor takes a
        /// number rather than a name.
        /// </summary>
        static Dictionary<string, Sprite> ChatInGameSprites
        {
            get
            {
                if (chatInGameSprites == null)
                {
                    chatInGameSprites = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/InGame/Sprite/flat-smiley.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; chatInGameSprites.Add(sprite.name, sprite); } catch { } }
                }
                return chatInGameSprites;
            }
        }
        public static Sprite ChatInGameSprite(int i)
        {
            // The number is appended to the sheet's base name. For example, i = 3 looks up
            // "flat-smiley3", and i = -1 would look up "flat-smiley-1" and throw
            // KeyNotFoundException.
            string name = "flat-smiley" + i.ToString();
            return ChatInGameSprites[name];
        }

        /// <summary>
        /// Maps a 0-based index to one of three background files in the shared Backgrounds folder.
        /// </summary>
        static string GetBackgroundInGameIn(int i)
        {
            string path = "Assets/CaPro/FishResources/InGame/Backgrounds/";
            switch (i)
            {
                case 0:
                    path += "InGameBgIn1.jpg";
                    break;
                case 1:
                    path += "InGameBgIn2.jpg";
                    break;
                case 2:
                    path += "InGameBgIn3.jpg";
                    break;
                // Any index other than 0, 1 or 2 falls back to the first background file instead
                // of failing.
                default:
                    path += "InGameBgIn1.jpg";
                    break;
            }
            return path;
        }

        /// <summary>
        /// Maps a 0-based index to one of two outer background files in the same folder.
        /// </summary>
        static string GetBackgroundInGameOut(int i)
        {
            string path = "Assets/CaPro/FishResources/InGame/Backgrounds/";
            switch (i)
            {
                case 0:
                    path += "InGameBgOut1.jpg";
                    break;
                case 1:
                    path += "InGameBgOut2.jpg";
                    break;
                // Indices other than 0 and 1 fall back to InGameBgOut1.jpg.
                default:
                    path += "InGameBgOut1.jpg";
                    break;
            }
            return path;
        }

        #endregion

        #region Music

        /// <summary>
        /// Unlike the sheet caches, this dictionary is created when the class is initialised and
        /// fills one clip at a time. It is keyed by the bare sound name.
        /// </summary>
        static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
        public static AudioClip LoadSound(string soundName)
        {
            // A repeat request returns the stored clip without touching the loader.
            if (sounds.ContainsKey(soundName))
            {
                return sounds[soundName];
            }
            // The path is the music folder plus the name plus ".mp3". For example, "shoot" becomes
            // "Assets/CaPro/FishResources/Common/Music/shoot.mp3", so callers pass neither folder
            // nor extension.
            AudioClip audio = LoadResource.Instance.Load<AudioClip>("Assets/CaPro/FishResources/Common/Music/" + soundName + ".mp3");
            // The result is stored even when it is null, so a name whose load returned null keeps
            // returning null without another load attempt. Add cannot collide here because the key
            // was checked just above.
            sounds.Add(soundName, audio);
            return audio;
        }

        #endregion

        #region MiniGame
        //MiniPoker: image
        static Dictionary<string, Sprite> imageCard = null;
        /// <summary>
        /// The card sheet cache for the mini poker game. It is filled on first access with the same
        /// cast-and-skip loop used for the other sheets.
        /// </summary>
        static Dictionary<string, Sprite> ImageCard
        {
            get
            {
                if (imageCard == null)
                {
                    imageCard = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/MiniGame/Sprites/bai.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; imageCard.Add(sprite.name, sprite); } catch { } }
                }
                return imageCard;
            }
        }
        /// <summary>
        /// Cards are fetched by their sprite name in bai.png, and a missing name throws
        /// KeyNotFoundException.
        /// </summary>
        public static Sprite MiniPokerSprite(string name) { return ImageCard[name]; }

        //MiniSlot: image
        static Dictionary<string, Sprite> miniSlotSprite = null;
        /// <summary>
        /// Backs MiniSlotSprite and is filled from MiniSlot.png on first use. Objects that are not
        /// sprites and duplicate names are skipped.
        /// </summary>
        static Dictionary<string, Sprite> MiniSlotSource
        {
            get
            {
                if (miniSlotSprite == null)
                {
                    miniSlotSprite = new Dictionary<string, Sprite>();
                    Object[] objs = LoadResource.Instance.LoadAll("Assets/CaPro/FishResources/MiniSlot/Sprite/MiniSlot.png");
                    for (int i = 0; i < objs.Length; i++) { try { Sprite sprite = (Sprite)objs[i]; miniSlotSprite.Add(sprite.name, sprite); } catch { } }
                }
                return miniSlotSprite;
            }
        }
        /// <summary>
        /// Returns the slot symbol sprite with the given exact name, and throws for names not found
        /// in the sheet.
        /// </summary>
        public static Sprite MiniSlotSprite(string name) { return MiniSlotSource[name]; }

        #endregion
    }
}
