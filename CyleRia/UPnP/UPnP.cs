/*
 * Maps one port on the local router through the UPnP NAT COM interface and opens the same port in
 * the current Windows Firewall profile, then undoes both on Close. Open calls Close first, so an
 * instance holds at most one mapping at a time. Port and Protocol record that mapping. The
 * firewall step is best-effort. Open returns false when the router offers no mapping collection or
 * a router call throws.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using NATUPNPLib;
using NetFwTypeLib;

namespace CyleRia.UPnP
{
    public class UPnP
    {
        private UPnPNATClass Router = new UPnPNATClass();
        /// <summary>
        /// -1 means no mapping is held. Close checks it and resets it after removing a mapping.
        /// </summary>
        private int Port = -1;
        private UPnPProtocol Protocol;
        public enum UPnPProtocol
        {
            TCP,
            UDP
        }

        /// <summary>
        /// Created again on each Open and Close call, never reused between them.
        /// </summary>
        private INetFwMgr icfMgr;

        public bool Open(int mapPort, UPnPProtocol protocol, IPAddress ipAddr, string mapName)
        {
            // This collection may be null, in which case Open returns false without touching the
            // firewall or the recorded state.
            IStaticPortMappingCollection mappings = Router.StaticPortMappingCollection;
            
            if (mappings != null)
            {
                try
                {
                    // Removes any earlier mapping first, so reusing the instance for a new port
                    // does not leave the old one open on the router.
                    Close();

                    // External and internal port are the same. The protocol string is the enum
                    // name, "TCP" or "UDP". Port and Protocol are recorded only once the router
                    // has taken the mapping, so a refused add leaves nothing for Close to remove.
                    Router.StaticPortMappingCollection.Add(mapPort, protocol.ToString(), mapPort, ipAddr.ToString(), true, mapName);
                    this.Port = mapPort;
                    this.Protocol = protocol;
                    
                    // Errors here are swallowed. A firewall failure still leaves the router
                    // mapping in place and Open returns true.
                    try
                    {
                        // Open ports on WINDOWS FIREWALL
                        Type icfMgrTypeFw = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                        icfMgr = (INetFwMgr)Activator.CreateInstance(icfMgrTypeFw);
                        Type objectType = Type.GetTypeFromProgID("HNetCfg.FWOpenPort");
                        INetFwOpenPort openPort = (INetFwOpenPort)Activator.CreateInstance(objectType);
                        INetFwProfile profile = icfMgr.LocalPolicy.CurrentProfile;
                        openPort.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                        openPort.Enabled = true;
                        openPort.Name = mapName;
                        openPort.Port = this.Port;

                        // Maps the class's own protocol enum onto the firewall's protocol
                        // constants.
                        if (protocol == UPnPProtocol.TCP)
                            openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                        else if (protocol == UPnPProtocol.UDP)
                            openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
                        profile.GloballyOpenPorts.Add(openPort);
                    }
                    catch { }
                    

                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;
        }
        public void Close()
        {
            IStaticPortMappingCollection mappings = Router.StaticPortMappingCollection;
            // Does nothing when no mapping is recorded, so Close before Open or a second Close
            // returns quietly.
            if (mappings != null && Port != -1)
            {
                // Removal is keyed by external port and protocol string, the same pair Open passed
                // to Add.
                Router.StaticPortMappingCollection.Remove(Port, Protocol.ToString());
                // Close WINDOWS FIREWALL
                try
                {
                    Type icfMgrTypeFw = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                    icfMgr = (INetFwMgr)Activator.CreateInstance(icfMgrTypeFw);
                    Type objectType = Type.GetTypeFromProgID("HNetCfg.FWOpenPort");
                    INetFwOpenPort openPort = (INetFwOpenPort)Activator.CreateInstance(objectType);
                    INetFwProfile profile = icfMgr.LocalPolicy.CurrentProfile;
                    openPort.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    openPort.Enabled = true;
                    openPort.Name = "MelvefenPort";
                    openPort.Port = Port;
                    openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;

                    // The firewall entry is removed by port and protocol, mirroring the entry Open
                    // added.
                    if (Protocol == UPnPProtocol.TCP)
                        profile.GloballyOpenPorts.Remove(Port, NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
                    else if (Protocol == UPnPProtocol.UDP)
                        profile.GloballyOpenPorts.Remove(Port, NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP);

                }
                catch { }
                // Reached even when firewall removal fails. If the router Remove throws, Port
                // stays set and the exception goes to the caller.
                Port = -1;
            }
        }
    }
}
