/*
 * Typed long reference for sessions: new SessionRef() holds -1, and SessionRef(n) holds n.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for SessionRef.
    /// </summary>
    public class SessionRef : Int64BaseType
    {
        public SessionRef(long Value)
            : base(Value)
        {
        }

        public SessionRef()
            : base()
        { }
    }
}
