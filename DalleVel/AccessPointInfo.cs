/*
 * Declares an empty serializable class that has only a parameterless constructor.
 */
using System;

namespace DalleVel
{
    [Serializable]
    public class AccessPointInfo
    {
        public AccessPointInfo()
        { }
    }
}
