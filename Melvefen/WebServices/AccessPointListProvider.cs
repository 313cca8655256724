/*
 * Hands out access point addresses to connect to, fetching the list from the access point web
 * service when it is empty or more than two minutes old, and reporting failed access points back
 * to the service in batches. GetAccessPointInfo fetches on a thread-pool thread with a 20-second
 * wait and hands out addresses from the front of the list, skipping excluded endpoints and ones
 * that recently failed. Each address handed out is recorded with its hand-out time until
 * SubmitConnectionReport matches it to a report. A failed report puts the address on a one-minute
 * skip list and queues its ID for a timer, which sends once no failure has been added for 30
 * seconds. SuspendWebServiceCalls and ResumeWebServiceCalls gate the fetch through a
 * ManualResetEvent, and Dispose stops all paths through isRunning.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Melvefen.WebServices.AccessPointService;
using CyleRia;
using CyleRia.AccessPoint;
using Melvefen.Logging;
using Microsoft.Web.Services3.Security.Tokens;

namespace Melvefen.WebServices
{
    /// <summary>
    /// List of AccessPoints in this client.
    /// When GetAccessPointInfo needs addresses, we ask the web service for a list of AccessPoints.
    /// </summary>
    public class AccessPointListProvider : IAccessPointListProvider, IDisposable
    {
        /// <summary>
        /// Collects each report passed to SubmitConnectionReport while running; Dispose clears it.
        /// </summary>
        private List<AccessPointInfoConnectionReport> connectionReports = new List<AccessPointInfoConnectionReport>();

        /// <summary>
        /// Referring to a const declared further down is fine, because consts are compile-time
        /// values. A list fetched 121 seconds ago is past this age, so the next GetAccessPointInfo
        /// fetches again.
        /// </summary>
        private readonly TimeSpan MAXIMUM_AGE_OF_ACCESSPOINT_LIST = TimeSpan.FromMinutes(MAXIMUM_AGE_OF_ACCESSPOINT_LIST_IN_MINUTES);
        private const int MAXIMUM_AGE_OF_ACCESSPOINT_LIST_IN_MINUTES = 2;

        /// <summary>
        /// A failed address is skipped until one minute after its hand-out time, which is the
        /// timestamp the entry carries, not the time of the report.
        /// </summary>
        private readonly TimeSpan MINUMUM_TIME_BEFORE_WHICH_AN_ACCESS_POINT_INFO_WILL_BE_RETURNED_AGAIN = TimeSpan.FromMinutes(MINUMUM_TIME_BEFORE_WHICH_AN_ACCESS_POINT_INFO_WILL_BE_RETURNED_AGAIN_IN_MINUTES);
        private const int MINUMUM_TIME_BEFORE_WHICH_AN_ACCESS_POINT_INFO_WILL_BE_RETURNED_AGAIN_IN_MINUTES = 1;

        /// <summary>
        /// If a fetch is needed but the last attempt began less than 30 seconds ago,
        /// GetAccessPointInfo returns null rather than handing out entries from the old list.
        /// </summary>
        private readonly TimeSpan MINIMUM_TIME_BEFORE_WEBSERVICE_CAN_BE_CALLED_AGAIN = TimeSpan.FromSeconds(MINIMUM_TIME_BEFORE_WEBSERVICE_CAN_BE_CALLED_AGAIN_IN_SECONDS);
        private const int MINIMUM_TIME_BEFORE_WEBSERVICE_CAN_BE_CALLED_AGAIN_IN_SECONDS = 30;

        /// <summary>
        /// Applies both to the GetAPList fetch and to sending the batch of failed IDs; the work
        /// goes on after the wait gives up.
        /// </summary>
        private readonly TimeSpan timeToWaitForWebserviceToReturn = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Debounce window for the failed-ID batch; the int constant is also used in milliseconds
        /// for the timer's due time.
        /// </summary>
        private readonly TimeSpan timeToWaitForAdditionalAddressesToSend = TimeSpan.FromSeconds(timeToWaitForAdditionalAddressesToSendInSeconds);
        private const int timeToWaitForAdditionalAddressesToSendInSeconds = 30;

        /// <summary>
        /// Addresses handed out and still waiting for a connection report; SubmitConnectionReport
        /// removes the matching entry and moves it to the good or bad list.
        /// </summary>
        private List<AccessPointInfoTimeStamp> dishedOutAccessPointInfos = new List<AccessPointInfoTimeStamp>();

        /// <summary>
        /// Kept in the order reports arrived, and purged only from the front, so the purge stops at
        /// the first entry that is less than a minute old.
        /// </summary>
        private List<AccessPointInfoTimeStamp> badDishedOutAccessPointInfos = new List<AccessPointInfoTimeStamp>();

        /// <summary>
        /// IDs of failed access points waiting to be sent in one SetAccessPointArrayUnavailable
        /// call; a timer drains it.
        /// </summary>
        private List<long> badAccessPointsToReportToWebService = new List<long>();

        /// <summary>
        /// Successful hand-outs are appended here and cleared by Dispose.
        /// </summary>
        private List<AccessPointInfoTimeStamp> goodDishedOutAccessPointInfos = new List<AccessPointInfoTimeStamp>();

        private StringEventHandler _WebServiceExceptionOccurred;
        public event StringEventHandler WebServiceExceptionOccurred
        {
            // Synchronized on an instance accessor locks the instance itself, the same monitor the
            // lock (this) blocks in the timer code use.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            // declaring the method to be synchronized by adding MethodImpl Attributes
            add
            {
                _WebServiceExceptionOccurred += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            // declaring the method to be synchronized by adding MethodImpl Attributes
            remove
            {
                _WebServiceExceptionOccurred -= value;
            }
        }



        /// <summary>
        /// Filled in the order the service returns, and the hand-out takes from index 0. The list
        /// object itself is also the monitor GetAccessPointInfo holds while it decides whether to
        /// fetch.
        /// </summary>
        private List<AccessPointInfo> accessPointList = new List<AccessPointInfo>();

        /// <summary>
        /// Guards the list's entries. The fetch holds the accessPointList lock while it waits, so
        /// the fetching thread and the hand-out take this one instead.
        /// </summary>
        private readonly object accessPointListEntriesLock = new object();

        /// <summary>
        /// One proxy serves both the fetch and the failed-ID report; Dispose disposes it.
        /// </summary>
        private AccessPointWse accessPointServicesProxy = new AccessPointWse();

        /// <summary>
        /// Set false only by Dispose; each public entry point and the timer callback check it
        /// first.
        /// </summary>
        private bool isRunning;

        public AccessPointListProvider()
        {
            callSetAccessPointArrayUnavailableDelegate = CallSetAccessPointArrayUnavailable;
            accessPointServicesProxy.SetPolicy("usernameTokenSecurity");
            updateAccessPointListDelegate = UpdateAccessPointList;
            // Created signalled so fetches do not block until SuspendWebServiceCalls resets it.
            WaitWhenCallsHaveBeenSuspended = new ManualResetEvent(true);
            isRunning = true;
        }

        private UpdateAccessPointListDelegate updateAccessPointListDelegate;

        private delegate void UpdateAccessPointListDelegate(ClientInfo clientInfo);
        /// <summary>
        /// Runs on a thread-pool thread under the accessPointList lock held by GetAccessPointInfo.
        /// If the caller times out, this keeps running and can fill the list later without that
        /// lock, so it changes the list under accessPointListEntriesLock.
        /// </summary>
        private void UpdateAccessPointList(ClientInfo clientInfo)
        {
            // Thread-pool threads are reused and a thread's name can be set only once, so a thread
            // that already has one is only logged.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "AccessPointListProvider: UpdateAccessPointList thread";
            }
            else
            {
                Log.Debug("AccessPointListProvider: UpdateAccessPointList - Thread is already named = " + Thread.CurrentThread.Name);
            }
            Log.Debug("Updating the list: " + DateTime.Now.ToLongTimeString());
            lock (accessPointListEntriesLock)
            {
                // Clearing before the call means a failed fetch leaves an empty list, so the next
                // GetAccessPointInfo tries again once the 30-second throttle allows.
                accessPointList.Clear();
            }
            AccessPointInfo[] accessPointInfos;
            AccessPoint1[] result = null;

            try
            {
                Log.Debug("Setting the client credentials to: " + clientInfo.UsernameToken.Id);
                accessPointServicesProxy.SetClientCredential<UsernameToken>(clientInfo.UsernameToken);
                Log.Debug("Calling the web service.GetAPList");
                // Recorded before waiting on the suspend gate, so the 30-second throttle counts
                // from the attempt, even if it is blocked or fails.
                lastTimeWebServiceWasCalled = DateTime.Now;
                // Blocks while calls are suspended; GetAccessPointInfo stops waiting after 20
                // seconds, but this thread keeps waiting here.
                WaitWhenCallsHaveBeenSuspended.WaitOne();
                // After Dispose the gate is set and isRunning is false, so a released thread skips
                // the service call.
                if (isRunning)
                {
                    result = accessPointServicesProxy.GetAPList(clientInfo.UserID, clientInfo.SessionID);
                }
            }
            catch (Exception ex)
            {
                // On failure the list stays empty and its timestamp is unchanged; subscribers get
                // the exception message on this thread.
                Log.Exception("Error whilst calling Web Service.GetAPList", ex);
                OnWebServiceExceptionOccurred(ex);
                return;
            }


            Log.Debug("Calling the web service.GetAPList returned " + result.Length.ToString() + " items.");
            accessPointInfos = new AccessPointInfo[result.Length];
            for (int i = 0; i < result.Length; i++)
            {
                AccessPoint1 accessPoint = result[i];

                // Surrounding whitespace is trimmed from the address before the AccessPointInfo,
                // and its endpoint, is built from it.
                string ipAddress = accessPoint.IPAddress.Trim();

                Log.Debug("- " + ipAddress + ":" + accessPoint.Port + " - " + accessPoint.ID + "/" + accessPoint.SessionID);

                accessPointInfos[i] = new AccessPointInfo(accessPoint.ID, ipAddress, accessPoint.Port, accessPoint.SessionID);
            }
            // The new entries are built into an array first and added in one step under the
            // entries lock, so a concurrent hand-out sees either none or all of them.
            accessPointListTimestamp = DateTime.Now;
            lock (accessPointListEntriesLock)
            {
                accessPointList.AddRange(accessPointInfos);
            }
        }

        private ManualResetEvent WaitWhenCallsHaveBeenSuspended;

        /// <summary>
        /// Returns null when disposed, when a fetch is throttled or times out, or when no usable
        /// address remains. exclusionList must not be null, since its Length is read at once.
        /// </summary>
        public AccessPointInfo GetAccessPointInfo(ClientInfo clientInfo, AccessPointInfo[] exclusionList)
        {
            Log.Debug("GetAcessPointInfo has been called.");
            Log.Debug("There are " + exclusionList.Length + " items in the exclusion list");
            // Only one caller at a time can check freshness and start a fetch; others wait here,
            // for up to 20 seconds each.
            lock (accessPointList)
            {
                if (isRunning)
                {
                    // Refetch when nothing is left to hand out or the list is older than two
                    // minutes; accessPointListTimestamp starts at DateTime.MinValue, so the first
                    // call always fetches.
                    if (accessPointList.Count == 0 || (DateTime.Now - accessPointListTimestamp) > MAXIMUM_AGE_OF_ACCESSPOINT_LIST)
                    {
                        // Example: last attempt 10 seconds ago gives 10 < 30, so null is returned
                        // without calling the service.
                        if (DateTime.Now - lastTimeWebServiceWasCalled < MINIMUM_TIME_BEFORE_WEBSERVICE_CAN_BE_CALLED_AGAIN)
                        {
                            return null;
                        }
                        IAsyncResult updateAccessPointListDelegateResult = updateAccessPointListDelegate.BeginInvoke(clientInfo, null, new object());
                        // The false argument means no synchronization-context exit; a true result
                        // means the fetch method finished, successfully or not.
                        bool callReturned = updateAccessPointListDelegateResult.AsyncWaitHandle.WaitOne(timeToWaitForWebserviceToReturn, false);
                        if (!callReturned)
                        {
                            Log.Warning("AccessPointListProvider: Get AP List timed out");
                            return null;
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            bool returnAccessPointInfo = false;
            AccessPointInfo nextAddress = null;

            // Expired failed entries are dropped from the front before any address is chosen, so
            // those endpoints can be handed out again.
            bool clearingOutOldInfos = true;
            do
            {
                lock (badDishedOutAccessPointInfos)
                {
                    if (badDishedOutAccessPointInfos.Count == 0)
                    {
                        clearingOutOldInfos = false;
                    }
                    else if ((DateTime.Now - badDishedOutAccessPointInfos[0].Timestamp) > MINUMUM_TIME_BEFORE_WHICH_AN_ACCESS_POINT_INFO_WILL_BE_RETURNED_AGAIN)
                    {
                        Log.Debug("Clearing out out access point addresses that hadn't worked before.");
                        badDishedOutAccessPointInfos.RemoveAt(0);
                    }
                    else
                    {
                        clearingOutOldInfos = false;
                    }
                }
            } while (clearingOutOldInfos);


            // Each address is taken under accessPointListEntriesLock, so no two callers get the
            // same one. Skipped addresses are removed for good, so they come back only with the
            // next fetch.
            while (!returnAccessPointInfo)
            {
                lock (accessPointListEntriesLock)
                {
                    if (accessPointList.Count == 0)
                    {
                        Log.Debug("No more addresses to return.");
                        return null;
                    }

                    nextAddress = accessPointList[0];
                    accessPointList.RemoveAt(0);
                }

                Log.Debug("How about: " + nextAddress);

                // Excluded addresses are matched by IP endpoint, not by ID, and are dropped from
                // the list.
                if (ContainsAccessPointInfoIPEndPoint(exclusionList, nextAddress))
                {
                    Log.Debug("This address is in the exclusions list.");
                    continue;
                }

                bool serviceDisruptions = false;
                AccessPointInfoTimeStamp[] badDishedOutAccessPointInfosClone;

                // Only enter one servicesDisruptions critical section per thread (don't nest them)

                lock (badDishedOutAccessPointInfos)
                {
                    // The skip list is copied under its lock and searched without it, so report
                    // submissions are not held up by the scan.
                    badDishedOutAccessPointInfosClone = badDishedOutAccessPointInfos.ToArray();
                }

                foreach (AccessPointInfoTimeStamp serviceDisruption in badDishedOutAccessPointInfosClone)
                {
                    // Matching is by IP endpoint, so a failure skips every list entry sharing that
                    // address and port.
                    if (serviceDisruption.AccessPointInfo.IPEndPoint.Equals(nextAddress.IPEndPoint))
                    {
                        serviceDisruptions = true;
                        Log.Debug("We've served this address too recently.");
                        break;
                    }
                }

                if (serviceDisruptions)
                {
                    // A recently failed address is also dropped from the list, not just passed
                    // over.
                    continue;
                }

                Log.Debug("This address is good to go.");
                returnAccessPointInfo = true;
            }

            lock (dishedOutAccessPointInfos)
            {
                // This hand-out time is what later decides how long the address stays skipped if
                // it is reported as failed.
                dishedOutAccessPointInfos.Add(new AccessPointInfoTimeStamp(nextAddress, DateTime.Now));
            }

            return nextAddress;
        }

        private DateTime accessPointListTimestamp;

        private DateTime lastTimeWebServiceWasCalled;



        /// <summary>
        /// Reports are matched to hand-outs with AccessPointInfo.Equals; a second report for the
        /// same hand-out finds no entry and is only logged.
        /// </summary>
        public void SubmitConnectionReport(AccessPointInfoConnectionReport connectionReport, ClientInfo clientInfo)
        {
            if (!isRunning)
            {
                return;
            }

            lock (connectionReports)
            {
                connectionReports.Add(connectionReport);
            }

            AccessPointInfoTimeStamp dishedOutAccessPointInfoTimeStamp = GetAndRemoveDishedOutAccessPointInfoTimeStamp(connectionReport.AccessPointInfo);

            if (dishedOutAccessPointInfoTimeStamp == null)
            {
                Log.Warning("SubmitConnectionReport : Received a report for an AccessPointInfo that was not dished out from the AccessPointListProvider.");
                return;
            }

            if (connectionReport.State == ConnectionReport.States.Successful)
            {
                lock (goodDishedOutAccessPointInfos)
                {
                    goodDishedOutAccessPointInfos.Add(dishedOutAccessPointInfoTimeStamp);
                }
            }
            else
            {
                lock (badDishedOutAccessPointInfos)
                {
                    badDishedOutAccessPointInfos.Add(dishedOutAccessPointInfoTimeStamp);
                }
                // Only failed access points are queued for the service, by ID.
                AddToBadDishedOutAccessPointInfosToReportToWebService(dishedOutAccessPointInfoTimeStamp.AccessPointInfo.ID, clientInfo);
            }

        }

        /// <summary>
        /// Takes the ID-list lock and then this; SendBadListToWebService releases this before
        /// taking the ID-list lock, so the two are never held in reverse order.
        /// </summary>
        private void AddToBadDishedOutAccessPointInfosToReportToWebService(long accessPointID, ClientInfo clientInfo)
        {
            lock (badAccessPointsToReportToWebService)
            {
                badAccessPointsToReportToWebService.Add(accessPointID);
                // Each new failure pushes the send back, because the timer callback compares
                // against this time.
                timeLastAddedBadDAccessPointToReportToWebService = DateTime.Now;
                ReportBadDishedOutAccessPointInfosToReportToWebService(clientInfo);
            }
        }

        private DateTime timeLastAddedBadDAccessPointToReportToWebService;

        /// <summary>
        /// Returns null when the info was never handed out or was already reported. Returning right
        /// after Remove means the enumerator is never advanced on the changed list, which would
        /// throw.
        /// </summary>
        private AccessPointInfoTimeStamp GetAndRemoveDishedOutAccessPointInfoTimeStamp(AccessPointInfo accessPointInfo)
        {
            lock (dishedOutAccessPointInfos)
            {
                foreach (AccessPointInfoTimeStamp dishedOutAccessPointInfoTimeStamp in dishedOutAccessPointInfos)
                {
                    if (dishedOutAccessPointInfoTimeStamp.AccessPointInfo.Equals(accessPointInfo))
                    {
                        dishedOutAccessPointInfos.Remove(dishedOutAccessPointInfoTimeStamp);
                        return dishedOutAccessPointInfoTimeStamp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Null when no send is pending; non-null means a send is already scheduled.
        /// </summary>
        private Timer reportBadAccessPointToReportToWebServiceTimer;

        /// <summary>
        /// An empty exclusion list always gives false.
        /// </summary>
        private bool ContainsAccessPointInfoIPEndPoint(AccessPointInfo[] exclusionList, AccessPointInfo accessPointInfo)
        {
            foreach (AccessPointInfo accessPointInfoInExclusionList in exclusionList)
            {
                if (accessPointInfo.IPEndPoint.Equals(accessPointInfoInExclusionList.IPEndPoint))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Arms a timer only if none is pending, so a burst of failures shares one scheduled send.
        /// </summary>
        private void ReportBadDishedOutAccessPointInfosToReportToWebService(ClientInfo clientInfo)
        {
            lock (this)
            {
                if (reportBadAccessPointToReportToWebServiceTimer == null)
                {
                    // One-shot timer with a due time of 30 seconds; the int overload takes
                    // milliseconds. Timeout.Infinite stops it from repeating.
                    reportBadAccessPointToReportToWebServiceTimer = new Timer(SendBadListToWebService, clientInfo, timeToWaitForAdditionalAddressesToSendInSeconds * 1000, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Timer callback. The timer is cleared before the age check so a new one can be armed. The
        /// comparison is true while the last addition is less than 30 seconds old, and in that case
        /// it re-arms and returns.
        /// </summary>
        private void SendBadListToWebService(Object oClientInfo)
        {
            if (!isRunning)
            {
                return;
            }
            ClientInfo clientInfo = oClientInfo as ClientInfo;
            lock (this)
            {
                reportBadAccessPointToReportToWebServiceTimer = null;
                // Example: first failure at t=0 arms the timer for t=30; another at t=20 gives
                // 20+30=50 > 30, so it re-arms for t=60, where 50 > 60 is false and the batch is
                // sent.
                if (timeLastAddedBadDAccessPointToReportToWebService.Add(timeToWaitForAdditionalAddressesToSend) > DateTime.Now)
                {
                    ReportBadDishedOutAccessPointInfosToReportToWebService(clientInfo);
                    return;
                }
            }
            long[] badAccessPointList;
            lock (badAccessPointsToReportToWebService)
            {
                // Copy and clear under the lock so IDs added during the send start a new batch.
                badAccessPointList = badAccessPointsToReportToWebService.ToArray();
                badAccessPointsToReportToWebService.Clear();
            }
            if (badAccessPointList.Length == 0)
            {
                return;

            }


            // Run on a thread-pool thread so the wait can give up after 20 seconds; the client
            // info given when the timer was armed supplies the user and session.
            IAsyncResult callSetAccessPointArrayUnavailableDelegateResult = callSetAccessPointArrayUnavailableDelegate.BeginInvoke(badAccessPointList, clientInfo.UserID, clientInfo.SessionID, null, new object());
            bool ok = callSetAccessPointArrayUnavailableDelegateResult.AsyncWaitHandle.WaitOne(timeToWaitForWebserviceToReturn, false);
            // Exceptions are caught inside CallSetAccessPointArrayUnavailable, so a true result
            // means the call ended, not that the service accepted it.
            if (ok)
            {
                Log.Debug("Reported bad access points to the system");
            }
            else
            {

                Log.Debug("Timed out whilst trying to report bad access points to the system.");
                lock (badAccessPointsToReportToWebService)
                {
                    // IDs from a timed-out send are put back without arming a timer, so they are
                    // sent with the batch that a later failed report starts.
                    badAccessPointsToReportToWebService.AddRange(badAccessPointList);
                }
            }
        }

        private delegate void CallSetAccessPointArrayUnavailableDelegate(long[] accessPointIDs, long userID, Guid sessionID);

        private CallSetAccessPointArrayUnavailableDelegate callSetAccessPointArrayUnavailableDelegate;

        private void CallSetAccessPointArrayUnavailable(long[] accessPointIDs, long userID, Guid sessionID)
        {
            try
            {
                if (!isRunning)
                {
                    return;
                }
                accessPointServicesProxy.SetAccessPointArrayUnavailable(accessPointIDs, userID, sessionID);
            }
            catch (Exception ex)
            {
                Log.Exception("Couldn't report problems accessing the Access Points to the system.", ex);

            }
        }

        /// <summary>
        /// Pairs a handed-out address with its hand-out time; the same object moves from the
        /// hand-out list to the good or bad list.
        /// </summary>
        private class AccessPointInfoTimeStamp
        {
            public AccessPointInfo AccessPointInfo;
            public DateTime Timestamp;

            public AccessPointInfoTimeStamp(AccessPointInfo accessPointInfo, DateTime timestamp)
            {
                AccessPointInfo = accessPointInfo;
                Timestamp = timestamp;
            }
        }

        private void OnWebServiceExceptionOccurred(Exception ex)
        {
            Log.Debug("OnWebServiceExceptionOccurred called");
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            StringEventHandler webServiceExceptionOccurredEventCopy = _WebServiceExceptionOccurred;
            if (webServiceExceptionOccurredEventCopy != null)
            {
                string message = ex.Message;
                Log.Debug("Firing event: WebServiceExceptionOccurred : " + message);
                webServiceExceptionOccurredEventCopy(this, new StringEventArgs(message));
            }
        }



        /// <summary>
        /// Used to prevent calls to the web service when shutting down locally
        /// </summary>
        public void SuspendWebServiceCalls()
        {
            if (!isRunning)
            {
                return;
            }
            Log.Debug("All calls to GetAPList have been suspended.");
            // Only a fetch that has not yet reached the gate blocks; a GetAPList call already
            // under way is not stopped.
            WaitWhenCallsHaveBeenSuspended.Reset();
        }

        /// <summary>
        /// Lets suspended calls to the web service continue.
        /// </summary>
        public void ResumeWebServiceCalls()
        {
            if (!isRunning)
            {
                return;
            }
            Log.Debug("Calls to GetAPList can resume.");
            // Releases any fetch blocked at the gate, which then calls the service if still
            // running.
            WaitWhenCallsHaveBeenSuspended.Set();
        }



        private bool isDisposed = false;

        /// <summary>
        /// isRunning is cleared first so new calls and timer callbacks return early.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isRunning = false;

                if (connectionReports != null)
                {
                    connectionReports.Clear();
                    connectionReports = null;
                }

                updateAccessPointListDelegate = null;

                if (reportBadAccessPointToReportToWebServiceTimer != null)
                {
                    reportBadAccessPointToReportToWebServiceTimer.Dispose();
                    reportBadAccessPointToReportToWebServiceTimer = null;
                }

                callSetAccessPointArrayUnavailableDelegate = null;

                if (WaitWhenCallsHaveBeenSuspended != null)
                {
                    // The gate is set before the field is nulled so a fetch blocked on it is
                    // released; it then sees isRunning false and skips the call.
                    WaitWhenCallsHaveBeenSuspended.Set();
                    WaitWhenCallsHaveBeenSuspended = null;
                }

                if (dishedOutAccessPointInfos != null)
                {
                    dishedOutAccessPointInfos.Clear();
                    dishedOutAccessPointInfos = null;
                }

                if (badDishedOutAccessPointInfos != null)
                {
                    badDishedOutAccessPointInfos.Clear();
                    badDishedOutAccessPointInfos = null;
                }

                if (badAccessPointsToReportToWebService != null)
                {
                    badAccessPointsToReportToWebService.Clear();
                    badAccessPointsToReportToWebService = null;
                }

                if (goodDishedOutAccessPointInfos != null)
                {
                    goodDishedOutAccessPointInfos.Clear();
                    goodDishedOutAccessPointInfos = null;
                }

                if (accessPointList != null)
                {
                    accessPointList.Clear();
                    // The proxy is disposed inside this branch, so it is disposed only while
                    // accessPointList is still set.
                    accessPointServicesProxy.Dispose();
                    accessPointList = null;
                }
                isDisposed = true;
            }
        }
    }
}
