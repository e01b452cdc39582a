/*
 * Lobby has value 0, so an unset EModeState field reads as Lobby.
 */
namespace DorreRix
{
	public enum EModeState
	{
		Lobby,
		Ingame,
	}
}
