using CyleRia.AccessPoint;
using System;
using Melvefen.WebServices.AccessPointService;
using Melvefen.Logging;
using Microsoft.Web.Services3.Security.Tokens;

namespace Melvefen.WebServices
{
    public class AccessPointRegistrationService : IAccessPointRegistrationService
    {
        /// <summary>
        /// Caps how long DeregisterFromAccessPoint blocks on the web service; after 20 seconds the
        /// caller carries on and the call keeps running in the background.
        /// </summary>
        private readonly TimeSpan timeToWaitForWebserviceToReturn = TimeSpan.FromSeconds(20);

        private AccessPointWse accessPointServicesProxy = new AccessPointWse();

        public AccessPointRegistrationService()
        {
            deregisterFromAccessPointWithTimeOutDelegate = DeregisterFromAccessPointWithTimeOut;
            accessPointServicesProxy.SetPolicy("usernameTokenSecurity");
            Log.Message("Access Point Web Service URL: " + accessPointServicesProxy.Url);
        }

        public void DeregisterFromAccessPoint(ClientInfo clientInfo, AccessPointInfo accessPointInfo)
        {
            // Runs the deregistration on a thread-pool thread so the wait below can time out.
            // EndInvoke is called when it finishes, and the async state object is unused.
            IAsyncResult deregisterFromAccessPointWithTimeOutResult = deregisterFromAccessPointWithTimeOutDelegate.BeginInvoke(clientInfo, accessPointInfo, deregisterFromAccessPointWithTimeOutDelegate.EndInvoke, new object());
            // A true result only means the call finished within the timeout; failures are
            // swallowed inside DeregisterFromAccessPointWithTimeOut, so success is logged either
            // way.
            bool callReturned = deregisterFromAccessPointWithTimeOutResult.AsyncWaitHandle.WaitOne(timeToWaitForWebserviceToReturn, false);
            if (callReturned)
            {
                Log.Debug("Manually deregistered from the Access Point: " + accessPointInfo);

            }
            else
            {
                Log.Debug("Timed out whilst trying to manually deregister from the Access Point: " + accessPointInfo);
            }
        }

        private DeregisterFromAccessPointWithTimeOutDelegate deregisterFromAccessPointWithTimeOutDelegate;

        private delegate void DeregisterFromAccessPointWithTimeOutDelegate(ClientInfo clientInfo, AccessPointInfo accessPointInfo);

        /// <summary>
        /// Never throws: any web service error is logged and dropped, so a timed-out or failed
        /// deregistration leaves no trace beyond the log.
        /// </summary>
        private void DeregisterFromAccessPointWithTimeOut(ClientInfo clientInfo, AccessPointInfo accessPointInfo)
        {
            // In the event of an exception, log it and continue on silently:
            try
            {
                // Credentials are set on the shared proxy just before each call; the lock keeps an
                // overlapping call (e.g. one still running after a time-out) from changing them
                // before this one is sent.
                lock (accessPointServicesProxy)
                {
                    accessPointServicesProxy.SetClientCredential<UsernameToken>(clientInfo.UsernameToken);
                    accessPointServicesProxy.UnregisterClient(accessPointInfo.ID, clientInfo.UserID, clientInfo.SessionID);
                }
            }
            catch (Exception ex)
            {
                // Building the message reads accessPointInfo and clientInfo members, which can
                // itself throw; the inner catch logs both exceptions instead.
                try
                {
                    Log.Exception("Error from Web Service:UnregisterClient(" + accessPointInfo.ID + ", " + clientInfo.UserID + ", " + clientInfo.SessionID + ")", ex);
                }
                catch (Exception exceptionWhilstLogging)
                {
                    Log.Exception("Two errors: first from Web Service:UnregisterClient()", ex);
                    Log.Exception("Second whilst trying to log the error from Web Service:UnregisterClient()", exceptionWhilstLogging);
                }
            }
        }
    }
}
