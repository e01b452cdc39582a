/*
 * None is 0 and the default; Lobby is 1 and Lobby_Boss is 2.
 */
namespace DorreRix.Lobby
{
    public enum ROOM_STATUS
    {
        None,
        Lobby,
        Lobby_Boss
    }
}
