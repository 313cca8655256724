using System;

namespace DalleVel
{
    /// <summary>
    /// Used to indicate if a new session can be created
    /// This is specified at session create time, when a Handle is generated
    /// </summary>
    [Serializable]
    public enum SessionCreateFlag
    {
        /// <summary>
        /// a new session can be created
        /// the node must create a new session... 
        /// session termination due to network conditions should not affect session#
        /// </summary>
        CanCreate,
        /// <summary>
        /// a node that has this flag set can kick all other sessions out and take over
        /// </summary>
        CanTerminateOthers
    }
}
