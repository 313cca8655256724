using System;
using System.Collections.Generic;
using System.Linq;

using CyleRia.AccessPoint;

namespace Melvefen.WebServices
{
    /// <summary>
    /// List of members associated with provider service
    /// </summary>
    public interface IAccessPointListProvider : IDisposable
    {
        /// <summary>
        /// Returns the best access point for a given client.
        /// </summary>
        /// <param name="clientInfo">Client requesting access point info</param>
        /// <param name="exclusionList">List of access points to exclude from list</param>
        /// <returns>Best AccessPoint object</returns>
        AccessPointInfo GetAccessPointInfo(ClientInfo clientInfo, AccessPointInfo[] exclusionList);

        /// <summary>
        /// Submits a list of information about an attempt to connect a client to a AccessPoint
        /// </summary>
        /// <param name="connectionReport">Connection information</param>
        /// <param name="clientInfo">ClientInfo of client that received connection report</param>
        void SubmitConnectionReport(AccessPointInfoConnectionReport connectionReport, ClientInfo clientInfo);

        /// <summary>
        /// This event allows the interface to pass back exception that occurred within a
        /// web service call, but cannot be handled by the invocation method because the
        /// method was called asynchronously.
        /// </summary>
        event StringEventHandler WebServiceExceptionOccurred;

        /// <summary>
        /// Suspends new webservice call requests until they are resumed. Requests are still
        /// buffered unless the buffer is full. 
        /// </summary>
        void SuspendWebServiceCalls();

        /// <summary>
        /// Resumes webservice call requests after having been suspended. This dispatches all
        /// pending requests in the order they were received. 
        /// </summary>
        void ResumeWebServiceCalls();
    }
}
