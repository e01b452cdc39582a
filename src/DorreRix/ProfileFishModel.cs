/*
 * Parses a pipe-separated string into a fish type number and a value.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ProfileFishModel
    {
        public int fishType;
        public string value;

        /// <summary>
        /// "3|abc" gives fishType 3 and value "abc"; a missing pipe or a non-numeric first part
        /// throws.
        /// </summary>
        public ProfileFishModel(string data)
        {
            string[] content = data.Split('|');
            fishType = int.Parse(content[0]);
            value = content[1];
        }
    }
}
