using System;
using System.Net;

namespace CyleRia.AccessPoint
{
	/// <summary>
	/// One access point as the access point web service lists it. Equal when every value is equal.
	/// </summary>
	public class AccessPointInfo
	{
		long id;
		IPEndPoint ipEndPoint;
		Guid sessionID;

		public AccessPointInfo(long id, string ipAddress, int port, Guid sessionID)
		{
			this.id = id;
			this.ipEndPoint = new IPEndPoint(IPAddress.Parse(ipAddress), port);
			this.sessionID = sessionID;
		}

		public long ID
		{
			get { return id; }
		}

		public IPEndPoint IPEndPoint
		{
			get { return ipEndPoint; }
		}

		public Guid SessionID
		{
			get { return sessionID; }
		}

		public override bool Equals(object obj)
		{
			AccessPointInfo other = obj as AccessPointInfo;
			return other != null && other.id == id && other.ipEndPoint.Equals(ipEndPoint) && other.sessionID == sessionID;
		}

		public override int GetHashCode()
		{
			return id.GetHashCode() ^ ipEndPoint.GetHashCode() ^ sessionID.GetHashCode();
		}

		public override string ToString()
		{
			return "{AccessPointInfo:" + id + "/" + ipEndPoint + "/" + sessionID + "}";
		}
	}

	/// <summary>
	/// How an attempt to link to an access point went.
	/// </summary>
	public class AccessPointInfoConnectionReport : ConnectionReport
	{
		AccessPointInfo accessPointInfo;

		public AccessPointInfoConnectionReport(AccessPointInfo accessPointInfo, States state) : base(accessPointInfo.IPEndPoint, state)
		{
			this.accessPointInfo = accessPointInfo;
		}

		public AccessPointInfo AccessPointInfo
		{
			get { return accessPointInfo; }
		}
	}
}
