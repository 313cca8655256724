// Stands in for the product's web services (sign-in, publishing, version control, access point list and profile
// information), which can't be had: one HttpListener answering SOAP 1.1 document/literal calls in the shape the
// client proxies send and read. Users, content types and ratings, and the released version come from data files;
// each user's published items and the last web reference given are kept in published.xml in the data directory.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace StandIn
{
    public class Session
    {
        public Guid SessionID;
        public long UserID;
        public string Username, LocationID, IPAddress, ExternalIP;
        public int Port;
    }

    public class StandInServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://www.melvefen.com";
        readonly HttpListener listener = new HttpListener();
        readonly string address, dataDirectory;
        readonly int relayPort;
        readonly Dictionary<Guid, Session> sessions = new Dictionary<Guid, Session>();
        readonly Dictionary<long, List<XElement>> items = new Dictionary<long, List<XElement>>();
        long lastWebReference;

        /// <summary>The session the access point list hands out with the relay.</summary>
        public readonly Guid RelaySessionID = Guid.NewGuid();
        public readonly AccessPointRelay Relay;

        public StandInServer(string address, int port, int relayPort, string dataDirectory)
        {
            listener.Prefixes.Add("http://" + address + ":" + port + "/");
            if (address == "127.0.0.1") listener.Prefixes.Add("http://localhost:" + port + "/");
            this.address = address;
            this.relayPort = relayPort;
            this.dataDirectory = dataDirectory;
            if (File.Exists(Store))
            {
                XElement saved = XElement.Load(Store);
                lastWebReference = (long)saved.Attribute("LastWebReference");
                foreach (XElement user in saved.Elements("User")) items[(long)user.Attribute("ID")] = user.Elements().ToList();
            }
            Relay = new AccessPointRelay(new IPEndPoint(IPAddress.Parse(address), relayPort), (user, id) => { Session s = FindSession(id); return s != null && s.UserID == user ? s.Username : null; });
        }

        public void Start()
        {
            listener.Start();
            Relay.Start();
            new Thread(Serve) { IsBackground = true, Name = "StandInServer" }.Start();
        }

        public void Stop() { listener.Close(); Relay.Stop(); }

        /// <summary>The signed-in session with this ID, or null.</summary>
        public Session FindSession(Guid sessionID)
        {
            lock (sessions)
            {
                Session session;
                sessions.TryGetValue(sessionID, out session);
                return session;
            }
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            XElement reply;
            try
            {
                XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                string op = call.Name.LocalName;
                reply = new XElement(Ns + (op + "Response"));
                object result = Call(op, call, context.Request);
                if (result != null) reply.Add(new XElement(Ns + (op + "Result"), result));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message), new XElement("detail"));
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", reply));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            try
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        object Call(string op, XElement call, HttpListenerRequest request)
        {
            switch (op)
            {
                case "ValidateUser":
                    return ValidateUser(call, request);
                case "Logout":
                    lock (sessions)
                        foreach (Session s in sessions.Values.Where(s => s.UserID == long.Parse(Arg(call, "userId")) && s.LocationID == Arg(call, "locationId")).ToList())
                            sessions.Remove(s.SessionID);
                    return null;
                case "PublishContent":
                    {
                        XElement item = new XElement(Ns + "Content", Param(call, "content").Elements());
                        List<XElement> list = Items(Check(call));
                        Field(item, "WebReference").Value = (++lastWebReference).ToString();
                        Field(item, "Published").Value = "true";
                        list.Add(item);
                        Save();
                        return lastWebReference;
                    }
                case "UpdateContent":
                    {
                        XElement item = new XElement(Ns + "Content", Param(call, "content").Elements());
                        List<XElement> list = Items(Check(call));
                        string reference = Field(item, "WebReference").Value;
                        int index = list.FindIndex(x => Field(x, "WebReference").Value == reference);
                        if (index < 0) throw new ArgumentException("No published item " + reference);
                        list[index] = item;
                        Save();
                        return reference;
                    }
                case "DeleteContent":
                    Items(Check(call)).RemoveAll(x => Field(x, "WebReference").Value == Arg(call, "webReference"));
                    Save();
                    return Arg(call, "webReference");
                case "GetUserContent":
                    return Items(Check(call)).Select(x => new XElement(x)).ToList();
                case "GetContentTypes":
                    return Data("content.xml").Element(Ns + "ContentTypes").Elements();
                case "GetContentRatings":
                    return Data("content.xml").Element(Ns + "ContentRatings").Elements();
                case "GetAppComponentVersion":
                    return Data("version.xml").Elements();
                case "GetAPList":
                    Check(call);
                    return E("AccessPoint", E("ID", 1), E("IPAddress", address), E("Port", relayPort), E("SessionID", RelaySessionID));
                case "SetAccessPointArrayUnavailable":
                    Check(call);
                    return null;
                case "UnregisterClient":
                    Check(call);
                    Relay.Unregister(long.Parse(Arg(call, "userId")), new Guid(Arg(call, "sessionId")));
                    return null;
                case "PopulateProfile":
                    {
                        Session p;
                        lock (sessions) p = sessions.Values.LastOrDefault(s => s.UserID == long.Parse(Arg(call, "Reference")));
                        if (p == null) return null;
                        return new[] { E("InternalIPAddress", p.IPAddress), E("InternalIPPort", p.Port), E("ExternalIPAddress", p.ExternalIP), E("ExternalIPPort", p.Port),
                            E("Accesspoints", E("AccessPoint", E("Accesspointref", E("Value", 1)), E("IPaddress", address), E("IPport", relayPort))),
                            E("PopulationDate", DateTime.Now), E("ProfileRef", E("Value", p.UserID)) };
                    }
            }
            throw new NotSupportedException("Unknown operation " + op);
        }

        /// <summary>Signs in a user of users.txt ("name password userid" a line) named by the Basic credentials; others get UserID -1.</summary>
        object ValidateUser(XElement call, HttpListenerRequest request)
        {
            string authorization = request.Headers["Authorization"] ?? "";
            string[] login = authorization.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2) : new string[0];
            string[] user = File.ReadAllLines(Path.Combine(dataDirectory, "users.txt")).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(u => u.Length == 3 && login.Length == 2 && u[0] == login[0] && u[1] == login[1]);
            Session session = new Session { SessionID = Guid.Empty, UserID = -1, ExternalIP = request.RemoteEndPoint.Address.ToString() };
            if (user != null)
            {
                session.SessionID = Guid.NewGuid();
                session.UserID = long.Parse(user[2]);
                session.Username = user[0];
                session.LocationID = Arg(call, "locationId");
                session.IPAddress = Arg(call, "ip");
                session.Port = int.Parse(Arg(call, "port"));
                lock (sessions) sessions[session.SessionID] = session;
            }
            return new[] { E("ExternalIP", session.ExternalIP), E("UserID", session.UserID), E("SessionID", session.SessionID) };
        }

        List<XElement> Items(Session session)
        {
            List<XElement> list;
            if (!items.TryGetValue(session.UserID, out list)) items[session.UserID] = list = new List<XElement>();
            return list;
        }

        string Store { get { return Path.Combine(dataDirectory, "published.xml"); } }

        /// <summary>Writes the last web reference and each user's items to published.xml.</summary>
        void Save()
        {
            new XElement("Published", new XAttribute("LastWebReference", lastWebReference),
                items.Select(u => new XElement("User", new XAttribute("ID", u.Key), u.Value.Select(x => new XElement(x))))).Save(Store);
        }

        /// <summary>The caller's session; a fault when userId and sessionId name no signed-in session.</summary>
        Session Check(XElement call)
        {
            Session session = FindSession(new Guid(Arg(call, "sessionId")));
            if (session == null || session.UserID != long.Parse(Arg(call, "userId")))
                throw new UnauthorizedAccessException("sessionExpired: the session is not signed in");
            return session;
        }

        XElement Data(string file)
        {
            XElement data = XElement.Load(Path.Combine(dataDirectory, file));
            foreach (XElement e in data.DescendantsAndSelf()) e.Name = Ns + e.Name.LocalName;
            return data;
        }

        static XElement Param(XElement call, string name) { return call.Elements().First(e => e.Name.LocalName == name); }
        static string Arg(XElement call, string name) { return Param(call, name).Value; }
        static XElement Field(XElement item, string name) { return item.Element(Ns + name); }
        static XElement E(string name, params object[] content) { return new XElement(Ns + name, content); }
    }

    public static class Program
    {
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var server = new StandInServer(settings["Address"], int.Parse(settings["Port"]), int.Parse(settings["RelayPort"]), AppDomain.CurrentDomain.BaseDirectory);
            server.Start();
            Console.WriteLine("Stand-in web services on http://" + settings["Address"] + ":" + settings["Port"] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
