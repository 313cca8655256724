/*
 * Holds one network access point: a mutable endpoint copied in at construction, a reference
 * number, success, failure and connection counters, a capacity and a Guid, all exposed through
 * plain properties. IPAddress and Port read and write the same private IPEndPoint, and
 * GetFixedPositionIPAddress passes its address text to BaseInformation to get the padded form.
 */
using System;
using System.Net;

namespace DalleVel
{
    [Serializable]
    public class AccessPoint
    {
        int _successCount;
        int _failureCount;
        int _currentConnectionCount;
        /// <summary>
        /// Starts at address zero, port zero, so IPAddress and Port work even after the
        /// parameterless constructor.
        /// </summary>
        IPEndPoint _ipaddress = new IPEndPoint(0, 0);
        AccessPointRef _accesspointref = new AccessPointRef();
        DateTime _connectedAt = DateTime.MinValue;
        /// <summary>
        /// The default of 5 applies to both constructors; nothing in this class compares it with
        /// CurrentConnectionCount.
        /// </summary>
        int _capacity = 5;
        Guid _uniqueid;

        public AccessPoint() { }
        
        public AccessPoint(IPEndPoint EndPoint, AccessPointRef Reference)
        {
            // A new IPEndPoint is built, so later writes through IPAddress or Port change only
            // this copy and never the caller's endpoint; a null EndPoint throws here.
            _ipaddress = new IPEndPoint(EndPoint.Address, EndPoint.Port);
            // The reference is stored as given, so the caller and this access point share one
            // mutable AccessPointRef.
            _accesspointref = Reference;
        }

        public AccessPointRef AccessPointRef
        {
            set { _accesspointref = value; }
            get { return _accesspointref; }
        }

        public string GetFixedPositionIPAddress
        {
            get { return BaseInformation.GetFixedPositionIPAddress(_ipaddress.Address.ToString()); }
        }

        public string IPAddress
        {
            get { return _ipaddress.Address.ToString(); }
            // IPAddress.Parse throws on null or malformed text, and the current address is left
            // unchanged.
            set { _ipaddress.Address = System.Net.IPAddress.Parse(value);}
        }

        public int Port
        {
            get { return _ipaddress.Port; }
            set { _ipaddress.Port = value; }
        }

        public DateTime ConnectedAt
        {
            set { _connectedAt = value; }
            get { return _connectedAt; }
        }

        public int SuccessCount
        {
            set { _successCount = value; }
            get { return _successCount; }
        }

        public int FailureCount
        {
            get { return _failureCount; }
            set { _failureCount = value; }
        }

        public int CurrentConnectionCount
        {
            get { return _currentConnectionCount; }
            set { _currentConnectionCount = value; }
        }

        public int Capacity
        {
            get { return _capacity; }
            set { _capacity = value; }
        }

        public Guid Uniqueid
        {
            get { return _uniqueid; }
            set { _uniqueid = value; }
        }
    }
}
