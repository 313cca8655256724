using System;

namespace Melvefen.WebServices.Exceptions
{
    /// <summary>
    /// Why the web services refused a call.
    /// </summary>
    public enum AuthorisationErrorType
    {
        notKnown,
        invalidPassword,
        passwordChanged,
        sessionExpired,
        userBlocked
    }

    public static class AuthorisationExceptionHandler
    {
        /// <summary>
        /// Maps a service fault's message to the error type it names; any other message is notKnown.
        /// </summary>
        public static AuthorisationErrorType processException(string message)
        {
            foreach (AuthorisationErrorType errorType in Enum.GetValues(typeof(AuthorisationErrorType)))
            {
                if ((message != null) && (message.IndexOf(errorType.ToString(), StringComparison.OrdinalIgnoreCase) > -1))
                {
                    return errorType;
                }
            }
            return AuthorisationErrorType.notKnown;
        }
    }
}
