using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyleRia;
using Melvefen.Logging;
#pragma warning disable 649

namespace CyleRia
{
    /// <summary>
    /// Singleton class that listens for client connections on a TCP port and accepts them.
    /// A UserManager can register for ConnectionReceived events to receive incoming connections.
    /// Incoming connections are timed out when they connect but send no data in a specified time period.
    /// Connections can be retrieved using the GetNextNewConnection() function. A "new" connection is one
    /// for which the client has sent some data but which has not yet been processed by the user manager.
    /// The NewConnectionProcessor constantly tries to retrieve new connections and processes them.
    /// </summary>
    public class ConnectionManager2 : IDisposable
    {
        /// <summary>
        /// Singleton ConnectionManager instance.
        /// </summary>
        private static ConnectionManager2 connectionManagerInstance = new ConnectionManager2();

        /// <summary>
        /// Event raised when the TCP listener starts.
        /// This is raised just before trapping for connections. When an incoming
        /// connection is received, it can then be processed asynchronously.
        /// Register for this event to display your Start actions.
        /// </summary>
        public event ListenerStartEventHandler ListenerStart;

        /// <summary>
        /// The event raised when the listener cannot start.
        /// It will most likely occur if Start() is called and another
        /// TCP program like IIS or Apache is using the same port for listening.
        /// </summary>
        public event ListenerCannotStartEventHandler ListenerCannotStart;

        /// <summary>
        /// The event raised when the listener stops.
        /// </summary>
        public event ListenerStopEventHandler ListenerStop;

        /// <summary>
        /// Event raised when an incoming connection has been received and it is ready for processing.
        /// </summary>
        public event ConnectionReceivedEventHandler ConnectionReceived;

        // Used mainly to check that Start() has not already been called and we are still running.
        private bool isRunning = false;

        /// <summary>
        /// This is set once in Dispose(bool) so cleanup runs only once.
        /// </summary>
        private bool isDisposed = false;

        // The IP end point we are listening on.
        private IPEndPoint ipEndPoint;

        // .Net TCP listener.
        private TcpListener listener;

        /// <summary>
        /// Runs connections that have sent data. It is created in Start and stopped in Stop.
        /// </summary>
        private NewConnectionProcessor newConnectionProcessor;

        // Does timeouts on connections that connect but do not send data.
        private ConnectionWatcher<Connection2> connectionWatcher;

        // Initialised in Start()
        private Thread listeningThread;

        // Pool of Connection objects
        private Queue<Connection2> connectionPool = new Queue<Connection2>();
        /// <summary>
        /// These lists are disposed along with the pool in Dispose. The capacity of 100 is only an
        /// initial size.
        /// </summary>
        private List<Connection2> newConnections = new List<Connection2>(100);
        private List<Connection2> newConnectionsWithData = new List<Connection2>(100);

        /// <summary>
        /// Constructor is private so that it can only be called internally.
        /// </summary>
        private ConnectionManager2()
        {
        }

        /// <summary>
        /// Gets the singleton instance of ConnectionManager
        /// </summary>
        public static ConnectionManager2 Instance
        {
            // The instance is created by the static field initializer, so every caller shares the
            // same one.
            get { return connectionManagerInstance; }
        }

        /// <summary>
        /// Starts listening for incoming connections on the given end point.
        /// If already listening on the same end point, nothing happens. If listening on a
        /// different end point, the current listener is stopped first.
        /// </summary>
        public void Start(IPEndPoint ipEndPoint)
        {
            // A thread that has already ended, such as after the listener failed to start, counts
            // as not running, so Start stops what that start left running and starts everything
            // again.
            if (listeningThread != null && listeningThread.IsAlive)
            {
                // Only an equal end point is treated as a repeat call. A different address or port
                // falls through to Stop() and then listens on the new one.
                if (this.ipEndPoint.Equals(ipEndPoint))
                {
                    return;
                }
                else
                {
                    // Stop() the listening thread then continue trying to listen on a new port.
                    Stop();
                }
            }
            else
                Stop();
            this.ipEndPoint = ipEndPoint;
            // The flag is set before the listening thread starts so that its accept loop is
            // entered. Stop() clears it to end that loop.
            isRunning = true;

            connectionWatcher = new ConnectionWatcher<Connection2>();
            connectionWatcher.Start();

            newConnectionProcessor = new NewConnectionProcessor();
            newConnectionProcessor.Start();

            listeningThread = new Thread(new ThreadStart(StartListening));
            listeningThread.Name = "ConnectionManagerListeningThread";
            // As a background thread, the listener does not keep the process alive on exit.
            listeningThread.IsBackground = true;
            listeningThread.Start();
        }

