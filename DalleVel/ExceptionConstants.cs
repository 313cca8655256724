/*
 * String error codes that fit MelvefenException's Errorcode, kept as constants.
 */
namespace DalleVel
{
    public class ExceptionConstants
    {
        public const string CyleRiaException = "100";

        public const string MelvefenFileUpdaterException = "200";

        public const string TeldaNiaCodingErrors = "Inevitable";
    }
}
