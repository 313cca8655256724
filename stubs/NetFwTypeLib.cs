// Stands in for the Windows firewall COM library NetFwTypeLib: the types the program names. The program
// reaches the firewall through ProgIDs, which have no COM to activate here, so it opens nothing.
namespace NetFwTypeLib
{
    public enum NET_FW_SCOPE_ { NET_FW_SCOPE_ALL = 0, NET_FW_SCOPE_LOCAL_SUBNET = 1, NET_FW_SCOPE_CUSTOM = 2 }
    public enum NET_FW_IP_PROTOCOL_ { NET_FW_IP_PROTOCOL_TCP = 6, NET_FW_IP_PROTOCOL_UDP = 17 }

    public interface INetFwOpenPort
    {
        string Name { get; set; }
        int Port { get; set; }
        NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
        bool Enabled { get; set; }
    }

    public interface INetFwOpenPorts
    {
        void Add(INetFwOpenPort port);
        void Remove(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol);
    }

    public interface INetFwProfile { INetFwOpenPorts GloballyOpenPorts { get; } }
    public interface INetFwPolicy { INetFwProfile CurrentProfile { get; } }
    public interface INetFwMgr { INetFwPolicy LocalPolicy { get; } }
}
