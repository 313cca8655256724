using System;
using CyleRia;
using Melvefen.Logging;
using CyleRia.AccessPoint;


namespace CyleRia.AccessPoint
{
	/// <summary>
	/// Passes a Connection2 to event handlers. The connection is set at construction and is
	/// read-only afterwards.
	/// </summary>
	public class ConnectionReceivedEventArgs : EventArgs
	{
		Connection2 connection;

		public ConnectionReceivedEventArgs(Connection2 connection)
		{
			this.connection = connection;
		}


		public Connection2 Connection
		{
			get { return connection; }
		}
	}

	/// <summary>
	/// Passes an AccessPointInfo to event handlers. It is fixed at construction.
	/// </summary>
	public class AccessPointEventArgs : EventArgs
	{
		AccessPointInfo accessPointInfo;


		public AccessPointEventArgs(AccessPointInfo accessPointInfo)
		{
			this.accessPointInfo = accessPointInfo;
		}



		public AccessPointInfo AccessPointInfo
		{
			get { return accessPointInfo; }
		}
	}
}
