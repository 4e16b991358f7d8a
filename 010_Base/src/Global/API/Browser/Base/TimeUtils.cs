using System;

namespace Global.Browser
{
    public static class TimeUtils
    {
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Local time of a Unix timestamp in seconds
        /// </summary>
        public static DateTime FromSecondsSinceEpoch(double seconds) => UnixEpoch.AddSeconds(seconds).ToLocalTime();

        /// <summary>
        /// Turns a Unix timestamp in milliseconds or microseconds into seconds; seconds stay as they are
        /// </summary>
        public static double NormalizeToUnixSeconds(double timestamp)
        {
            var abs = Math.Abs(timestamp);
            if (abs >= 1e14) return timestamp / 1e6;
            if (abs >= 1e11) return timestamp / 1e3;
            return timestamp;
        }
    }
}
