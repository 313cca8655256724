using System.Linq;

namespace Melvefen.WebServices
{
    /// <summary>
    /// Provides registration and deregistration functionality for a access point
    /// </summary>
    public interface IAccessPointRegistrationService
    {
        /// <summary>
        /// Deregisters a client from a AccessPoint
        /// </summary>
        /// <param name="clientInfo">Client to deregister</param>
        /// <param name="accessPointInfo">AccessPoint to deregister from</param>
        void DeregisterFromAccessPoint(CyleRia.AccessPoint.ClientInfo clientInfo, CyleRia.AccessPoint.AccessPointInfo accessPointInfo);
    }
}
