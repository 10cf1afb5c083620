namespace BedBuddy.Model
{
    /// <summary>
    /// Sunrise and sunset for today, as answered by the sun service
    /// </summary>
    public class SunInformation
    {
        public string sunrise { get; set; }
        public string sunset { get; set; }
    }
}
