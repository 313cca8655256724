/*
 * Defines event-argument types that carry a Connection2 or an AccessPointInfo, and
 * AccessPointManager, which keeps one access point link alive using two background threads. The
 * link thread asks the list provider for an access point, connects, sends this client's
 * ClientInfo, reports the outcome and adds the result as an AccessPointConnection to the base
 * manager. The message thread takes each connection that has data waiting, dispatches its messages
 * to the ClientInfo and Bye handlers, and drops links that are lost. When the current link is
 * removed, the manager clears accessPointConnection, records the lost access point and wakes the
 * link thread, which then picks another. Start launches both threads and Stop joins them.
 */
using System;
using CyleRia;
using Melvefen.Logging;
using CyleRia.AccessPoint;


namespace CyleRia.AccessPoint
{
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

namespace CyleRia.AccessPoint
{
	using System.Collections.Generic;
	using System.Threading;
	using Melvefen.Client.Messages;
	using Melvefen.Serialization;
	using Melvefen.WebServices;

	/// <summary>
	/// Keeps this client linked to an access point taken from the list provider and registered
	/// with it, reports how each attempt went, links to another access point when the link is lost
	/// and hands each callback request to the CallbackManager.
	/// </summary>
	public class AccessPointManager : MelvefenConnectionManager
	{
		/// <summary>
		/// The wait is 10 * 1000 = 10000 ms, but a Set on linkChanged ends it early.
		/// </summary>
		const int SECONDS_BETWEEN_LINK_ATTEMPTS = 10;

		ClientInfo clientInfo;
		IAccessPointListProvider accessPointListProvider;
		IAccessPointRegistrationService accessPointRegistrationService;
		MelvefenConnectionMessenger messenger = new MelvefenConnectionMessenger();
		CallbackManager callbackManager = new CallbackManager();
		AccessPointConnection accessPointConnection;
		/// <summary>
		/// Holds the access points lost since the last successful link, and the provider is told to
		/// exclude them. For example, after losing A and then B without relinking, the next request
		/// excludes both.
		/// </summary>
		List<AccessPointInfo> lostAccessPoints = new List<AccessPointInfo>();
		/// <summary>
		/// Stop and a lost link both set this event, so KeepLinked checks again at once instead of
		/// waiting out the interval.
		/// </summary>
		AutoResetEvent linkChanged = new AutoResetEvent(false);
		Thread linkThread;
		Thread messageThread;
		bool isRunning;

		public event AccessPointEventHandler AccessPointConnected;
		public event AccessPointEventHandler AccessPointLost;

		public AccessPointManager(ClientInfo clientInfo)
		{
			this.clientInfo = clientInfo;
			// The access point asks for a callback by sending the client's own ClientInfo.
			messenger.RegisterForMessages(typeof(ClientInfo), new ProcessableBaggableEventHandler(CallbackRequested));
			// A Bye from the access point drops its link through DropLink.
			messenger.RegisterForMessages(typeof(Bye), new ProcessableBaggableEventHandler(ByeReceived));
		}

		public IAccessPointListProvider AccessPointListProvider
		{
			get { return accessPointListProvider; }
			set { accessPointListProvider = value; }
		}

		public IAccessPointRegistrationService AccessPointRegistrationService
		{
			get { return accessPointRegistrationService; }
			set { accessPointRegistrationService = value; }
		}

		public override void Start()
		{
			// A second Start does nothing. isRunning is set before the threads start so that their
			// loops run.
			if (isRunning)
				return;

			isRunning = true;
			base.Start();

			linkThread = new Thread(KeepLinked);
			linkThread.Name = "AccessPointManager link thread";
			linkThread.IsBackground = true;
			linkThread.Start();

			messageThread = new Thread(ProcessMessages);
			messageThread.Name = "AccessPointManager message thread";
			messageThread.IsBackground = true;
			messageThread.Start();
		}

		/// <summary>
		/// Deregisters from the access point before the link is sent its bye and closed.
		/// </summary>
		public override void Stop()
		{
			if (!isRunning)
				return;

			isRunning = false;
			// Wakes the link thread so it sees isRunning is false and leaves its loop.
			linkChanged.Set();

			// The field is cleared before deregistering. Deregistration only happens when there is
			// a current link and a registration service is set.
			AccessPointConnection connection = accessPointConnection;
			accessPointConnection = null;
			if (connection != null && accessPointRegistrationService != null)
				accessPointRegistrationService.DeregisterFromAccessPoint(clientInfo, connection.AccessPointInfo);

			base.Stop();
			linkThread.Join();
			messageThread.Join();
		}

		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// Stop joins both threads before the callback manager and messenger are disposed.
				Stop();
				callbackManager.Dispose();
				messenger.Dispose();
			}
			base.Dispose(isDisposing);
		}

