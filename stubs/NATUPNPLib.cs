// Stands in for the UPnP router COM library NATUPNPLib (UPnPNATClass, IStaticPortMappingCollection):
// it keeps the port mappings in memory; no router is reached.
using System.Collections.Generic;

namespace NATUPNPLib
{
    public interface IStaticPortMappingCollection
    {
        void Add(int externalPort, string protocol, int internalPort, string internalClient, bool enabled, string description);
        void Remove(int externalPort, string protocol);
    }

    public class UPnPNATClass
    {
        class Mappings : IStaticPortMappingCollection
        {
            internal readonly Dictionary<string, string> Table = new Dictionary<string, string>();
            public void Add(int externalPort, string protocol, int internalPort, string internalClient, bool enabled, string description)
            {
                lock (Table) Table[externalPort + "/" + protocol] = internalClient + ":" + internalPort;
            }
            public void Remove(int externalPort, string protocol)
            {
                lock (Table) Table.Remove(externalPort + "/" + protocol);
            }
        }

        static readonly Mappings Router = new Mappings();

        /// <summary>
        /// This stub always returns the one in-memory table shared by all instances, where
        /// NATUPNPLib gives null when no UPnP router answers.
        /// </summary>
        public IStaticPortMappingCollection StaticPortMappingCollection { get { return Router; } }
    }
}
