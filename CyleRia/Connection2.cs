/*
 * Wraps one TCP connection for line- and byte-oriented traffic, with a reader and a writer built
 * lazily over the client's network stream. A Connect overload sets the socket up: PreInit clears
 * the state flags and PostInit takes the stream and the remote endpoint. After that, reads and
 * writes refuse to run once the connection is closed, stamp the activity time on success, and on
 * failure set an error flag, log, and throw a ConnectionException. Threads share a connection by
 * bracketing their work with UseConnection and ReleaseConnection, which queue them on an event.
 * Close, Dispose and Recycle all end in Reset, which tears down the streams, the socket and any
 * waiters.
 */
namespace CyleRia {
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using Melvefen.Logging;

    public class Connection2 {
        /// <summary>
        /// Caps how many chars ReadLine accepts before it gives up, and sets the starting size of
        /// the reusable WriteLine buffer.
        /// </summary>
        private const int MAXIMUM_READLINE_LENGTH = 1024;

        private TcpClient tcpClient;
        private NetworkStream networkStream;
        private BufferedStream bufferedStream;
        private BinaryReader reader;
        private Stream writer;

        private long constantInternalID;

        private bool isDisposed;
        private bool isClosed;

        private IPEndPoint ipEndPoint;
        /// <summary>
        /// Starts at MinValue, so before any successful read or write TimeSinceLastActivity is huge
        /// rather than near zero.
        /// </summary>
        private DateTime timeOfLastActivity = DateTime.MinValue;

        /// <summary>
        /// Created only when a second thread asks for the connection; ReleaseConnection closes it
        /// when the last user leaves, and Reset closes it too.
        /// </summary>
        private AutoResetEvent waitToUseTheConnection;
        /// <summary>
        /// Count of threads holding or queued for the connection; only changed under lock(this),
        /// and zeroed by Reset.
        /// </summary>
        private long numberThreadsUsingTheConnection = 0;
        /// <summary>
        /// Threads currently blocked in WaitOne; Reset keeps signalling until this reaches zero.
        /// </summary>
        private long waitToUseTheConnectionThreadCount;

        private string name; // when this isn't set, a default value is used

        /// <summary>
        /// Once set, LostConnection reports true, so every later ReadLine fails at the top of its
        /// loop; only PreInit on a new Connect clears it.
        /// </summary>
        private bool errorOccurredDuringReadOrWrite = false;
        private bool hasBeenRecycled;
        /// <summary>
        /// Reused by WriteLine and grown, never shrunk, to fit the longest string written so far.
        /// </summary>
        private byte[] writeLineByteArray;

        public Connection2() { 
            // The unique number stays fixed for the object's life, so log lines can be matched
            // across reconnects even though Name's custom part is cleared on close.
            this.constantInternalID = Log.GetUniqueNumber();
            writeLineByteArray = new byte[MAXIMUM_READLINE_LENGTH];
        }

        /// <summary>
        /// Adopts an already connected client, for example one accepted by a listener; unlike the
        /// other overload, failures here propagate to the caller.
        /// </summary>
        public void Connect(TcpClient tcpClient) {
            PreInit();
            this.tcpClient = tcpClient;
            PostInit();
        }

        /// <summary>
        /// Never throws: success yields a Connected report, and any failure in connecting or
        /// setting up the stream yields a ConnectionErrorReport that carries the exception.
        /// </summary>
        public ConnectionReport Connect(IPEndPoint connectionAddress) {
            ConnectionReport connectionReport;
            try {
                PreInit();
                this.tcpClient = new TcpClient();
                
                this.tcpClient.Connect(connectionAddress);

                PostInit();
                connectionReport = new ConnectionReport(connectionAddress, ConnectionReport.States.Connected);
            } catch (Exception e) {
                connectionReport = new ConnectionErrorReport(connectionAddress, ConnectionReport.States.Error, e);
            }
            return connectionReport;
        }

