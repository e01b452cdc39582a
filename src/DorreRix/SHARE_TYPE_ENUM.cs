
/*
 * Gathers shared enums; most begin with NONE at 0, the value of an unset field, while a few start
 * at 1 or lack NONE.
 */
namespace DorreRix
{
    public enum ROOM_TYPE
    {
        NONE,
        ROOM_TYPE_1,
        ROOM_TYPE_2,
        ROOM_TYPE_3,
        BOSS,
    }
    public enum TYPE_SHOT
    {
        /// <summary>
        /// Counting starts at 1, so KEYBOARD, AUTO and TARGET are 2, 3 and 4, and the default 0 has
        /// no name.
        /// </summary>
        NORMAL = 1,
        KEYBOARD,
        AUTO,
        TARGET,
    }
    public enum ITEM_TYPE
    {
        /// <summary>
        /// Also starts at 1: AUTO 1, SPEED 2, TARGET 3, so ITEM_TYPE.AUTO and TYPE_SHOT.AUTO differ
        /// in value as well as type.
        /// </summary>
        AUTO = 1,
        SPEED,
        TARGET,
    }
    public enum STATE_ITEM
    {
        NONE,
        USED,
        COOL_DOWN
    }
    public enum NOTIFICATION_TYPE
    {
        NONE,
        BIG_FISH,
        BOOM_FISH,
        JACKPOT,
        ADMIN
    }
    public enum UI_SCREEN_CODE
    {
        LOGIN,
        LOBBY,
        LOBBY_BOSS,
        INGAME_NORMAL,
        INGAME_BOSS
    }
	public enum CONFIRM_CODE
	{
		NONE,
		SHOW_SHOP,
		DEFAULT,
		CLOSE_SHOP,
		OUT_GAME,
		SHOW_MAIL,
	}
	public enum MARK_TYPE
	{
        /// <summary>
        /// NONE is 1, not 0, so SHOW is 2, HIDE is 3 and an unset MARK_TYPE holds an unnamed 0.
        /// </summary>
        NONE = 1,
        SHOW,
        HIDE,
	}
    /// <summary>
    /// Unlike UI_SCREEN_CODE, this puts NONE first, shifting every name up by one: LOGIN is 1 here
    /// but 0 there.
    /// </summary>
    public enum SCREEN_CODE
    {
        NONE,
        LOGIN,
        LOBBY,
        LOBBY_BOSS,
        INGAME_NORMAL,
        INGAME_BOSS
    }
    public enum RANK_TYPE
    {
        NONE,
        TOP_JACKPOT,
        TAKE_JACKPOT,
    }
    public enum TELCO_LOG_TYPE
    {
        NONE,
        CASHIN,
        CASHOUT,
        ALL,
    }
    public enum HISTORY_TYPE
    {
        NONE,
        CASH_IN,
        CASH_OUT,
        PLAY_GAME,
    }
    public enum STATUS_CASH_IN
    {
        NONE,
        CARD,
        IAP,
    }
    public enum NSP_TYPE
    {
        NONE,
        VIETTEL,
        VINAPHONE,
        MOBIFONE,
        BIT
    }
    public enum STATUS_SHOP
    {
        NONE,
        CASH_IN,
        CASH_OUT
    }
    /// <summary>
    /// Internal, so usable only within its own assembly.
    /// </summary>
    internal enum COLOR_CHAT
    {
        NONE,
        YELLOW,
        RED,
        BLUE,
        GREEN,
        ORANGE,
        BLUR_YELLOW,
        BLUR_RED,
        BLUR_BLUE,
        BLUR_GREEN,
        BLUR_ORANGE,
        TAKE_JACKPOT
    }
    public enum CHAT_TYPE
    {
        NONE,
        CHAT,
        NOTIFY
    }
    public enum CHAT_TYPE_INGAME
    {
        NONE,
        CONTENT,
        EMOTICON
    }
    public enum EFeatureStatus
    {
        None = 0,
        Open = 1,
        Close = 2,
        CommingSoon = 3
    }
	public enum EFishStatus
	{
		NONE,
		PRE_CREATE,
		MOVE,
		FREEZE,
		SHOCK_WARE,
		REDUDANCY,
		PLAY_ANIMTION_DIE,
		DEATH
	}
}
