/*
 * One event entry: an index, a title and its list of content items, which stays null until
 * assigned.
 */
using System.Collections.Generic;
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class EventGameData
    {
        public EventGameData()
        {

        }
        public int index { get; set; }

        public string title { get; set; }

        public List<EventContentData> listContent { get; set; }
    }
}
