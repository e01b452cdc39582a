
/*----------------Note--------

	Namming Convention
	
		Namming of prefix in REQUEST_CODE
			MST_CLIENT: Request from client to server
			MST_SERVER: Response from server to client
	
-------------------------------*/

namespace BaseNetWork
{
    /// <summary>
    /// Every member has an explicit value, so reordering lines changes nothing; a member added
    /// without one takes the previous value plus one, e.g. placed right after MST_CLIENT_LOGIN it
    /// would become 2 and duplicate MST_CLIENT_CHAT.
    /// </summary>
    public enum REQUEST_CODE
    {
        //Data for request server
        //For request on server
        //Data 200 for request from client to server
        REQUEST_TAG = 200,// request from client to server,

        //Data 100 for request from client to server
        REQUEST_CODE = 100,// request from client to server

        /// <summary>
        /// Message codes here run from 1 to 40, well below 100 and 200, so none share a value with
        /// REQUEST_CODE.REQUEST_CODE or REQUEST_TAG.
        /// </summary>
        MST_CLIENT_LOGIN = 1,
        MST_CLIENT_CHAT = 2,
        MST_CLIENT_JOIN_ROOM = 3,
        MST_CLIENT_PING = 4,
        MST_CLIENT_SHOOTING = 5,
        MST_CLIENT_INGAME_CHAT = 6, 
        MST_CLIENT_FISH_COLLISION = 7,
        MST_CLIENT_CHANGE_GUN = 8,
        MST_CLIENT_LEAVE_ROOM = 9,
        MST_CLIENT_SHOOTING_JACKPOT = 10,
        MST_CLIENT_USING_ITEM = 11,
        MST_CLIENT_SHOOTING_BOOM_FISH = 12,
        /// <summary>
        /// 13 is unassigned; casting 13 to REQUEST_CODE still compiles but yields an unnamed value
        /// for which Enum.IsDefined returns false.
        /// </summary>
        MST_CLIENT_TELCO_CASHIN = 14,
        MST_CLIENT_TELCO_CASHOUT = 15,
        MST_CLIENT_UPDATE_ROOM_INFO = 16,
        MST_CLIENT_GET_PLAYER_INFO = 17,
        MST_CLIENT_READ_MAIL = 18,
        MST_CLIENT_MINIGAME_SPIN = 19,

        /// <summary>
        /// 20 and 21 are unassigned.
        /// </summary>
        MST_CLIENT_JACKPOT_INFO = 22,
        MST_CLIENT_ACCOUNT_HISTORY = 23,
        MST_CLIENT_ACCOUNT_TELCO_HISTORY = 24,
        MST_CLIENT_RANK_TAKE_JACKPOT = 25,
        MST_CLIENT_RANK_TOP_TAKE_JACKPOT = 26,
        MST_CLIENT_CHANGE_PASSWORD = 27,
        MST_CLIENT_DELETE_MAIL = 28,

        /// <summary>
        /// 29 is unassigned.
        /// </summary>
        MST_CLIENT_UPDATE_PHONENUMBER = 30,

        MST_CLIENT_PLAY_JACKPOT_FREETURN = 31,
        MST_CLIENT_PLAY_NORMAL_FREETURN = 32,

        MST_CLIENT_PLAY_MINISLOT = 33,
        MST_CLIENT_MINISLOT_GETJACKPOTINFO = 34,

        MST_CLIENT_MINIPOKER_GETJACKPOTINFO = 35,

        MST_CLIENT_GET_GUN_TAKE_JACKPOT_PERCENT = 36,

        /// <summary>
        /// 37 and 38 are unassigned.
        /// </summary>
        MST_CLIENT_GET_MINIPOKER_HISTORY = 39,
        MST_CLIENT_GET_MINISLOT_HISTORY = 40,
    }

    //Data for response from server
    public enum RESPONSE_CODE
    {
        /// <summary>
        /// CTP_TAG and CTP_OPERATION_CODE share the numbers 200 and 100 with REQUEST_TAG and
        /// REQUEST_CODE, but as members of a separate enum type they compare equal only after both
        /// are cast to int.
        /// </summary>
        CTP_TAG = 200,// response from server to client

        CTP_OPERATION_CODE = 100,// response from server to client

