using System;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using Melvefen.Serialization;
using Microsoft.Web.Services3.Security.Tokens;

namespace CyleRia.AccessPoint
{
    /// <summary>
    /// Encapsulates information about and from a client communicating with the access point,
    /// including the username of the client (since the access point is the only implementer of
    /// the IBaggable interface that can access the raw username token, so is more responsible
    /// for ensuring authorisation than any other party) and the internal/external IP addresses
    /// of the client block.
    /// </summary>
    public class ClientInfo : IBaggable
    {
        // class data bag name
        private const string DATABAG_NAME = "Melvefen ClientInfo";

        // One built by the client.
        private UsernameToken usernameToken;

        private long userID;
        private Guid sessionID;
        private Guid locationID;
        private string lookupKey;

        private IPEndPoint internalIPAddress;
        private IPEndPoint externalIPAddress;

        // all member data combined
        protected string combineMembers;

        public ClientInfo(UsernameToken usernameToken, long userID, Guid sessionID, Guid locationID, IPEndPoint internalIPAddress, IPEndPoint externalIPAddress)
        {
            this.usernameToken = usernameToken;

            this.userID = userID;
            this.sessionID = sessionID;
            this.locationID = locationID;
            this.lookupKey = GenerateLookupKey(userID, locationID);

            this.internalIPAddress = internalIPAddress;
            this.externalIPAddress = externalIPAddress;

            init();
        }

        /// <summary>
        /// The rebuilt record has no username token, since the bag never stores one; UsernameToken
        /// returns null here.
        /// </summary>
        public ClientInfo(DataBag dataBag)
        {
            this.userID = (long)dataBag["userID"];
            this.sessionID = (Guid)dataBag["sessionID"];
            this.locationID = (Guid)dataBag["locationID"];
            // The stored key is taken as is rather than regenerated, so a bag from the other
            // constructor keeps whatever key it was saved with.
            this.lookupKey = dataBag["lookupKey"] as string;

            // IPAddress.Parse throws on a missing or malformed address string, and the casts throw
            // on a missing or wrongly typed entry.
            IPAddress internalIPAddressAddress = IPAddress.Parse(dataBag["internalIPAddress"] as string);
            this.internalIPAddress = new IPEndPoint(internalIPAddressAddress, (int)dataBag["internalIPAddressPort"]);
            IPAddress externalIPAddressAddress = IPAddress.Parse(dataBag["externalIPAddress"] as string);
            this.externalIPAddress = new IPEndPoint(externalIPAddressAddress, (int)dataBag["externalIPAddressPort"]);

            init();
        }

        private void init()
        {
            // Must run in both constructors after the three IDs are set; Equals and GetHashCode
            // read this string and would fail on null without it.
            this.combineMembers = userID + "||" + sessionID + "||" + locationID;
        }

        /// <summary>
        /// User's raw username token.
        /// </summary>
        public UsernameToken UsernameToken
        {
            get { return usernameToken; }
        }

        /// <summary>
        /// User's ID for this session
        /// </summary>
        public long UserID
        {
            get { return userID; }
        }

        /// <summary>
        /// ID of the client's session (client can have multiple sessions)
        /// </summary>
        public Guid SessionID
        {
            get { return sessionID; }
        }

        /// <summary>
        /// ID of the location the client is currently accessing.
        /// </summary>
        public Guid LocationID
        {
            get { return locationID; }
        }

        /// <summary>
        /// Public key to use when looking up this client.
        /// 
        /// The client's session will be the same on the client instance and all component instances
        /// the access point will communicate with. Unfortunately this is too long a key, so we
        /// generate a lookup key from the combination of the user and the location which will be
        /// relatively unique.
        /// </summary>
        public string LookupKey
        {
            get { return lookupKey; }
        }

        /// <summary>
        /// IP address of client on the local subnet.
        /// </summary>
        public IPEndPoint InternalIPAddress
        {
            get { return internalIPAddress; }
        }

        /// <summary>
        /// IP address of client on teh world wide web.
        /// </summary>
        public IPEndPoint ExternalIPAddress
        {
            get { return externalIPAddress; }
        }

        public static string DataBagName
        {
            get { return DATABAG_NAME; }
        }

        #region IBaggable Members

        public DataBag GetDataBag()
        {
            // Field names written here must match the names the DataBag constructor reads back.
            DataBag dataBag = new DataBag(DATABAG_NAME, new Version(1, 0, 0, 0));

            dataBag["userID"] = userID;
            dataBag["sessionID"] = sessionID;
            dataBag["locationID"] = locationID;
            dataBag["lookupKey"] = lookupKey;

            // Addresses are stored as text and ports as ints so the bag holds only simple values;
            // both endpoints must be non-null or this throws.
            dataBag["internalIPAddress"] = internalIPAddress.Address.ToString();
            dataBag["internalIPAddressPort"] = internalIPAddress.Port;
            dataBag["externalIPAddress"] = externalIPAddress.Address.ToString();
            dataBag["externalIPAddressPort"] = externalIPAddress.Port;

            return dataBag;
        }

        #endregion

        public override bool Equals(object obj)
        {
            ClientInfo otherInfo = obj as ClientInfo;

            if (otherInfo == null)
                return false;

            // Equality compares only user, session and location; the token, lookup key and both
            // addresses are ignored, so two records differing only in addresses are equal.
            return otherInfo.combineMembers == combineMembers;
        }

        public override int GetHashCode()
        {
            // Hashes the same combined string that Equals compares, so equal records always share
            // a hash code.
            return combineMembers.GetHashCode();
        }

        public override string ToString()
        {
            return "{ClientInfo:" + this.userID + "/" + this.sessionID + "/" + this.locationID + "/" + this.lookupKey + "}";
        }

        #region MD5 crypto methods

        // Generate an MD5 encoded lookup key from the provided information.
        private static string GenerateLookupKey(long userID, Guid locationID)
        {
            string userIDString = userID.ToString();
            // The "N" format gives 32 hex digits without hyphens. For user 42 the hashed text is
            // "42" followed by those digits, giving a 32-character lowercase hex key.
            string locationIDString = locationID.ToString("N");

            // Plain concatenation can collide, e.g. user 1 with a location starting "2…" and user
            // 12 with the matching rest, so the key is only relatively unique.
            return GetMD5Hash(userIDString + locationIDString);
        }

        private static string GetMD5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and
            // compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Releases the hasher's resources once the digest is taken.
            md5Hasher.Clear();

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" pads each byte to two lowercase hex digits, so a 16-byte digest always
                // yields 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        #endregion
    }
}
