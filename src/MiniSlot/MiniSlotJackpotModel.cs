/*
 * Holds one room's jackpot entry, parsed from JSON in MiniSlotView.UpdateJackpot; RoomId counts
 * from 1.
 */
namespace MiniSlot
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    public class MiniSlotJackpotModel
    {
        public int RoomId { get; set; }
        public long JackpotValue { get; set; }
        public long JackpotInit { get; set; }
    }
}
