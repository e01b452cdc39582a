namespace DorreRix
{
    /// <summary>
    /// What the game server sends after login: the card lists for cash-in and cash-out and the
    /// guns of rooms 1 and 2.
    /// </summary>
    public class GameConfigServer
    {
        private static GameConfigServer instance;

        public CardTelcoTopup[] cardTopupInfosIn = new CardTelcoTopup[0];
        public CardTelcoTopup[] cardTopupInfosOut = new CardTelcoTopup[0];
        public GunConfigModel[] gunConfigModelRoom1 = new GunConfigModel[0];
        public GunConfigModel[] gunConfigModelRoom2 = new GunConfigModel[0];

        private GameConfigServer()
        {
        }

        /// <summary>
        /// The guns of a room of that ROOM_TYPE.
        /// </summary>
        public GunConfigModel[] GunsOfRoom(int roomType)
        {
            return roomType == (int)ROOM_TYPE.ROOM_TYPE_2 ? gunConfigModelRoom2 : gunConfigModelRoom1;
        }

        public static GameConfigServer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameConfigServer();
                }
                return instance;
            }
        }
    }
}
