/*
 * Holds mini-game room and card enums; only card values start above zero.
 */
namespace MiniGame
{
    public enum MINIGAME_ROOM_ID
    {
        NONE,
        TIEU_NONG,
        THUONG_NHAN,
        TROC_PHU,
    }
    public enum CARD_SUIT_TYPE
    {
        NONE,
        BICH,
        CHUON,
        RO,
        CO,
    }
    public enum CARD_VALUE_TYPE
    {
        /// <summary>
        /// Starts at 2 and adds one per name, so MUOI is 10 and A is 14; no member is 0.
        /// </summary>
        HAI = 2,
        BA,
        BON,
        NAM,
        SAU,
        BAY,
        TAM,
        CHIN,
        MUOI,
        J,
        Q,
        K,
        A,
    }
    public enum CARD_RESULT_TYPE
    {
        NONE,
        THUNG_PHA_SANH_DAI,
        THUNG_PHA_SANH,
        TU_QUY,
        CU_LU,
        THUNG,
        SANH,
        SAM_CO,
        HAI_DOI,
        DOI,
        BAI_CAO,
        DOI_BE
    }
}
