/*
 * Keeps one TCP PhotonPeer to the game server and services it from Update, so its status and reply
 * callbacks run on the main thread inside Service. Requests go out as one custom operation, with
 * the request's code added under REQUEST_TAG. Replies are read by the code under CTP_TAG and
 * passed to TogetherLogicManager and MiniGameLogicManager for their sets; any other reply goes to
 * the in-game or lobby manager, chosen by the current screen. connected follows the peer's status,
 * and leaving tells a disconnect asked for by HandleDisconnect apart from a dropped link, which
 * alone calls LostConnect.
 */
using System;
using System.Collections.Generic;
using BaseConnect;
using BaseInterface;
using DorreRix;
using ExitGames.Client.Photon;
using MiniGame;
using UnityEngine;

namespace BaseNetWork
{
    /// <summary>
    /// The game server link: a scene object that services the peer every frame and hands each
    /// reply, on the main thread, to the logic managers that act on it.
    /// </summary>
    public class MyNetworkManager : MonoBehaviour, IMyNetwork, IPhotonPeerListener
    {
        public static MyNetworkManager Inst;

        /// <summary>
        /// Replies that TogetherLogicManager takes, whatever the screen.
        /// </summary>
        private static readonly HashSet<RESPONSE_CODE> TogetherCodes = new HashSet<RESPONSE_CODE>
        {
            RESPONSE_CODE.MST_SERVER_LOGIN, RESPONSE_CODE.MST_SERVER_CONFIRM_MESSAGE, RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE,
            RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE, RESPONSE_CODE.MST_SERVER_NEW_MAIL, RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION,
            RESPONSE_CODE.MST_SERVER_TOPUP_INFO, RESPONSE_CODE.MST_SERVER_GUN_INFO, RESPONSE_CODE.MST_SERVER_DELETE_MAIL_RESPONSE,
            RESPONSE_CODE.MST_SERVER_UPDATE_PHONENUMBER, RESPONSE_CODE.MST_SERVER_GUN_TAKE_JACKPOT_PERCENT_INFO, RESPONSE_CODE.MST_SERVER_GET_FEATURE_CONFIG,
        };

        /// <summary>
        /// Replies of the lobby's mini games.
        /// </summary>
        private static readonly HashSet<RESPONSE_CODE> MiniGameCodes = new HashSet<RESPONSE_CODE>
        {
            RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE, RESPONSE_CODE.MST_SERVER_MINISLOT_PLAY_SPIN, RESPONSE_CODE.MST_SERVER_MINISLOT_JACKPOT_INFO,
            RESPONSE_CODE.MST_SERVER_MINIPOKER_JACKPOT_INFO, RESPONSE_CODE.MST_SERVER_MINIPOKER_HISTORY, RESPONSE_CODE.MST_SERVER_MINISLOT_HISTORY,
        };

        private PhotonPeer peer;
        /// <summary>
        /// Taken from CONFIG when the object is made; ChangeConnectString replaces it for the next
        /// HandleConnect.
        /// </summary>
        private string connectString = CONFIG.GAME_SERVER_ADDRESS;
        /// <summary>
        /// Kept after use, so it runs again on every later successful connect until it is replaced.
        /// </summary>
        private Action afterConnect;
        private bool connected;
        private bool leaving;

        private void Awake()
        {
            Inst = this;
            peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        }

        private void Update()
        {
            peer.Service();
        }

        private void OnDestroy()
        {
            peer.Disconnect();
        }

        public bool IsConnecting
        {
            // True only between the peer's Connect status and the next other status or
            // HandleDisconnect, not while a connection attempt is still pending.
            get { return connected; }
        }

        bool IMyNetwork.IsConnecting()
        {
            return IsConnecting;
        }

        public void HandleConnect()
        {
            // Cleared so that a drop on this new link counts as lost, not as leaving.
            leaving = false;
            peer.Connect(connectString, "DorreRix");
        }

        public void HandleDisconnect()
        {
            // Set before Disconnect so the status change it causes does not show the
            // lost-connection popup.
            leaving = true;
            connected = false;
            peer.Disconnect();
        }

        public void Disconnect()
        {
            HandleDisconnect();
        }

        public void SetConnectCallback(Action afterConnect)
        {
            this.afterConnect = afterConnect;
        }

        public void ChangeConnectString(string connectString)
        {
            this.connectString = connectString;
        }

        /// <summary>
        /// A request is the REQUEST_CODE operation, with its own code under REQUEST_TAG.
        /// </summary>
        public void SendMsg(REQUEST_CODE requestCode, Dictionary<byte, object> msgData, bool sendReliable = false)
        {
            // The caller's dictionary is changed: REQUEST_TAG is added to it, or overwritten,
            // before sending.
            msgData[(byte)REQUEST_CODE.REQUEST_TAG] = (int)requestCode;
            peer.OpCustom((byte)REQUEST_CODE.REQUEST_CODE, msgData, sendReliable);
        }

        public void SendMessage(REQUEST_CODE requestCode, Dictionary<byte, object> msgData, bool sendReliable)
        {
            SendMsg(requestCode, msgData, sendReliable);
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            if (statusCode == StatusCode.Connect)
            {
                connected = true;
                if (afterConnect != null)
                {
                    afterConnect();
                }
                return;
            }
            // Any status other than Connect, errors and timeouts included, marks the link down.
            connected = false;
            if (!leaving)
            {
                DorreRixCountTimeInGame._instance.LostConnect();
            }
        }

        /// <summary>
        /// TogetherLogicManager and MiniGameLogicManager take their own codes; any other reply goes
        /// to the in-game router in a room (the join reply, which makes the room, too) and to the
        /// lobby router elsewhere.
        /// </summary>
        public void OnOperationResponse(OperationResponse operationResponse)
        {
            RESPONSE_CODE code = (RESPONSE_CODE)operationResponse[(byte)RESPONSE_CODE.CTP_TAG];
            bool together = TogetherCodes.Contains(code);
            bool miniGame = MiniGameCodes.Contains(code);
            // The sets overlap: MST_SERVER_MINIPOKER_SPIN_RESPONSE is in both, so it goes to both
            // managers, and a code in either set never reaches the screen routers.
            if (together)
            {
                TogetherLogicManager.Instance.TogetherHandleResponse(operationResponse);
            }
            if (miniGame)
            {
                MiniGameLogicManager.Instance.MiniGameHandleResponse(operationResponse);
            }
            if (!together && !miniGame)
            {
                SCREEN_CODE screen = ScreenManager.Instance.currentScreen;
                // A reply outside both sets goes to InGameLogicManager during INGAME_NORMAL or
                // INGAME_BOSS; on any other screen, only MST_SERVER_PLAYER_JOIN_ROOM goes there.
                if (screen == SCREEN_CODE.INGAME_NORMAL || screen == SCREEN_CODE.INGAME_BOSS || code == RESPONSE_CODE.MST_SERVER_PLAYER_JOIN_ROOM)
                {
                    InGameLogicManager.Instance.InGameHandleResponse(operationResponse);
                }
                else
                {
                    OutGameLogicManager.Instance.OutGameHandleResponse(operationResponse);
                }
            }
        }

        public void OnEvent(EventData eventData)
        {
        }

        public void DebugReturn(DebugLevel level, string message)
        {
            // Every level the peer reports is logged alike, as a plain Debug.Log.
            Debug.Log(message);
        }
    }
}
