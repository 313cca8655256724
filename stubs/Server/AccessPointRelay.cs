// Stands in for the product's access point relay. On one port it takes clients' links (HTTP POST
// frames from "Melvefen" carrying a ClientInfo, which registers the client) and browsers' requests for
// http://<username>.<rest>/...; it asks that user's client for a callback, carries the request over
// the callback connection the client opens and the response back to the browser.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyleRia;
using CyleRia.AccessPoint;
using Melvefen.Client.Messages;

namespace StandIn
{
    public class AccessPointRelay
    {
        class Client
        {
            public ClientInfo Info;
            public Connection2 Link;
            public List<Pending> Pending = new List<Pending>();
        }

        class Pending
        {
            public Connection2 Callback;
            public ManualResetEvent Ready = new ManualResetEvent(false);
        }

        readonly TcpListener listener;
        readonly Func<long, Guid, string> userNameOfSession;
        readonly Dictionary<string, Client> clients = new Dictionary<string, Client>(StringComparer.OrdinalIgnoreCase);
        readonly TimeSpan callbackTimeout = TimeSpan.FromSeconds(20);
        volatile bool running;

        /// <param name="userNameOfSession">The user name of a signed-in session, or null.</param>
        public AccessPointRelay(IPEndPoint endPoint, Func<long, Guid, string> userNameOfSession)
        {
            listener = new TcpListener(endPoint);
            this.userNameOfSession = userNameOfSession;
        }

        public void Start()
        {
            listener.Start();
            running = true;
            new Thread(Accept) { IsBackground = true, Name = "AccessPointRelay" }.Start();
        }

        /// <summary>Stops listening and sends every linked client a bye.</summary>
        public void Stop()
        {
            if (!running) return;
            running = false;
            listener.Stop();
            Client[] all;
            lock (clients) { all = new List<Client>(clients.Values).ToArray(); clients.Clear(); }
            foreach (Client client in all) SayBye(client.Link);
        }

        /// <summary>Drops the client of a session, as the access point service's UnregisterClient asks.</summary>
        public void Unregister(long userID, Guid sessionID)
        {
            Client found = null;
            lock (clients)
                foreach (KeyValuePair<string, Client> kv in clients)
                    if (kv.Value.Info.UserID == userID && kv.Value.Info.SessionID == sessionID) { found = kv.Value; clients.Remove(kv.Key); break; }
            if (found != null) SayBye(found.Link);
        }

        void Accept()
        {
            while (running)
            {
                TcpClient tcpClient;
                try { tcpClient = listener.AcceptTcpClient(); } catch (Exception) { continue; }
                Connection2 connection = new Connection2();
                connection.Connect(tcpClient);
                new Thread(() => { try { Handle(connection); } catch (Exception) { connection.Close(); } }) { IsBackground = true }.Start();
            }
        }

        void Handle(Connection2 connection)
        {
            HttpHeader header = HttpMessageReader.ReadHeader(connection);
            if (header.Method == "POST" && header.GetHeader("User-Agent") == "Melvefen")
                HandleClient(connection, MelvefenConnectionMessenger.ReadObject(connection, header) as ClientInfo);
            else
                HandleBrowser(connection, header);
        }

        /// <summary>
        /// With a browser's request waiting for this client the connection is its callback, else it
        /// is the client's link: registered, it is read until a bye, and pings are answered.
        /// </summary>
        void HandleClient(Connection2 connection, ClientInfo info)
        {
            string userName = info == null ? null : userNameOfSession(info.UserID, info.SessionID);
            if (userName == null) { connection.Close(); return; }

            Client client;
            lock (clients)
            {
                if (clients.TryGetValue(userName, out client) && client.Info.Equals(info) && client.Pending.Count > 0)
                {
                    Pending pending = client.Pending[0];
                    client.Pending.RemoveAt(0);
                    pending.Callback = connection;
                    pending.Ready.Set();
                    return;
                }
                client = new Client { Info = info, Link = connection };
                if (running) clients[userName] = client;
            }
            if (!running) { SayBye(connection); return; }

            while (running)
            {
                HttpHeader header = HttpMessageReader.ReadHeader(connection);
                if (header == null || MelvefenConnectionMessenger.ReadObject(connection, header) is Bye) break;
                MelvefenConnectionMessenger.WriteResponseOK(connection);
            }
            lock (clients)
                if (clients.ContainsKey(userName) && clients[userName] == client) clients.Remove(userName);
            connection.Close();
        }

        void HandleBrowser(Connection2 browser, HttpHeader request)
        {
            string host = request.GetHeader("Host");
            string userName = host == null ? "" : host.Split('.', ':')[0];
            Pending pending = new Pending();
            Client client;
            lock (clients)
                if (clients.TryGetValue(userName, out client))
                    client.Pending.Add(pending);
            if (client == null) { Respond(browser, "404", "Not Found"); return; }

            MelvefenConnectionMessenger.WriteObject(client.Link, client.Info);
            if (!pending.Ready.WaitOne(callbackTimeout, false))
            {
                lock (clients) client.Pending.Remove(pending);
                Respond(browser, "504", "Gateway Timeout");
                return;
            }
            BrowserToWebServerJoin.JoinForOneMessage(browser, pending.Callback, request);
            pending.Callback.Close();
            browser.Close();
        }

        static void Respond(Connection2 browser, string code, string message)
        {
            HttpHeader header = new HttpHeader(HttpHeader.HTTPMessageType.Response);
            header.ResponseCode = code;
            header.ResponseMessage = message;
            header.ContentLength = 0;
            header.StreamToConnection(browser);
            browser.Flush();
            browser.Close();
        }

        static void SayBye(Connection2 link)
        {
            try { MelvefenConnectionMessenger.WriteObject(link, new Bye()); } catch (Exception) { }
            link.Close();
        }
    }
}
