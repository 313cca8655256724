/*
 * A named List of AccessPoint that adds nothing to List's own behaviour.
 */
using System.Collections.Generic;

namespace DalleVel
{
    public class AccessPointList : List<AccessPoint>
    {
        public AccessPointList()
            : base()
        { }
    }
}
