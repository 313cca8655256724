/*
 * A List of AssetTag; the Asset constructor starts each asset with an empty one.
 */
using System.Collections.Generic;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AssetTagList.
    /// </summary>
    public class AssetTagList:List<AssetTag>
    {
        public AssetTagList() : base()
        {}
    }
}
