/*
 * Accepts TCP connections on a background thread and forwards each accepted client's connect,
 * data, disconnect and web request events through its own events, which ConnectionPool subscribes
 * to. The constructor starts the listening thread at once. That thread binds to every local
 * address on the port, blocks on AcceptSocket and wraps each socket as an inbound client. It
 * raises OnNewConnection and only then lets the client start receiving. Stop sets a shared event
 * and stops the TcpListener, which ends the loop. The UDP listener only records its port and type.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using CyleRia.Client;
using CyleRia.Classes;
using Melvefen.WebServer;
using Melvefen.Logging;
using System.Runtime.CompilerServices;
using DalleVel;

namespace CyleRia.Listener
{
    /// <summary>
    /// Both constructors set Errorcode to ExceptionConstants.CyleRiaException + "/3" after the base
    /// call. The message-only constructor passes its message as the base's position, so the base
    /// builds ExceptionConstants.CyleRiaException, a slash and the message.
    /// </summary>
    public class IzimilistenerException : CyleRia.Classes.CyleRiaException
    {
        public IzimilistenerException()
            : base(ExceptionConstants.CyleRiaException + "/" + "3")
        {
            Errorcode = ExceptionConstants.CyleRiaException + "/" + "3";
        }
        public IzimilistenerException(string message)
            : base(message)
        {
            Errorcode = ExceptionConstants.CyleRiaException + "/" + "3";
        }
    }
    /// <summary>
    /// Common base holding port and protocol; its Stop does nothing, so a listener that really
    /// listens overrides it.
    /// </summary>
    public class MelvefenListener
    {
        public int ListenPort;
        public CyleRia.Classes.ListenProtocolType ListenType;
        public virtual void Stop() { }
    }
    public class TCPMelvefenListener : MelvefenListener
    {

        private Thread _listenerThread;
        private TcpListener _Listener;
        #region Socket Events

        private DelegateOnNewConnection _onNewConnection;
        private DelegateOnReadData _onReadData;
        private DelegateOnDisconnect _onDisconnect;
        private DelegateOnWebRequestRecieved _onWebRequestRecieved;
        #endregion

        #region "Socket Event Handlers"
        public event DelegateOnNewConnection OnNewConnection
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onNewConnection += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onNewConnection -= value; }
        }
        public event DelegateOnReadData OnReadData
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onReadData += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onReadData -= value; }
        }
        public event DelegateOnDisconnect OnDisconnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onDisconnect += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onDisconnect -= value; }
        }
        public event DelegateOnWebRequestRecieved OnWebRequestRecieved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onWebRequestRecieved = (DelegateOnWebRequestRecieved)Delegate.Combine(_onWebRequestRecieved, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onWebRequestRecieved = (DelegateOnWebRequestRecieved)Delegate.Remove(_onWebRequestRecieved, value); }
        }
        #endregion

        /// <summary>
        /// Set by Stop; the listening loop checks it before each accept.
        /// </summary>
        private ManualResetEvent _EventStopThread = new ManualResetEvent(false);
        private ManualResetEvent _EventSuspendThread = new ManualResetEvent(false);
        //-------------------
        //Constructor to set up the listener and...
        //Then monitor it to get the Results from the listen operation
        public TCPMelvefenListener(int ListenPort)
        {
            // The constructor returns as soon as the thread starts. A bind failure happens on that
            // thread and is logged there, so it never reaches the caller.
            this.ListenType = CyleRia.Classes.ListenProtocolType.TCP;
            this.ListenPort = ListenPort;
            ThreadStart ThStart = new ThreadStart(DoListen);
            this._listenerThread = new Thread(ThStart);
            this._listenerThread.Name = "Melvefen Client Listener Thread";
            this._listenerThread.Start();
        }
        ~TCPMelvefenListener()
        {
            this._listenerThread = null;
        }
        //Main thread
        private void DoListen()
        {
            string strHostName = System.Net.Dns.GetHostName();
            System.Net.IPAddress MYIP = System.Net.Dns.GetHostEntry(strHostName).AddressList[0];
            // Binds to all local interfaces on the given port, not to a single address.
            this._Listener = new TcpListener(System.Net.IPAddress.Any , this.ListenPort);
            try
            {
                this._Listener.Start();
            }
            catch (SocketException e)
            {
                // A port already in use is logged; left to this thread, it would end the process.
                Log.Exception("MelvefenListener DoListen: cannot listen on port " + this.ListenPort, e);
                return;
            }
            // WaitOne with a zero timeout only tests the event, so the loop never waits here; the
            // blocking happens in AcceptSocket.
            while (!_EventStopThread.WaitOne(0,true))
            {
                // This thread stops until the listener gets a request.

                    try
                    {
                        System.Net.Sockets.Socket s = this._Listener.AcceptSocket();

                        // Each client's own connect, data, disconnect and web request events are
                        // routed through this listener's handlers to its subscribers.
                        Client.MelvefenClient CL = new Client.MelvefenClient(s, ConnectionType.InboundTCP);
                        CL.OnIncomingConnected += new Client.DelegateOnClientConnected(this.DoOnClientConnected);
                        CL.OnDataRecieved += new Client.DelegateOnClientDataRecieved(this.DoOnClientDataRecieved);
                        CL.OnDisconnected += new Client.DelegateOnClientDisconnected(this.DoOnClientDisconnected);
                        CL.OnWebRequestRecieved += new DelegateOnWebRequestRecieved(DoWebRequestRecieved);
                        //This calls the events in the pool layer to handle new connections
                        if (_onNewConnection != null)
                        {
                            // Raised before StartReceiving, so the pool has handed over its web
                            // request handlers and file list and listed the client before any data
                            // can arrive.
                            _onNewConnection(CL);
                        }
                        CL.StartReceiving();

                    }
                    catch (Exception e)
                    {
                        // A failed accept, including the one caused by Stop, is logged, and the
                        // loop goes on to check the stop event.
                        Log.Exception("MelvefenListener DoListen", e);
                    }

            }
            // Releases the port also when Stop ran before the listener above was made.
            this._Listener.Stop();
        }

        /// <summary>
        /// Forwards a client's web request to this listener's own subscribers.
        /// </summary>
        private void DoWebRequestRecieved(object source, string request)
        {
            if (_onWebRequestRecieved != null)
            {
                _onWebRequestRecieved(source, request);
            }
        }

        #region "Socket EventHandlers"
        /// <summary>
        /// Raises the same OnNewConnection as a fresh accept. A source that is not a MelvefenClient
        /// throws on the cast.
        /// </summary>
        public void DoOnClientConnected(System.Object source)
        {
            if (_onNewConnection != null)
            {
                _onNewConnection((MelvefenClient)source);
            }
        }
        /// <summary>
        /// The source is cast to MelvefenClient before forwarding; the data passes through
        /// unchanged.
        /// </summary>
        public void DoOnClientDataRecieved(System.Object source, System.Object data)
        {
            if (_onReadData != null)
            {
                _onReadData((MelvefenClient)source, data);
            }
        }
        public void DoOnClientDisconnected(System.Object source)
        {
            if (_onDisconnect != null)
            {
                _onDisconnect((MelvefenClient)source);
            }
        }
        #endregion

        #region Control Methods
        /// <summary>
        /// Stopping the listener first unblocks AcceptSocket, which throws and is logged. The loop
        /// exits once the event is set. Before the listener thread has made its listener, only the
        /// event is set, and that thread stops the listener when it sees it.
        /// </summary>
        public override void Stop()
        {
            if (this._Listener != null)
                this._Listener.Stop();
            this._EventStopThread.Set();
        }
        #endregion
    }
    public class UDPMelvefenListener : MelvefenListener
    {
        /// <summary>
        /// Records port and type only; no socket or thread is created, and the inherited Stop does
        /// nothing.
        /// </summary>
        public UDPMelvefenListener(int ListenPort)
        {
            this.ListenType = CyleRia.Classes.ListenProtocolType.UDP;
            this.ListenPort = ListenPort;
        }
        ~UDPMelvefenListener()
        {

        }
    }

}
