/*
 * Wraps asynchronous login and logout against an authentication web service proxy and reports each
 * outcome through the LogInComplete and logOutComplete events. LogIn stores the caller's details
 * and creates the proxy once, wiring its completion callbacks. It then attaches a username token
 * and policy and starts ValidateUserAsync. The reply arrives in OnLoginComplete, which records the
 * user and session IDs or clears them, then raises LogInComplete. LogOut relies on the proxy and
 * the user and location IDs that LogIn left behind. OnLogOutComplete wipes the stored login
 * details and raises logOutComplete.
 */
using System;
using Microsoft.Web.Services3.Security.Tokens;
using LorraRa.AuthorisationService;
using Melvefen.WebServices.Exceptions;

namespace LorraRa
{
    /// <summary>
    /// Result is true only when the service returned a UserID above -1; errortype is notKnown both
    /// on success and when LogIn fails before the request is sent. The EventArgs argument is always
    /// null as raised by this class.
    /// </summary>
    public delegate void LogInCompleteHandler(object source, EventArgs e, bool Result, AuthorisationErrorType errortype);
    /// <summary>
    /// Result is false only when resetting the stored state throws inside OnLogOutComplete; the
    /// EventArgs argument is always null.
    /// </summary>
    public delegate void LogOutCompleteHandler(object source, EventArgs e, bool Result);
    
    public class AuthorisationObject 
    {
        private Guid _sessionID = Guid.Empty;
        private string _username = "";
        private string _password = "";
        private string _InternalIPAddress = "";
        private Guid _locationID = Guid.Empty;
        private string _externalIP = "";

        public event LogInCompleteHandler LogInComplete;
        public event LogOutCompleteHandler logOutComplete;

        
        public Guid SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }
        
        public string ExternalIP
        {
            get { return _externalIP; }
            set { _externalIP = value; }
        }

        private UsernameToken _Token;
        public UsernameToken Token
        {
            get { return (_Token); }
            set { _Token = value; }
        }

        private int _externalPort;
        public int ExternalPort
        {
            get { return _externalPort; }
            set { _externalPort = value; }
        }

        private long _userID;
        public long UserID
        {
            get { return (_userID); }
            set { _userID = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string IPAddress
        {
            get { return _InternalIPAddress; }
            set { _InternalIPAddress = value; }
        }

        private int _Internallistenport;
        public int Listenport
        {
            get { return (_Internallistenport); }
            set { _Internallistenport = value; }
        }

        public Guid LocationID
        {
            get { return _locationID; }
            set { _locationID = value; }
        }

        /// <summary>
        /// Created lazily by the first LogIn and reused afterwards; LogOut and both completion
        /// callbacks depend on it.
        /// </summary>
        private MelvefenServiceAuthenticationWse AuthService;

        public void LogIn(string username,
                            string password,
                            Guid locationID,
                            string IPAddress,
                            int ListenPort)
        {
            try
            {
                _username = username;
                _password = password;
                _InternalIPAddress = IPAddress;
                _Internallistenport = ListenPort;
                _locationID = locationID;

                // The proxy and its handler subscriptions are made once, so repeated LogIn calls
                // do not stack duplicate callbacks that would raise LogInComplete several times
                // per reply.
                if (AuthService == null)
                {
                    AuthService = new MelvefenServiceAuthenticationWse();
                    AuthService.ValidateUserCompleted += new ValidateUserCompletedEventHandler(OnLoginComplete);
                    AuthService.LogoutCompleted += new LogoutCompletedEventHandler(OnLogOutComplete);
                }
                
                // The token is rebuilt on every LogIn, so the proxy always sends the credentials
                // from the latest call.
                _Token = new UsernameToken(username,
                                            password,
                                            PasswordOption.SendPlainText);

                AuthService.SetClientCredential(_Token);
                AuthService.SetPolicy("usernameTokenSecurity");

                // The fourth argument is the host application's product version string; the reply
                // is delivered to OnLoginComplete, not returned here.
                AuthService.ValidateUserAsync(IPAddress,
                                        ListenPort,
                                        locationID.ToString(),
                                        System.Windows.Forms.Application.ProductVersion.ToString());
                                        
            }
            catch
            {
                // No call went out, so no completion event will come: the failure is reported here.
                DoLogInComplete(false, AuthorisationErrorType.notKnown);
            }

        }

        public void LogOut()
        {
            // AuthService exists only after LogIn has run, so calling this first throws a
            // NullReferenceException. _userID is 0 after a failed login and holds the service's ID
            // after a successful one.
            AuthService.LogoutAsync(_userID, _locationID.ToString());            
        }

        /// <summary>
        /// Reading e.Result throws when the asynchronous call failed or was cancelled, so such
        /// failures land in the catch block below.
        /// </summary>
        private void OnLoginComplete(object sender, ValidateUserCompletedEventArgs e)
        {
            try
            {
                _externalIP = e.Result.ExternalIP;
                // The external port is copied from the internal listen port, not taken from the
                // reply.
                _externalPort = _Internallistenport;

                // A UserID of -1 or lower marks rejected credentials; for example, a reply with
                // UserID -1 resets the IDs and reports invalidPassword.
                if (e.Result.UserID > -1)
                {
                    _userID = e.Result.UserID;
                    _sessionID = e.Result.SessionID;
                    DoLogInComplete(true, AuthorisationErrorType.notKnown);
                }
                else
                {
                    _userID = 0;
                    _sessionID = Guid.Empty;
                    DoLogInComplete(false, AuthorisationErrorType.invalidPassword);
          
                }
            }
            catch (Exception e1)
            {
                // The inner exception's message is used when one exists, otherwise the exception's
                // own message; the handler maps that text to an error type.
                AuthorisationErrorType errtype = AuthorisationExceptionHandler.processException((e1.InnerException ?? e1).Message);
                _userID = 0;
                _sessionID = Guid.Empty;
                DoLogInComplete(false, errtype);
            }

        }

        /// <summary>
        /// Returns the object to its pre-login values; _externalIP, _externalPort and Token keep
        /// whatever the last login set.
        /// </summary>
        private void OnLogOutComplete(object sender, EventArgs e)
        {
            try
            {
                _username = "";
                _password = "";
                _InternalIPAddress = "";
                _Internallistenport = 0;
                _locationID = Guid.Empty;
                _sessionID = Guid.Empty;
                _userID = 0;

                DoLogOutComplete(true);
            }
            catch
            {
                DoLogOutComplete(false);
            }
        }

        /// <summary>
        /// Raises the event only when there are subscribers, passing this object as source and null
        /// for the EventArgs.
        /// </summary>
        private void DoLogInComplete(bool Result, AuthorisationErrorType errortype)
        {
            if (LogInComplete != null)
            {
                LogInComplete(this, null, Result, errortype);
            }
        }

        private void DoLogOutComplete(bool Result)
        {
            if (logOutComplete != null)
            {
                logOutComplete(this, null, Result);
            }
        }
        
    }

}
