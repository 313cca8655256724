/*
 * A List of AdminGroup with no added members, so all of its behaviour comes from List.
 */
using System.Collections.Generic;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AdminGroupList.
    /// </summary>
    public class AdminGroupList:List<AdminGroup>
    {
        public AdminGroupList()
            :base()
        {
        }

    }
}
