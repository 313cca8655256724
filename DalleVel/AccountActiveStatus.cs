/*
 * Lists account lifecycle states; NewAccount has value 0, so an unset field reads as NewAccount.
 */
namespace DalleVel
{
    public enum AccountActiveStatus
    {
        NewAccount,
        Active,
        Suspended
    }
}
