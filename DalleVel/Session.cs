/*
 * Records one session of an account: references, creation and termination times, attended status,
 * client text, both endpoints, listening port, location Guid and a creation flag. The constructor
 * creates only the two references, both holding -1. Endpoints start null, dates at
 * DateTime.MinValue, the Guid empty and Status at Unattended.
 */
using System;
using System.Net;

namespace DalleVel
{
    /// <summary>
    /// Summary description for Session.
    /// </summary>
    [Serializable]
    public class Session
    {
        private AccountRef _accountref;
        private SessionRef _sessionref;
        private DateTime _created;
        private DateTime _terminated;
        private AttendedStatus _status;
        private string _client;
        private IPEndPoint _internalIP;
        private IPEndPoint _externalIP;
        private int _listeningport;
        private Guid _locationID;
        private SessionCreateFlag _createflag;

        public Session()
        {
            _accountref = new AccountRef();
            _sessionref = new SessionRef();
        }

        public AccountRef AccountRef
        {
            set { _accountref = value; }
            get { return _accountref; }
        }

        public SessionRef SessionRef
        {
            set { _sessionref = value; }
            get { return _sessionref; }
        }

        public DateTime Created
        {
            set { _created = value; }
            get { return _created; }
        }

        public DateTime Terminated
        {
            set { _terminated = value; }
            get { return _terminated; }
        }

        public AttendedStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public IPEndPoint ExternalIP
        {
            // Stores and returns the IPEndPoint object itself, so a caller's changes to it affect
            // this session too, and an unset endpoint comes back as null.
            set { _externalIP = value; }
            get { return _externalIP; }
        }

        public IPEndPoint InternalIP
        {
            set { _internalIP = value; }
            get { return _internalIP; }
        }

        public string Client
        {
            set { _client = value; }
            // Free text, null until assigned.
            get { return _client; }
        }

        public SessionCreateFlag CreateFlag
        {
            set { _createflag = value; }
            get { return _createflag; }
        }

        public int Listeningport
        {
            // A bare int, kept separately from the ports inside the two endpoints.
            set { _listeningport = value; }
            get { return _listeningport; }
        }

        public Guid LocationID
        {
            set { _locationID = value; }
            get { return _locationID; }
        }
    }
}
