/*
 * Tests the connection wrapper against a loopback listener on a system-chosen port: one test
 * round-trips a request and replies through the accepted peer, the other expects refused or
 * unresolved hosts to fail Connect and a closed connection to read nothing.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using JVCPixelAdjust.Util;
using Xunit;

namespace JVCPixelAdjust.Tests
{
    public class SocketConnectionTests
    {
        [Fact]
        public void RoundTripWithPortInAddress()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            // The test expects the port inside the address to be used instead of the separate "1".
            SocketConnection connection = new SocketConnection("127.0.0.1:" + port, "1", SocketType.Stream, ProtocolType.Tcp);
            Assert.True(connection.Connect());
            Socket peer = listener.AcceptSocket();

            connection.SendData(Encoding.ASCII.GetBytes("PJREQ"));
            byte[] received = new byte[5];
            Assert.Equal(5, peer.Receive(received));
            Assert.Equal("PJREQ", Encoding.ASCII.GetString(received));

            peer.Send(Encoding.ASCII.GetBytes("PJ_OK"));
            Assert.Equal("PJ_OK", connection.ReceiveString());
            peer.Send(new byte[] { 0x06, 0x89, 0x01 });
            // Asking for up to 10 bytes yields just the 3 that were sent.
            Assert.Equal(new byte[] { 0x06, 0x89, 0x01 }, connection.ReceiveData(10));

            connection.CloseSocket();
            peer.Close();
            listener.Stop();
        }

        [Fact]
        public void FailuresAnswerFalseOrEmpty()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            // Stopping the listener leaves the port with nothing listening, so the connect is
            // refused.
            listener.Stop();

            Assert.False(new SocketConnection("127.0.0.1", port, SocketType.Stream, ProtocolType.Tcp).Connect());
            Assert.False(new SocketConnection("projector", port, SocketType.Stream, ProtocolType.Tcp).Connect());

            SocketConnection closed = new SocketConnection("127.0.0.1", port, SocketType.Stream, ProtocolType.Tcp);
            closed.CloseSocket();
            Assert.Empty(closed.ReceiveData(10));
        }
    }
}
