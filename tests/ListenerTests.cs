/*
 * Drives the connection listeners over real loopback sockets. A ConnectionManager on a free port,
 * fed a PublishedFileList whose files sit in a temporary folder, answers browser GETs with files,
 * listings and pages, answers the IzimiClient probe, raises events for inbound and outbound
 * messages and stops listening when closed. Request waits until OnNewIncomingConnection reports
 * the client's port before writing. Further tests use CyleRia.ConnectionPool directly, parse
 * TransmissionPacket headers, call WebServer.ProcessRequest, and reach a signed-in profile through
 * ConnectToProfile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalleVel;
using Melvefen.Communications;
using Melvefen.Published;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder, list, port and
    /// manager, and Dispose closes them afterwards.
    /// </summary>
    public class ListenerTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "listener" + Guid.NewGuid().ToString("N"));
        readonly PublishedFileList list = new PublishedFileList();
        /// <summary>
        /// Local ports of the clients the manager has accepted, locked and pulsed together so
        /// Request can wait on it.
        /// </summary>
        readonly List<int> accepted = new List<int>();
        readonly int port = FreePort();
        readonly ConnectionManager manager;

        public ListenerTests()
        {
            Directory.CreateDirectory(dir);
            // The manager listens on port; Connect retries because the listener may not be
            // accepting the moment this returns.
            manager = new ConnectionManager(port);
            manager.PublishedFiles = list;
            // c.EndPoint.Port is the client's port as the manager sees it, which is the local port
            // Request looks for.
            manager.OnNewIncomingConnection += c => { lock (accepted) { accepted.Add(c.EndPoint.Port); Monitor.PulseAll(accepted); } };
        }

        public void Dispose()
        {
            // Connections are closed before the folder is deleted, so no served file is left open.
            manager.CloseDownConnections();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Binding port 0 lets the system choose a free port; the listener is stopped at once so
        /// the port can be handed to a manager or pool.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        /// <summary>
        /// The URL is the web reference plus ".melvefen": 4821 gives "4821.melvefen", the page a
        /// GET of "/4821.melvefen" asks for.
        /// </summary>
        PublishedFile Publish(string title, string fileName, byte[] bytes, long webref)
        {
            PublishedFile pf = new PublishedFile();
            pf.Title = title;
            pf.Filename = fileName;
            pf.Filepath = Path.Combine(dir, fileName);
            File.WriteAllBytes(pf.Filepath, bytes);
            pf.URL = webref + ".melvefen";
            list.PublishedFiles.Add(pf);
            return pf;
        }

        static TcpClient Connect(int port)
        {
            // Retries up to 52 attempts 100 ms apart, about five seconds, closing each failed
            // client; the attempt at i = 51 rethrows its SocketException.
            for (int i = 0; ; i++)
            {
                TcpClient c = new TcpClient();
                try { c.Connect(IPAddress.Loopback, port); return c; }
                catch (SocketException) { c.Close(); if (i > 50) throw; Thread.Sleep(100); }
            }
        }

        /// <summary>Sends one request once the pool holds the connection; returns the header, body in body.</summary>
        string Request(string request, out byte[] body)
        {
            using (TcpClient c = Connect(port))
            {
                // The client's local port, matched against the ports the accept event records.
                int local = ((IPEndPoint)c.Client.LocalEndPoint).Port;
                // Monitor.Wait releases the lock while waiting; the loop re-checks because
                // PulseAll fires for every accepted connection, not just this one.
                lock (accepted)
                    while (!accepted.Contains(local))
                        Assert.True(Monitor.Wait(accepted, 5000), "connection not accepted");
                c.ReceiveTimeout = 5000;
                NetworkStream s = c.GetStream();
                byte[] req = Encoding.ASCII.GetBytes(request);
                s.Write(req, 0, req.Length);
                StringBuilder header = new StringBuilder();
                // Read one byte at a time up to the blank line, so no body byte is taken into the
                // header; each byte becomes one char.
                while (!header.ToString().EndsWith("\r\n\r\n"))
                {
                    int b = s.ReadByte();
                    Assert.True(b >= 0, "connection closed");
                    header.Append((char)b);
                }
                // The body length comes only from Content-Length; int.Parse throws if the field is
                // absent.
                int length = int.Parse(Field(header.ToString(), "Content-Length"));
                body = new byte[length];
                // Read may return fewer bytes than asked, so the loop keeps going until length
                // bytes are in.
                for (int read = 0; read < length; ) read += s.Read(body, read, length - read);
                return header.ToString();
            }
        }

        static string Field(string header, string name)
        {
            // Matches "Name: " with exact case at the start of a CRLF-separated line and returns
            // the rest, or null when no line matches.
            foreach (string line in header.Split(new[] { "\r\n" }, StringSplitOptions.None))
                if (line.StartsWith(name + ": ")) return line.Substring(name.Length + 2);
            return null;
        }

        /// <summary>
        /// The smallest request the tests send: a request line, Host and User-Agent, ended by an
        /// empty line.
        /// </summary>
        static string Get(string page) { return "GET " + page + " HTTP/1.1\r\nHost: 127.0.0.1\r\nUser-Agent: Test\r\n\r\n"; }

        [Fact]
        public void BrowserGetsPublishedFileWithItsContentType()
        {
            // Seeded random bytes, so the body is the same every run and any lost or reordered
            // byte fails the compare.
            byte[] bytes = new byte[5000];
            new Random(1).NextBytes(bytes);
            Publish("holiday", "beach.png", bytes, 4821);
            byte[] body;
            string header = Request(Get("/4821.melvefen"), out body);
            Assert.StartsWith("HTTP/1.1 200 OK\r\n", header);
            // The content type is taken from the ".png" extension of the published file name.
            Assert.Equal("image/png", Field(header, "Content-Type"));
            Assert.Equal(bytes, body);
        }

        [Fact]
        public void BrowserGetsListingOfPublishedFilesAtRoot()
        {
            Publish("holiday", "beach.png", new byte[] { 1 }, 4821);
            Publish("advert", "sale.txt", new byte[] { 2 }, 4822);
            byte[] body;
            string header = Request(Get("/"), out body);
            string page = Encoding.ASCII.GetString(body);
            Assert.Equal("text/html", Field(header, "Content-Type"));
            // The root listing shows each title in a table cell and links each item by its URL.
            Assert.Contains("<TD>holiday</TD>", page);
            Assert.Contains("<a href=\"4822.melvefen\">", page);
        }

        [Fact]
        public void BrowserGetsPageFromMyMelvefenFolder()
        {
            // The "/www/" pages are served from this folder; made records whether the test created
            // it, so only then is it removed.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Melvefen");
            bool made = !Directory.Exists(folder);
            // Upper case, because the packet upper-cases the page it parses ("/4821.MELVEFEN" in
            // PacketRequestTypeAndPageFollowTheHeaders), so on a case-sensitive file system only
            // an upper-case name matches.
            string name = "PAGE" + Guid.NewGuid().ToString("N").ToUpper() + ".HTM";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), "<p>hello</p>");
            try
            {
                byte[] body;
                string header = Request(Get("/www/" + name), out body);
                Assert.StartsWith("HTTP/1.1 200 OK\r\n", header);
                Assert.Equal("text/html", Field(header, "Content-Type"));
                Assert.Equal("<p>hello</p>", Encoding.ASCII.GetString(body));
            }
            finally
            {
                File.Delete(Path.Combine(folder, name));
                if (made) Directory.Delete(folder);
            }
        }

        [Fact]
        public void IzimiClientRequestGetsProbeAnswer()
        {
            byte[] body;
            // The IzimiClient header turns a plain GET into a probe: 200, a MelvefenClient: Yes
            // field and an empty body.
            string header = Request("GET / HTTP/1.1\r\nIzimiClient: yes\r\n\r\n", out body);
            Assert.StartsWith("HTTP/1.1 200 OK\r\n", header);
            Assert.Equal("Yes", Field(header, "MelvefenClient"));
            Assert.Empty(body);
        }

        [Fact]
        public void InboundMessageWithCrLfLinesKeepsItsBody()
        {
            List<string> got = new List<string>();
            // Each inbound message is raised as a string built from its Destination and body, for
            // example "Message to peer: hello".
            manager.OnConnectionDataRecieved += (c, data) => { lock (got) { got.Add((string)data); Monitor.PulseAll(got); } };
            using (TcpClient c = Connect(port))
            {
                // Data-length 5 takes exactly "hello" as the body; lines here end in CRLF.
                byte[] msg = Encoding.ASCII.GetBytes("POST /x/fetch.aspx HTTP/1.1\r\nDestination: peer\r\nData-length: 5\r\n\r\nhello");
                c.GetStream().Write(msg, 0, msg.Length);
                lock (got)
                    while (got.Count == 0)
                        Assert.True(Monitor.Wait(got, 5000), "no message");
            }
            Assert.Equal("Message to peer: hello", got[0]);
        }

        [Fact]
        public void PoolWithoutWebRequestHandlerServesABrowser()
        {
            Publish("holiday", "beach.png", new byte[] { 1 }, 4821);
            int poolPort = FreePort();
            // A pool built directly, with no web request handler attached, must still answer a
            // browser; only the status line is read.
            CyleRia.ConnectionPool pool = new CyleRia.ConnectionPool(poolPort);
            pool.PublishedFiles = list;
            try
            {
                using (TcpClient c = Connect(poolPort))
                {
                    c.ReceiveTimeout = 5000;
                    byte[] req = Encoding.ASCII.GetBytes(Get("/"));
                    c.GetStream().Write(req, 0, req.Length);
                    Assert.Equal("HTTP/1.1 200 OK", new StreamReader(c.GetStream()).ReadLine());
                }
            }
            finally { pool.CloseDownConnections(); }
        }

        [Fact]
        public void CloseDownConnectionsStopsListening()
        {
            // A first connection proves the listener is up before it is closed down.
            Connect(port).Close();
            manager.CloseDownConnections();
            // Gives the listener time to stop; the refused connect then throws SocketException.
            Thread.Sleep(200);
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
        }

        [Fact]
        public void ListenPortInUseDoesNotEndTheProcess()
        {
            // Port 0 on all addresses takes a free port, which the pool then fails to bind.
            TcpListener busy = new TcpListener(IPAddress.Any, 0);
            busy.Start();
            try
            {
                CyleRia.ConnectionPool pool = new CyleRia.ConnectionPool(((IPEndPoint)busy.LocalEndpoint).Port);
                // The listener thread binds the port now; a bind error left to that thread ends the process.
                Thread.Sleep(500);
                // Reaching this line shows the failed bind did not end the test process.
                pool.CloseDownConnections();
            }
            finally { busy.Stop(); }
        }

        [Fact]
        public void OutboundConnectionReadsPeerMessagesAndIsReused()
        {
            // A loopback listener plays the remote access point the manager connects out to.
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            try
            {
                List<string> got = new List<string>();
                manager.OnConnectionDataRecieved += (c, data) => { lock (got) { got.Add((string)data); Monitor.PulseAll(got); } };
                manager.ConnectToAccessPoint(new List<AccessPoint> { new AccessPoint((IPEndPoint)peer.LocalEndpoint, new AccessPointRef()) });
                // AcceptTcpClient blocks until the manager's outbound connection arrives.
                using (TcpClient other = peer.AcceptTcpClient())
                {
                    // The same access point again, in a new endpoint object, finds the open connection.
                    manager.ConnectToAccessPoint(new List<AccessPoint> { new AccessPoint((IPEndPoint)peer.LocalEndpoint, new AccessPointRef()) });
                    Assert.Equal(1, manager.ConnectionCount);
                    // A message without data, then two with data as Send(TransmissionPacket) writes them, in one go.
                    MemoryStream msgs = new MemoryStream();
                    // Lines end in LF only and there is no Data-length, so this message has an
                    // empty body and is raised as "Message to peer: " with its trailing space.
                    byte[] msg = Encoding.ASCII.GetBytes("POST /fetch.aspx\nDestination: peer\n\n");
                    msgs.Write(msg, 0, msg.Length);
                    foreach (string data in new[] { "hello", "world" })
                    {
                        TransmissionPacket packet = new TransmissionPacket();
                        packet.Destination = "peer";
                        packet.Data = data;
                        msg = packet.ToArray();
                        msgs.Write(msg, 0, msg.Length);
                    }
                    // All three messages go out in one write, so the reader must split several
                    // messages out of a single read.
                    other.GetStream().Write(msgs.ToArray(), 0, (int)msgs.Length);
                    lock (got)
                        while (got.Count < 3)
                            Assert.True(Monitor.Wait(got, 5000), "no message");
                }
                // The messages are raised in the order they were sent.
                Assert.Equal(new[] { "Message to peer: ", "Message to peer: hello", "Message to peer: world" }, got);
            }
            finally { peer.Stop(); }
        }

        [Fact]
        public void PacketRequestTypeAndPageFollowTheHeaders()
        {
            // Each packet is built from raw request bytes and classified by its headers.
            TransmissionPacket web = new TransmissionPacket(Encoding.ASCII.GetBytes(Get("/4821.melvefen")));
            TransmissionPacket probe = new TransmissionPacket(Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\nIzimiClient: yes\r\n\r\n"));
            TransmissionPacket message = new TransmissionPacket(Encoding.ASCII.GetBytes("POST /x/fetch.aspx HTTP/1.1\nData-length: 5\n\nhello"));
            Assert.Equal(TransmissionPacket.RequestType.Web, web.Request_Type);
            // The requested page comes back upper-cased.
            Assert.Equal("/4821.MELVEFEN", web.PageRequested);
            // The IzimiClient header makes a GET an AccessPoint request; a POST to fetch.aspx is a
            // Melvefen request with Datalength taken from Data-length.
            Assert.Equal(TransmissionPacket.RequestType.AccessPoint, probe.Request_Type);
            Assert.Equal(TransmissionPacket.RequestType.Melvefen, message.Request_Type);
            Assert.Equal(5, message.Datalength);
        }

        [Fact]
        public void WebServerServesListingForUnknownReferenceAndRefusesMissingOrEscapingPaths()
        {
            // Published with reference 4823, then its file is deleted while the item stays in the
            // list.
            PublishedFile gone = Publish("gone", "gone.pdf", new byte[] { 1 }, 4823);
            File.Delete(gone.Filepath);
            Melvefen.WebServer.WebServer ws = new Melvefen.WebServer.WebServer();
            ws.PublishedFiles = list;
            // An unknown reference still succeeds and returns the HTML listing, which includes the
            // item whose file is gone.
            Assert.True(ws.ProcessRequest("/9999.MELVEFEN"));
            Assert.Equal("text/html", ws.ContentType);
            Assert.Contains("gone", Encoding.ASCII.GetString(((MemoryStream)ws.Response).ToArray()));
            // A known reference whose file is missing returns false.
            Assert.False(ws.ProcessRequest("/4823.MELVEFEN"));
            // Paths with "..", plain or percent-encoded as "%2e%2e", are refused.
            Assert.False(ws.ProcessRequest("/www/../secret.txt"));
            Assert.False(ws.ProcessRequest("/www/%2e%2e/secret.txt"));
        }
    }
}

namespace Tests
{
    /// <summary>
    /// The StandInServerFixture is shared by the class; the constructor takes it only so xUnit
    /// creates it before the test runs.
    /// </summary>
    public class ConnectToProfileTests : IClassFixture<StandInServerFixture>
    {
        public ConnectToProfileTests(StandInServerFixture fixture) { }

        [Fact]
        public void ConnectToProfileConnectsToTheSignedInUsersListener()
        {
            // The peer manager is the listener that ConnectToProfile for the signed-in user is
            // expected to reach.
            int peerPort = ListenerTests.FreePort();
            ConnectionManager peer = new ConnectionManager(peerPort);
            ConnectionManager manager = new ConnectionManager(ListenerTests.FreePort());
            ManualResetEvent accepted = new ManualResetEvent(false);
            peer.OnNewIncomingConnection += c => accepted.Set();
            try
            {
                LorraRa.AuthorisationObject auth = AccessPointTests.SignIn(peerPort);
                // One connection is returned for the signed-in user's profile.
                Assert.Single(manager.ConnectToProfile(new ProfileRef(auth.UserID)));
                Assert.True(accepted.WaitOne(5000), "the profile's listener got no connection");
                // An unknown profile id gives null, not an empty list.
                Assert.Null(manager.ConnectToProfile(new ProfileRef(999)));
            }
            finally
            {
                manager.CloseDownConnections();
                peer.CloseDownConnections();
            }
        }
    }
}
