using DalleVel;

namespace CyleRia.Classes
{
    /// <summary>
    /// Prefixes every code with "100/", so subclass positions nest under it.
    /// </summary>
    public class CyleRiaException : MelvefenException
    {
        public CyleRiaException(string position)
            : base("100/"+position)
        {
        }

        public CyleRiaException(string position, string message)
            : base("100/" + position, message)
        {
        }
        

    }
}
