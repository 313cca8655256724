/*
 * A List of IziGroup with no members of its own.
 */
using System.Collections.Generic;

namespace DalleVel
{
	public class IziGroupList: List<IziGroup>
	{
        public IziGroupList()
            :base()
        {
        }
	}
}
