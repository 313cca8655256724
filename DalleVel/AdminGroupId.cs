/*
 * Typed long identifier for admin groups, holding -1 when built without a value.
 */
namespace DalleVel
{
    public class AdminGroupId : Int64BaseType
    {
        public AdminGroupId(long Value)
            : base(Value)
        {
        }

        public AdminGroupId()
            : base()
        { }
    }
}
