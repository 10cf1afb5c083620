namespace BedBuddy.Model
{
    /// <summary>
    /// Position of the user, as answered by the geo-IP service
    /// </summary>
    public class Position
    {
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
}
