using System;

using CyleRia.Client;


namespace CyleRia
{
    /// <summary>
    /// ClientConnectHanlder Delegate
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    /// <param name="IPAddress">the client ip address</param>
    /// <param name="PortNumber">the client port number</param>
    public delegate void ClientConnectHandler(object source, string IPAddress, int PortNumber);
    /// <summary>
    /// ClientDisconnectHandler Delegate
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    /// <param name="IPAddress">the client ip address</param>
    /// <param name="PortNumber">the client port number</param>
    public delegate void ClientDisconnectHandler(object source, string IPAddress, int PortNumber);
    /// <summary>
    /// ClientDataRecieved Delegate
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    /// <param name="data">the client data received</param>
    public delegate void ClientDataRecieved(object source, object data);
}

namespace CyleRia.Client
{
    /// <summary>
    /// DelegateOnClientConnected Delegate - The Client Connected TCP Event
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    public delegate void DelegateOnClientConnected(object source);
    /// <summary>
    /// DelegateOnClientDisconnected Delegate - The Client Disconnected TCP Event
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    public delegate void DelegateOnClientDisconnected(object source);
    /// <summary>
    /// DelegateOnClientDataRecieved Delegate - The Byte Array Data Received Event
    /// </summary>
    /// <param name="source">The source object generating the event</param>
    /// <param name="data">the data received from the client</param>
    public delegate void DelegateOnClientDataRecieved(object source, object data);

}

namespace CyleRia.Listener
{
    /// <summary>
    /// DelegateOnDisconnect Delegate - Triggered when a client threads a remote disconnect
    /// </summary>
    /// <param name="oldConnection">the client with the disconnection error</param>
    public delegate void DelegateOnDisconnect(MelvefenClient oldConnection);
    /// <summary>
    /// DelegateOnNewConnection Delegate - Triggered when a client threads a new connection
    /// </summary>
    /// <param name="newConnection">the new client with the new connection</param>
    public delegate void DelegateOnNewConnection(MelvefenClient newConnection);
    /// <summary>
    /// DelegateOnReadData Delegate - Triggered when data is received by the client
    /// </summary>
    /// <param name="Connection">the client that received the data</param>
    /// <param name="Dataread">the data that was received</param>
    public delegate void DelegateOnReadData(MelvefenClient Connection, object Dataread);
}
