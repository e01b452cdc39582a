using BaseNetWork;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Watches the game server link: a shot that gets no reply within TIMEOUT seconds, or a link
    /// the server drops, ends the session with a message and goes back to the login screen.
    /// </summary>
    public class DorreRixCountTimeInGame : MonoBehaviour
    {
        public static DorreRixCountTimeInGame _instance;

        private const float TIMEOUT = 10f;
        private bool isWaiting;
        private float timeWait;

        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// A shot is going out: the wait starts unless one is already running.
        /// </summary>
        public void OnCheckConnect()
        {
            if (!isWaiting)
            {
                isWaiting = true;
                timeWait = 0f;
            }
        }

        /// <summary>
        /// A shot's reply came: the link is alive.
        /// </summary>
        public void OnConnect()
        {
            isWaiting = false;
        }

        private void Update()
        {
            if (isWaiting)
            {
                timeWait += Time.deltaTime;
                if (timeWait >= TIMEOUT)
                {
                    isWaiting = false;
                    LostConnect();
                }
            }
        }

        public void LostConnect()
        {
            isWaiting = false;
            MyNetworkManager.Inst.Disconnect();
            Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("LOST_CONNECTION"), ScreenManager.Instance.LoadScreenLobby);
        }
    }
}
