namespace GuerrillaNtp
{
    /// <summary>
    ///     Warning of an impending leap second to be inserted/deleted in the last minute of the current day.
    /// </summary>
    public enum NtpLeapIndicator
    {
        /// <summary>
        ///     No warning.
        /// </summary>
        NoWarning = 0,


        /// <summary>
        ///     Last minute has 61 seconds.
        /// </summary>
        LastMinuteHas61Seconds = 1,


        /// <summary>
        ///     Last minute has 59 seconds
        /// </summary>
        LastMinuteHas59Seconds = 2,


        /// <summary>
        ///     Unknown (clock not synchronized).
        /// </summary>
        Unknown = 3
    }
}
