namespace DorreRix
{
    /// <summary>
    /// A ranking's table as its link answers it.
    /// </summary>
    public class EventRankTable
    {
        public string[] Keys { get; set; }

        public string[] Values { get; set; }
    }
}
