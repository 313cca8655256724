/*
 * Enabled has value 0, so an unset AdminGroupStatus field reads as Enabled.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for AdminGroupStatus.
    /// </summary>
    public enum AdminGroupStatus
    {
        Enabled,
        Disabled
    }
}
