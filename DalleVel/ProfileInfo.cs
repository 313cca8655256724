/*
 * Gathers connection details for one profile: internal and external endpoints, a list of access
 * points, a population date and the profile reference. Both endpoints start null. While null,
 * their address and port properties read as empty text or 0 and silently ignore writes, so values
 * stick only after PopulateDetails has created the endpoints. PopulateDetails fills both endpoints
 * and appends access points.
 */
using System;
using System.Collections.Generic;
using System.Net;


namespace DalleVel
{
    [Serializable]
    public class ProfileInfo
    {
        IPEndPoint _internalIP;
        IPEndPoint _externalIP;
        List<AccessPoint> _accesspoints;
        DateTime _populationDate;
        ProfileRef _ProfileRef;


        public string InternalIPAddress
        {
            get
            {
                if(_internalIP != null)
                    return _internalIP.Address.ToString();
                return "";
            }
            set
            {
                // IPAddress.Parse runs only when the endpoint exists, so malformed text is ignored
                // while it is null and throws once it is set.
                if(_internalIP != null)
                    _internalIP.Address = IPAddress.Parse(value);
            }
        }

        public int InternalIPPort
        {
            get
            {
                if(_internalIP != null)
                    return _internalIP.Port;
                return 0;
            }
            set
            {
                if(_internalIP != null)
                    _internalIP.Port = value;
            }
        }

        public string ExternalIPAddress
        {
            get 
            {
                if (_externalIP != null)
                    return _externalIP.Address.ToString();
                return "";
            }
            set 
            {
                if (_externalIP != null)
                    _externalIP.Address = IPAddress.Parse(value);
            }
        }

        public int ExternalIPPort
        {
            get
            {
                if (_externalIP != null)
                    return _externalIP.Port;
                return 0;
            }
            set
            {
                if (_externalIP != null)
                    _externalIP.Port = value;
            }
        }

        public List<AccessPoint> Accesspoints
        {
            // Returns the live list, not a copy, so a caller's additions appear here; the setter
            // accepts null.
            get { return _accesspoints;}
            set { _accesspoints = value;}
        }

        public DateTime PopulationDate
        {
            get { return _populationDate; }
            set { _populationDate = value; }
        }

        public ProfileRef ProfileRef
        {
            get { return _ProfileRef; }
            set { _ProfileRef = value; }
        }


        public ProfileInfo()
        {
            _internalIP = null;
            _externalIP = null;
            _populationDate = DateTime.MinValue;
            _accesspoints = new List<AccessPoint>();
            // Unlike the -1 references elsewhere, the parameterless constructor leaves ProfileRef
            // null.
            _ProfileRef = null;
        }

        public ProfileInfo(ProfileRef Reference)
        {
            _internalIP = null;
            _externalIP = null;
            _populationDate = DateTime.MinValue;
            _accesspoints = new List<AccessPoint>();
            _ProfileRef = Reference;
        }

        public void PopulateDetails()
        {
            // An existing endpoint is updated in place rather than replaced, so any code holding
            // the same IPEndPoint sees the new values.
            if(_internalIP == null)
            {
                _internalIP = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 1000);
            }
            else
            {
                _internalIP.Address = IPAddress.Parse("127.0.0.1");
                _internalIP.Port = 10000;
            }

            if(_externalIP == null)
            {
                _externalIP = new IPEndPoint(IPAddress.Parse("203.0.113.19"), 200);
            }
            else
            {
                _externalIP.Address = IPAddress.Parse("203.0.113.19");
                _externalIP.Port = 200;
            }

            // Runs for j = 0 and 1, giving ports 100 and 200 with references 0 and 1. Entries are
            // appended without clearing, so a second call leaves four.
            for (long j = 0; j < 2; j++)
            {
                IPAddress ipaddress = IPAddress.Parse("203.0.113.200");
                IPEndPoint ippointer = new IPEndPoint(ipaddress, (((int)j) + 1) * 100);
                AccessPointRef aref = new AccessPointRef(j);
                AccessPoint apoint = new AccessPoint(ippointer, aref);
                _accesspoints.Add(apoint);
            }
        }
    }
}
