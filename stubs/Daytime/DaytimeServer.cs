// Stand-in for the NIST time servers: a daytime-protocol server on this machine that answers, in the NIST reply
// format, from the machine's UTC clock.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Daytime
{
    public sealed class DaytimeServer : IDisposable
    {
        readonly TcpListener listener;

        DaytimeServer(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "daytime" }.Start();
        }

        /// <summary>Listens on the address and port (13 is the daytime port) until disposed.</summary>
        public static DaytimeServer Start(IPAddress address, int port = 13) => new DaytimeServer(address, port);

        /// <summary>
        /// The NIST daytime reply for a UTC time: "\nJJJJJ YR-MO-DA HH:MM:SS TT L H msADV UTC(NIST) *\n", where JJJJJ is
        /// the Modified Julian Day.
        /// </summary>
        public static string Reply(DateTime utc)
        {
            int mjd = (utc.Date - new DateTime(1858, 11, 17)).Days;
            return string.Format(CultureInfo.InvariantCulture, "\n{0:00000} {1:yy-MM-dd HH:mm:ss} 00 0 0 {2,5:0.0} UTC(NIST) *\n", mjd, utc, 0.0);
        }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                // Accepting fails once the server is stopped.
                try { client = listener.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is InvalidOperationException || e is ObjectDisposedException) { return; }
                try
                {
                    using (client)
                    {
                        byte[] reply = Encoding.ASCII.GetBytes(Reply(DateTime.UtcNow));
                        client.GetStream().Write(reply, 0, reply.Length);
                    }
                }
                catch (System.IO.IOException) { }
            }
        }

        public void Dispose() => listener.Stop();
    }
}
