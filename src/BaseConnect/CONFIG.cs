using System;

namespace BaseConnect
{
    /// <summary>
    /// Client settings. The web API and game server addresses point at this machine unless the
    /// environment settings GAME_WEB_API_URL and GAME_SERVER_ADDRESS say otherwise; the other URLs
    /// come from the config the web API serves.
    /// </summary>
    public static class CONFIG
    {
        public static string CLIENT_VERSION = "1.0.0";
        public static string WEB_API_URL = Setting("GAME_WEB_API_URL", "http://127.0.0.1:8080");
        public static string GAME_SERVER_ADDRESS = Setting("GAME_SERVER_ADDRESS", "127.0.0.1:5055");
        public static string CONFIG_AUTHEN_URL = WEB_API_URL + "/api/config";
        public static string CONFIG_GAME_URL;
        public static string LIST_PRODUCT;
        public static string CREATE_IAP_ORDER;
        public static string CONFIRM_IAP_ORDER;
        public static string ANDROID_URL;
        public static string IOS_URL;
        public static string HOTLINE;

        /// <summary>
        /// AES key and IV of the web API's bodies.
        /// </summary>
        public const string WEB_API_KEY = "4f1c9a7e2b6d8053c1e7a9f4b2d6e803";
        public const string WEB_API_IV = "9b3e5a1c7d2f4068";

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }
    }
}
