/*
 * Connection manager exception: both constructors put "CM/" before the position, so position "4"
 * gives ExceptionConstants.CyleRiaException + "/CM/4".
 */
using CyleRia.Classes;

namespace Melvefen.Communications
{
    public class ConnectionManagerException : CyleRia.Classes.CyleRiaException
    {
        public ConnectionManagerException(string position)
            : base("CM/" + position)
        {
        }

        public ConnectionManagerException(string position, string message)
            : base("CM/" + position, message)
        {
        }
    }
}
