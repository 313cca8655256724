/*
 * Wraps an access point's long reference; the parameterless constructor stores -1 through
 * Int64BaseType.
 */
namespace DalleVel
{
    public class AccessPointRef : Int64BaseType
    {
        public AccessPointRef(long Value)
            : base(Value)
        {
        }
        public AccessPointRef()
            : base()
        { }
    }
}
