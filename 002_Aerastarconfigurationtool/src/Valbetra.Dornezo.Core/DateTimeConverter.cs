using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Converts between <see cref="DateTime"/> and the board's unix time stamps (seconds since 1970-01-01 UTC).
    /// </summary>
    public static class DateTimeConverter
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime UnixTimeStampToDateTime(this double unixTimeStamp)
        {
            return Epoch.AddSeconds(unixTimeStamp).ToLocalTime();
        }

        public static uint ConvertToUnixTimestamp(this DateTime date)
        {
            return (uint)Math.Floor((date.ToUniversalTime() - Epoch).TotalSeconds);
        }
    }
}
