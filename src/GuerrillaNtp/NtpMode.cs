namespace GuerrillaNtp
{
    /// <summary>
    ///     packet mode
    /// </summary>
    public enum NtpMode
    {
        /// <summary>
        ///     client packet
        /// </summary>
        Client = 3,

        /// <summary>
        ///     server packet
        /// </summary>
        Server = 4,
    }
}
