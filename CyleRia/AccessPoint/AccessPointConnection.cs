using System;
using Melvefen.Logging;

namespace CyleRia.AccessPoint
{
	/// <summary>
	/// The link to one access point. Callback connections opened to the same access point are its
	/// children.
	/// </summary>
	public class AccessPointConnection : MelvefenConnection
	{
		AccessPointInfo accessPointInfo;

		public AccessPointConnection(AccessPointInfo accessPointInfo)
		{
			this.accessPointInfo = accessPointInfo;
		}

		public AccessPointInfo AccessPointInfo
		{
			get { return accessPointInfo; }
		}

		/// <summary>
		/// Opens a new connection to the access point and names the client on it; the access point
		/// then sends the browser's request over it. A failed connect is left for the reader to find.
		/// </summary>
		public Connection2 RespondToCallback(ClientInfo clientInfo)
		{
			Connection2 connection = ConnectionManager2.Instance.GetConnection();
			if (connection.Connect(accessPointInfo.IPEndPoint).State == ConnectionReport.States.Connected)
			{
				connection.Name = "Callback to " + accessPointInfo.IPEndPoint;
				try
				{
					MelvefenConnectionMessenger.WriteObject(connection, clientInfo);
					AddChildConnection(connection);
				}
				catch (ConnectionException ex)
				{
					Log.Exception("AccessPointConnection: RespondToCallback() could not name the client.", ex);
				}
			}
			return connection;
		}
	}
}
