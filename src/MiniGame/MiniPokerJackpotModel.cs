/*
 * JSON model of one room's jackpot; UpdateJackpot uses RoomTypeId to pick the room.
 */
using System.Reflection;

namespace MiniGame
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class MiniPokerJackpotModel
    {
        public int RoomTypeId { get; set; }
        public long JackpotValue { get; set; }
        public long JackpotInitValue { get; set; }
    }
}
