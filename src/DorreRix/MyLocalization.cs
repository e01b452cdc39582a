using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorreRix
{
    /// <summary>
    /// The texts of the player's language, from the table that the web API's config carries.
    /// </summary>
    public static class MyLocalization
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// cfg is a JSON object from key to text.
        /// </summary>
        public static void ReadLocalizationCfg(string cfg)
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(cfg);
        }

        /// <summary>
        /// A key the table lacks is shown as it is.
        /// </summary>
        public static string GetText(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
