/*
 * Sends NTP requests over UDP to one server and returns the parsed reply with the local send and
 * receive times attached, so the caller can work out the clock offset. Each constructor resolves
 * or takes the server endpoint, creates a connected UdpClient with a 4-second receive timeout and
 * keeps the endpoint, and the query methods reuse that socket. Query blocks, QueryAsync awaits,
 * and GetCorrectionOffset wraps a default Query. Dispose closes the socket and clears the
 * endpoint, after which the client cannot be used.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Linq;

namespace GuerrillaNtp
{
    public class NtpClient : IDisposable
    {
        private readonly UdpClient UdpClient;
        /// <summary>
        /// Receive timeout in milliseconds, applied by every constructor: 4000 ms, or 4 seconds.
        /// </summary>
        private const int requestTimeout = 4000;
        protected IPEndPoint endpoint;

        /// <summary>
        /// Maps to the socket's ReceiveTimeout in milliseconds. Values under 1 ms throw, and a
        /// value of 2.5 seconds is stored as 2500.
        /// </summary>
        public TimeSpan Timeout
        {
            get
            {
                return TimeSpan.FromMilliseconds(UdpClient.Client.ReceiveTimeout);
            }
            set
            {
                if (value < TimeSpan.FromMilliseconds(1))
                    throw new ArgumentOutOfRangeException();

                if (UdpClient != null)
                    UdpClient.Client.ReceiveTimeout = Convert.ToInt32(value.TotalMilliseconds);
            }
        }


        public NtpClient(IPEndPoint endpoint)
        {
            UdpClient = new UdpClient();
            UdpClient.Client.ReceiveTimeout = requestTimeout;
            // Connect on a UDP socket sends nothing; it only sets the default remote, so Send
            // needs no address.
            UdpClient.Connect(endpoint);
            this.endpoint = endpoint;
        }

        public NtpClient(IPAddress address, int port = 123)
        :this(new IPEndPoint(address, port)) { }

        /// <summary>
        /// Only the first resolved address is used. If the lookup throws or returns no address, no
        /// socket is created, the client is disposed, and the error goes to the caller.
        /// </summary>
        public NtpClient(string host, int port = 123) 
        {
            try
            {
                var addresses = Dns.GetHostAddresses(host);

                if (addresses.Length != 0 )
                {
                    var hostEndpoint = new IPEndPoint(addresses.First(), port);
                    UdpClient = new UdpClient();
                    UdpClient.Client.ReceiveTimeout = requestTimeout;
                    UdpClient.Connect(hostEndpoint);
                    endpoint = hostEndpoint;
                }
                else
                    throw new SocketException((int)SocketError.HostNotFound);

            }
            catch(Exception)
            {
                Dispose();
                throw;
            }
        }



        public void Dispose()
        {
            endpoint = null;            
            UdpClient?.Close();
        }

        public TimeSpan GetCorrectionOffset()
        {

            return Query().CorrectionOffset;
        }
        
  

        public NtpPacket Query(NtpPacket request)
        {
            UdpClient.Send(request.Bytes, request.Bytes.Length);

            // Receive overwrites only this local copy with the sender's address, so the endpoint
            // field is left unchanged. Receive blocks until a reply arrives or the timeout throws
            // a SocketException.
            var response = endpoint;

            // The reply keeps the request's origin time and is stamped with its arrival time. NTP
            // needs these two times, together with the server's receive and transmit times, to
            // compute the offset.
            return new NtpPacket(UdpClient.Receive(ref response)) { 
                OriginTimestamp = request.OriginTimestamp,
                DestinationTimestamp = DateTime.UtcNow
            };
        }

      
        public async Task<NtpPacket> QueryAsync(NtpPacket request)
        {
            await UdpClient.SendAsync(request.Bytes, request.Bytes.Length).ConfigureAwait(false);

            // The socket's ReceiveTimeout applies only to synchronous receives, so this wait is
            // bounded by it here, and ends as a synchronous Receive does when no reply comes.
            var receive = UdpClient.ReceiveAsync();
            if (await Task.WhenAny(receive, Task.Delay(UdpClient.Client.ReceiveTimeout)).ConfigureAwait(false) != receive)
                throw new SocketException((int)SocketError.TimedOut);
            var response = await receive.ConfigureAwait(false);

            return new NtpPacket(response.Buffer) {
                OriginTimestamp = request.OriginTimestamp,
                DestinationTimestamp = DateTime.UtcNow
            };
        }


        public NtpPacket Query()
        {

            // The origin time is taken just before sending, so the measured round trip starts
            // here.
            return Query(new NtpPacket() { OriginTimestamp = DateTime.UtcNow });
        }
    }
}
