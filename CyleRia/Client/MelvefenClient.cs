/*
 * Wraps one TCP connection, built either from a Socket or from a TcpClient, and reads requests
 * from it one byte at a time. Each read gathers a header up to a blank line, wraps it in a
 * TransmissionPacket, and then reads the body length the packet declares. On the Socket path,
 * DoReceive sends the packet one of three ways by request type. Melvefen messages go to
 * ProcessMessage and the data-received event, access point queries get a fixed HTTP reply, and any
 * other request is served by a WebServer over the published file list. The TcpClient path,
 * DoStreamReceive, gives every packet to ProcessMessage. After each completed read the next
 * asynchronous read is started, unless the read failed; in that case the disconnected event is
 * raised instead.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

using System.IO;

using CyleRia.Classes;
using Melvefen.Published;

//client stuff
using Melvefen;
using DalleVel;
using Melvefen.Client.Settings;
using Melvefen.Logging;
using Melvefen.WebServer;

namespace CyleRia.Client
{
    #region MelvefenClient Class

    /// <summary>
    /// Each instance holds either _Socket or _TcpClient, and never both, because each constructor
    /// sets only its own field. Connected, every Send overload and the receive callbacks branch on
    /// which one is non-null.
    /// </summary>
    public class MelvefenClient
    {
        #region Delegates

        /// <summary>
        /// Event Bubble up  - Like a Server Connect
        /// </summary>
        public event DelegateOnClientConnected OnIncomingConnected
        {
            // Every public event stores its handler in a private delegate field through explicit
            // accessors. The class checks that field for null before invoking it.
            add { OnIncomingConnectedHandler += value; }
            remove { OnIncomingConnectedHandler -= value; }
        }

        /// <summary>
        /// Event Bubble up - Like a Client Connect
        /// </summary>
        public event DelegateOnClientConnected OnOutgoingConnected
        {
            add { OnOutgoingConnectedHandler += value; }
            remove { OnOutgoingConnectedHandler -= value; }
        }
        /// <summary>
        /// Event Bubble up - Like a Connection close
        /// </summary>
        public event DelegateOnClientDisconnected OnDisconnected
        {
            add { OnDisconnectedHandler += value; }
            remove { OnDisconnectedHandler -= value; }
        }
        /// <summary>
        /// Event Bubble up - Like data recieved
        /// </summary>
        public event DelegateOnClientDataRecieved OnDataRecieved
        {
            add { OnDataRecievedHandler += value; }
            remove { OnDataRecievedHandler -= value; }
        }

        /// <summary>
        /// Event Bubble up enltirely - Pass back origional web request
        /// </summary>
        public event Melvefen.WebServer.DelegateOnWebRequestRecieved OnWebRequestRecieved
        {
            add { OnWebRequestRecievedHandler += value; }
            remove { OnWebRequestRecievedHandler -= value; }
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Created on the first request that is neither Melvefen nor access point, then reused for
        /// later requests on this connection. It takes the PublishedFiles value current at that
        /// moment, so assigning a new list to PublishedFiles afterwards does not reach it.
        /// </summary>
        private Melvefen.WebServer.WebServer ws;

        /// <summary>
        /// Wraps _Socket; created on the first Send(Stream) of a socket-based client and reused by
        /// later stream sends.
        /// </summary>
        private NetworkStream ns;
        /// <summary>
        /// Shared by both branches of Send(Stream) and created on first use.
        /// </summary>
        private Streamer streamer;

        private DelegateOnClientConnected OnIncomingConnectedHandler;
        private DelegateOnClientConnected OnOutgoingConnectedHandler;
        private DelegateOnClientDisconnected OnDisconnectedHandler;
        private DelegateOnClientDataRecieved OnDataRecievedHandler;
        private Melvefen.WebServer.DelegateOnWebRequestRecieved OnWebRequestRecievedHandler;

        /// <summary>
        /// Passed to the WebServer when it is created, so set this before the first web request
        /// arrives.
        /// </summary>
        private PublishedFileList _PublishedFiles;

        private IPEndPoint _endpoint;
        private ConnectionType _clientType;

        TcpClient _TcpClient;
        Socket _Socket;
        /// <summary>
        /// One-byte buffer shared by every read. The asynchronous read puts the first byte here,
        /// then the header and body loops read into it one byte at a time and copy each byte out
        /// before the next read overwrites it.
        /// </summary>
        byte[] _ReadArray;
        #endregion

        #region Public Properties
        /// <summary>
        /// The list of pubhlished files (this should also be client specific)
        /// </summary>
        public PublishedFileList PublishedFiles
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
        /// <summary>
        /// The connection type (inbound or outbound)
        /// </summary>
        public ConnectionType ClientType
        {
            get
            {
                return _clientType;
            }
            set
            {
                _clientType = value;
            }
        }
        /// <summary>
        /// True if a connection exists
        /// </summary>
        public bool Connected
        {
            get
            {
                // The TcpClient's state takes priority; the raw socket is checked only when there
                // is no TcpClient, and false is returned when neither exists.
                if (_TcpClient != null)
                {
                    return _TcpClient.Connected;
                }
                else
                {
                    if (_Socket != null)
                    {
                        return _Socket.Connected;
                    }
                    else
                    {
                        return false;
                    }

                }

            }
        }
        /// <summary>
        /// The equivalent TcpClient if set
        /// </summary>
        public TcpClient TcpClient
        {
            get
            {
                return _TcpClient;
            }
        }
        /// <summary>
        /// The equivalent socket of the TcpClient
        /// </summary>
        public System.Net.Sockets.Socket Socket
        {
            get
            {
                return _Socket;
            }
        }
        /// <summary>
        /// The IPEndpoint exposed directly
        /// </summary>
        public IPEndPoint EndPoint
        {
            get
            {
                // Captured once in the constructor and never cleared, so it still names the peer
                // after a disconnect.
                if (_endpoint != null)
                {
                    return _endpoint;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new client from a socket object
        /// </summary>
        /// <param name="socket">the active or inactive socket</param>
        /// <param name="NewConnectionType">The connection type</param>
        public MelvefenClient(Socket socket, ConnectionType NewConnectionType)
        {
            // The socket must already have a remote end point, because that end point is logged
            // here and cast to IPEndPoint below.
            Log.Message("MelvefenClient : New Connection from " + socket.RemoteEndPoint.ToString());
            _Socket = socket;
            _ReadArray = new byte[1];
            _clientType = NewConnectionType;
            _endpoint = (IPEndPoint)_Socket.RemoteEndPoint;

           
                 // Only the two TCP connection types raise a connect event; UDP and web types
                 // raise nothing here.
                 switch (NewConnectionType)
                 {
                     case ConnectionType.InboundTCP:
                         if (OnIncomingConnectedHandler != null)
                         {
                             OnIncomingConnectedHandler(this);
                         }
                         break;
                     case ConnectionType.OutboundTCP:
                         if (OnOutgoingConnectedHandler != null)
                         {
                             OnOutgoingConnectedHandler(this);
                         }
                         break;
                 }
        }

        /// <summary>
        /// Starts the receive loop of a client made from a Socket, once its owner has wired its
        /// events and published list, so that a request sent at once finds them. Each DoReceive
        /// call re-arms it unless the connection is dropped.
        /// </summary>
        public void StartReceiving()
        {
            // Asks for a single byte, so DoReceive wakes on the first byte of a request and then
            // pulls the rest of the header itself with blocking reads.
            _Socket.BeginReceive(_ReadArray, 0, 1, SocketFlags.None, new AsyncCallback(DoReceive), null);
        }
        /// <summary>
        /// creates a new client from a existing TcpClient object
        /// </summary>
        /// <param name="NewConnection">The new TcpClient connection</param>
        /// <param name="NewConnectionType">The connection type (noming or outgoing)</param>
        public MelvefenClient(TcpClient NewConnection, ConnectionType NewConnectionType)
        {
            Log.Message("MelvefenClient : New Connection from " + NewConnection.Client.RemoteEndPoint.ToString());
            _TcpClient = NewConnection;
            

            _ReadArray = new byte[1];
            _clientType = NewConnectionType;

            // The cast assumes an IP connection, as with the Socket constructor.
            _endpoint = (IPEndPoint)_TcpClient.Client.RemoteEndPoint;

            switch (NewConnectionType)
            {
                case ConnectionType.InboundTCP:
                    if (OnIncomingConnectedHandler != null)
                    {
                        OnIncomingConnectedHandler(this);
                    }
                    break;
                case ConnectionType.OutboundTCP:
                    if (OnOutgoingConnectedHandler != null)
                    {
                        OnOutgoingConnectedHandler(this);
                    }
                    break;
            }

            // Reading begins before this constructor returns, unlike the Socket path, which waits
            // for StartReceiving.
            NetworkStream ns = _TcpClient.GetStream();
            ns.BeginRead(_ReadArray, 0, 1, new AsyncCallback(DoStreamReceive), null);
        }


        #endregion

        #region Destructors
        #endregion

        #region Public Methods
        #endregion

        #region Private Methods
        /// <summary>
        /// Completion callback for the TcpClient path. It ends the one-byte read, collects the
        /// header and body, passes the packet to ProcessMessage whatever its request type, and then
        /// starts the next read.
        /// </summary>
        private void DoStreamReceive(IAsyncResult asyn)
        {

            // Callbacks run on pool threads. In .NET Framework a thread name can be set only once,
            // so it is set only when the thread has none.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = "Melvefen Client Socket Do Stream Recieve";
            }

            int read = 0;
            bool OkToStream = true;

            TransmissionPacket Tranny = null;

            if (_TcpClient.Connected)
            {
                try
                {
                    // Locks the NetworkStream, which is the same object every TcpClient branch of
                    // Send locks, so sends on this client wait while a message is being read.
                    lock (_TcpClient.GetStream())
                    {
                        MemoryStream bytemem = new MemoryStream();

                        bool ByteFlip = false;

                        // EndRead returns 0 when the peer has closed. read then stays 0, and the
                        // code below raises the disconnected event instead of processing anything.
                        read = _TcpClient.GetStream().EndRead(asyn);
                        if (read > 0)
                        {
                            // The byte delivered by the asynchronous read is the first byte of the
                            // header.
                            bytemem.Write(_ReadArray, 0, 1);

                            bool ExitLoop = false;

                            // The header ends at two line-feed bytes in a row (a carriage
                            // return between them is passed over), or when no more bytes are
                            // buffered, whichever comes first.
                            while (!ExitLoop && _TcpClient.GetStream().DataAvailable)
                            {
                                _TcpClient.GetStream().Read(_ReadArray, 0, 1);
                                bytemem.Write(_ReadArray, 0, 1);

                                if (_ReadArray[0] == 10)
                                {
                                    if (!ByteFlip)
                                    {
                                        ByteFlip = true;
                                    }
                                    else
                                    {
                                        ExitLoop = true;
                                    }
                                }
                                else if (_ReadArray[0] != 13)
                                {
                                    // Any byte other than CR or LF clears the flag, so "\nX\n"
                                    // does not end the header; only two LFs with nothing but CRs
                                    // between them do.
                                    ByteFlip = false;
                                }
                            }


                            // Rewinds so the whole header, first byte included, is handed to
                            // TransmissionPacket, and Datalength is then taken from the result.
                            bytemem.Position = 0;
                            BinaryReader br = new BinaryReader(bytemem);
                            Tranny = new TransmissionPacket(br.ReadBytes((int)bytemem.Length));

                            if (Tranny.Datalength > 0)
                            {
                                long i = 0;
                                MemoryStream datamem = new MemoryStream();
                                // Reads at most Datalength bytes, but stops as soon as nothing is
                                // buffered. For example, with Datalength 100 and 60 bytes already
                                // arrived, Data holds 60 bytes.
                                for (i = 0; i < Tranny.Datalength && _TcpClient.GetStream().DataAvailable; i++)
                                {
                                    _TcpClient.GetStream().Read(_ReadArray, 0, 1);
                                    datamem.Write(_ReadArray, 0, 1);
                                }

                                datamem.Position = 0;
                                BinaryReader dataread = new BinaryReader(datamem);

                                // This path decodes the body with BaseInformation.DefaultEncoding,
                                // while DoReceive decodes with ASCII.
                                Tranny.Data = Encoding.GetEncoding(BaseInformation.DefaultEncoding).GetString(dataread.ReadBytes((int)datamem.Length));
                            }

                        }//no end of message so drop stream

                    }

                }
                catch (Exception ex)
                {
                    // Any read or parse failure raises the disconnected event and prevents the
                    // next read from being started.
                    Log.Exception("Melvefen Client : DoStreamRecieve", ex);
                    DoOnDisconnected(this);

                    OkToStream = false;
                }
                // read is below 1 both for a closed peer and when the exception came before
                // EndRead returned.
                if (read < 1)
                {
                    DoOnDisconnected(this);
                    OkToStream = false;

                }
                else if (OkToStream)
                {
                    ProcessMessage(Tranny);
                }
            }
            else
            {
                OkToStream = false;
            }



            if (OkToStream)
            {
                // The next read is started under the same stream lock that the sends use.
                lock (_TcpClient.GetStream())
                {
                    _TcpClient.GetStream().BeginRead(_ReadArray, 0, 1, new AsyncCallback(DoStreamReceive), null);
                }
            }
            else
            {
                DoOnDisconnected(this);
            }



        }

        /// <summary>
        /// Triggered when data is recieved.  This method will hand of the recieved data to the correct
        /// procedure to handle the recieved data
        /// </summary>
        /// <param name="asyn">The AsyncState data object</param>
        private void DoReceive(IAsyncResult asyn)
        {
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = "Melvefen Client Socket Do Recieve";
            }

            int read = 0;
            bool OkToStream = true;
            // Cleared as soon as the first four bytes show the request does not start with a known
            // HTTP verb.
            bool IsMelvefenRequest = true;

            TransmissionPacket Tranny = null;

            #region Recieve raw data and wrap in TransmissionPacket


            if (_Socket.Connected)
            {
                // Locks on the client itself, as Send(Stream) does on the socket path and as the
                // request handling below does, so those steps run one at a time.
                lock (this)
                {
                    try
                    {

                        MemoryStream bytemem = new MemoryStream();

                        bool ByteFlip = false;

                        read = _Socket.EndReceive(asyn);

                        if (read > 0)
                        {
                            bytemem.Write(_ReadArray, 0, 1);

                            bool ExitLoop = false;
                            IsMelvefenRequest = true;
                            int loopcount = 0;
                            // Caps the header at 2048 bytes. loopcount allows at most 1024 reads
                            // in a row without a fresh line feed, because only the first LF of a
                            // pair resets it. For example, a line of 1500 bytes with no LF stops
                            // after 1024 more reads.
                            while (!ExitLoop && IsMelvefenRequest && bytemem.Position < (2048) && loopcount<1024 && _Socket.Available > 0)
                            {
                                _Socket.Receive(_ReadArray, 1, SocketFlags.None);
                                loopcount++;
                                bytemem.Write(_ReadArray, 0, 1);

                                // Only two line-feed bytes in a row end the header. A carriage
                                // return between them is passed over, so "\r\n\r\n" ends it too;
                                // any other byte between them clears ByteFlip.
                                if (_ReadArray[0] == 10)
                                {
                                    if (!ByteFlip)
                                    {
                                        ByteFlip = true;
                                        // Restarting the count at each new line lets a header made
                                        // of many short lines run on to the 2048-byte cap.
                                        loopcount = 0;
                                    }
                                    else
                                    {
                                        ExitLoop = true;
                                    }
                                }
                                else if (_ReadArray[0] != 13)
                                {
                                    ByteFlip = false;
                                }

                                // Runs once, when exactly four bytes are in. They must read "GET
                                // ", "POST" or "HEAD" in any letter case. Anything else ends the
                                // loop and, through OkToStream, closes the connection.
                                if (bytemem.Position == 4)
                                {
                                    long curpos = bytemem.Position;

                                    bytemem.Position = 0;
                                    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("ASCII");
                                    string firstword = encoding.GetString(bytemem.ToArray(), 0, (int)bytemem.Length);

                                    if (firstword.ToUpper() != "GET " && firstword.ToUpper() != "POST" && firstword.ToUpper() != "HEAD")
                                    {
                                        IsMelvefenRequest = false;
                                    }

                                    // Restores the write position so later bytes keep appending
                                    // after the four already read.
                                    bytemem.Position = curpos;


                                }


                            }

                            bytemem.Position = 0;
                            if (IsMelvefenRequest)
                            {

                                BinaryReader br = new BinaryReader(bytemem);
                                Tranny = new TransmissionPacket(br.ReadBytes((int)bytemem.Length));

                                if (Tranny.Datalength > 0)
                                {
                                    long i = 0;
                                    MemoryStream datamem = new MemoryStream();
                                    // Stops at Datalength bytes or as soon as the socket has
                                    // nothing buffered, so a body still in transit arrives short.
                                    for (i = 0; i < Tranny.Datalength && _Socket.Available > 0; i++)
                                    {
                                        _Socket.Receive(_ReadArray, 1, SocketFlags.None);
                                        datamem.Write(_ReadArray, 0, 1);

                                    }

                                    datamem.Position = 0;
                                    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("ASCII");
                                    string data = encoding.GetString(datamem.ToArray(), 0, (int)datamem.Length);

                                    Tranny.Data = data;
                                }
                            }
                            else
                            {
                                OkToStream = false;
                            }

                        }//no end of message so drop stream
                        else
                        {
                            // A zero-byte receive means the peer closed; this leads to the
                            // disconnect branch at the end of the method.
                            OkToStream = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.Exception("Melvefen Client : DoRecieve", ex);
                        // Forcing read to 0 and leaving Tranny null sends the method down the
                        // disconnect branch.
                        read = 0;
                        OkToStream = false;
                    }
                }
            }
            else
            {
                OkToStream = false;
            }
            #endregion

            #region Melvefen Type Request Processing
            // Tranny is null after a failed read, a zero-byte read or a rejected first word, and
            // all of these end the connection.
            if (Tranny != null)
            {
                if (Tranny.Request_Type == TransmissionPacket.RequestType.Melvefen)
                {

                    // Melvefen messages are processed under the client lock, as is the read above.
                    lock (this)
                    {
                        if (read < 1)
                        {
                            DoOnDisconnected(this);
                            OkToStream = false;

                        }
                        else
                        {
                            ProcessMessage(Tranny);
                        }

                    }

                }
                else if (Tranny.Request_Type == TransmissionPacket.RequestType.AccessPoint)
                {
                     // Answers an access point query with a fixed HTTP 200 header and no body. The
                     // MelvefenClient header marks the reply as coming from this client. The
                     // connection stays open afterwards.
                     Log.Message("Melvefen Client : DoRecieve - Responding to Access Point Message");

                     System.Text.StringBuilder packetHeader = new System.Text.StringBuilder(); ;

                     string eol = "\r\n"; // http eol characters 

                    packetHeader.Append("HTTP/1.1 "); packetHeader.Append("200 OK"); packetHeader.Append(eol); // eg HTTP/1.1 200 OK or HTTP/1.1 301 Moved Permanently
                    packetHeader.Append("Server: MelvefenWebServer_1"); packetHeader.Append(eol); // Server name 
                    packetHeader.Append("Age: 1/1/1900"); packetHeader.Append(eol); // date/time the data was received 
                    packetHeader.Append("Date: "); packetHeader.Append(DateTime.Now.ToUniversalTime()); packetHeader.Append(eol); // Date and time UTC
                    packetHeader.Append("Accept-Ranges: bytes"); packetHeader.Append(eol); // Byte ranges 
                    packetHeader.Append("Cache-control: no-cache"); packetHeader.Append(eol); // Display refresh 
                    packetHeader.Append("Pragma: no-cache"); packetHeader.Append(eol); // Display refresh 
                    packetHeader.Append("Keep-alive: no"); packetHeader.Append(eol); // Keep flag
                    packetHeader.Append("Content-Length: 0"); packetHeader.Append(eol); // Size of returned document/file (excluding the headers) 
                    packetHeader.Append("MelvefenClient: Yes"); packetHeader.Append(eol); //  Optional info 
                    packetHeader.Append(eol);

                    // The header is ASCII-encoded into a memory stream so it can go through
                    // Send(Stream), which rewinds the stream before streaming it.
                    System.IO.MemoryStream ms = new MemoryStream();
                    BinaryWriter bw = new BinaryWriter(ms);
                    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("ASCII");
                    bw.Write(encoding.GetBytes(packetHeader.ToString()));

                    Send(ms);
                    ms.Close();
                }
                else
                {
                    // Any other request type is served by the WebServer. When ProcessRequest
                    // accepts the page, the web-request event fires first; then the header stream
                    // and the response body are sent, in that order, and each is closed.
                    lock (this)
                    {
                        if (ws == null)
                        {
                            ws = new Melvefen.WebServer.WebServer();

                            ws.PublishedFiles = _PublishedFiles;
                        }

                        if (ws.ProcessRequest(Tranny.PageRequested))
                        {
                            if (OnWebRequestRecievedHandler != null)
                            {
                                OnWebRequestRecievedHandler(this, Tranny.PageRequested);
                            }

                            Stream headerstream = ws.GetRequestHeaderStream(Tranny.PageRequested);

                            Send(headerstream);
                            headerstream.Close();

                            Send(ws.Response);
                            ws.Response.Close();
                        }
                        // The connection stays open whether or not the page was served, so the
                        // next request on it is read too.
                        OkToStream = true;


                    }

                }
            }
            else
            {
                OkToStream = false;
            }
            #endregion

            if (OkToStream)
            {
                // The next read is started only while the socket is still connected; if starting
                // it throws, subscribers are told of the disconnect.
                if (_Socket.Connected)
                {
                    try
                    {
                        _Socket.BeginReceive(_ReadArray, 0, 1, SocketFlags.None, new AsyncCallback(DoReceive), null);
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("DoRecieve Error in begin recieve", ex);

                        DoOnDisconnected(this);


                    }
                }
            }
            else
            {
                if (_Socket.Connected)
                {
                    // Closes the socket without allowing reuse and then raises the disconnected
                    // event.
                    _Socket.Disconnect(false);
                }
                DoOnDisconnected(this);
            }
        }

        /// <summary>
        /// Processes a Melvefen Protocol message and passes its data on to the data recieved handler
        /// </summary>
        /// <param name="Tranny">The message to process</param>
        private void ProcessMessage(TransmissionPacket Tranny) {

            // Only packets with data reach subscribers, as text of the form "Message to
            // <Destination>: <Data>". For example, Destination 7 and Data "hi" give "Message to 7:
            // hi".
            Log.Message("Melvefen Client : Process message - Processing Melvefen message");

            if (Tranny.Data != null)
            {
                string DisplayMessage = "";
                DisplayMessage = "Message to " + Tranny.Destination + ": ";

                DisplayMessage += Tranny.Data.ToString();
                // Append message received and return to client

                if (OnDataRecievedHandler != null)
                {
                    OnDataRecievedHandler(this, DisplayMessage);
                }

            }
        }

        /// <summary>
        /// Streams the whole of DataStream, from its start, through the shared Streamer to the
        /// socket's NetworkStream or to the TcpClient's stream. A short write is thrown and caught
        /// here, so a failure is only logged and the caller is not told.
        /// </summary>
        public void Send(Stream DataStream)
        {
            int sendsize;
            if (DataStream != null)
            {

                Log.Message("Melvefen Client : Send Datastream ");

                // Rewinding matters because callers pass streams just written, such as the access
                // point reply, whose position is at the end.
                DataStream.Position = 0;
                if (_TcpClient == null)
                {
                    //since are streaming the data directly from the file the stream back directly to the 
                    // receiving client, we also need the length for the progress bar at the end of the day
                    lock (this)
                    {
                        try
                        {
                            if (ns == null)
                            {
                                ns = new NetworkStream(_Socket);
                            }

                            if (streamer == null)
                            {
                                streamer = new Streamer();
                            }

                            // The stream's length is passed as an int, so the whole stream is sent
                            // in one call.
                            sendsize = streamer.Stream(DataStream,ns, (int)DataStream.Length);

                            if (sendsize != DataStream.Length)
                            {
                                throw (new Exception("Error streaming data"));
                            }

                        }
                        catch (Exception ex)
                        {
                            Log.Exception("Melvefen Client : SendDataStream", ex);
                        }
                    }
                }
                else
                {
                    lock (_TcpClient.GetStream())
                    {
                        try
                        {
                            if (streamer == null)
                            {
                                streamer = new Streamer();
                            }

                            sendsize = streamer.Stream(DataStream,_TcpClient.GetStream(), (int)DataStream.Length);

                            if (sendsize != DataStream.Length)
                            {
                                throw (new Exception("Error streaming data"));
                            }

                        }
                        catch (Exception ex)
                        {
                            Log.Exception("Melvefen Client : SendDataStream", ex);
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Sends a ascii encoded string to the connection
        /// </summary>
        /// <param name="Data">the data to send</param>
        public void Send(string Data)
        {
            if (_TcpClient == null)
            {
                byte[] SentData;
                ASCIIEncoding encoding = new ASCIIEncoding();
                SentData = encoding.GetBytes(Data);

                // ASCII encodes one byte per character, so Data.Length equals the number of bytes
                // in SentData.
                _Socket.BeginSend(SentData, 0, Data.Length, SocketFlags.None, null, null);
            }
            else
            {
                lock (_TcpClient.GetStream())
                {
                        // StreamWriter's default encoding is UTF-8, so on this path non-ASCII
                        // characters go out as several bytes, while the socket path sends ASCII.
                        StreamWriter _StreamWriter = new StreamWriter(_TcpClient.GetStream());
                        _StreamWriter.Write(Data);
                        _StreamWriter.Flush();
                }
            }

        }

        /// <summary>
        /// Starts an asynchronous write of Count bytes from Offset and returns without waiting; its
        /// completion is not observed here.
        /// </summary>
        public void Send(byte[] Data, int Offset, int Count)
        {
            if (_TcpClient == null)
            {
                _Socket.BeginSend(Data, Offset, Count, SocketFlags.None, null, null);
            }
            else
            {
                lock (_TcpClient.GetStream())
                {
                    _TcpClient.GetStream().BeginWrite(Data, Offset, Count, null, null);
                }
            }
        }

        public void Send(TransmissionPacket Msg)
        {
            byte[] SentData;
            
            // ToArray gives the packet's wire form; it is sent with one asynchronous write whose
            // completion is not awaited.
            SentData = Msg.ToArray();

            if (_TcpClient == null)
            {
                if (_Socket.Connected)
                {
                    _Socket.BeginSend(SentData, 0, SentData.Length, SocketFlags.None, null, null);
                }
                else
                {
                    // A packet sent on a dropped connection is discarded and reported as a
                    // disconnect.
                    DoOnDisconnected(this);
                }
            }
            else
            {
                if (_TcpClient.Connected)
                {
                    lock (_TcpClient.GetStream())
                    {
                        _TcpClient.GetStream().BeginWrite(SentData, 0, SentData.Length, null, null);
                    }
                }
                else
                {
                    DoOnDisconnected(this);
                }
            }


        }

        /// <summary>
        /// Raises the disconnected event with the given source; does nothing when no handler is
        /// attached.
        /// </summary>
        private void DoOnDisconnected(object source)
        {
            if (OnDisconnectedHandler != null)
            {
                OnDisconnectedHandler(source);
            }
        }
        #endregion
    }
    #endregion
}
