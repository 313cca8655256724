using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using CyleRia.AccessPoint;
using LorraRa;
using Melvefen.Logging;
using Melvefen.Published;
using Melvefen.WebServices;
using Melvefen.WebServices.Exceptions;
using StandIn;
using Xunit;

namespace Tests
{
    public class StandInServerFixture : IDisposable
    {
        /// <summary>
        /// The folder name is unique per fixture and public, so tests can edit version.xml in
        /// place.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "lorrara-ws-" + Guid.NewGuid());
        private StandInServer server;

        public StandInServerFixture()
        {
            Directory.CreateDirectory(Data);
            // The seed files must sit beside the test binaries; File.Copy throws if one is
            // missing, and the fixture then fails before any test runs.
            foreach (string file in new[] { "users.txt", "content.xml", "version.xml" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Data, file));
            Restart();
        }

        /// <summary>Stops the server, if one runs, and starts a new one on the same data folder.</summary>
        public void Restart()
        {
            // Stopping the running server before building another keeps two servers from being
            // started on the same ports.
            if (server != null) server.Stop();
            // The program's service settings name 127.0.0.1:3003.
            server = new StandInServer("127.0.0.1", 3003, 3004, Data);
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(Data, true);
        }
    }

    public class WebServicesTests : IClassFixture<StandInServerFixture>
    {
        private readonly StandInServerFixture fixture;

        public WebServicesTests(StandInServerFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Ten seconds bounds every service wait, so a silent service fails the test with a message
        /// instead of hanging it.
        /// </summary>
        private static void Wait(ManualResetEvent done) { Assert.True(done.WaitOne(10000), "no answer from the service"); }

        /// <summary>
        /// The callback may run on another thread, so results go into locals and are read only
        /// after the event is set. The auth object is returned even on failure so callers can check
        /// its SessionID.
        /// </summary>
        private static AuthorisationObject LogIn(string password, out bool result, out AuthorisationErrorType error)
        {
            AuthorisationObject auth = new AuthorisationObject();
            ManualResetEvent done = new ManualResetEvent(false);
            bool ok = false;
            AuthorisationErrorType type = AuthorisationErrorType.notKnown;
            auth.LogInComplete += (s, e, r, t) => { ok = r; type = t; done.Set(); };
            auth.LogIn("alice", password, Guid.NewGuid(), "127.0.0.1", 5000);
            Wait(done);
            result = ok;
            error = type;
            return auth;
        }

        private static PublishServiceObject Publisher()
        {
            bool ok;
            AuthorisationErrorType error;
            // The correct password is used and the outcome is ignored; later calls fail if the
            // login did not succeed.
            return new PublishServiceObject { Authorisationobject = LogIn("secret", out ok, out error) };
        }

        // Publishes a new item and, as the program's handler does, keeps the web reference it is given.
        private static PublishedFile Publish(PublishServiceObject publisher, string title)
        {
            PublishedFile pf = new PublishedFile { Title = title, Type = "Content", Filename = title + ".mp3", UniqueID = Guid.NewGuid() };
            pf.Taglist.Add("music");
            ManualResetEvent done = new ManualResetEvent(false);
            // The f == pf check and the removal after the wait keep handlers from earlier Publish
            // calls on the same publisher from writing into later items.
            PublishServiceObject.PublishingCompleteHandler handler = (s, e, f, webReference, success) => { if (success && f == pf) f.Webreference = webReference; done.Set(); };
            publisher.PublishingComplete += handler;
            publisher.PublishFile(pf);
            Wait(done);
            publisher.PublishingComplete -= handler;
            return pf;
        }

        private static List<PublishedFile> Synchronise(PublishServiceObject publisher)
        {
            List<PublishedFile> held = new List<PublishedFile>();
            // The list is returned as soon as SynchroniseContent returns, so this relies on
            // UpdateLocalContent being raised during that call. The handler stays attached, so a
            // second call on the same publisher also adds to this list.
            publisher.UpdateLocalContent += (s, pf) => held.Add(pf);
            publisher.SynchroniseContent();
            return held;
        }

        private static object Checker(string method, params object[] args)
        {
            // VersionChecker is reached by reflection from the assembly holding
            // AuthorisationObject; a null target means a static method is invoked.
            return typeof(AuthorisationObject).Assembly.GetType("LorraRa.VersionChecker").GetMethod(method).Invoke(null, args);
        }

        [Fact]
        public void LogInOpensSessionForKnownUser()
        {
            bool ok;
            AuthorisationErrorType error;
            AuthorisationObject auth = LogIn("secret", out ok, out error);
            Assert.True(ok);
            Assert.Equal(1001, auth.UserID);
            Assert.NotEqual(Guid.Empty, auth.SessionID);
            Assert.Equal("127.0.0.1", auth.ExternalIP);
        }

        [Fact]
        public void LogInWithWrongPasswordIsRefused()
        {
            bool ok;
            AuthorisationErrorType error;
            AuthorisationObject auth = LogIn("wrong", out ok, out error);
            Assert.False(ok);
            Assert.Equal(AuthorisationErrorType.invalidPassword, error);
            Assert.Equal(Guid.Empty, auth.SessionID);
        }

        [Fact]
        public void PublishGivesIncreasingWebReferencesAndMarksPublished()
        {
            PublishServiceObject publisher = Publisher();
            PublishedFile first = Publish(publisher, "first");
            PublishedFile second = Publish(publisher, "second");
            Assert.True(first.Webreference > 0);
            Assert.True(second.Webreference > first.Webreference);
            Assert.True(first.PublishedtoWeb && first.Published);
        }

        [Fact]
        public void UpdateAndUnPublishRaiseUpdatingComplete()
        {
            PublishServiceObject publisher = Publisher();
            PublishedFile pf = Publish(publisher, "song");
            List<long> updated = new List<long>();
            AutoResetEvent done = new AutoResetEvent(false);
            // AutoResetEvent clears after each successful wait, so the second WaitOne needs a
            // second signal. UpdatePublish and UnPublish each raise UpdatingComplete with the same
            // web reference, which gives the two-entry expectation.
            publisher.UpdatingComplete += (s, e, f, webReference) => { if (f == pf) updated.Add(webReference); done.Set(); };
            pf.Title = "renamed";
            publisher.UpdatePublish(pf);
            Assert.True(done.WaitOne(10000));
            publisher.UnPublish(pf, false);
            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { pf.Webreference, pf.Webreference }, updated);
            // Reading the item back shows the service stored both the new title and the
            // unpublished state.
            PublishedFile held = Synchronise(publisher).Single(f => f.Webreference == pf.Webreference);
            Assert.Equal("renamed", held.Title);
            Assert.False(held.Published);
        }

