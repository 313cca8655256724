/*
 * An empty class with only a parameterless constructor.
 */
namespace DalleVel
{
    public class Member
    {
        public Member()
        { }
    }
}
