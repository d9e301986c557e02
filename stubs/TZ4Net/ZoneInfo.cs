// Stand-in for the TZ4Net library (not served by any package registry here): only the zone
// conversion that the project calls, handed on to the framework's TimeZoneInfo.
using System;

namespace TZ4Net
{
    /// <summary>
    /// Converts wall-clock times between zones named by their Olson names, such as Europe/Rome.
    /// </summary>
    public class ZoneInfo
    {
        /// <summary>
        /// Returns the wall-clock time in toZone of the wall-clock time in fromZone.
        /// </summary>
        public static DateTime Convert(String fromZone, DateTime time, String toZone)
        {
            DateTime converted = TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(time, DateTimeKind.Unspecified),
                TimeZoneInfo.FindSystemTimeZoneById(fromZone), TimeZoneInfo.FindSystemTimeZoneById(toZone));
            return DateTime.SpecifyKind(converted, DateTimeKind.Unspecified);
        }
    }
}
