/*
 * Tests the access-point path end to end, then its pieces one at a time. A signed-in client starts
 * an AccessPointManager, which links to a relay chosen by a list provider; a raw HTTP GET sent to
 * that relay then reaches the local ConnectionManager's published file, until the manager stops.
 * The other facts check several things: failover to a second relay, that a disposed callback
 * manager opens no new callbacks, that Connection2 admits one user at a time and keeps written
 * bytes across Close, that a listener that failed to start is restarted cleanly, header name
 * matching, and handler dispatch. SignIn, ClientOf and Start are shared helpers, and
 * ListenerTests.FreePort supplies unused ports.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CyleRia;
using CyleRia.AccessPoint;
using LorraRa;
using Melvefen.Client.Messages;
using Melvefen.Communications;
using Melvefen.Published;
using Melvefen.Serialization;
using Melvefen.WebServices;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds one StandInServerFixture before the first fact of this class and shares it with
    /// all of them.
    /// </summary>
    public class AccessPointTests : IClassFixture<StandInServerFixture>
    {
        static int FreePort() { return ListenerTests.FreePort(); }

        internal static AuthorisationObject SignIn(int listenPort)
        {
            AuthorisationObject auth = new AuthorisationObject();
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler is attached before LogIn, so a completion raised while LogIn is still
            // running is not missed.
            auth.LogInComplete += (s, e, r, t) => done.Set();
            auth.LogIn("alice", "secret", Guid.NewGuid(), "127.0.0.1", listenPort);
            // Fails the test when LogInComplete has not fired within 10 seconds; otherwise the
            // returned object carries the listen port that ClientOf reads.
            Assert.True(done.WaitOne(10000), "no sign-in");
            return auth;
        }

        // As FrmPublishing.StartAccesspointGoodness builds it.
        static ClientInfo ClientOf(AuthorisationObject a)
        {
            // Both address strings must parse as IP addresses, or IPAddress.Parse throws here.
            return new ClientInfo(a.Token, a.UserID, a.SessionID, a.LocationID,
                new IPEndPoint(IPAddress.Parse(a.IPAddress), a.Listenport), new IPEndPoint(IPAddress.Parse(a.ExternalIP), a.ExternalPort));
        }

        static AccessPointManager Start(ClientInfo client, IAccessPointListProvider provider, AutoResetEvent linked)
        {
            AccessPointManager manager = new AccessPointManager(client);
            // The provider is set before Start, since Start is what begins linking.
            manager.AccessPointListProvider = provider;
            // Subscribing before Start means a link made during Start still signals the event.
            manager.AccessPointConnected += (s, e) => linked.Set();
            manager.Start();
            return manager;
        }

        /// <summary>A browser's GET of url, sent to the relay on 127.0.0.1; the whole answer.</summary>
        static string Browse(string url)
        {
            Uri uri = new Uri(url);
            using (TcpClient c = new TcpClient())
            {
                // Always connects to loopback on the URL's port; the URL's host name travels only
                // in the Host header below.
                c.Connect(IPAddress.Loopback, uri.Port);
                // A 20-second read timeout turns a relay that never closes into an exception
                // instead of a hung test.
                c.ReceiveTimeout = 20000;
                byte[] request = Encoding.ASCII.GetBytes("GET " + uri.PathAndQuery + " HTTP/1.1\r\nHost: " + uri.Authority + "\r\nUser-Agent: Test\r\n\r\n");
                c.GetStream().Write(request, 0, request.Length);
                MemoryStream answer = new MemoryStream();
                // Reads until the far end closes, so the result holds the status line, the headers
                // and the whole body.
                c.GetStream().CopyTo(answer);
                // ISO-8859-1 maps each byte to exactly one char, so a binary body can be compared
                // as a string with the file's bytes decoded the same way.
                return Encoding.GetEncoding("iso-8859-1").GetString(answer.ToArray());
            }
        }

        [Fact]
        public void BrowserGetsPublishedFileThroughAccessPointUntilStop()
        {
            // A fresh, uniquely named temporary folder keeps runs apart and is deleted in the
            // finally block.
            string dir = Path.Combine(Path.GetTempPath(), "ap" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            int listenPort = FreePort();
            PublishedFile pf = new PublishedFile { Title = "beach", Filename = "beach.png", Filepath = Path.Combine(dir, "beach.png"), URL = "4821.melvefen" };
            byte[] bytes = new byte[7000];
            // Seed 3 makes the 7000 bytes the same on every run.
            new Random(3).NextBytes(bytes);
            File.WriteAllBytes(pf.Filepath, bytes);
            PublishedFileList list = new PublishedFileList();
            list.PublishedFiles.Add(pf);
            ConnectionManager listener = new ConnectionManager(listenPort);
            // The listener serves only the files in this list.
            listener.PublishedFiles = list;

            // Signing in with the listener's port makes ClientOf's local endpoint point at it.
            AuthorisationObject auth = SignIn(listenPort);
            AutoResetEvent linked = new AutoResetEvent(false);
            AccessPointManager manager = Start(ClientOf(auth), new AccessPointListProvider(), linked);
            manager.AccessPointRegistrationService = new AccessPointRegistrationService();
            // As FrmMyMelvefen builds a published file's address, from the program's (internal) URLPath setting.
            Type settings = typeof(AuthorisationObject).Assembly.GetType("LorraRa.Properties.Settings");
            // Default is a static property, hence GetValue(null) on the property.
            object urlPath = settings.GetProperty("URLPath").GetValue(settings.GetProperty("Default").GetValue(null));
            string url = "http://" + auth.Username + urlPath + pf.URL;
            try
            {
                Assert.True(linked.WaitOne(15000), "no link to the access point");
                string answer = Browse(url);
                // A 404 right after linking is retried up to 20 times, 100 ms apart, about two
                // seconds in all, before the 200 is required.
                for (int i = 0; answer.StartsWith("HTTP/1.1 404") && i < 20; i++) { Thread.Sleep(100); answer = Browse(url); }
                Assert.StartsWith("HTTP/1.1 200 OK\r\n", answer);
                // The body must end the answer byte for byte.
                Assert.EndsWith(Encoding.GetEncoding("iso-8859-1").GetString(bytes), answer);
                // The same path under another user's host name gets 404, so the Host header
                // decides which link answers.
                Assert.StartsWith("HTTP/1.1 404", Browse(url.Replace("//alice.", "//bob.")));

                manager.Stop();
                // After Stop the same address answers 404.
                Assert.StartsWith("HTTP/1.1 404", Browse(url));
            }
            finally
            {
                manager.Dispose();
                // Cleanup runs even when an assertion fails, so the port and the folder are freed
                // for later tests.
                listener.CloseDownConnections();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ListProviderSkipsExcludedAccessPoints()
        {
            ClientInfo client = ClientOf(SignIn(FreePort()));
            using (AccessPointListProvider first = new AccessPointListProvider())
            using (AccessPointListProvider second = new AccessPointListProvider())
            {
                // With nothing excluded, the first provider returns the relay expected at loopback
                // port 3004.
                AccessPointInfo relay = first.GetAccessPointInfo(client, new AccessPointInfo[0]);
                Assert.Equal(new IPEndPoint(IPAddress.Loopback, 3004), relay.IPEndPoint);
                // A second provider given that relay as excluded returns null, so it knows of no
                // other relay.
                Assert.Null(second.GetAccessPointInfo(client, new[] { relay }));
            }
        }

        /// <summary>
        /// Hands out the first entry of All that is not excluded, or null once all are excluded;
        /// the event, the report and the suspend and resume calls do nothing.
        /// </summary>
        class TwoAccessPoints : IAccessPointListProvider
        {
            public AccessPointInfo[] All;
            public event StringEventHandler WebServiceExceptionOccurred { add { } remove { } }
            public AccessPointInfo GetAccessPointInfo(ClientInfo clientInfo, AccessPointInfo[] exclusionList)
            {
                foreach (AccessPointInfo info in All)
                    if (Array.IndexOf(exclusionList, info) < 0) return info;
                return null;
            }
            public void SubmitConnectionReport(AccessPointInfoConnectionReport connectionReport, ClientInfo clientInfo) { }
            public void SuspendWebServiceCalls() { }
            public void ResumeWebServiceCalls() { }
            public void Dispose() { }
        }

        [Fact]
        public void LostLinkLeadsToAnotherAccessPoint()
        {
            AccessPointRelay[] relays = new AccessPointRelay[2];
            TwoAccessPoints provider = new TwoAccessPoints { All = new AccessPointInfo[2] };
            for (int i = 0; i < 2; i++)
            {
                int port = FreePort();
                // Each relay resolves every user and session to the same fixed name.
                relays[i] = new AccessPointRelay(new IPEndPoint(IPAddress.Loopback, port), (user, session) => "carol");
                relays[i].Start();
                // Ids 1 and 2 and the real ports let the manager tell the two relays apart.
                provider.All[i] = new AccessPointInfo(i + 1, "127.0.0.1", port, Guid.NewGuid());
            }
            IPEndPoint here = new IPEndPoint(IPAddress.Loopback, FreePort());
            AutoResetEvent linked = new AutoResetEvent(false);
            AccessPointInfo lost = null;
            // The client has no token and user id 7, and uses one endpoint as both its local and
            // its external address.
            AccessPointManager manager = Start(new ClientInfo(null, 7, Guid.NewGuid(), Guid.NewGuid(), here, here), provider, linked);
            // Attached after Start; the loss comes only once the first link is up.
            manager.AccessPointLost += (s, e) => lost = e.AccessPointInfo;
            try
            {
                Assert.True(linked.WaitOne(10000), "no first link");
                relays[0].Stop();
                // With relays[0] stopped, a second link can only be made to relays[1].
                Assert.True(linked.WaitOne(10000), "no second link");
                // The lost event must name the stopped relay.
                Assert.Equal(provider.All[0], lost);
            }
            finally
            {
                manager.Dispose();
                relays[1].Stop();
            }
        }
    
        [Fact]
        public void CallbacksEndWhenTheirManagerIsDisposed()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener accessPoint = new TcpListener(IPAddress.Loopback, 0);
            accessPoint.Start();
            IPEndPoint at = (IPEndPoint)accessPoint.LocalEndpoint;
            AccessPointConnection link = new AccessPointConnection(new AccessPointInfo(1, "127.0.0.1", at.Port, Guid.NewGuid()));
            ClientInfo client = new ClientInfo(null, 7, Guid.NewGuid(), Guid.NewGuid(), at, at);
            Type type = typeof(AccessPointConnection).Assembly.GetType("CyleRia.AccessPoint.CallbackManager");
            // CallbackManager is created by type name; it is used through IDisposable and its
            // AddCallback method.
            IDisposable callbacks = (IDisposable)Activator.CreateInstance(type);
            try
            {
                // AddCallback opens a connection to the listener, which the Accept below receives.
                type.GetMethod("AddCallback").Invoke(callbacks, new object[] { link, client });
                using (TcpClient callback = accessPoint.AcceptTcpClient())
                {
                    // The callback names the client, then waits for the browser's request.
                    callback.ReceiveTimeout = 10000;
                    byte[] buffer = new byte[4096];
                    Assert.True(callback.GetStream().Read(buffer, 0, buffer.Length) > 0);
                    // The pause lets the callback settle into waiting before Dispose.
                    Thread.Sleep(300);
                    callbacks.Dispose();
                    // Reads until the callback closes; if Dispose left it open, the read would hit
                    // the 10-second timeout and throw.
                    while (callback.GetStream().Read(buffer, 0, buffer.Length) > 0) { }
                }
                type.GetMethod("AddCallback").Invoke(callbacks, new object[] { link, client });
                Thread.Sleep(300);
                // An AddCallback made after Dispose must open no new connection within 300 ms.
                Assert.False(accessPoint.Pending());
            }
            finally
            {
                accessPoint.Stop();
            }
        }

        [Fact]
        public void ConnectionKeepsWritesAndOneUserAtATimeAcrossCloseAndReconnect()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            IPEndPoint at = (IPEndPoint)peer.LocalEndpoint;
            Connection2 c = new Connection2();
            try
            {
                byte[] hello = Encoding.ASCII.GetBytes("hello");
                c.Connect(at);
                using (TcpClient far = peer.AcceptTcpClient())
                {
                    BinaryReader unused = c.Reader;
                    // The write is not flushed before the holder closes.
                    c.Write(hello, 0, hello.Length);
                    c.UseConnection();
                    // The second user blocks in UseConnection; its exceptions are swallowed, so
                    // only its Join is checked.
                    Thread other = new Thread(() => { try { c.UseConnection(); c.ReleaseConnection(); } catch (Exception) { } });
                    other.Start();
                    Thread.Sleep(200);
                    // The holder closes, as a failed write does, and then releases as usual.
                    c.Close();
                    c.ReleaseConnection();
                    // Once the holder releases after Close, the waiting thread must get through
                    // within 5 seconds.
                    Assert.True(other.Join(5000));
                    far.ReceiveTimeout = 5000;
                    MemoryStream got = new MemoryStream();
                    far.GetStream().CopyTo(got);
                    // Reading to end of stream must give exactly the written bytes, so Close sends
                    // them before the socket goes.
                    Assert.Equal(hello, got.ToArray());
                }

                // The same Connection2 object connects again after Close.
                c.Connect(at);
                using (TcpClient far = peer.AcceptTcpClient())
                {
                    c.Write(hello, 0, hello.Length);
                    c.Flush();
                    byte[] buffer = new byte[5];
                    far.ReceiveTimeout = 5000;
                    // After Flush, the far end receives all 5 bytes.
                    Assert.Equal(5, far.GetStream().Read(buffer, 0, 5));

                    c.UseConnection();
                    Exception error = null;
                    ManualResetEvent inUse = new ManualResetEvent(false);
                    Thread other = new Thread(() => { try { c.UseConnection(); inUse.Set(); c.ReleaseConnection(); } catch (Exception e) { error = e; inUse.Set(); } });
                    other.Start();
                    // While the first user holds the connection, the second must still be blocked
                    // after 500 ms.
                    Assert.False(inUse.WaitOne(500), "two users at once: " + error);
                    c.ReleaseConnection();
                    Assert.True(inUse.WaitOne(5000));
                    // After the release, the second user gets in within 5 seconds and raises no
                    // exception.
                    Assert.Null(error);
                }
            }
            finally
            {
                c.Close();
                peer.Stop();
            }
        }

        [Fact]
        public void ListenerThatCouldNotStartIsStoppedBeforeItStartsAgain()
        {
            // This listener occupies a port, so starting on it must fail.
            TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            // Instance is one object shared by every caller, which is why the handler is removed
            // in the finally block.
            ConnectionManager2 manager = ConnectionManager2.Instance;
            AutoResetEvent cannot = new AutoResetEvent(false);
            ListenerCannotStartEventHandler report = (s, e) => cannot.Set();
            manager.ListenerCannotStart += report;
            try
            {
                manager.Start((IPEndPoint)busy.LocalEndpoint);
                Assert.True(cannot.WaitOne(5000));
                Type type = typeof(ConnectionManager2);
                object watcher = type.GetField("connectionWatcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager);
                // The watcher thread of the failed start is kept so the test can wait on it after
                // the restart.
                Thread watching = (Thread)watcher.GetType().GetField("listeningForSoundThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(watcher);
                ((Thread)type.GetField("listeningThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager)).Join(5000);

                // Restarting on a free port must end the first watcher thread within 5 seconds.
                manager.Start(new IPEndPoint(IPAddress.Loopback, FreePort()));
                Assert.True(watching.Join(5000), "the first watcher still runs");
            }
            finally
            {
                manager.ListenerCannotStart -= report;
                manager.Stop();
                busy.Stop();
            }
        }

        [Fact]
        public void HeaderLookupsMatchWholeNames()
        {
            HttpHeader header = new HttpHeader(HttpHeader.HTTPMessageType.Request);
            header.SetHeader("Accept-Encoding", "gzip");
            // A name that is only a prefix of a stored header does not match.
            Assert.Null(header.GetHeader("Accept"));
            header.SetHeader("Accept", "*/*");
            Assert.Equal("gzip", header.GetHeader("Accept-Encoding"));
            // Lookup ignores case, and setting Accept leaves Accept-Encoding unchanged.
            Assert.Equal("*/*", header.GetHeader("accept"));
        }

        class Dispatcher : MelvefenConnectionMessenger
        {
            /// <summary>
            /// Lets the test push a message through OnMessage directly, with no connection.
            /// </summary>
            public void Dispatch(IBaggable message) { OnMessage(new ProcessableBaggableEventArgs(message)); }
        }

        [Fact]
        public void MessengerCallsEveryHandlerWhenOneDeregistersItself()
        {
            Dispatcher messenger = new Dispatcher();
            int calls = 0;
            ProcessableBaggableEventHandler once = null;
            // The handler removes itself while the message is being dispatched.
            once = (s, e) => { calls++; messenger.DeregisterForMessages(typeof(Ping), once); };
            messenger.RegisterForMessages(typeof(Ping), once);
            messenger.RegisterForMessages(typeof(Ping), (s, e) => calls++);
            messenger.Dispatch(new Ping());
            // The first dispatch still reaches both handlers.
            Assert.Equal(2, calls);
            messenger.Dispatch(new Ping());
            // The second dispatch reaches only the remaining handler: 2 + 1 = 3.
            Assert.Equal(3, calls);
        }
    }
}
