/*
 * Wraps one IPv4 socket aimed at a single remote endpoint. The constructor parses the address and
 * builds the endpoint; Connect, SendData, the receive methods and CloseSocket then use that socket
 * in that order. Every method catches its own exceptions, so failures surface only as false, an
 * empty string or an empty array.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JVCPixelAdjust.Util
{
    internal class SocketConnection
    {
        private Socket socket;
        private IPEndPoint remoteEndPoint;

        public SocketConnection(string IP, string port, SocketType socketType, ProtocolType protocolType)
        {
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, socketType, protocolType);
                string[] ipstring = IP.Split(':');
                int portNum;
                if (ipstring.Length > 1)
                    portNum = Convert.ToInt32(ipstring[1], 10);
                else
                    portNum = Convert.ToInt32(port, 10);

                IPAddress ipAddress = IPAddress.Parse(ipstring[0]);
                remoteEndPoint = new IPEndPoint(ipAddress, portNum);
            }
            catch (Exception)
            {
            }
        }

        public bool Connect()
        {
            try
            {
                socket.Connect(remoteEndPoint);
            }
            catch (Exception) { }

            return socket.Connected;
        }

        public void SendData(byte[] data)
        {
            try
            {
                socket.Send(data);
            }
            catch (Exception) { }
        }

        public string ReceiveString()
        {
            string ret = "";

            try
            {
                byte[] data = new byte[100];
                socket.Receive(data);
                // One Receive call reads at most 100 bytes; trimming '\0' drops the unfilled tail
                // of the buffer.
                ret = Encoding.UTF8.GetString(data).TrimEnd('\0');
            }
            catch (Exception) { }

            return ret;
        }

        public byte[] ReceiveData(int size)
        {
            byte[] ret;

            try
            {
                byte[] data = new byte[size];
                // Receive may return fewer than size bytes, so only the first n are copied out.
                int n = socket.Receive(data);
                ret = new byte[n];
                for (int i = 0; i < n; i++)
                {
                    ret[i] = data[i];
                }
            }
            catch (Exception) { ret = Array.Empty<byte>(); }

            return ret;
        }

        public void CloseSocket()
        {
            socket?.Close();
        }
    }
}
