namespace MiniSlot
{
    /// <summary>
    /// Keys of a mini slot spin request.
    /// </summary>
    public enum MSTParameterCode
    {
        ROOM_TYPE = 1,
        SELECTED_LINE_ARRAY = 2,
    }
}