        [Fact]
        public void DeleteRaisesDeletionCompleteAndServiceDropsItem()
        {
            PublishServiceObject publisher = Publisher();
            PublishedFile pf = Publish(publisher, "gone");
            ManualResetEvent done = new ManualResetEvent(false);
            long deleted = 0;
            publisher.DeletionComplete += (s, e, f, webReference) => { deleted = webReference; done.Set(); };
            publisher.DeletePublish(pf);
            Wait(done);
            Assert.Equal(pf.Webreference, deleted);
            // After DeletionComplete the service must no longer return the item at all, not just
            // mark it unpublished.
            Assert.DoesNotContain(Synchronise(publisher), f => f.Webreference == pf.Webreference);
        }

        [Fact]
        public void PublishedItemsAndLastWebReferenceOutlastARestart()
        {
            PublishedFile pf = Publish(Publisher(), "kept");
            // The restart reads the same data folder, so both the item and the web reference
            // counter must persist. The next publish gets exactly the old reference plus one
            // because tests in one class run one at a time.
            fixture.Restart();
            PublishServiceObject publisher = Publisher();
            Assert.Equal("kept", Synchronise(publisher).Single(f => f.Webreference == pf.Webreference).Title);
            Assert.Equal(pf.Webreference + 1, Publish(publisher, "next").Webreference);
        }

        [Fact]
        public void SynchroniseRaisesUpdateLocalContentForEachHeldItem()
        {
            PublishServiceObject publisher = Publisher();
            PublishedFile pf = Publish(publisher, "synced");
            PublishedFile held = Synchronise(publisher).Single(f => f.Webreference == pf.Webreference);
            Assert.Equal("synced", held.Title);
            // Taglist is compared as an ordered sequence, so the service must return exactly the
            // one tag added in Publish.
            Assert.Equal(new[] { "music" }, held.Taglist);
            Assert.True(held.Published);
        }

        [Fact]
        public void ContentTypesAndRatingsComeFromService()
        {
            PublishServiceObject publisher = Publisher();
            Assert.Contains(publisher.GetContentTypeList(), t => t.Type == "Advert");
            // Assert.Equal on sequences checks order as well as content, so the ratings must come
            // back as ALL then ADULT.
            Assert.Equal(new[] { "ALL", "ADULT" }, publisher.GetContentRatingList().Select(r => r.Description));
        }

