/*
 * Offers a single static entry point for password handling; callers pass the plain string and use
 * whatever string comes back.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for PasswordRoutines.
    /// </summary>
    public class PasswordRoutines
    {
        /// <summary>
        /// takes in the password as a string and returns it unchanged
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string PasswordEncryptionRoutine(string password)
        {
            return password;
        }
    }
}
