using System.Collections.Generic;
using BaseNetWork;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DorreRix
{
    /// <summary>
    /// The background behind a room: an inner and an outer picture, shown while a room is played.
    /// </summary>
    public class BackgroundManager : Singleton<BackgroundManager>
    {
        private Image backgroundIn;
        private Image backgroundOut;

        private void Awake()
        {
            backgroundOut = new GameObject("BackgroundOut").AddComponent<Image>();
            backgroundOut.transform.SetParent(transform);
            backgroundIn = new GameObject("BackgroundIn").AddComponent<Image>();
            backgroundIn.transform.SetParent(transform);
        }

        /// <summary>
        /// A room gets one of the backgrounds at random; any other screen has none.
        /// </summary>
        public void Init(UI_SCREEN_CODE screenCode)
        {
            bool inGame = screenCode == UI_SCREEN_CODE.INGAME_NORMAL || screenCode == UI_SCREEN_CODE.INGAME_BOSS;
            gameObject.SetActive(inGame);
            if (inGame)
            {
                backgroundIn.sprite = PrefabControl.ImageBackgroundInGameIn(Random.Range(0, 3));
                backgroundOut.sprite = PrefabControl.ImageBackgroundInGameOut(Random.Range(0, 2));
            }
        }
    }

    /// <summary>
    /// Keeps the server's clock (ms) for the room: fish move by server time.
    /// </summary>
    public class SyncTimeControl : Singleton<SyncTimeControl>
    {
        private long offset;

        public long ServerTime
        {
            get { return ClientTime() + offset; }
        }

        public void SetServerTime(long serverTime)
        {
            offset = serverTime - ClientTime();
        }

        /// <summary>
        /// Key 1 is this client's time; the reply brings it back beside the server's.
        /// </summary>
        public void SendPing()
        {
            SendRequest.MST_Client_Send_Ping(new Dictionary<byte, object> { { 1, ClientTime() } });
        }

        /// <summary>
        /// Key 1 is the time the ping left, key 2 the server time; the server time is taken to be
        /// halfway along the round trip.
        /// </summary>
        public void HandlePing(OperationResponse operationResponse)
        {
            long sent = (long)operationResponse[1];
            long serverTime = (long)operationResponse[2];
            long now = ClientTime();
            offset = serverTime + (now - sent) / 2 - now;
        }

        private static long ClientTime()
        {
            return (long)(Time.realtimeSinceStartup * 1000);
        }
    }

    /// <summary>
    /// Sits on the play area: a touch or click there is a shot at that point, and auto fire
    /// shoots at the last point touched, or at the locked fish, as often as the gun allows.
    /// </summary>
    public class TouchManager : MonoBehaviour, IPointerDownHandler
    {
        public static TouchManager Instance;

        public GameLogic gameLogic;
        private bool isActive = true;
        private bool isAuto;
        private Vector3 lastTarget;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Update()
        {
            if (isAuto && isActive && gameLogic != null)
            {
                gameLogic.Shoot(lastTarget);
            }
        }

        /// <summary>
        /// The point is taken in the play area's own space.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (isActive && gameLogic != null)
            {
                lastTarget = (Vector3)eventData.position - transform.position;
                gameLogic.Shoot(lastTarget);
            }
        }

        /// <summary>
        /// Off while a popup is up.
        /// </summary>
        public void SetActive(bool isActive)
        {
            this.isActive = isActive;
        }

        public void ChangeAuto(bool isAuto)
        {
            this.isAuto = isAuto;
        }

        public void ClearFishTarget()
        {
            if (gameLogic != null)
            {
                gameLogic.ClearFishTarget();
            }
        }
    }
}
