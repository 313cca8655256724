/*
 * Declares the handler signatures for access point events and connection-received events.
 */
namespace CyleRia.AccessPoint
{
	public delegate void AccessPointEventHandler(object sender, AccessPointEventArgs e);
	public delegate void ConnectionReceivedEventHandler(object sender, ConnectionReceivedEventArgs args);
}
