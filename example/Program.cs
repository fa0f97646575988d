/*
 * Sends one ASCII message to the host and port given on the command line after network setup,
 * prints the single string reply, then closes; a failed connection prints a message and ends
 * early.
 */
using System;
using System.Net.Sockets;
using System.Text;
using JVCPixelAdjust.Util;

namespace JVCPixelAdjust.Example
{
    class Program
    {
        //usage: IP PORT MESSAGE
        static void Main(string[] args)
        {
            ConfigHelper.SetupNetwork();

            SocketConnection connection = new SocketConnection(args[0], args[1], SocketType.Stream, ProtocolType.Tcp);
            if (!connection.Connect())
            {
                Console.WriteLine("Could not connect to " + args[0] + ":" + args[1]);
                return;
            }

            connection.SendData(Encoding.ASCII.GetBytes(args[2]));
            Console.WriteLine(connection.ReceiveString());
            connection.CloseSocket();
        }
    }
}
