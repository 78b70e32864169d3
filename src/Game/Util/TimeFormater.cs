/*
 * Formats seconds as minutes:seconds; 125 gives "02:05", 3600 gives "60:00".
 */
namespace Game.Util
{
    public class TimeFormater
    {
        // Seconds as "mm:ss".
        public static string Format(int seconds)
        {
            return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }
    }
}
