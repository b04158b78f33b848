/*
 * Checks the NTP packet and client types: the offset worked out from a hand-built server reply,
 * the bytes of a fresh request, and the client's errors for a host that cannot be resolved and for
 * a server that stays silent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GuerrillaNtp;
using Xunit;

namespace CaltaVan.Tests
{
    public class NtpPacketTests
    {
        static readonly DateTime epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Seconds since 1900 and a 32-bit fraction, big-endian, as RFC 5905 writes them.
        static void WriteTimestamp(byte[] bytes, int offset, DateTime time)
        {
            long ticks = (time - epoch).Ticks;
            ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
            // The fraction is the part of a second scaled to 2^32; 0.25 s is 2,500,000 ticks, and
            // (2,500,000 << 32) / 10,000,000 gives 2^30.
            ulong fraction = ((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
            for (int i = 0; i < 4; i++)
            {
                // Byte i takes bits 24 - 8i of each value, so the most significant byte comes
                // first.
                bytes[offset + i] = (byte)(seconds >> (24 - 8 * i));
                bytes[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
            }
        }

        [Fact]
        public void Reply_gives_the_offset_between_the_clocks()
        {
            // The server's clock is 5 s ahead; each way takes 250 ms.
            DateTime sent = new DateTime(2026, 12, 14, 8, 0, 0, DateTimeKind.Utc);
            byte[] reply = new byte[48];
            // 0x24 sets leap indicator 0, version 4 and mode 4 (server); bytes 16, 32 and 40 hold
            // the reference, receive and transmit timestamps.
            reply[0] = 0x24;
            WriteTimestamp(reply, 16, sent.AddSeconds(-60));
            WriteTimestamp(reply, 32, sent.AddSeconds(5.25));
            WriteTimestamp(reply, 40, sent.AddSeconds(5.5));

            NtpPacket packet = new NtpPacket(reply) { OriginTimestamp = sent, DestinationTimestamp = sent.AddSeconds(0.75) };

            // The offset is ((T2 - T1) + (T3 - T4)) / 2 = (5.25 + (5.5 - 0.75)) / 2 = 5 s.
            Assert.Equal(TimeSpan.FromSeconds(5), packet.CorrectionOffset);
            Assert.Equal(sent.AddSeconds(-60), packet.ReferenceTimestamp);
            Assert.Equal(sent, packet.OriginTimestamp);
        }

        [Fact]
        public async Task Client_reports_a_host_it_cannot_resolve_and_a_server_that_never_answers()
        {
            // The .invalid domain never resolves, and the constructor resolves the name at once,
            // so it throws there.
            Assert.ThrowsAny<SocketException>(() => new NtpClient("no-such-host.invalid"));

            using UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            using NtpClient client = new NtpClient(IPAddress.Loopback, ((IPEndPoint)silent.Client.LocalEndPoint).Port) { Timeout = TimeSpan.FromMilliseconds(300) };
            // The bound socket on a free loopback port never replies, so the 300 ms timeout must
            // end the query.
            Task<NtpPacket> query = client.QueryAsync(new NtpPacket());
            // The 5 s delay guards against a query that never finishes; the query must win the
            // race.
            Assert.Same(query, await Task.WhenAny(query, Task.Delay(5000)));
            await Assert.ThrowsAsync<SocketException>(() => query);
        }

        [Fact]
        public void Request_is_a_version_4_client_packet_without_timestamps()
        {
            NtpPacket request = new NtpPacket();

            Assert.Equal(48, request.Bytes.Length);
            // 0x23 sets leap indicator 0, version 4 and mode 3 (client).
            Assert.Equal(0x23, request.Bytes[0]);
            Assert.Null(request.ReferenceTimestamp);
            Assert.Null(request.OriginTimestamp);
        }
    }
}
