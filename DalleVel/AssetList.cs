/*
 * A List of Asset with no extra members or rules.
 */
using System.Collections.Generic;

namespace DalleVel
{
    public class AssetList : List<Asset>
    {
        public AssetList()
            : base()
        {
        }

    }
}
