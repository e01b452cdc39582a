/*
 * Two plain records for ranking events. EventRankingData holds an index, a title, a link string
 * and a list of EventRankDetailData. Each EventRankDetailData gives integer position and size
 * values for a header area and a content area, an integer alignment code and two name strings.
 * Neither class initializes its list, so listContent stays null until set.
 */
using System.Collections.Generic;
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class EventRankDetailData
    {
        public EventRankDetailData()
        {

        }

        /// <summary>
        /// Copies its eleven arguments into the same-named properties; all nine numeric arguments
        /// are int, so the compiler cannot catch two of them swapped.
        /// </summary>
        public EventRankDetailData(int headerPosX, int headerPosY, int headerSizeX, int headerSizeY, int contentPosX, int contentPosY, int contentSizeX, int contentSizeY, int alignmentContent, string headerName, string contentObjectName)
        {
            this.headerPosX = headerPosX;
            this.headerPosY = headerPosY;
            this.headerSizeX = headerSizeX;
            this.headerSizeY = headerSizeY;
            this.contentPosX = contentPosX;
            this.contentPosY = contentPosY;
            this.contentSizeX = contentSizeX;
            this.contentSizeY = contentSizeY;
            this.alignmentContent = alignmentContent;
            this.headerName = headerName;
            this.contentObjectName = contentObjectName;
        }
        public int headerPosX { get; set; }
        public int headerPosY { get; set; }
        public int headerSizeX { get; set; }
        public int headerSizeY { get; set; }
        public int contentPosX { get; set; }
        public int contentPosY { get; set; }
        public int contentSizeX { get; set; }
        public int contentSizeY { get; set; }
        public int alignmentContent { get; set; }
        public string headerName { get; set; }
        public string contentObjectName { get; set; }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class EventRankingData
    {
        public int index { get; set; }

        public string title { get; set; }

        public string link { get; set; }

        public List<EventRankDetailData> listContent { get; set; }
    }
}
