/*
 * A List of AssetInstance with no extra members; the Asset constructor creates one for each asset.
 */
using System.Collections.Generic;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AssetInstanceList.
    /// </summary>
    public class AssetInstanceList:List<AssetInstance>
    {
        public AssetInstanceList() : base()
        {}
    }
}
