/*
 * Enabled has value 0, which matches the default of an unset field.
 */
namespace DalleVel
{
    public enum AdminUserStatus
    {
        Enabled,
        Disabled
    }
}