        /// <summary>
        /// Clears the flags so a closed, disposed or recycled object can be connected again; the
        /// stream fields are cleared by Reset, not here.
        /// </summary>
        private void PreInit() {
            this.isDisposed = false;
            this.isClosed = false;
            this.hasBeenRecycled = false;
            this.errorOccurredDuringReadOrWrite = false;
        }

        private void PostInit() {
            this.networkStream = tcpClient.GetStream();
            if (this.networkStream == null)
                Log.Warning("Connection2: NetworkStream is null for some reason.");

            // Cached because Reset nulls the client; the value is then held until Reset clears it.
            this.ipEndPoint = tcpClient.Client.RemoteEndPoint as IPEndPoint;
        }

        /// <summary>
        /// Built on first use: a BufferedStream over the network stream wrapped in a BinaryReader,
        /// so ReadChar decodes with the reader's default UTF-8 encoding.
        /// </summary>
        public BinaryReader Reader {
            get {
                if (reader == null) {
                    this.bufferedStream = new BufferedStream(networkStream);
                    this.reader = new BinaryReader(bufferedStream);
                }
                return reader;
            }
        }

        /// <summary>
        /// A second, separate BufferedStream over the same network stream; written bytes stay in
        /// its buffer until Flush or Close pushes them out.
        /// </summary>
        public Stream Writer {
            get {
                if (this.writer == null) {
                    if (this.networkStream == null)
                        Log.Warning("Connection2: NetworkStream is null for some reason.");
                    
                    this.writer = new BufferedStream(networkStream);
                }
                return this.writer;
            }
        }

        /// <summary>
        /// Reads one char at a time up to and including '\n', which stays in the result: for input
        /// "HELO\n" the loop runs five times and returns "HELO\n". If 1024 chars arrive, it throws
        /// instead of returning a partial line.
        /// </summary>
        public string ReadLine() {
            if (isClosed) {
                ConnectionClosedException cce = new ConnectionClosedException(this, "Cannot read from a closed connection.");
                AboutToThrowError(cce);
                throw cce;
            }

            bool done = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try {
                int i = 0;
                while (!done && i < MAXIMUM_READLINE_LENGTH) {
                    if (LostConnection)
                        throw new ConnectionException(this, "Connection lost during ReadLine()");

                    char c = Reader.ReadChar();

                    if (c == '\n')
                        done = true;
                    
                    sb.Append(c);
                    i++;
                }

                if (i == MAXIMUM_READLINE_LENGTH) {
                    throw new ConnectionException(this, "Connection2: ReadLine() - Reading in characters reached the maximum length of " + MAXIMUM_READLINE_LENGTH + ". Possible abusive connection.");
                }
            } catch(ConnectionException ce) {
                Log.Debug("Error whilst reading a line. " + sb.Length + " chars read. " + sb.ToString());
                errorOccurredDuringReadOrWrite = true;
                AboutToThrowError(ce);
                throw;
            } catch (Exception ex) {
                Log.Debug("Error whilst reading a line. " + sb.Length + " chars read. " + sb.ToString());
                errorOccurredDuringReadOrWrite = true;
                ConnectionException ce = new ConnectionException(this, "Error whilst reading a line from the message.", ex);
                AboutToThrowError(ce);
                throw ce;
            }

            string newMessage = sb.ToString();

            timeOfLastActivity = DateTime.Now;
            return newMessage;
        }

        /// <summary>
        /// Returns whatever BinaryReader.Read delivers, which may be fewer than count bytes; 0 is
        /// passed back as is.
        /// </summary>
        public int Read(byte[] buffer, int index, int count) {
            if (isClosed) {
                ConnectionClosedException cce = new ConnectionClosedException(this, "Cannot read from a closed connection.");
                AboutToThrowError(cce);
                throw cce;
            }

            int bytesRead = 0;
            try {
                Log.Debug("Connection " + Name + ": >> {" + count + " bytes}");

                bytesRead = Reader.Read(buffer, index, count);

                timeOfLastActivity = DateTime.Now;
                return bytesRead;
            } catch (Exception ex) {
                errorOccurredDuringReadOrWrite = true;
                ConnectionException ce = new ConnectionException(this, "Error whilst reading. " + bytesRead + " bytes read. ", ex);
                AboutToThrowError(ce);
                throw ce;
            }
        }