        /// <summary>
        /// Stops listening for new connections.
        /// </summary>
        public void Stop()
        {
            // Calling Stop when not running, or calling it twice, does nothing.
            if (!isRunning) return;

            // Next time an incoming connection is received, we will stop the thread.
            isRunning = false;

            // Stop the listener from accepting incoming connections. The listening thread may not
            // have created it yet; it then stops its own listener when it sees the cleared flag.
            if (listener != null)
                listener.Stop();

            // No longer timeout incoming connections.
            connectionWatcher.Stop();

            // The processor is stopped after the watcher so it no longer asks for connections that
            // the watcher has stopped delivering.
            newConnectionProcessor.Stop();

            // Joining means ListenerStop has been raised and the listening thread has finished by
            // the time Stop returns. A restart from Start() therefore does not overlap with the
            // old thread.
            if (listeningThread != null && listeningThread.IsAlive)
            {
                // Wait for listening thread to finish.
                listeningThread.Join();
            }
        }

        /// <summary>
        /// The main listener thread function. It will loop until Stop() is called.
        /// First it will instantiate the listener object then it loops accepting connections.
        /// Incoming connections are then handed to the connection watcher.
        /// </summary>
        public void StartListening()
        {
            // This thread keeps its own copy of the end point. Its start and stop events then
            // report the end point it actually bound to, even if a later Start() replaces the
            // field.
            IPEndPoint ipEndPoint = this.ipEndPoint;

            // Create new tcp listener which accepts TCP connections.
            try
            {
                // If the port is in use or the address is not valid here, this throws
                // SocketException. The thread then reports ListenerCannotStart and ends without
                // entering the loop.
                listener = new TcpListener(ipEndPoint);
                listener.Start();
                OnListenerStart(ipEndPoint);
            }
            catch (SocketException sockExcept)
            {
                OnListenerCannotStart(ipEndPoint, sockExcept);
                return; // Cannot listen on this instance. Maybe check settings or perhaps port is still in use.
            }

            // The flag is read only between accepts. A blocked AcceptTcpClient is ended by
            // listener.Stop() in Stop(), which makes it throw. The catch below swallows that, and
            // the loop sees the cleared flag and exits.
            while (isRunning)
            {
                try
                {
                    // This blocks until a client connects or the listener is stopped.
                    TcpClient newConnection = listener.AcceptTcpClient();
                    Melvefen.Logging.Log.Debug("tcpclient connection received");
                    // A pooled object is reused if one is available. Otherwise a new one is
                    // created.
                    Connection2 connection = GetConnection();
                    connection.Connect(newConnection);
                    // The unique number keeps names distinct among connections that have not yet
                    // been identified.
                    connection.Name = "~New Connection #" + Melvefen.Logging.Log.GetUniqueNumber() + "~";
                    // The watcher holds the connection until the client sends data or the watcher
                    // times it out.
                    connectionWatcher.AddConnection(connection);
                }
                catch (Exception)
                {
                    // Exception occured probably due to closure of listener.
                }
            }

            // Stop() may have run before this listener existed.
            listener.Stop();

            // This is raised only after the loop ends normally, not when the listener failed to
            // start.
            OnListenerStop(ipEndPoint, "Finished listening to " + ipEndPoint.Address.ToString() + ":" + ipEndPoint.Port + ".");
        }

        /// <summary>
        /// Gets the next connection that has been received but not processed by a user manager.
        /// </summary>
        public Connection2 GetNextNewConnection()
        {
            // Only connections whose client has sent data come out of the watcher. Silent ones are
            // held back or timed out there.
            return connectionWatcher.GetNextLoudConnectionTag();
        }

        /// <summary>
        /// Raises the ConnectionReceived event for the given connection and its header.
        /// </summary>
        public void OnConnectionReceived(Connection2 connection, HttpHeader header)
        {
            // Without subscribers the connection is announced to no one. A handler can mark the
            // event args as Processed.
            if (ConnectionReceived != null)
            {
                ConnectionReceived(this, new ConnectionToProcessEventArgs(connection, header));
            }
        }

        /// <summary>
        /// Raises the listener start event.
        /// </summary>
        /// <param name="ipEndPoint"></param>
        private void OnListenerStart(IPEndPoint ipEndPoint)
        {
            if (ListenerStart != null)
            {
                ListenerStart(this, new ListenerStartEventArgs(ipEndPoint));
            }
        }

        /// <summary>
        /// Raises the listener cannot start event.
        /// </summary>
        /// <param name="ipEndPoint"></param>
        /// <param name="exception"></param>
        private void OnListenerCannotStart(IPEndPoint ipEndPoint, Exception exception)
        {
            if (ListenerCannotStart != null)
            {
                ListenerCannotStart(this, new ListenerMessageEventArgs(ipEndPoint, exception.Message, exception));
            }
        }

        /// <summary>
        /// Raises event for when the listener stops. 
        /// </summary>
        /// <param name="ipEndPoint"></param>
        /// <param name="message"></param>
        private void OnListenerStop(IPEndPoint ipEndPoint, string message)
        {
            // The plain stop has no exception, so the event args carry null for it.
            OnListenerStop(ipEndPoint, message, null);
        }

        /// <summary>
        /// Raises the listener stop event for when an exception occurs.
        /// </summary>
        private void OnListenerStop(IPEndPoint ipEndPoint, Exception exception)
        {
            // The exception's message is used as the event message.
            OnListenerStop(ipEndPoint, exception.Message, exception);
        }

