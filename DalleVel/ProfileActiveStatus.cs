/*
 * Two-state profile status where Inactive, being first, is 0 and so the default.
 */
namespace DalleVel
{
    public enum ProfileActiveStatus
    {
        Inactive,
        Active
    }
}