        /// <summary>
        /// Sends the ASCII bytes of s exactly as given, with no line terminator added, and only
        /// into the buffered writer; the caller must Flush for them to leave.
        /// </summary>
        public void WriteLine(string s) {
            if (isClosed) {
                ConnectionClosedException cce = new ConnectionClosedException(this, "Cannot write to a closed connection.");
                AboutToThrowError(cce);
                throw cce;
            }
            // ASCII yields one byte per char, so a buffer of s.Length bytes is always big enough.
            if (s.Length > writeLineByteArray.Length) {
                writeLineByteArray = new byte[s.Length];
            }
            int length = System.Text.Encoding.ASCII.GetBytes(s, 0, s.Length, writeLineByteArray, 0);
            try {
                Writer.Write(writeLineByteArray, 0, length);

                timeOfLastActivity = DateTime.Now;
            } catch(Exception ex) {
                errorOccurredDuringReadOrWrite = true;
                ConnectionException ce = new ConnectionException(this, "Error whilst writing a line.", ex);
                AboutToThrowError(ce);
                throw ce;
            }
        }

        public void Write(byte[] buffer, int index, int count) {
            if (isClosed) {
                ConnectionClosedException cce = new ConnectionClosedException(this, "Cannot write to a closed connection.");
                AboutToThrowError(cce);
                throw cce;
            }
            try {
                Log.Debug("Connection " + Name + ": << {" + count + " bytes}");

                Writer.Write(buffer, index, count);

                timeOfLastActivity = DateTime.Now;
            } catch (Exception ex) {
                errorOccurredDuringReadOrWrite = true;
                ConnectionException ce = new ConnectionException(this, "Error whilst writing to connection.", ex);
                AboutToThrowError(ce);
                throw ce;
            }
        }

        public void Close() {
            Log.Debug("Connection "+Name+": Connection.Close() start:");
            Reset();
            Log.Debug("Connection " + Name + ": Connection.Close() done.");
        }

        /// <summary>
        /// Forces a close first if the connection is still open, then hands it to the connection
        /// manager at most once until the next Connect clears hasBeenRecycled.
        /// </summary>
        public void Recycle() {
            if (!this.isClosed) {
                Log.Warning("Don't try to recycle an open connection");
                Close();
            }
            if (this.hasBeenRecycled) {
                Log.Warning("This connection has been recycled already.");
                return;
            }
            this.hasBeenRecycled = true;
            Log.Debug("Connection recycled: " + Name);
            ConnectionManager2.Instance.RecycleConnection(this);
        }

