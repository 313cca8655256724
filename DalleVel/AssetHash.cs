/*
 * Pairs a hash string with an AssetStatus and tracks whether the hash was ever assigned.
 */
using System;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AssetHash.
    /// </summary>
    public class AssetHash
    {
        private string _hashCode;
        private AssetStatus _status;
        private bool _isEmpty;

        public string HashCode
        {
            // Any assignment clears IsEmpty, even an empty string or null, so IsEmpty tells
            // whether the setter ran, not what the hash contains.
            set { _hashCode = value; _isEmpty = false; }
            get { return _hashCode; }
        }

        public AssetStatus Status
        {
            set { _status = value; }
            get { return _status; }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        public AssetHash()
        {
            _hashCode = "";
            _status = AssetStatus.Unknown; // default unknown
            _isEmpty = true;
        }
    }
}
