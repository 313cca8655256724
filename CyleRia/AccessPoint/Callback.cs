using System;
using System.Net;
using Melvefen.Logging;

namespace CyleRia.AccessPoint
{
	/// <summary>
	/// This class exists simply to facilitate making connections between the AccessPoint
	/// and the Client Apps when the client apps do not have their own Conduit.
	/// (Normally, conduit is used to open connections through the NAT boundary).
	/// </summary>
	class Callback : IDisposable
	{
		AccessPointConnection accessPointConnection;
		ClientInfo clientInfo;
		System.Threading.Thread thread;
        bool isDisposed;
		EventHandler finished;

		/// <summary>
		/// Due to a bug that appeared in 2.0 but has since been fixed in the framework
		/// (http://support.microsoft.com/default.aspx?scid=kb;en-us;825016)
		/// we can no longer use lambda expressions to assign to events. Specifically they
		/// throw NullReferenceExceptions. Instead, we do this stupid Synchronized method,
		/// but we still have to assign to an internal event and then later raise that event
		/// from that method instead.
		/// </summary>
		public event EventHandler Finished
		{
		    // Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
		    // handler.
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add { finished += value; }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    remove { finished -= value; }
		}




		public Callback(AccessPointConnection accessPointConnection, ClientInfo clientInfo)
		{
			this.accessPointConnection = accessPointConnection;
			this.clientInfo = clientInfo;
		}


		public void Start()
		{
			// Start works only once. Later calls do nothing once a thread exists.
			if (thread != null)
				return;

			thread = new System.Threading.Thread(Process);
			thread.Name = "Callback Thread for " + clientInfo.UserID;
			// Background, so a pending callback never keeps the process alive at shutdown.
			thread.IsBackground = true;
			thread.Start();
		}


		void Process()
		{
			Log.Debug("----------- Start callback request --------------------------");
			ProcessTheCallback();
			Log.Debug("----------- End of callback request --------------------------");
			// Raised only after the finally block has closed and recycled both connections, so
			// handlers see a completed callback.
			OnFinished();
		}


		void ProcessTheCallback()
		{
			Log.Debug("Making the callback.");
			HttpHeader reqHeader = null;
			Connection2 clientWebServerConnection = null;
			Connection2 wsConnection = null;

			Log.Debug("Waiting for the header from the browser:");
			try
			{
				/*
				 *
				 *	Need to pick up the first header sent to the callback port.
				 *	This first header should always be the request header from the browser/webserver.
				 *
				 */
				try
				{
					// Obtained inside the try, so a failure is logged, the cleanup in finally
					// runs and Finished is still raised.
					wsConnection = accessPointConnection.RespondToCallback(clientInfo);
					reqHeader = HttpMessageReader.ReadHeader(wsConnection);

					// A null header means nothing arrived. Returning still runs the cleanup in
					// finally.
					if (reqHeader == null)
					{
						Log.Debug("Callback timed out waiting for the access point to respond");
						return;
					}

					Log.Debug("------------------------------------------");
					Log.Debug(reqHeader.ToString());
					Log.Debug("------------------------------------------");
				}
				catch(Exception ex)
				{
					Log.Exception("A callback was requested. An error has occurred whilst trying to process the header." + ex.ToString(), ex);
					return;
				}


				/*
				 *
				 *
				 *	Re-establish the request from the server to our local web server.
				 *
				 *
				 */
				IPEndPoint localApp = clientInfo.InternalIPAddress;

				try
				{
					Log.Debug("Creating forward connection: " + localApp);
					clientWebServerConnection = ConnectionManager2.Instance.GetConnection();
					clientWebServerConnection.Connect(localApp);

					// A failed connect is reported through LostConnection rather than an
					// exception. Returning still closes and recycles both connections.
					if (clientWebServerConnection.LostConnection)
						return;

					// Names the forward connection after the browser side for logging, e.g. "X
					// response 17", where 17 comes from GetUniqueNumber.
					clientWebServerConnection.Name = wsConnection.Name + " response " + Log.GetUniqueNumber();
					Log.Debug("called : " + clientWebServerConnection.Name);
					Log.Message("Forward connection to internal webserver established: " + localApp.ToString());
				}
				catch (Exception ex)
				{
					Log.Exception("A Callback was requested. An error has occurred whilst connecting back to the AccessPoint.", ex);
					return;
				}


				// Each pass relays one request and its response. The loop ends when ReadHeader
				// returns null, and the header read at the end of a pass feeds the next one.
				try
	            {
	                Log.Debug("Using a BrowserToWebServerJoin to handle the rest of the traffic");
	                //until we have a reason not to, we simply assume that this thread
	                //is acting on behalf of the browser, and it's sending things to the
	                //internal webserver.  This is a very tenuous decision, and not very
	                //accurate; but it will do for now.
	                //this handles a single request from the browser to service. It will
	                //not endure longer than a single response/request pair, and is not
	                //concerned with logging.

	                //the join returns a bool to indicate if the connections were joined
	                //normally, or if something was on the point of failing.  This will
	                //tell us if the connection was closed prematurely, or if client
	                ///server just chose to walk away.
	                do
	                {
	                    // false means one side failed mid-message. Stop relaying and let finally
	                    // close both connections.
	                    bool join = BrowserToWebServerJoin.JoinForOneMessage(wsConnection, clientWebServerConnection, reqHeader);
	                    if (join == false)
	                        return;

	                    ///read the next header for the next pass
	                    reqHeader = HttpMessageReader.ReadHeader(wsConnection);
	                } while (reqHeader != null);

	                Log.Debug("Reading from the browser (via the callback connection) finished.");
	            }
				catch(Exception ex)
				{
					Log.Exception("A Callback was requested. An error has occurred whilst joining the browser and webserver.", ex);
				}
			}
			finally
			{
	            // Close only if the connection is still open, then always Recycle it. Each pooled
	            // connection is returned once per callback, even on an early return or an
	            // exception.
	            if (clientWebServerConnection != null)
	            {
	                if (clientWebServerConnection.IsClosed == false)
	                    clientWebServerConnection.Close();

	                clientWebServerConnection.Recycle();
	            }
	            
	            if (wsConnection != null)
	            {
	                if (wsConnection.IsClosed == false)
	                    wsConnection.Close();

	                wsConnection.Recycle();
	            }
			}
		}

		void OnFinished()
		{
			// With no subscribers, nothing is raised.
			if (finished != null)
				finished(this, EventArgs.Empty);
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// This section is standard with the Dispose Pattern, refer to a VERY good
		/// source about the Dispose Pattern first for a better understanding.
		/// </summary>
		protected void Dispose(bool isDisposing)
		{
			if (isDisposed)
				return;

			if (isDisposing)
			{
				// dispose managed resources
                thread.Abort();
                thread = null;
			}

			isDisposed = true;
		}
		#endregion
	}
}
