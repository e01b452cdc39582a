/*
 * Plain record of a room: its id, its name and a MinMoney amount.
 */
using System;
using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class RoomConfig
    {
        public int RoomId { get; set; }
        public String RoomName { get; set; }
        public long MinMoney { get; set; }
    }
}
