// Stand-in for a time server: answers NTP requests on UDP port 123 of 127.0.0.1 from this machine's
// clock, with the standard 48-byte mode-4 (server) reply of RFC 5905.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace CaltaVan.Portal
{
    class NtpServer : IDisposable
    {
        static readonly DateTime epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));
        readonly DateTime reference = DateTime.UtcNow;

        public NtpServer()
        {
            _ = Serve();
        }

        async Task Serve()
        {
            while (true)
            {
                UdpReceiveResult request;
                try
                {
                    request = await udp.ReceiveAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    continue;
                }
                DateTime received = DateTime.UtcNow;
                if (request.Buffer.Length < 48)
                    continue;

                byte[] reply = new byte[48];
                reply[0] = (byte)((request.Buffer[0] & 0x38) | 4); // no leap warning, the request's version, mode server
                reply[1] = 1;                                     // stratum: its own reference clock
                reply[2] = request.Buffer[2];                     // poll interval, as asked
                reply[3] = 0xEC;                                  // precision: 2^-20 s
                Encoding.ASCII.GetBytes("LOCL").CopyTo(reply, 12);
                WriteTimestamp(reply, 16, reference);
                Array.Copy(request.Buffer, 40, reply, 24, 8);     // origin: the client's transmit time
                WriteTimestamp(reply, 32, received);
                WriteTimestamp(reply, 40, DateTime.UtcNow);
                await udp.SendAsync(reply, reply.Length, request.RemoteEndPoint);
            }
        }

        // Seconds since 1900 and a 32-bit fraction, big-endian.
        static void WriteTimestamp(byte[] bytes, int offset, DateTime time)
        {
            long ticks = (time - epoch).Ticks;
            ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
            ulong fraction = ((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
            for (int i = 0; i < 4; i++)
            {
                bytes[offset + i] = (byte)(seconds >> (24 - 8 * i));
                bytes[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
            }
        }

        public void Dispose() => udp.Dispose();
    }
}
