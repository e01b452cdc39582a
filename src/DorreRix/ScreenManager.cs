using BaseNetWork;
using DorreRix.Login;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Shows one screen at a time. Each screen is a panel made from its prefab under the UI root,
    /// below the popup panel. The lobby panel is kept while a room is played and shown again after.
    /// </summary>
    public class ScreenManager : MonoBehaviour
    {
        public static ScreenManager Instance;

        public SCREEN_CODE currentScreen;

        /// <summary>
        /// True while a loading popup is up.
        /// </summary>
        public bool isLoading;

        private GameObject loginPanel;
        private GameObject lobbyPanel;
        private GameObject inGamePanel;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            ShowScreen(SCREEN_CODE.LOGIN);
        }

        public void ShowScreen(SCREEN_CODE screen)
        {
            currentScreen = screen;
            if (screen == SCREEN_CODE.LOGIN || screen == SCREEN_CODE.LOBBY || screen == SCREEN_CODE.LOBBY_BOSS)
            {
                Singleton<BackgroundManager>.Instance.Init(screen == SCREEN_CODE.LOGIN ? UI_SCREEN_CODE.LOGIN : UI_SCREEN_CODE.LOBBY);
            }
            if (screen == SCREEN_CODE.LOGIN)
            {
                Close(ref lobbyPanel);
                Close(ref inGamePanel);
                Close(ref loginPanel);
                loginPanel = CreatePanel(PrefabControl.LoginPanel);
                loginPanel.GetComponent<LoginView>();
                AudioManager.Instance.PlayMusicLogin();
            }
            else if (screen == SCREEN_CODE.LOBBY || screen == SCREEN_CODE.LOBBY_BOSS)
            {
                Close(ref loginPanel);
                Close(ref inGamePanel);
                Singleton<UIManager>.Instance.InGameView = null;
                if (lobbyPanel == null)
                {
                    lobbyPanel = CreatePanel(PrefabControl.LobbyPanel);
                    Singleton<UIManager>.Instance.LobbyView = lobbyPanel.GetComponent<LobbyView>();
                }
                else
                {
                    lobbyPanel.SetActive(true);
                }
                AudioManager.Instance.PlayMusicLobby();
            }
            else
            {
                if (lobbyPanel != null)
                {
                    lobbyPanel.SetActive(false);
                }
                Close(ref inGamePanel);
                inGamePanel = CreatePanel(PrefabControl.InGamePanel);
                Singleton<UIManager>.Instance.InGameView = inGamePanel.GetComponent<InGameView>();
                AudioManager.Instance.PlayMusicInGame();
            }
        }

        /// <summary>
        /// Back to the lobby while the game server link is up, otherwise back to the login screen.
        /// </summary>
        public void LoadScreenLobby()
        {
            ShowScreen(MyNetworkManager.Inst.IsConnecting ? SCREEN_CODE.LOBBY : SCREEN_CODE.LOGIN);
        }

        public void ChangeTurnLoading(bool isOn)
        {
            isLoading = isOn;
        }

        private GameObject CreatePanel(GameObject prefab)
        {
            GameObject panel = Instantiate(prefab, transform);
            panel.name = prefab.name;
            panel.transform.SetAsFirstSibling();
            return panel;
        }

        private void Close(ref GameObject panel)
        {
            if (panel != null)
            {
                Destroy(panel);
                panel = null;
            }
        }
    }
}
