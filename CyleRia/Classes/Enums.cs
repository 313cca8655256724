using System;

namespace CyleRia.Classes
{
    /// <summary>
    /// ConnectionType Enum
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Inbound Transmission Control Protocol
        /// </summary>
        InboundTCP,
        /// <summary>
        /// Outbound Transmission Control Protocol
        /// </summary>
        OutboundTCP,
        /// <summary>
        /// Inbound User Datagram Protocol
        /// </summary>
        InboundUDP,
        /// <summary>
        /// Outbound User Datagram Protocol
        /// </summary>
        OutboundUDP,
        /// <summary>
        /// Inbound Web Protocol
        /// </summary>
        InboundWEB
    }
    /// <summary>
    /// ListenProtocolType Enumeration Type
    /// </summary>
    public enum ListenProtocolType
    {
        /// <summary>
        /// The Transmission Control Protocol
        /// </summary>
        TCP,
        /// <summary>
        /// The User Datagram Protocol
        /// </summary>
        UDP
    }


}
