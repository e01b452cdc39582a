using System.Reflection;

namespace MiniSlot
{
    /// <summary>
    /// One cell of a spin's 3x3 grid, as the server writes it: {"ItemId":5}.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class SlotCell
    {
        public int ItemId { get; set; }
    }
}
