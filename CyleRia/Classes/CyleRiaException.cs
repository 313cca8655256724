/*
 * Exception type for this library: each constructor puts ExceptionConstants.CyleRiaException and a
 * slash in front of the given position, then passes it to MelvefenException.
 */
using DalleVel;

namespace CyleRia.Classes
{
    public class CyleRiaException : MelvefenException
    {
        public CyleRiaException(string position)
            : base(ExceptionConstants.CyleRiaException + "/" + position)
        {
        }

        public CyleRiaException(string position, string message)
            : base(ExceptionConstants.CyleRiaException + "/" + position, message)
        {
        }
        

    }
}
