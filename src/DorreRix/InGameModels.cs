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
        public int AccountId { get; set; }
        public string NickName { get; set; }
        public long Balance { get; set; }
        /// <summary>
        /// 0 to 3: bottom left, bottom right, top right, top left.
        /// </summary>
        public int Seat { get; set; }
        /// <summary>
        /// 1 to 8, an index into the room's gun list.
        /// </summary>
        public int GunId { get; set; }
    }

    /// <summary>
    /// The room a player joins; RoomType is a ROOM_TYPE and picks the room's gun prices.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class RoomProperties
    {
        public int RoomId { get; set; }
        public int RoomType { get; set; }
    }

    /// <summary>
    /// A fish of the room. It sets off at CreateTime (server time, ms) and goes along Path, the
    /// points x0, y0, x1, y1... of the play area, in LiveTime ms.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class FishProperties
    {
        public int FishId { get; set; }
        public int FishType { get; set; }
        public float[] Path { get; set; }
        public long CreateTime { get; set; }
        public long LiveTime { get; set; }
    }

    /// <summary>
    /// A player's item: ItemId is an ITEM_TYPE, State a STATE_ITEM, and Time the seconds left of
    /// that state (its use, then its cool-down).
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ItemModel
    {
        public int ItemId { get; set; }
        public int Number { get; set; }
        public int State { get; set; }
        public int Time { get; set; }
    }

    /// <summary>
    /// A shot: the client sends its bullet id and aim (and the locked fish, if any); the server
    /// adds the player and gun and sends it to the room.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class ShotModel
    {
        public int PlayerId { get; set; }
        public int BulletId { get; set; }
        public int GunId { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public int FishId { get; set; }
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
