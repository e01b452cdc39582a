/*
 * Describes one piece of event content: a type code, a data string, an integer size and a float
 * position. The parameterless constructor leaves every property at its default, while the other
 * copies its six arguments, in order, into the matching properties.
 */
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class EventContentData
    {
        public EventContentData()
        {

        }

        public EventContentData(int typeContent, string data, int sizeX, int sizeY, float positionX, float positionY)
        {
            this.typeContent = typeContent;
            this.data = data;
            this.sizeX = sizeX;
            this.sizeY = sizeY;
            this.positionX = positionX;
            this.positionY = positionY;
        }

        public int typeContent { get; set; }
        public string data { get; set; }
        public int sizeX { get; set; }
        public int sizeY { get; set; }
        public float positionX { get; set; }
        public float positionY { get; set; }
    }
}
