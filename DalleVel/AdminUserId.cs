/*
 * Typed long identifier for admin users; parameterless construction gives -1.
 */
namespace DalleVel
{
    public class AdminUserId : Int64BaseType
    {
        public AdminUserId(long Value)
            : base(Value)
        {
        }

        public AdminUserId()
            : base()
        { }
    }
}
