/*
 * Declares the handler signatures for ConnectionManager2's connection-received, listener-start,
 * listener-stop and cannot-start events; the last two share ListenerMessageEventArgs.
 */
using System.Net.Sockets;

namespace CyleRia
{
        // Definition of ConnectionManager2 events
        public delegate void ConnectionReceivedEventHandler(object sender, ConnectionToProcessEventArgs e);
        public delegate void ListenerStartEventHandler(object sender, ListenerStartEventArgs e);
        public delegate void ListenerStopEventHandler(object sender, ListenerMessageEventArgs e);
        public delegate void ListenerCannotStartEventHandler(object sender, ListenerMessageEventArgs e);    
}
