/*
 * A two-state flag in which Unattended is 0 and therefore the default.
 */
namespace DalleVel
{ 
    public enum AttendedStatus
    {
        Unattended,
        Attended
    }
}