        [Fact]
        public void CallsAfterLogOutRaiseSessionExpired()
        {
            bool ok;
            AuthorisationErrorType error;
            AuthorisationObject auth = LogIn("secret", out ok, out error);
            long userID = auth.UserID;
            Guid sessionID = auth.SessionID;
            ManualResetEvent done = new ManualResetEvent(false);
            auth.logOutComplete += (s, e, r) => done.Set();
            auth.LogOut();
            Wait(done);
            // The IDs captured before logging out are put back, so the publisher presents a
            // session that has ended.
            auth.UserID = userID;
            auth.SessionID = sessionID;
            PublishServiceObject publisher = new PublishServiceObject { Authorisationobject = auth };
            string message = null;
            publisher.OnAuthorisationException += (s, e) => message = e.Message;
            publisher.SynchroniseContent();
            // A null message would map to notKnown, so this also shows the exception event fired
            // before SynchroniseContent returned.
            Assert.Equal(AuthorisationErrorType.sessionExpired, AuthorisationExceptionHandler.processException(message));
        }

        [Fact]
        public void VersionCheckReportsNewerVersionOnly()
        {
            string version = Path.Combine(fixture.Data, "version.xml");
            string original = File.ReadAllText(version);
            try
            {
                // This relies on the seed version.xml holding exactly <Major>1</Major>; otherwise
                // the file is unchanged and UpdateRequired stays false.
                File.WriteAllText(version, original.Replace("<Major>1</Major>", "<Major>99</Major>"));
                VersionCheckerResponse newer = (VersionCheckerResponse)Checker("CheckForUpdatedVersion");
                Assert.True(newer.UpdateRequired);
                Assert.Equal("http://127.0.0.1:3003/Download.htm", newer.URL);
                using (IDisposable form = (IDisposable)Checker("DisplayUpdateRequired", newer))
                {
                    Assert.Equal("99.0.0.0", form.GetType().GetProperty("Version").GetValue(form));
                }
                File.WriteAllText(version, original.Replace("<Major>1</Major>", "<Major>0</Major>"));
                Assert.False(((VersionCheckerResponse)Checker("CheckForUpdatedVersion")).UpdateRequired);
                File.WriteAllText(version, "not xml");
                // Unparseable version data makes the check return null rather than throw.
                Assert.Null(Checker("CheckForUpdatedVersion"));
            }
            finally
            {
                // Restoring the seed file matters because the fixture's folder is shared by the
                // other tests in the class.
                File.WriteAllText(version, original);
            }
        }

        [Fact]
        public void FailedAccessPointIsReportedAfterThirtyQuietSeconds()
        {
            // A client signed in on a free port is wrapped in ClientInfo with its local and
            // external endpoints, which the provider needs to choose and report relays.
            AuthorisationObject a = AccessPointTests.SignIn(ListenerTests.FreePort());
            ClientInfo client = new ClientInfo(a.Token, a.UserID, a.SessionID, a.LocationID,
                new IPEndPoint(IPAddress.Parse(a.IPAddress), a.Listenport), new IPEndPoint(IPAddress.Parse(a.ExternalIP), a.ExternalPort));
            ManualResetEvent reported = new ManualResetEvent(false);
            // The batched report is seen only through this debug message prefix. Log.DebugReceived
            // is a static event, so the handler is removed in finally to keep it from firing in
            // later tests.
            MessageEventHandler debug = m => { if (m.StartsWith("Reported bad access points")) reported.Set(); };
            Log.DebugReceived += debug;
            try
            {
                using (AccessPointListProvider provider = new AccessPointListProvider())
                {
                    AccessPointInfo relay = provider.GetAccessPointInfo(client, new AccessPointInfo[0]);
                    provider.SubmitConnectionReport(new AccessPointInfoConnectionReport(relay, AccessPointInfoConnectionReport.States.ConnectionRejected), client);
                    // Failures are sent together once none has come for 30 seconds, not at once.
                    Assert.False(reported.WaitOne(2000), "the failure was reported at once");
                    // Thirty-five seconds after the first two covers the thirty quiet seconds with
                    // margin, about 37 seconds in all.
                    Assert.True(reported.WaitOne(35000), "the failure was never reported");
                }
            }
            finally
            {
                Log.DebugReceived -= debug;
            }
        }

        [Fact]
        public void ProcessExceptionMapsFaultMessages()
        {
            // The error name may follow a server prefix in the fault text; unrelated text and null
            // both map to notKnown.
            Assert.Equal(AuthorisationErrorType.sessionExpired, AuthorisationExceptionHandler.processException("Server was unable to process request. ---> sessionExpired"));
            Assert.Equal(AuthorisationErrorType.userBlocked, AuthorisationExceptionHandler.processException("userBlocked"));
            Assert.Equal(AuthorisationErrorType.passwordChanged, AuthorisationExceptionHandler.processException("PasswordChanged"));
            Assert.Equal(AuthorisationErrorType.notKnown, AuthorisationExceptionHandler.processException("Unable to connect to the remote server"));
            Assert.Equal(AuthorisationErrorType.notKnown, AuthorisationExceptionHandler.processException(null));
        }
    }
}
