/*
 * Turns each client action into one outgoing request: every static method hands its byte-keyed
 * dictionary, without reading or checking it, to MyNetworkManager.Inst.SendMessage along with one
 * fixed REQUEST_CODE and false. The caller builds the whole payload, and a null dictionary is
 * passed straight through. Only the shooting wrapper does anything else: it first calls
 * DorreRixCountTimeInGame._instance.OnCheckConnect, so that instance must exist before shots are
 * sent. All the other wrappers only need MyNetworkManager.Inst to be set.
 */
namespace BaseNetWork {
	using System.Collections.Generic;
	using DorreRix;

    /// <summary>
    /// Holds no state, so requests are sent through the static methods and no instance is needed.
    /// </summary>
    public class SendRequest {
		public SendRequest() {
		}

		/// <summary>
		/// Returns void right after the hand-off, so nothing here reports success or a reply. The
		/// same holds for every wrapper below.
		/// </summary>
		public static void MST_Client_Login(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_LOGIN, msg, false);
		}

		/// <summary>
		/// Uses the plain MST_CLIENT_CHAT code, while in-game chat goes through
		/// MST_CLIENT_INGAME_CHAT in MST_Client_Chat_Ingame.
		/// </summary>
		public static void MST_Client_Chat_Lobby(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_CHAT, msg, false);
		}
		public static void MST_Client_Join_Room(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_JOIN_ROOM, msg, false);
		}
		public static void MST_Client_Send_Ping(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_PING, msg, false);
		}
		public static void MST_Client_Chat_Ingame(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_INGAME_CHAT, msg, false);
		}
		/// <summary>
		/// Sends the message under MST_CLIENT_FISH_COLLISION. It is kept apart from the shooting
		/// codes below.
		/// </summary>
		public static void MST_Client_Fish_Collision(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_FISH_COLLISION, msg, false);
		}
		/// <summary>
		/// OnCheckConnect runs before the send. If _instance is null or that call throws, the shot
		/// request is never sent.
		/// </summary>
		public static void MST_Client_Shot_Ingame(Dictionary<byte, object> msg) {
			DorreRixCountTimeInGame._instance.OnCheckConnect ();
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_SHOOTING, msg, false);
		}
		/// <summary>
		/// Jackpot shots use their own code, MST_CLIENT_SHOOTING_JACKPOT, and skip the connection
		/// check that ordinary shots make.
		/// </summary>
		public static void MST_Client_Shooting_Jackpot(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_SHOOTING_JACKPOT, msg, false);
		}
		public static void MST_Client_LeaveRoom(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_LEAVE_ROOM, msg, false);
		}
		public static void MST_Client_Change_Gun(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_CHANGE_GUN, msg, false);
		}
		/// <summary>
		/// The request code is spelled SHOOTING_BOOM_FISH, unlike the method name, which matters
		/// when searching for it.
		/// </summary>
		public static void MST_Client_Shooting_Bomb_Fish(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_SHOOTING_BOOM_FISH, msg, false);
		}
		/// <summary>
		/// Maps to MST_CLIENT_USING_ITEM.
		/// </summary>
		public static void MST_Client_Use_Item(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_USING_ITEM, msg, false);
		}
		public static void MST_Client_Update_Room_Info(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_UPDATE_ROOM_INFO, msg, false);
		}
		public static void MST_Client_Telco_CashIn(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_TELCO_CASHIN, msg, false);
		}
		public static void MST_Client_Telco_CashOut(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_TELCO_CASHOUT, msg, false);
		}
		/// <summary>
		/// Maps to MST_CLIENT_GET_PLAYER_INFO, not a code named after this method.
		/// </summary>
		public static void MST_Client_Get_Info(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_GET_PLAYER_INFO, msg, false);
		}

		public static void MST_Client_Read_Mail(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_READ_MAIL, msg, false);
		}

		/// <summary>
		/// Mini poker spins go out as MST_CLIENT_MINIGAME_SPIN, whereas mini slot play uses
		/// MST_CLIENT_PLAY_MINISLOT in MST_Client_Play_Mini_Slot.
		/// </summary>
		public static void MST_Client_Spin_MiniPoker(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_MINIGAME_SPIN, msg, false);
		}

		public static void MST_Client_Jackpot_Info(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_JACKPOT_INFO, msg, false);
		}

		public static void MST_Client_Account_History(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_ACCOUNT_HISTORY, msg, false);
		}

		public static void MST_Client_Account_Telco_History(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_ACCOUNT_TELCO_HISTORY, msg, false);
		}

		public static void MST_Client_Rank_Take_Jackpot(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_RANK_TAKE_JACKPOT, msg, false);
		}

		/// <summary>
		/// Maps to MST_CLIENT_RANK_TOP_TAKE_JACKPOT. Its words come in a different order from the
		/// method name.
		/// </summary>
		public static void MST_Client_Top_Rank_Take_Jackpot(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_RANK_TOP_TAKE_JACKPOT, msg, false);
		}

		public static void MST_Client_Change_Password(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_CHANGE_PASSWORD, msg, false);
		}

		public static void MST_Client_Delete_Mail(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_DELETE_MAIL, msg, false);
		}

		public static void MST_Client_Update_PhoneNumber(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_UPDATE_PHONENUMBER, msg, false);
		}

		/// <summary>
		/// Sends MST_CLIENT_PLAY_JACKPOT_FREETURN. The non-jackpot free turn below has its own
		/// code.
		/// </summary>
		public static void MST_Client_Play_FreeTurn(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_PLAY_JACKPOT_FREETURN, msg, false);
		}

		public static void MST_Client_Play_Normal_FreeTurn(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_PLAY_NORMAL_FREETURN, msg, false);
		}

		public static void MST_Client_Play_Mini_Slot(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_PLAY_MINISLOT, msg, false);
		}

		/// <summary>
		/// This and the next method are paired jackpot-info queries that differ only in request
		/// code: MINISLOT_GETJACKPOTINFO here, MINIPOKER_GETJACKPOTINFO next.
		/// </summary>
		public static void MST_Client_Get_Jackpot_MiniSlot(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_MINISLOT_GETJACKPOTINFO, msg, false);
		}

		public static void MST_Client_Get_Jackpot_MiniPoker(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_MINIPOKER_GETJACKPOTINFO, msg, false);
		}

		public static void MST_Client_Get_Gun_Take_Jackpot_Percent(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_GET_GUN_TAKE_JACKPOT_PERCENT, msg, false);
		}

		/// <summary>
		/// History requests are split per game, MINISLOT here and MINIPOKER next, so each needs its
		/// own call.
		/// </summary>
		public static void MST_Client_Get_MiniSlot_History(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_GET_MINISLOT_HISTORY, msg, false);
		}

		public static void MST_Client_Get_MiniPoker_History(Dictionary<byte, object> msg) {
			MyNetworkManager.Inst.SendMessage(REQUEST_CODE.MST_CLIENT_GET_MINIPOKER_HISTORY, msg, false);
		}
	}
}
