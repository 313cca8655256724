/*
 * Lists the access point search modes; Default is an alias with NearestToMe's value, so the two
 * compare equal.
 */
using System;

namespace DalleVel
{
	/// <summary>
	/// Summary description for AccessPointSearchType.
	/// </summary>
        [Serializable]
        public enum AccessPointSearchType
        {
            NearestToMe,
            Default = NearestToMe
        }
    }
