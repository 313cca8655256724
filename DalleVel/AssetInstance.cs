/*
 * Ties an asset reference to a profile reference and a location Guid, which the constructor sets
 * to -1, -1 and an empty Guid.
 */
using System;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AssetInstance.
    /// </summary>
    public class AssetInstance
    {
        private AssetRef _assetRef;
        private ProfileRef _profileRef;
        private Guid _locationId;

        public AssetInstance()
        {
            _assetRef = new AssetRef(-1);
            _profileRef = new ProfileRef(-1);
            _locationId = Guid.Empty; // dont want to start writing all my 0's ...
        }
    }
}
