/*
 * Typed long reference for accounts: new AccountRef() holds -1, and AccountRef(n) holds n.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for AccountRef.
    /// </summary>
    public class AccountRef : Int64BaseType
    {
        public AccountRef(long Value)
            : base(Value)
        {
        }

        public AccountRef()
            : base()
        {}
    }
}
