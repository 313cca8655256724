/*
 * Holds one connection's socket and its numeric ID, together with a fixed 1024-byte buffer that
 * received bytes can be written into.
 */
using System;
using System.Net.Sockets;

namespace CyleRia.Classes
{
    public class SocketDataPacket
    {
        public Socket CurrentConnection;
        public int ConnectionID;

        // Store Message in this Byte Array.
        public byte[] dataBuffer = new byte[1024];

        public SocketDataPacket(Socket Socket, int ConnectionID)
        {
            CurrentConnection = Socket;
            this.ConnectionID = ConnectionID;

        }
    }
}
