namespace DorreRix
{
    /// <summary>
    /// The fish a death message names; the message carries the fish id as text.
    /// </summary>
    public class FishCollissionData
    {
        public int fishId;

        public FishCollissionData(string data)
        {
            fishId = int.Parse(data);
        }
    }
}
