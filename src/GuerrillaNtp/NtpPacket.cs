using System;

namespace GuerrillaNtp
{
    /// <summary>
    /// One 48-byte NTP packet in the RFC 5905 layout. Timestamps are big-endian seconds since
    /// 1900-01-01 UTC followed by a 32-bit fraction of a second; an all-zero timestamp reads as null.
    /// </summary>
    public class NtpPacket
    {
        private static readonly DateTime epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public byte[] Bytes { get; private set; }

        /// <summary>
        /// A client request: leap indicator 0, version 4, mode client.
        /// </summary>
        public NtpPacket() : this(new byte[48])
        {
            Bytes[0] = (byte)(((int)NtpLeapIndicator.NoWarning << 6) | (4 << 3) | (int)NtpMode.Client);
        }

        public NtpPacket(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 48)
                throw new ArgumentException("An NTP packet has at least 48 bytes.", nameof(bytes));
            Bytes = bytes;
        }

        public DateTime? ReferenceTimestamp => GetTimestamp(16);

        public DateTime? OriginTimestamp
        {
            get { return GetTimestamp(24); }
            set { SetTimestamp(24, value); }
        }

        /// <summary>
        /// The client's own receive time; it is not part of the packet on the wire.
        /// </summary>
        public DateTime? DestinationTimestamp { get; set; }

        /// <summary>
        /// ((T2 - T1) + (T3 - T4)) / 2: T1 origin, T2 server receive, T3 server transmit, T4
        /// destination.
        /// </summary>
        public TimeSpan CorrectionOffset
        {
            get
            {
                TimeSpan sum = (GetTimestamp(32).Value - OriginTimestamp.Value) + (GetTimestamp(40).Value - DestinationTimestamp.Value);
                return TimeSpan.FromTicks(sum.Ticks / 2);
            }
        }

        private DateTime? GetTimestamp(int offset)
        {
            ulong seconds = ReadUInt32(offset);
            ulong fraction = ReadUInt32(offset + 4);
            if (seconds == 0 && fraction == 0)
                return null;
            return epoch.AddTicks((long)(seconds * TimeSpan.TicksPerSecond + (fraction * TimeSpan.TicksPerSecond >> 32)));
        }

        private void SetTimestamp(int offset, DateTime? value)
        {
            ulong ticks = value.HasValue ? (ulong)(value.Value.ToUniversalTime() - epoch).Ticks : 0;
            WriteUInt32(offset, ticks / TimeSpan.TicksPerSecond);
            WriteUInt32(offset + 4, ((ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond);
        }

        private ulong ReadUInt32(int offset)
        {
            return (ulong)Bytes[offset] << 24 | (ulong)Bytes[offset + 1] << 16 | (ulong)Bytes[offset + 2] << 8 | Bytes[offset + 3];
        }

        private void WriteUInt32(int offset, ulong value)
        {
            for (int i = 0; i < 4; i++)
                Bytes[offset + i] = (byte)(value >> (24 - 8 * i));
        }
    }
}
