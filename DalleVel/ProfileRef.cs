/*
 * Typed long reference for profiles: new ProfileRef() holds -1, and ProfileRef(n) holds n.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for ProfileRef.
    /// </summary>
    public class ProfileRef
        : Int64BaseType
    {
        public ProfileRef(long Value)
            : base(Value)
        {
        }

        public ProfileRef()
            :base()
        {}
    }
}
