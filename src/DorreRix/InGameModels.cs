using System.Collections.Generic;
using System.Reflection;

namespace DorreRix
{
    /// <summary>
    /// A player in a room.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ActorProperties
    {
    }

    /// <summary>
    /// The room a player joins.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class RoomProperties
    {
    }

    /// <summary>
    /// A fish of the room.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class DorreRixperties
    {
    }

    /// <summary>
    /// A player's item.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ItemModel
    {
    }

    /// <summary>
    /// The table of fish types and their prefab index, from Resources/MapObject.
    /// </summary>
    public class MapObject
    {
        public Dictionary<string, FishMapInfo> fish;

        public class FishMapInfo
        {
            public int type;
            public int index;
        }
    }
}
