using System;

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Allowed flag values for querying for statistics data.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        /// <summary>
        /// Each category holds its own bit, so categories combine with bitwise OR; Connections |
        /// Cache | Cookies is 7.
        /// </summary>
        Connections = 1 << 0,
        Cache       = 1 << 1,
        Cookies     = 1 << 2,

        /// <summary>
        /// All sets all eight bits of the byte, not just the three named ones, so a test against
        /// All also matches bits that no member names.
        /// </summary>
        All = 0xFF
    }
}
