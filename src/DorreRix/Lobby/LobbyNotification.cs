namespace DorreRix.Lobby
{
    /// <summary>
    /// One notice of the lobby's running banner, as the server words it.
    /// </summary>
    public class LobbyNotification
    {
        public string content;

        public LobbyNotification(string data)
        {
            content = data;
        }
    }
}
