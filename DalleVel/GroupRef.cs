/*
 * Typed long reference for groups; parameterless construction gives -1.
 */
namespace DalleVel
{
    public class GroupRef : Int64BaseType
    {
        public GroupRef(long Value)
            : base(Value)
        {
        }

        public GroupRef()
            : base()
        { }
    }
}