        /// <summary>
        /// Marks the connection closed before touching any resource, so concurrent readers and
        /// writers fail fast. Clearing name makes Name fall back to its default form for the rest
        /// of the close.
        /// </summary>
        private void Reset() {
            isClosed = true;
            this.name = null;

            // Each resource is closed in its own try, so one failure does not stop the rest. A
            // field whose Close threw is left non-null. The writer goes first: closing the reader
            // closes the shared network stream, and the writer's buffered bytes must reach it.
            if (this.writer != null) {
                try {
                    this.writer.Close();
                    this.writer = null;
                } catch (Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the writer.\n" + ex.ToString());
                }
            }

            if (this.reader != null) {
                try {
                    this.reader.Close();
                    this.reader = null;
                } catch(Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the reader.\n" + ex.ToString());
                }
            }

            if (this.bufferedStream != null) {
                try {
                    this.bufferedStream.Close();
                    this.bufferedStream.Dispose();
                    this.bufferedStream = null;
                } catch (Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the BufferedStream reader.\n" + ex.ToString());
                }
            }

            if (this.networkStream != null) {
                try {
                    this.networkStream.Close();
                    this.networkStream.Dispose();
                    this.networkStream = null;
                } catch (Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the NetworkStream.\n" + ex.ToString());
                }
            }

            // The socket and the client are closed in separate tries so a failure in one still
            // lets the other close; the field is dropped either way.
            if (this.tcpClient != null) {
                try {
                    this.tcpClient.Client.Close();
                } catch (Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the tcpClient's socket.\n" + ex.ToString());
                }
                try {
                    this.tcpClient.Close();
                } catch (Exception ex) {
                    Log.Debug(this.ToString()+": Exception thrown whilst closing the tcpClient.\n" + ex.ToString());
                }
                this.tcpClient = null;
            }

            // Sets the event every 100 ms until no thread is blocked in UseConnection. Each Set
            // wakes one waiter, which then returns normally from UseConnection.
            if (this.waitToUseTheConnection != null) {
                try {
                    while (Interlocked.Read(ref waitToUseTheConnectionThreadCount) > 0) {
                        Log.Debug("Connection.Reset: Release waiting thread. " + waitToUseTheConnectionThreadCount + " threads left.");
                        waitToUseTheConnection.Set();

                        Thread.Sleep(100);
                    }
                } catch (Exception ex) {
                    Log.Warning("Error whilst trying to release the threads using the waitToUseTheConnection: "+ex.ToString());
                }
                
                if (this.waitToUseTheConnection != null) {
                    this.waitToUseTheConnection.Close();
                    // Cleared so that contention after a reconnect creates a new event.
                    this.waitToUseTheConnection = null;
                }
            }
            // Both counters are forced to zero so that contention after a reconnect starts from a
            // clean count; a non-zero value is logged first.
            if (this.numberThreadsUsingTheConnection != 0) {
                Log.Warning("Connection numberThreadsUsingTheConnection is not=0");
                this.numberThreadsUsingTheConnection = 0;
            }
            if (this.waitToUseTheConnectionThreadCount != 0) {
                Log.Warning("Connection waitToUseTheConnectionThreadCount is not=0");
                this.waitToUseTheConnectionThreadCount = 0;
            }

            if (ipEndPoint != null)
                ipEndPoint = null;
        }

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// Only the first call does any work; with isDisposing false nothing is released, but the
        /// object is still marked disposed.
        /// </summary>
        protected virtual void Dispose(bool isDisposing) {
            Log.Debug(this.ToString()+": Connection.Dispose()");
            if (!isDisposed) {
                if (isDisposing) {
                    // Release managed resources here (because we're being explicitly
                    // disposed by a Dispose() call in user code).
                    Reset();
                }
                isDisposed = true;
            }
        }

        /// <summary>
        /// Does nothing if no write has created the writer yet, and does not check isClosed;
        /// failures are reported like those of a write.
        /// </summary>
        public void Flush() {
            try {
                if (this.writer != null)
                    this.writer.Flush();
            } catch (Exception ex) {
                errorOccurredDuringReadOrWrite = true;
                ConnectionException ce = new ConnectionException(this, "Error whilst trying to flush the write stream.", ex);
                AboutToThrowError(ce);
                throw ce;
            }
        }

        public bool IsClosed {
            get { return this.isClosed; }
        }

        public bool IsDisposed {
            get { return this.isDisposed; }
        }

        /// <summary>
        /// Without a custom name this gives, for example, "{Connection:[42]/ hash=…}"; with Name
        /// set to "client" it gives "client[42]".
        /// </summary>
        public string Name {
            get { 
                if (name == null)
                    return "{Connection:[" + constantInternalID + "]/ hash=" + this.GetHashCode() + "}"; 
                else
                    return name + "[" + constantInternalID + "]";
            }
            set { name = value; }
        }

        public override string ToString() {
            return Name;
        }

        public IPEndPoint IPEndPoint {
            get {
                return ipEndPoint;
            }
        }