        /// <summary>
        /// Raises event for when the listener stops.
        /// </summary>
        private void OnListenerStop(IPEndPoint ipEndPoint, string message, Exception exception)
        {
            if (ListenerStop != null)
            {
                ListenerStop(this, new ListenerMessageEventArgs(ipEndPoint, message, exception));
            }
        }

        /// <summary>
        /// Gets a new Connection object from the connectionPool or creates a new one if the
        /// connectionPool is empty.
        /// </summary>
        /// <returns>Recycled or newly created Connection object.</returns>
        public Connection2 GetConnection()
        {
            Connection2 connection;
            // The pool is locked because connections are taken from the listening thread and may
            // be handled by other threads.
            lock (connectionPool)
            {
                // On an empty pool a fresh Connection2 is created, so this never returns null.
                if (connectionPool.Count > 0)
                {
                    connection = connectionPool.Dequeue();
                }
                else
                    connection = new Connection2();
            }
            return connection;
        }

        /// <summary>
        /// Disposes of a Connection object.
        /// Ensure that if it is called, the same Connection object is not used again!
        /// </summary>
        /// <param name="connection">Connection to be recycled. Can be null in which case nothing happens.</param>
        public void RecycleConnection(Connection2 connection)
        {
            // A null argument is ignored. The object is disposed here, not put back in the pool.
            if (connection != null)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Disposes of this instance and cleans up its internal structures.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Stops listening and disposes of all held connections when disposing.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            // The isDisposed flag makes repeated Dispose calls do nothing after the first.
            if (!isDisposed)
            {
                if (isDisposing)
                {
                    // Dispose managed resources.
                    Stop();

                    if (connectionWatcher != null)
                    {
                        connectionWatcher.Dispose();
                        connectionWatcher = null;
                    }

                    if (newConnectionProcessor != null)
                    {
                        newConnectionProcessor.Dispose();
                        newConnectionProcessor = null;
                    }

                    if (connectionPool != null)
                    {
                        // Each connection is disposed from an array snapshot, then the collection
                        // is cleared and dropped. The same pattern is used for the two lists
                        // below.
                        Connection2[] connections = connectionPool.ToArray();
                        foreach (Connection2 connection in connections)
                        {
                            connection.Dispose();
                        }
                        connectionPool.Clear();
                        connectionPool = null;
                    }

                    if (newConnections != null)
                    {
                        Connection2[] connections = newConnections.ToArray();
                        foreach (Connection2 connection in connections)
                        {
                            connection.Dispose();
                        }
                        newConnections.Clear();
                        newConnections = null;
                    }

                    if (newConnectionsWithData != null)
                    {
                        Connection2[] connections = newConnectionsWithData.ToArray();
                        foreach (Connection2 connection in connections)
                        {
                            connection.Dispose();
                        }
                        newConnectionsWithData.Clear();
                        newConnectionsWithData = null;
                    }
                }

                // Mark as disposed so that this is only done once.
                isDisposed = true;
            }
        }
    }

    /// <summary>
    /// Arguments for a new connection received event.
    /// </summary>
    public class ConnectionToProcessEventArgs : EventArgs
    {
        private Connection2 connection;
        /// <summary>
        /// This is false until a handler sets it.
        /// </summary>
        private bool processed;
        private HttpHeader header;

        /// <summary>
        /// Processed always starts as false. Only a handler changes it.
        /// </summary>
        public ConnectionToProcessEventArgs(Connection2 connection, HttpHeader header)
        {
            this.connection = connection;
            this.header = header;
        }

        /// <summary>
        /// Raw Connection2 object received. Contains the TCP connection.
        /// </summary>
        public Connection2 Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Returns true if the connection has been processed by a connection handler.
        /// </summary>
        public bool Processed
        {
            get { return processed; }
            set { processed = value; }
        }

        public HttpHeader Header
        {
            get { return header; }
        }
    }

    /// <summary>
    /// Event raised when starting to listen.
    /// </summary>
    public class ListenerStartEventArgs : ListenerEventArgs
    {
        public ListenerStartEventArgs(IPEndPoint ipEndPoint)
            : base(ipEndPoint)
        { }
    }

    /// <summary>
    /// Base event args for ConnectionManager2 events. It contains the IP end point being listened on.
    /// </summary>
    public class ListenerEventArgs : EventArgs
    {
        private IPEndPoint ipEndPoint;
        
        public ListenerEventArgs(IPEndPoint ipEndPoint)
        {
            this.ipEndPoint = ipEndPoint;
        }

        /// <summary>
        /// IP and port the application is listening on.
        /// </summary>
        public IPEndPoint IPEndPoint { get { return ipEndPoint; } }
    }

    /// <summary>
    /// Exception relating to a connection.
    /// </summary>
    public class ConnectionException : Exception
    {
        private Connection2 connection;

        public ConnectionException(Connection2 connection)
            : base()
        {
            // The connection may be null. It is stored as given.
            this.connection = connection;
        }

        public ConnectionException(Connection2 connection, string message)
            : base(message)
        {
            this.connection = connection;
        }

        public ConnectionException(Connection2 connection, string message, Exception innerException)
            : base(message, innerException)
        {
            this.connection = connection;
        }

        public Connection2 Connection { get { return connection; } }
    }
}
