
namespace DorreRix
{
    /// <summary>
    /// Manage the Jackpot
    /// </summary>
    public class JackpotManager
    {
        private static JackpotManager _instance;
        //Jackpot value of the Room classic, not super
        private long jackpotValueRoom1 = 0;
        //Jackpot value of the Room super, not classic 
        private long jackpotValueRoom2 = 0;
        //Jackpot Take percent for each gun
        public GunTakeJackpotPercentModel[] gunTakeJackpotInfo = null;
        /// <summary>
        /// Private constructor of the singleton
        /// </summary>
        private JackpotManager()
        {
            //default constructor this will be called only first time instance accessed
        }
        /// <summary>
        /// Get an instance of class if instance is null it will create instance 
        /// </summary>
        public static JackpotManager Instance
        {
            get
            {
                // The instance is created on first access, and every later access returns that
                // same object.
                if (_instance == null)
                {

                    _instance = new JackpotManager();

                }
                return _instance;
            }
        }
        /// <summary>
        /// Save the value of the jackpot in the room classic
        /// </summary>
        /// <param name="jackpotValue"></param>
        public void SetValueJackpotRoom1(long jackpotValue)
        {
            // This replaces the stored amount rather than adding to it. Both rooms read 0 until
            // set.
            this.jackpotValueRoom1 = jackpotValue;
        }
        /// <summary>
        /// save the value of the jackpot in the room super
        /// </summary>
        /// <param name="jackpotValue"></param>
        public void SetValueJackpotRoom2(long jackpotValue)
        {
            this.jackpotValueRoom2 = jackpotValue;
        }
        /// <summary>
        /// Get the value of the jackpot in the room classic
        /// </summary>
        public long GetValueJackpotRoom1()
        {
            return this.jackpotValueRoom1;
        }
        /// <summary>
        /// Get the value of the jackpot in the room super
        /// </summary>
        public long GetValueJackpotRoom2()
        {
            return this.jackpotValueRoom2;
        }
        /// <summary>
        /// Add the list gun take Jackpot percent
        /// </summary>
        /// <param name="gunTakeJackpotInfo"></param>
        public void AddListGunTakJackpot(GunTakeJackpotPercentModel[] gunTakeJackpotInfo)
        {
            // Only the array reference is stored, so changes the caller later makes to it show up
            // in lookups.
            this.gunTakeJackpotInfo = gunTakeJackpotInfo;
        }
        /// <summary>
        /// Get the Jackpot take rate of the given Gun type.
        /// Returns 1 when the gun is not in the list.
        /// </summary>
        /// <param name="gunId"></param>
        public double JackpotTakeRatePerGun(int gunId)
        {
            double takeJackpotPercent = 1;
            // The list must be set through AddListGunTakJackpot before this is called, or reading
            // Length on the null array throws. An empty list returns 1.
            for (int i = 0; i < gunTakeJackpotInfo.Length; i++)
            {
                // The loop never stops early, so if a gun id is listed twice, the last entry wins.
                if (gunTakeJackpotInfo[i].GunId == gunId)
                {
                    takeJackpotPercent = gunTakeJackpotInfo[i].TakeJackpotPercent;
                }
            }
            return takeJackpotPercent;
        }
    }
}
