/*
 * Owns a ConnectionPool listening on one port, and re-raises the pool's connect, disconnect, data
 * and web-request events to its own subscribers as MelvefenClient-typed events. Both constructors
 * pick the local host's last IPv4 address and try to open a UPnP TCP mapping for the listen port,
 * carrying on without one if that throws. They then create the pool and wire it. ConnectToProfile
 * looks a profile up through a web service and has the pool connect to its known addresses.
 * CloseDownConnections closes the pool and then the UPnP mapping.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

using CyleRia;
using CyleRia.Client;

using Melvefen.Logging;
using DalleVel;

using Melvefen.Client.Settings;
using CyleRia.UPnP;

using Melvefen.Published;
namespace Melvefen.Communications
{
    public class ConnectionManager
    {

        #region Private Member Variables
        /// <summary>
        /// Null when the host has no IPv4 address or opening the mapping threw;
        /// CloseDownConnections checks for this.
        /// </summary>
        private UPnP PlugNPlay;
        /// <summary>
        /// The setter hands each new list to the pool once the pool exists, so set this rather than
        /// the pool's list directly.
        /// </summary>
        private PublishedFileList _PublishedFiles;
        private ConnectionPool _ConnectionPool;
        /// <summary>
        /// Setting this after construction moves neither the pool nor the UPnP mapping, which both
        /// took the port in the constructor.
        /// </summary>
        private int _Listenport;
        private MelvefenClientConnectHandler OnNewIncomingConnectionHandler;
        private MelvefenClientConnectHandler OnNewOutGoingConnectionHandler;
        private MelvefenClientDataHandler OnConnectionDataRecievedHandler;
        private MelvefenClientConnectHandler OnDisconnectConnectionHandler;
        private Melvefen.WebServer.DelegateOnWebRequestRecieved MelvefenConnectionWebRequestRecievedHandler;
        #endregion

        #region Public Properties

        /// <summary>
        /// The Local Published Files List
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
                if (_ConnectionPool != null)
                {
                    _ConnectionPool.PublishedFiles = _PublishedFiles;
                }

            }
        }
        /// <summary>
        /// The listener port to use
        /// </summary>
        public int Listenport
        {
            get
            {

                return _Listenport;
            }
            set
            {
                _Listenport = value;
            }
        }
        #endregion

        #region Public Event Bubbling Delegates

        public delegate void MelvefenClientConnectHandler(MelvefenClient client);
        public delegate void MelvefenClientDataHandler(MelvefenClient client, object data);

        public event MelvefenClientConnectHandler OnNewIncomingConnection
        {
            add { OnNewIncomingConnectionHandler += value; }
            remove { OnNewIncomingConnectionHandler -= value; }
        }
        public event MelvefenClientConnectHandler OnNewOutGoingConnection
        {
            add { OnNewOutGoingConnectionHandler += value; }
            remove { OnNewOutGoingConnectionHandler -= value; }
        }

        public event MelvefenClientDataHandler OnConnectionDataRecieved
        {
            add { OnConnectionDataRecievedHandler += value; }
            remove { OnConnectionDataRecievedHandler -= value; }
        }

        public event MelvefenClientConnectHandler OnDisconnectConnection
        {
            add { OnDisconnectConnectionHandler += value; }
            remove { OnDisconnectConnectionHandler -= value; }
        }

        public event Melvefen.WebServer.DelegateOnWebRequestRecieved OnWebRequestRecieved
        {
            add { MelvefenConnectionWebRequestRecievedHandler += value; }
            remove { MelvefenConnectionWebRequestRecievedHandler -= value; }
        }
        #endregion

        #region Public Connection Methods
        /// <summary>
        /// The collection of incoming and outgoing connections  .
        /// </summary>
        public System.Collections.ArrayList ConnectionList
        {
            get
            {
                if (_ConnectionPool != null)
                {
                    return _ConnectionPool.ConnectionList;
                }
                else
                {
                    return null;
                }

            }
        }
        /// <summary>
        /// The total number of connections
        /// </summary>
        public int ConnectionCount
        {
            get
            {
                
                if (_ConnectionPool != null)
                {
                    return _ConnectionPool.ConnectionList.Count;
                }
                else
                {
                    return 0;
                }

            }
        }




        #endregion

        #region Public Member Functions


        /// <summary>
        /// Creates the connection manager using the listen port from the application settings
        /// </summary>
        public ConnectionManager()
        {
            AppSettingsObject Appsetting = new AppSettingsObject();
            // Reads ListenPort from the Settings section, passing 10000 as the fallback.
            _Listenport = Appsetting.Retrieve("Settings", "ListenPort", 10000);
            #region Attempt to resolve UPNP Authentication
            string strHostName = System.Net.Dns.GetHostName();

            IPAddress myIPAddress = null;
            // Each IPv4 address overwrites the one before, so the last in the host's list is used;
            // IPv6 addresses are skipped.
            foreach (IPAddress _IP in Dns.GetHostEntry(strHostName).AddressList)
            {
                if (_IP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    myIPAddress = _IP;
                }
            }

            if (myIPAddress != null)
            {
                // A failed UPnP mapping is not fatal: PlugNPlay is set to null and the pool still
                // listens locally.
                try
                {
                    PlugNPlay = new UPnP();
                    PlugNPlay.Open(_Listenport, UPnP.UPnPProtocol.TCP, myIPAddress, "Melvefen Publish");
                }
                catch
                {
                    PlugNPlay = null;
                }
            }
            #endregion


            // The pool is created after the UPnP attempt, on the same port.
            _ConnectionPool = new ConnectionPool(_Listenport);
            
            ConfigurePool();


        }
        /// <summary>
        /// Creates the connection manager listening on the given port
        /// </summary>
        /// <param name="listenport">the port to listen on for incoming connections</param>
        public ConnectionManager(int listenport)
        {
            // Same steps as the parameterless constructor, but the port comes from the caller
            // instead of the settings.
            _Listenport = listenport;

            #region Attempt to resolve UPNP Authentication

            string strHostName = System.Net.Dns.GetHostName();

            IPAddress myIPAddress = null;
            foreach (IPAddress _IP in Dns.GetHostEntry(strHostName).AddressList)
            {

                if (_IP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    myIPAddress = _IP;
                }
            }



            if (myIPAddress != null)
            {
                try
                {
                    PlugNPlay = new UPnP();
                    PlugNPlay.Open(_Listenport, UPnP.UPnPProtocol.TCP, myIPAddress, "Melvefen Publish");
                }
                catch
                {
                    PlugNPlay = null;
                }
            }
            #endregion

            _ConnectionPool = new ConnectionPool(_Listenport);

            ConfigurePool();
        }
        /// <summary>
        /// Must run after the pool is created; the handlers registered here turn pool events into
        /// this manager's events. _PublishedFiles is still null here in both constructors, so a
        /// list set later reaches the pool through the property setter.
        /// </summary>
        private void ConfigurePool()
        {
            //Set up event delegate/handler hooks
            _ConnectionPool.OnIncomingClientConnected += new ClientConnectHandler(OnIncomingClientConnected);
            _ConnectionPool.OnOutgoingClientConnected += new ClientConnectHandler(OnOutgoingClientConnected);
            _ConnectionPool.OnClientDisconnect += new ClientDisconnectHandler(OnClientDisconnect);
            _ConnectionPool.OnClientDataRecieved += new ClientDataRecieved(OnClientDataRecieved);
            _ConnectionPool.OnWebRequestRecieved += new Melvefen.WebServer.DelegateOnWebRequestRecieved(DoWebRequestRecieved);

            //Configure items
            _ConnectionPool.PublishedFiles = _PublishedFiles;
        }

        /// <summary>
        /// Connects to the remote profile and returns the first working/active connections to that remote profile
        /// </summary>
        /// <param name="Reference">The remote profile reference</param>
        /// <returns>if found the connection via an MelvefenClient otherwise returns null if no connection was made</returns>
        public List<MelvefenClient> ConnectToProfile(ProfileRef Reference)
        {
            CyleRia.WSInformation.ProfileInformationService profileService = new CyleRia.WSInformation.ProfileInformationService();
            // Blocks on a synchronous web service call; the profile reference's value is cast to
            // int for the lookup, and a null result skips straight to returning null.
            CyleRia.WSInformation.ProfileInfo TargetProfileFound = profileService.PopulateProfile((int)Reference.Value);
            {
                List<IPEndPoint> EndPointList = new List<IPEndPoint>();
                if (TargetProfileFound!=null)
                {
                    // Candidate addresses are added in this order: internal, external, then each
                    // access point, and the pool tries them all, keeping the first that connects.
                    // A malformed address makes IPAddress.Parse throw a FormatException, which is
                    // not caught here.
                    if (TargetProfileFound.InternalIPAddress != "")
                    {
                        IPEndPoint Endpoint = new IPEndPoint(IPAddress.Parse(TargetProfileFound.InternalIPAddress), TargetProfileFound.InternalIPPort);

                        if (Endpoint != null)
                        {
                            EndPointList.Add(Endpoint);
                        }

                    }

                    if (TargetProfileFound.ExternalIPAddress != "")
                    {
                        IPEndPoint Endpoint = new IPEndPoint(IPAddress.Parse(TargetProfileFound.ExternalIPAddress), TargetProfileFound.ExternalIPPort);

                        if (Endpoint != null)
                        {
                            EndPointList.Add(Endpoint);
                        }
                    }

                    if (TargetProfileFound.Accesspoints.Length > 0)
                    {
                        foreach (CyleRia.WSInformation.AccessPoint ap in TargetProfileFound.Accesspoints)
                        {
                            // Access points with a null or empty address are skipped instead of
                            // being parsed.
                            if (ap.IPaddress != null && ap.IPaddress != "")
                            {
                                IPEndPoint Endpoint = new IPEndPoint(IPAddress.Parse(ap.IPaddress), ap.IPport);

                                if (Endpoint != null)
                                {
                                    EndPointList.Add(Endpoint);
                                }

                            }
                        }
                    }

                    


                    #region Do Direct Connection
                    if (EndPointList != null)
                    {
                        //Dont need a listen port as we should only process our stream outgoing in this case

                        IList<MelvefenClient> ReturnList = _ConnectionPool.ConnectTo(EndPointList);


                        // The pool's result is copied into a new List so callers get
                        // List<MelvefenClient>; a null result from the pool falls through to
                        // returning null.
                        if (ReturnList != null)
                        {
                            List<MelvefenClient> returnlist = new List<MelvefenClient>();

                            foreach (MelvefenClient item in ReturnList )
                            {
                                returnlist.Add(item);
                            }

                            return returnlist;
                        }

                    }
                    #endregion
                }

               
            }

            // Null means the profile was not found or the pool returned no list.
            return null;
        }

        /// <summary>
        /// Asks the pool for one connection per access point with a non-empty IPAddress, in list
        /// order; a null list does nothing.
        /// </summary>
        public List<MelvefenClient> ConnectToAccessPoint(System.Collections.Generic.List<AccessPoint> AccessPointList)
        {
            if (AccessPointList != null)
            {
                foreach (AccessPoint item in AccessPointList)
                {
                    if (item.IPAddress != "")
                    {
                        // An address that is not a valid IP makes IPAddress.Parse throw, and that
                        // exception is not caught here.
                        IPEndPoint Endpoint = new IPEndPoint(IPAddress.Parse(item.IPAddress), item.Port);

                        MelvefenClient returnConnection = _ConnectionPool.ConnectTo(Endpoint);

                        if (returnConnection != null)
                        {
                            TransmissionPacket packet = new TransmissionPacket();
                            packet.Destination = item.Uniqueid.ToString();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Closes down all availble activate connections
        /// </summary>
        public void CloseDownConnections()
        {
            // Each shutdown step has its own try block, so a failure closing the pool still lets
            // the UPnP mapping be closed.
            try
            {
                _ConnectionPool.CloseDownConnections();
            }
            catch { };

            try
            {
                if (PlugNPlay != null)
                {
                    PlugNPlay.Close();
                }
            }
            catch
            {
                // After a failed close the mapping is dropped, so a second call will not try to
                // close it again.
                PlugNPlay = null;
            }
        }
        #endregion

        #region Event Handler Methods
        /// <summary>
        /// These handlers raise pool events to this manager's subscribers, casting the source to
        /// MelvefenClient. The address and port arguments are not passed on.
        /// </summary>
        private void OnIncomingClientConnected(object source, string IPAddress, int PortNumber)
        {
            if (OnNewIncomingConnectionHandler != null)
            {
                // These casts throw InvalidCastException if the pool raises an event whose source
                // is not a MelvefenClient.
                OnNewIncomingConnectionHandler((MelvefenClient)source);
            }
        }
        private void OnOutgoingClientConnected(object source, string IPAddress, int PortNumber)
        {
            if (OnNewOutGoingConnectionHandler != null)
            {
                OnNewOutGoingConnectionHandler((MelvefenClient)source);
            }
        }
        private void OnClientDisconnect(object source, string IPAddress, int PortNumber)
        {
            if (OnDisconnectConnectionHandler != null)
            {
                OnDisconnectConnectionHandler((MelvefenClient)source);
            }
        }
        private void OnClientDataRecieved(object source, object data)
        {
            if (OnConnectionDataRecievedHandler != null)
            {
                OnConnectionDataRecievedHandler((MelvefenClient)source, data);
            }
        }
        private void DoWebRequestRecieved(object source, string request)
        {
            if (MelvefenConnectionWebRequestRecievedHandler != null)
            {
                // The source and page request are passed on unchanged, without a cast.
                MelvefenConnectionWebRequestRecievedHandler(source, request);
            }
        }
        #endregion
    }
}
