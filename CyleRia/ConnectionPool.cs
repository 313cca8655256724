/*
 * Keeps the set of live client connections and turns their connect, data and disconnect callbacks
 * into the pool's own events. A connection either comes from a TCP listener the pool creates or is
 * dialled by the pool itself. Accepted clients arrive through the listener's OnNewConnection,
 * OnReadData and OnDisconnect events, while dialled clients have their own events wired straight
 * to the same pool handlers. Each connect handler gives the client the pool's web request handlers
 * and published file list, raises the counters under a lock on the pool, adds the client to the
 * synchronized ConnectionList and then reports the remote address and port. ConnectorThread dials
 * several endpoints at once, one thread each, and stops at the first success.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using CyleRia.Classes;
using System.Windows.Forms;
using CyleRia.Listener;
using Melvefen.WebServer;
using Melvefen.Published;
using System.Threading;
using System.Runtime.CompilerServices;

namespace CyleRia
{
    /// <summary>
    /// Pool-specific exception: both constructors put "CP/" in front of the position, so position
    /// "1" becomes ExceptionConstants.CyleRiaException + "/CP/1" through the base constructors.
    /// </summary>
    public class ConnectionPoolException : CyleRia.Classes.CyleRiaException
    {
        public ConnectionPoolException(string position)
            : base("CP/" + position)
        {
        }

        /// <summary>
        /// Takes the message first and the position second, the reverse of the base constructor's
        /// order, and swaps them back when calling it.
        /// </summary>
        public ConnectionPoolException(string message, string position)
            : base("CP/" + position, message)
        {
        }
    }
    public class ConnectionPool
    {
        #region "Event Delegates"
        /// <summary>
        /// Invocation list of web request handlers. Its value at the moment a client connects is
        /// what gets subscribed to that client, so handlers added or removed later affect only
        /// clients that connect afterwards.
        /// </summary>
        private DelegateOnWebRequestRecieved _onWebRequestRecieved;
        #endregion

        #region "Event Handlers"
        public event DelegateOnWebRequestRecieved OnWebRequestRecieved
        {
            // Synchronized locks the pool instance, the same object the counter updates lock, so
            // adds and removes of handlers run one at a time.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onWebRequestRecieved = (DelegateOnWebRequestRecieved)Delegate.Combine(_onWebRequestRecieved, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onWebRequestRecieved = (DelegateOnWebRequestRecieved)Delegate.Remove(_onWebRequestRecieved, value); }
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Number of registered clients: raised by each connect handler and lowered by the
        /// disconnect handler; the setter overwrites it without taking the lock.
        /// </summary>
        public int ClientCount
        {
            get
            {
                return _ClientCount;
            }
            set
            {
                _ClientCount = value;
            }
        }
        /// <summary>
        /// Handed to each client as it connects; replacing it later leaves already connected
        /// clients with the list they were given.
        /// </summary>
        public Melvefen.Published.PublishedFileList PublishedFiles
        {
            get
            {
                return _PublishedFiles;
            }
            set
            {
                _PublishedFiles = value;
            }
        }
        #endregion

        private int _ClientCount;
        /// <summary>
        /// Moves in step with _ClientCount, up on each connect and down on each disconnect.
        /// </summary>
        private int _ConnectionID;
        /// <summary>
        /// Created by the constructor; its three events feed the incoming, data and disconnect
        /// handlers below.
        /// </summary>
        private TCPMelvefenListener TCPListener;
        private Melvefen.Published.PublishedFileList _PublishedFiles;
        public System.AsyncCallback OnDataRecievedCallBack;

        /// <summary>
        /// Returns the synchronized list itself, not a copy, so callers see later adds and removes.
        /// </summary>
        public System.Collections.ArrayList ConnectionList
        {
            get
            {
                return this._ConnectionList;
            }
        }

        #region Event Delegates

        /// <summary>
        /// Raised by the pool's private socket handlers; each is checked for null first, so raising
        /// with no subscribers does nothing.
        /// </summary>
        private ClientConnectHandler _onIncomingClientConnected;
        private ClientConnectHandler _onOutgoingClientConnected;
        private ClientDataRecieved _onClientDataRecieved;
        private ClientDisconnectHandler _onClientDisconnect;

        #endregion

        #region "Event Handlers"
        public event ClientConnectHandler OnIncomingClientConnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onIncomingClientConnected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onIncomingClientConnected -= value; }
        }
        public event ClientConnectHandler OnOutgoingClientConnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onOutgoingClientConnected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onOutgoingClientConnected -= value; }
        }
        public event ClientDataRecieved OnClientDataRecieved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onClientDataRecieved += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onClientDataRecieved -= value; }
        }
        public event ClientDisconnectHandler OnClientDisconnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onClientDisconnect += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onClientDisconnect -= value; }
        }
        #endregion


        /// <summary>
        /// Synchronized wrapper, so single Add and Remove calls from listener, client and connector
        /// threads are serialized.
        /// </summary>
        private System.Collections.ArrayList _ConnectionList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());

        /// <summary>
        /// Rejects zero and negative ports with position "1". A positive port creates the listener,
        /// which listens on its own thread, and wires its three events to the handlers below.
        /// </summary>
        public ConnectionPool(int ListenPort)
        {
            try
            {
                if (ListenPort > 0)
                {
                    this.TCPListener = new TCPMelvefenListener(ListenPort);
                    // Accepted clients go to the incoming handler; their data and disconnects
                    // reach the same handlers used for dialled clients.
                    this.TCPListener.OnNewConnection += new DelegateOnNewConnection(this.ClientSocketIncomingConnect);
                    this.TCPListener.OnReadData += new DelegateOnReadData(this.ClientSocketDataRecieved);
                    this.TCPListener.OnDisconnect += new DelegateOnDisconnect(this.ClientSocketDisconnect);
                }
                else
                {
                    throw new ConnectionPoolException("Cannot Listen on port 0", "1");
                }

            }
            catch (System.Net.Sockets.SocketException e)
            {
                // A socket failure surfaces as ConnectionPoolException carrying its message, with
                // code ExceptionConstants.CyleRiaException + "/CP/2".
                throw new ConnectionPoolException(e.Message, "2");
            }
        }

        #region Socket Data Events

        /// <summary>
        /// Registers a client the listener accepted. A source that is not a MelvefenClient is
        /// ignored entirely: it is not counted, not listed and raises no event.
        /// </summary>
        private void ClientSocketIncomingConnect(System.Object source)
        {
            if(source is CyleRia.Client.MelvefenClient)
            {
                ((CyleRia.Client.MelvefenClient)source).OnWebRequestRecieved += this._onWebRequestRecieved;
                ((CyleRia.Client.MelvefenClient)source).PublishedFiles = _PublishedFiles;
                // The web request handlers and file list are handed over before the client is
                // counted, listed or announced, so OnIncomingClientConnected subscribers see it
                // already set up.
                lock (this)
                {
                    _ClientCount = _ClientCount + 1;
                    _ConnectionID = _ConnectionID + 1;
                }
                {
                    // Added to the list before the event fires, so a handler can already find the
                    // client in ConnectionList.
                    _ConnectionList.Add(source);
                    if (_onIncomingClientConnected != null)
                    {
                        // The remote endpoint comes from the TcpClient when the client wraps one,
                        // otherwise from its raw Socket; the listener builds accepted clients from
                        // a Socket.
                        if (((CyleRia.Client.MelvefenClient)source).TcpClient != null)
                        {
                            System.Net.IPEndPoint EP;
                            EP = (System.Net.IPEndPoint)((CyleRia.Client.MelvefenClient)source).TcpClient.Client.RemoteEndPoint;
                            string Address = EP.Address.ToString();
                            int Port = EP.Port;
                            _onIncomingClientConnected(source, Address, Port);
                        }
                        else
                        {
                            System.Net.IPEndPoint EP;
                            EP = (System.Net.IPEndPoint)((CyleRia.Client.MelvefenClient)source).Socket.RemoteEndPoint;
                            string Address = EP.Address.ToString();
                            int Port = EP.Port;
                            _onIncomingClientConnected(source, Address, Port);
                        }
                    }                    
                }
            }
        }
        /// <summary>
        /// Does the same steps as the incoming handler but raises OnOutgoingClientConnected.
        /// ConnectTo calls it directly for each client it dials, and also wires it to that client's
        /// OnOutgoingConnected event.
        /// </summary>
        private void ClientSocketOutgoingConnect(System.Object source)
        {
            if (source is CyleRia.Client.MelvefenClient)
            {
                ((CyleRia.Client.MelvefenClient)source).OnWebRequestRecieved += this._onWebRequestRecieved;
                ((CyleRia.Client.MelvefenClient)source).PublishedFiles = _PublishedFiles;
                lock (this)
                {
                    _ClientCount = _ClientCount + 1;
                    _ConnectionID = _ConnectionID + 1;
                }
                {
                    _ConnectionList.Add(source);
                    if (_onOutgoingClientConnected != null)
                    {
                        if (((CyleRia.Client.MelvefenClient)source).TcpClient != null)
                        {
                            System.Net.IPEndPoint EP;
                            EP = (System.Net.IPEndPoint)((CyleRia.Client.MelvefenClient)source).TcpClient.Client.RemoteEndPoint;
                            string Address = EP.Address.ToString();
                            int Port = EP.Port;
                            _onOutgoingClientConnected(source, Address, Port);
                        }
                        else
                        {
                            System.Net.IPEndPoint EP;
                            EP = (System.Net.IPEndPoint)((CyleRia.Client.MelvefenClient)source).Socket.RemoteEndPoint;
                            string Address = EP.Address.ToString();
                            int Port = EP.Port;
                            _onOutgoingClientConnected(source, Address, Port);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passes the source and data through unchanged; neither is type-checked.
        /// </summary>
        private void ClientSocketDataRecieved(System.Object source, System.Object data)
        {
            if (_onClientDataRecieved != null)
            {
                _onClientDataRecieved(source, data);
            }
        }
        /// <summary>
        /// Sources that are not a MelvefenClient are ignored, so the count is not decremented for
        /// them. Both branches read the stored EndPoint, so the result does not depend on
        /// TcpClient.
        /// </summary>
        private void ClientSocketDisconnect(System.Object source)
        {
            if(source is CyleRia.Client.MelvefenClient)
            {
                CyleRia.Client.MelvefenClient client = (CyleRia.Client.MelvefenClient)source;
                // Counters are lowered under the same lock the connect handlers use to raise them.
                lock (this)
                {
                    _ClientCount = _ClientCount - 1;
                    _ConnectionID = _ConnectionID - 1;
                }
                {
                    // Removed before OnClientDisconnect fires, so handlers no longer find the
                    // client in ConnectionList.
                    _ConnectionList.Remove(source);
                    if (_onClientDisconnect != null)
                    {
                        if (client.TcpClient != null)
                        {
                            string Address = client.EndPoint.Address.ToString();
                            int Port = client.EndPoint.Port;
                            _onClientDisconnect(source, Address, Port);
                        }
                        else
                        {
                            string Address = client.EndPoint.Address.ToString();
                            int Port = client.EndPoint.Port;
                            _onClientDisconnect(source, Address, Port);
                        }
                    }
                }
            }          
        }
        #endregion

        #region "Type Dealings"

        /// <summary>
        /// Returns a listed connection to the endpoint if there is one. Otherwise it dials
        /// synchronously and returns the new client, or null if the connect fails. Lookup and dial
        /// both run inside a lock on the list object, so calls from several ConnectorThread threads
        /// run one after another.
        /// </summary>
        public CyleRia.Client.MelvefenClient ConnectTo(IPEndPoint EndPoint)
        {
            CyleRia.Client.MelvefenClient Connection = null;
            lock (this._ConnectionList)
            {
                // Every entry is cast to MelvefenClient. The handlers above only ever add
                // MelvefenClient objects.
                foreach (CyleRia.Client.MelvefenClient item in this._ConnectionList)
                {
                    // Equals compares address and port, so an endpoint object made afresh for a
                    // peer already connected finds that connection.
                    if (EndPoint.Equals(item.EndPoint))
                    {
                        Connection = item;
                        break;
                    }
                }
                if (Connection == null)
                {
                    System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                    try
                    {
                        // Connect blocks until the connection is made or fails. A SocketException
                        // is shown in a message box and turned into a null result, so it does not
                        // reach the caller.
                        client.Connect(EndPoint);
                        if (client.Connected)
                        {
                            // Built as OutboundTCP, with its events going straight to the pool's
                            // handlers rather than through the listener.
                            CyleRia.Client.MelvefenClient CL = new CyleRia.Client.MelvefenClient(client, ConnectionType.OutboundTCP);
                            CL.OnIncomingConnected += new CyleRia.Client.DelegateOnClientConnected(this.ClientSocketIncomingConnect);
                            CL.OnOutgoingConnected += new CyleRia.Client.DelegateOnClientConnected(this.ClientSocketOutgoingConnect);
                            CL.OnDataRecieved += new CyleRia.Client.DelegateOnClientDataRecieved(this.ClientSocketDataRecieved);
                            CL.OnDisconnected += new CyleRia.Client.DelegateOnClientDisconnected(this.ClientSocketDisconnect);
                            // Registers, counts and announces the client here, before it is
                            // returned.
                            ClientSocketOutgoingConnect(CL);
                            return CL;
                        }
                        else
                        {
                            // A Connect that returns without error but leaves Connected false also
                            // gives null.
                            return null;
                        }
                        

                    }
                    catch (SocketException e)
                    {
                        MessageBox.Show(e.Message);
                        return null;
                    }
                }
                else
                {
                    return Connection;
                }
            }
        }

        /// <summary>
        /// Dials all endpoints in parallel through ConnectorThread and blocks the caller, checking
        /// every 50 ms until the connector signals. An empty list returns an empty result at once.
        /// Otherwise the result holds what the connector gathered and is empty when every attempt
        /// failed.
        /// </summary>
        public List<CyleRia.Client.MelvefenClient> ConnectTo(List<IPEndPoint> Connectionlist)
        {
            List<CyleRia.Client.MelvefenClient> CL = new List<CyleRia.Client.MelvefenClient>();
            ConnectorThread Conn = new ConnectorThread(this, Connectionlist);
            while (!Conn._EventStopThread.WaitOne(0, false))
            {
                Thread.Sleep(50);
            }
            if(Conn.ClientList.Count > 0)
            {
                // Copied into a new list so the caller does not share the connector's list.
                foreach (CyleRia.Client.MelvefenClient item in Conn.ClientList)
                {
                    CL.Add(item);
                }
            }
            return CL;
        }

        /// <summary>
        /// Only the listener is stopped; this method does nothing to the clients in ConnectionList.
        /// </summary>
        public void CloseDownConnections()
        {
            if (this.TCPListener != null)
            {
                this.TCPListener.Stop();
            }
        }

        #endregion
    }
    /// <summary>
    /// Dials a list of endpoints on one thread each, each thread going through the pool's
    /// single-endpoint ConnectTo. Signals _EventStopThread as soon as any attempt yields a client
    /// or all attempts have ended.
    /// </summary>
    class ConnectorThread
    {
        private System.Collections.Generic.List<IPEndPoint> _endpoints;
        /// <summary>
        /// Threads still dialling; each removes itself when it finishes.
        /// </summary>
        private System.Collections.Generic.List<Thread> _threadlist = new System.Collections.Generic.List<Thread>();
        /// <summary>
        /// Set once the connector is done; the pool's list-based ConnectTo polls it.
        /// </summary>
        public ManualResetEvent _EventStopThread = new ManualResetEvent(false);
        /// <summary>
        /// Clients gathered by finished threads, filled under a lock on the connector.
        /// </summary>
        public System.Collections.Generic.List<CyleRia.Client.MelvefenClient> ClientList = new System.Collections.Generic.List<CyleRia.Client.MelvefenClient>();
        private ConnectionPool _ownerpool;
        public ConnectorThread(ConnectionPool Ownerpool, System.Collections.Generic.List<IPEndPoint> Endpoints)
        {
            this._ownerpool = Ownerpool;
            this._endpoints = Endpoints;
            // Held while the threads are added, so one that finishes at once waits for the whole
            // list before it walks it.
            lock (this)
            {
                foreach (IPEndPoint item in this._endpoints)
                {
                    ParameterizedThreadStart pThreadstart = new ParameterizedThreadStart(DoConnect);
                    Thread pconnectThread = new Thread(pThreadstart);
                    pconnectThread.Name = "Connection Pool : Connector Thread";
                    this._threadlist.Add(pconnectThread);
                    pconnectThread.Start(item);
                }
            }
            // With no endpoints no thread ever reports back, so the event is set here or the
            // waiting caller would poll forever.
            if (this._endpoints.Count == 0)
            {
                _EventStopThread.Set();
            }
        }
        //Performs the Actual Connection to the socket and uses the Callback Delegates to the OwnerPool to provide connection events
        public void DoConnect(object data)
        {
            // Any exception from ConnectTo is treated like a failed connect and reported as null,
            // so the thread still reports completion.
            if (data is IPEndPoint && _ownerpool != null)
            {
                CyleRia.Client.MelvefenClient Client = null;
                try
                {
                    Client = this._ownerpool.ConnectTo((IPEndPoint)data);
                }
                catch
                {
                    Client = null;
                }
                DoOnConnectorThreadComplete(Thread.CurrentThread, Client);
            }
        }        
        //Callback to OwnerPool.
        private void DoOnConnectorThreadComplete(object source, CyleRia.Client.MelvefenClient _client)
        {
            // Same lock as the constructor's start loop, so completion waits until all threads are
            // listed.
            lock (this)
            {
                if (source is Thread)
                {
                    if (_client != null)
                    {
                        this.ClientList.Add(_client);
                    }
                    // The finishing thread removes itself before the abort loop below, so it never
                    // aborts itself.
                    this._threadlist.Remove((Thread)source);
                    // Ends the attempt on the first client or when no threads remain. With three
                    // endpoints: if the first fails, two threads remain and there is no client, so
                    // nothing happens. If the second then connects, it adds its client, the third
                    // thread is aborted and the event is set. The | evaluates both sides but gives
                    // the same result as ||.
                    if((this.ClientList.Count > 0) | (this._threadlist.Count == 0))
                    {
                        if (this._threadlist.Count > 0)
                        {
                            foreach (Thread item in this._threadlist)
                            {
                                // Threads still dialling are aborted rather than waited for, so
                                // the caller is released on the first success.
                                item.Abort();
                            }
                            this._threadlist.Clear();
                        }
                        _EventStopThread.Set();
                    }
                }
            }
        }
    }
}