        /// <summary>
        /// Numbering is independent of REQUEST_CODE: login is 1 on both sides, yet MST_CLIENT_CHAT
        /// is 2 while MST_SERVER_CHAT is 4, so a response value cannot be derived from a request
        /// value.
        /// </summary>
        MST_SERVER_LOGIN = 1,
        MST_SERVER_CONFIRM_MESSAGE = 2,
        MST_SERVER_MESSAGE_SIGNLE_MESSAGE = 3,
        MST_SERVER_CHAT = 4,
        MST_SERVER_CHAT_LIST = 5,
        MST_SERVER_PLAYER_JOIN_ROOM = 6,
        MST_SERVER_ANOTHER_PLAYER_JOIN_ROOM = 7,
        MST_SERVER_CREATE_FISH = 8,
        MST_SERVER_PING = 9,
        MST_SERVER_INGAME_CHAT = 10,
        MST_SERVER_SHOOTING = 11,
        MST_SERVER_NOT_FIND_FISH = 12,
        MST_SERVER_FISH_DEATH = 13,
        MST_SERVER_CHANGE_GUN = 14,
        MST_SERVER_PLAYER_LEAVE_ROOM = 15,
        MST_SERVER_PLAYER_ANOTHER_LEAVEROOM = 16,
        /// <summary>
        /// 17 is unassigned, so the sequence jumps from 16 to 18.
        /// </summary>
        MST_SERVER_SEND_CLEAR_SPECIAL_FISH = 18,
        MST_SERVER_TAKE_JACKPOT = 19,
        MST_SERVER_REMOVE_JACKPOT = 20,
        MST_SERVER_TAKE_ITEM = 21,
        MST_SERVER_USING_ITEM = 22, //using item
        MST_SERVER_GET_ITEM_INFO = 23,
        MST_SERVER_TAKE_BOOM_FISH = 24,
        MST_SERVER_SEND_NOTIFICATION = 25,
        MST_SERVER_UPDATE_ROOM_INFO = 26,
        MST_SERVER_GET_PLAYER_INFO = 27,
        MST_SERVER_GET_ALLMAIL = 28,
        MST_SERVER_UPDATE_PLAYER_BALANCE = 29,
        MST_SERVER_CLEAR_ALL_NORMAL_FISH = 30,

        MST_SERVER_MINIPOKER_SPIN_RESPONSE = 31,

        MST_SERVER_NEW_MAIL = 32,
        MST_SERVER_CASHOUT_NOTIFICATION = 33,
        MST_SERVER_JACKPOT_INFO = 34,
        MST_SERVER_ACCOUNT_HISTORY = 35,
        MST_SERVER_NOTIFICATION_LOBBY_INFO = 36,
        MST_SERVER_TOPUP_INFO = 37,
        MST_SERVER_GUN_INFO = 38,
        MST_SERVER_TELCO_HISTORY = 39,
        MST_SERVER_TAKE_JACKPOT_RANK = 40,
        MST_SERVER_TOP_TAKE_JACKPOT_RANK = 41,
        MST_SERVER_DELETE_MAIL_RESPONSE = 42,
        /// <summary>
        /// 43 is unassigned.
        /// </summary>
        MST_SERVER_UPDATE_PHONENUMBER = 44,
        MST_SERVER_TAKE_JACKPOT_FREETURN = 45,
        MST_SERVER_GET_CURRENT_JACKPOT_FREETURN = 46,
        MST_SERVER_PLAY_JACKPOT_FREETURN = 47,
        MST_SERVER_TAKE_NORMAL_FREETURN = 48,
        MST_SERVER_GET_CURRENT_NORMAL_FREETURN = 49,
        MST_SERVER_PLAY_NORMAL_FREETURN = 50,

        MST_SERVER_MINISLOT_PLAY_SPIN = 51,
        MST_SERVER_MINISLOT_JACKPOT_INFO = 52,

        MST_SERVER_MINIPOKER_JACKPOT_INFO = 53,

        MST_SERVER_GUN_TAKE_JACKPOT_PERCENT_INFO = 54,

        /// <summary>
        /// 55 is unassigned.
        /// </summary>
        MST_SERVER_MINIPOKER_HISTORY = 56,
        MST_SERVER_MINISLOT_HISTORY = 57,

        /// <summary>
        /// 58 is the highest value in RESPONSE_CODE apart from CTP_OPERATION_CODE and CTP_TAG.
        /// </summary>
        MST_SERVER_GET_FEATURE_CONFIG = 58,

    }
}
