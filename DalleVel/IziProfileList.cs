/*
 * A List of IziProfile with no members of its own.
 */
using System.Collections.Generic;

namespace DalleVel
{
    public class IziProfileList : List<IziProfile>
    {
        public IziProfileList()
            :base()
        {
        }
    }
}