		void KeepLinked()
		{
			while (isRunning)
			{
				// An attempt is made only when there is no link and a provider is set. Exceptions
				// are logged so the loop keeps running.
				if (accessPointConnection == null && accessPointListProvider != null)
				{
					try
					{
						LinkToAccessPoint();
					}
					catch (Exception ex)
					{
						Log.Exception("AccessPointManager: linking to an access point failed.", ex);
					}
				}
				linkChanged.WaitOne(SECONDS_BETWEEN_LINK_ATTEMPTS * 1000, false);
			}
		}

		/// <summary>
		/// Links to the next access point, leaving out those lost since the last link, and registers
		/// this client on the link by sending its ClientInfo.
		/// </summary>
		void LinkToAccessPoint()
		{
			AccessPointInfo accessPointInfo = accessPointListProvider.GetAccessPointInfo(clientInfo, lostAccessPoints.ToArray());
			// A null result means there is no candidate yet, and it is asked again after the next
			// wait.
			if (accessPointInfo == null)
				return;

			Log.Message("Linking to access point " + accessPointInfo);
			Connection2 connection = ConnectionManager2.Instance.GetConnection();
			ConnectionReport.States state = connection.Connect(accessPointInfo.IPEndPoint).State;
			// A state counts as Successful only after the ClientInfo is written. If writing throws
			// a ConnectionException, the state becomes Error, and any other state from Connect is
			// reported unchanged.
			if (state == ConnectionReport.States.Connected)
			{
				try
				{
					MelvefenConnectionMessenger.WriteObject(connection, clientInfo);
					state = ConnectionReport.States.Successful;
				}
				catch (ConnectionException)
				{
					state = ConnectionReport.States.Error;
				}
			}
			// A report is submitted for every attempt that had a candidate, whatever its outcome.
			accessPointListProvider.SubmitConnectionReport(new AccessPointInfoConnectionReport(accessPointInfo, state), clientInfo);

			// Checking isRunning here means a link that finishes during Stop is closed and
			// recycled rather than kept.
			if (state != ConnectionReport.States.Successful || !isRunning)
			{
				connection.Close();
				connection.Recycle();
				return;
			}

			connection.Name = "Access point link " + accessPointInfo.IPEndPoint;
			AccessPointConnection link = new AccessPointConnection(accessPointInfo);
			link.Connect(connection);
			// The lost list is cleared only after a success, and the link is stored before being
			// handed to the base manager.
			lostAccessPoints.Clear();
			accessPointConnection = link;
			AddMelvefenConnection(link);

			if (AccessPointConnected != null)
				AccessPointConnected(this, new AccessPointEventArgs(accessPointInfo));
		}

		/// <summary>
		/// Reads each message that arrives on the link until the manager stops.
		/// </summary>
		void ProcessMessages()
		{
			MelvefenConnection connection;
			// A null result ends the thread.
			while ((connection = GetNextLoudMelvefenConnection()) != null)
			{
				try
				{
					// A connection that is already lost is not read. After reading, LostConnection
					// alone decides whether the link is dropped or returned for further reads,
					// even if reading threw.
					if (!connection.LostConnection)
						messenger.ProcessMelvefenConnection(connection);
				}
				catch (Exception ex)
				{
					Log.Debug("AccessPointManager: reading the link failed. " + ex.Message);
				}

				if (connection.LostConnection)
					DropLink(connection);
				else
					ReturnLoudConnection(connection);
			}
		}

		void DropLink(MelvefenConnection connection)
		{
			RemoveMelvefenConnection(connection);
			connection.Close();
		}

		void CallbackRequested(object sender, ProcessableBaggableEventArgs args)
		{
			// The connection in the message arguments is the link the request came on, and the
			// callback is started on that link.
			AccessPointConnection link = ((MelvefenConnectionMessageEventArgs)args).MelvefenConnection as AccessPointConnection;
			Log.Message("Callback requested by access point " + link.AccessPointInfo);
			callbackManager.AddCallback(link, clientInfo);
		}

		void ByeReceived(object sender, ProcessableBaggableEventArgs args)
		{
			DropLink(((MelvefenConnectionMessageEventArgs)args).MelvefenConnection);
		}

		/// <summary>
		/// A link removed while running is lost: the next access point is looked for at once.
		/// </summary>
		protected override void OnMelvefenConnectionRemoved(MelvefenConnection melvefenConnection)
		{
			base.OnMelvefenConnectionRemoved(melvefenConnection);

			AccessPointConnection lost = melvefenConnection as AccessPointConnection;
			// Removals after Stop, of other connection types, or of a link that is no longer
			// current are ignored.
			if (!isRunning || lost == null || lost != accessPointConnection)
				return;

			Log.Message("Lost the link to access point " + lost.AccessPointInfo);
			accessPointConnection = null;
			lostAccessPoints.Add(lost.AccessPointInfo);
			if (AccessPointLost != null)
				AccessPointLost(this, new AccessPointEventArgs(lost.AccessPointInfo));
			// Wakes the link thread so relinking does not wait up to 10 seconds.
			linkChanged.Set();
		}
	}
}
