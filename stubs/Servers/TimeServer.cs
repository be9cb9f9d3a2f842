// Stand-in for the outside time server that DateTimeNist reads: a small HTTP server on this
// machine, started by host/, that answers every request with the page DateTimeNist parses, a
// time="..." attribute in microseconds since 1970 (UTC), read from the engine stand-in's device clock.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class TimeServer
    {
        private static TcpListener listener;

        /// <summary>Starts the server once, on a free local port; returns its address.</summary>
        public static Uri Start()
        {
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }
            return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
        }

        private static void Serve()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // The request (line and headers, up to the blank line) is read and not needed.
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    long micros = (Engine.DeviceNow.ToUniversalTime() - DateTime.UnixEpoch).Ticks / 10;
                    string page = "<timestamp time=\"" + micros + "\" delay=\"0\"/>";
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: "
                        + page.Length + "\r\nConnection: close\r\n\r\n" + page);
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }
    }
}
