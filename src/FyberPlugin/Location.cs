/*
 * Holds two settable double properties, Long and Lat, with no validation or range checks.
 */
namespace FyberPlugin
{
    public class Location
    {
        public double Long { get; set; }
        public double Lat { get; set; }
    }
}
