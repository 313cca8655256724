/*
 * An empty serializable class whose constructor sets nothing.
 */
using System;

namespace DalleVel
{
    [Serializable]
    public class AssetInfo
    {
        public AssetInfo()
        { }
    }
}
