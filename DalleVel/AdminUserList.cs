/*
 * A List of AdminUser with no added members; ordering and duplicates follow List's rules.
 */
using System.Collections.Generic;

namespace DalleVel
{
    /// <summary>
    /// Summary description for AdminUserList.
    /// </summary>
    public class AdminUserList : List<AdminUser> 
    {
        public AdminUserList()
            : base()
        {
        }
    }
}