        public TimeSpan TimeSinceLastActivity {
            get {
                return (DateTime.Now - this.timeOfLastActivity);
            }
        }

        /// <summary>
        /// True after any read or write error, after close, or when there is no readable stream, so
        /// it also covers connections that were never set up.
        /// </summary>
        public bool LostConnection {
            get {
                return (this.errorOccurredDuringReadOrWrite || this.isClosed || this.networkStream == null || !this.networkStream.CanRead);
            }
        }

        /// <summary>
        /// True when the socket has unread bytes or the reader's buffer already holds a char;
        /// PeekChar's -1 for "nothing" fails the &gt; 0 test. Any exception is logged and reported
        /// as false.
        /// </summary>
        public bool ProcessingPending {
            get {
                bool result = false;
                try {
                    result = ((this.networkStream != null && this.networkStream.CanRead && this.networkStream.DataAvailable) || (this.reader != null && this.reader.PeekChar() > 0));
                } catch (Exception ex) {
                    Log.Exception("ProcessingPending Exception:", ex);
                }
                return result;
            }
        }

        private void AboutToThrowError(Exception ex) {
            Log.Exception(this.ToString()+": Error occurred:", ex);
        }

        /// <summary>
        /// The first caller proceeds at once; each later caller blocks until a release signals the
        /// event. With threads A and B, A takes the count to 1 and runs, and B takes it to 2 and
        /// waits.
        /// </summary>
        public void UseConnection() {
            Log.Debug("Connection " + Name + ": wanted by " + Thread.CurrentThread.GetHashCode());
            if (isClosed) {
                ConnectionClosedException cce = new ConnectionClosedException(this, "Processing Pending called after Connection closed.");
                AboutToThrowError(cce);
                throw cce;
            }
            bool doWait = false;
            lock (this) {
                numberThreadsUsingTheConnection++;
                if (numberThreadsUsingTheConnection > 1) {
                    doWait = true;
                    if (waitToUseTheConnection == null) {
                        waitToUseTheConnection = new AutoResetEvent(false);
                        Log.Debug("Connection " + Name + ": Creating the autoresetevent");
                    }
                }
            }
            // The waiter is counted outside the lock. If a release sets the event before WaitOne
            // runs, the AutoResetEvent stays signalled and this thread passes straight through.
            if (doWait) {
                Log.Debug("Connection " + Name + ": busy: waiting: " + Thread.CurrentThread.GetHashCode());
                Interlocked.Increment(ref waitToUseTheConnectionThreadCount);
                waitToUseTheConnection.WaitOne();
                Interlocked.Decrement(ref waitToUseTheConnectionThreadCount);
            }
            Log.Debug("Connection " + Name + ": in use by " + Thread.CurrentThread.GetHashCode());
        }

        /// <summary>
        /// Continuing the example, A's release drops the count to 1 and signals B. B's release
        /// drops it to 0 and closes the event, so the next contention creates a fresh one.
        /// </summary>
        public void ReleaseConnection() {
            Log.Debug("Connection " + Name + ": released by " + Thread.CurrentThread.GetHashCode() + " started");
            lock (this) {
                // Close has already zeroed the count and released the waiters, so a release after
                // it has nothing to hand over.
                if (isClosed)
                    return;
                numberThreadsUsingTheConnection--;
                if (numberThreadsUsingTheConnection > 0) {
                    Log.Debug("Connection " + Name + ": Setting off the next waiting thread " + Thread.CurrentThread.GetHashCode());
                    waitToUseTheConnection.Set();
                }
                else {
                    if (waitToUseTheConnection != null) {
                        Log.Debug("Connection " + Name + ": closing the autoresetevent");
                        waitToUseTheConnection.Close();
                        waitToUseTheConnection = null;
                    }
                }
            }
            Log.Debug("Connection " + Name + ": Connection release by " + Thread.CurrentThread.GetHashCode() + " complete");
        }
    }
}
