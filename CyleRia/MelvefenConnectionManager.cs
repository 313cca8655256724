/*
 * Keeps the set of live MelvefenConnection wrappers, raises events as they join and leave, and
 * runs a periodic heartbeat that pings quiet links and closes dead ones. AddMelvefenConnection
 * records a wrapper in the list and in a ConnectionWatcher, keyed by its Connection2 with the
 * wrapper as tag, and starts the heartbeat timer on the first add. The timer disposes itself once
 * the watcher reports no connections. Start and Stop switch the watcher on and off, and Stop also
 * sends Bye to every wrapper and closes it. After Close or Dispose the list is null, adds and
 * removes only log, GetMelvefenConnections returns null and the count is zero.
 */
using System;
using System.Net;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using Melvefen.Client.Messages;
using Melvefen.Logging;

namespace CyleRia
{
    public delegate void MelvefenConnectionEventHandler(Object sender, MelvefenConnectionEventArgs args);

    public class MelvefenConnectionManager : IDisposable
    {
        public event MelvefenConnectionEventHandler MelvefenConnectionAdded;
        public event MelvefenConnectionEventHandler MelvefenConnectionRemoved;

        /// <summary>
        /// Both values are in seconds: the timer period and ping threshold, and the idle time after
        /// which a link is closed.
        /// </summary>
        private int heartbeatFrequency = 30;
        private int connectionTimeout = 120;

        /// <summary>
        /// Upper bound on the time WaitToClose polls for the wrappers to report closed.
        /// </summary>
        private const int TIME_TO_WAIT_FOR_CONNECTIONS_TO_CLOSE_IN_SECONDS = 3;
        /// <summary>
        /// Seconds each SendByeAndClose call may block while its Bye is written.
        /// </summary>
        private const int timeToStayAliveAfterSendingBye = 2;

        private Timer heartbeatTimer;
        /// <summary>
        /// Starts as default(DateTime), so the first heartbeat always passes the bunching check.
        /// </summary>
        private DateTime timeOfLastHeartbeat;

        private List<MelvefenConnection> melvefenConnections = new List<MelvefenConnection>();
        private bool isDisposed = false;
        private bool isRunning = false;

        private ConnectionWatcher<MelvefenConnection> connectionWatcher = new ConnectionWatcher<MelvefenConnection>();

        private Ping ping = new Ping();

        public MelvefenConnectionManager()
        {
        }

        public virtual void Start()
        {
            if (isRunning)
                return;

            isRunning = true;
            connectionWatcher.Start();
        }

        public virtual void Stop()
        {
            if (!isRunning)
                return;

            isRunning = false;
            connectionWatcher.Stop();
            CloseAllConnections();
        }

        public void AddMelvefenConnection(MelvefenConnection melvefenConnection)
        {
            //If melvefenConnections is null, this Manager has been closed, so the connection is not added.
            if (melvefenConnections == null)
            {
                Log.Warning("MelvefenConnectionmanager: AddMelvefenConnection() has been called after MelvefenConnectionManager has closed.");
                return;
            }

            lock (melvefenConnections)
            {
                melvefenConnections.Add(melvefenConnection);
            }

            
            // The watcher is keyed by the underlying Connection2 with the wrapper as tag, so quiet
            // and loud queries return wrappers.
            connectionWatcher.AddConnection(melvefenConnection.Connection, melvefenConnection);

            // Added handlers run synchronously on the caller's thread.
            OnMelvefenConnectionAdded(melvefenConnection);

            // The timer is checked under the same lock HeartBeat uses to dispose it, so an add
            // cannot see a timer that is about to be dropped.
            lock (this)
            {
                if (heartbeatTimer == null)
                    StartHeartbeats();
            }
        }

        public void RemoveMelvefenConnection(MelvefenConnection melvefenConnection)
        {
            if (melvefenConnections == null)
            {
                Log.Warning("MelvefenConnectionmanager: RemoveMelvefenConnection() has been called after MelvefenConnectionManager has closed.");
                return;
            }

            lock (melvefenConnections)
            {
                if (melvefenConnections.Contains(melvefenConnection))
                {
                    Log.Debug("MelvefenConnectionManager.RemoveMelvefenConnection() - connection found and removed: " + melvefenConnection.Name);
                    melvefenConnections.Remove(melvefenConnection);
                }
                else
                {
                    Log.Warning("MelvefenConnectionManager.RemoveMelvefenConnection() does not contain MelvefenConnection to remove.");
                }
            }

            // - connectionWatcher is stopped when the manager is stopped.
            if (isRunning)
                connectionWatcher.RemoveByTag(melvefenConnection);

            // The Removed event is raised whether or not the wrapper was found in the list.
            OnMelvefenConnectionRemoved(melvefenConnection);
        }

        public MelvefenConnection[] GetMelvefenConnections()
        {
            if (melvefenConnections == null)
                return null;

            lock (melvefenConnections)
            {
                return melvefenConnections.ToArray();
            }
        }

        public int GetMelvefenConnectionCount()
        {
            if (melvefenConnections == null)
                return 0;

            lock (melvefenConnections)
            {
                return melvefenConnections.Count;
            }
        }

        public bool HaveConnectionTo(IPEndPoint ipEndPoint)
        {
            // Works on a snapshot, so the list lock is not held while the endpoints are compared.
            MelvefenConnection[] melvefenConnections = GetMelvefenConnections();
            foreach (MelvefenConnection aConnection in melvefenConnections)
            {
                // Wrappers without a connection are skipped; IPEndPoint equality compares address
                // and port.
                if ((aConnection.Connection != null) && aConnection.Connection.IPEndPoint.Equals(ipEndPoint))
                {
                    Log.Debug("MelvefenConnectionMananger: HaveConnectionTo() - " + ipEndPoint + " = true");
                    return true;
                }
            }
            Log.Debug("MelvefenConnectionMananger: HaveConnectionTo() - " + ipEndPoint + " = false");

            return false;
        }

        /// <summary>
        /// The object should not be used after Close() has been called.
        /// </summary>
        public void Close()
        {
            Dispose(true);
        }

        /// <summary>
        /// The object should not be used after Close() has been called.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                if (isDisposing)
                {
                    Log.Debug("Disposing Melvefen Connection Manager.");

                    // Stop runs before the list is nulled, because CloseAllConnections reads and
                    // clears that list.
                    Stop();

                    melvefenConnections = null;
                }
                isDisposed = true;
            }
        }

        private void CloseAllConnections()
        {
            MelvefenConnection[] existingConnections = GetMelvefenConnections();

            // With no wrappers there is nothing to send or wait for.
            if ((existingConnections == null) || (existingConnections.Length == 0))
                return;

            Log.Debug(existingConnections.Length + " connections to close.");

            List<WaitHandle> waitHandles = new List<WaitHandle>();
            foreach (MelvefenConnection anMelvefenConnection in existingConnections)
            {
                // Calls run one after another and each may block for up to
                // timeToStayAliveAfterSendingBye seconds. Three wrappers whose Bye hangs can
                // therefore take 6 s before the wait below starts.
                WaitHandle waitHandle = anMelvefenConnection.SendByeAndClose(timeToStayAliveAfterSendingBye);
                if (waitHandle != null)
                    waitHandles.Add(waitHandle);
            }

            Log.Debug("Waiting for connections to finish closing");

            Log.Debug("Closing all connections.");
            // Closed wrappers are removed one by one here, which raises a Removed event for each.
            WaitToClose(existingConnections);


            // Wrappers still open after the wait are dropped from the list without a Removed
            // event.
            lock (melvefenConnections)
                melvefenConnections.Clear();

            Log.Debug("All connections closed.");

        }

        private void WaitToClose(MelvefenConnection[] connectionsToClose)
        {
            // A working copy, so finished wrappers can be taken off without changing the caller's
            // array.
            List<MelvefenConnection> melvefenConnectionsToClose = new List<MelvefenConnection>(connectionsToClose);

            DateTime giveUpWaitingTime = DateTime.Now.AddSeconds(
                TIME_TO_WAIT_FOR_CONNECTIONS_TO_CLOSE_IN_SECONDS);

            // With a 3 s deadline and 100 ms sleeps, the loop checks about 30 times before it
            // gives up.
            while (melvefenConnectionsToClose.Count > 0 && DateTime.Now < giveUpWaitingTime)
            {
                Thread.Sleep(100);

                MelvefenConnection[] connectionsToCheck = melvefenConnectionsToClose.ToArray();

                foreach (MelvefenConnection anMelvefenConnection in connectionsToCheck)
                {
                    if (anMelvefenConnection.IsClosed)
                    {
                        RemoveMelvefenConnection(anMelvefenConnection);
                        melvefenConnectionsToClose.Remove(anMelvefenConnection);
                    }
                }
            }
        }

        public int HeartbeatFrequency
        {
            get { return heartbeatFrequency; }
            // The timer period is read only when the timer is created, so a new value changes the
            // running timer's period only after the timer is restarted. The bunching window and
            // activity thresholds use it at once.
            set { heartbeatFrequency = value; }
        }

        public int ConnectionTimeout
        {
            get { return connectionTimeout; }
            set { connectionTimeout = value; }
        }

        private void StartHeartbeats()
        {
            // Due time and period are both the frequency: 30 gives a first callback after 30000 ms
            // and then one every 30000 ms.
            heartbeatTimer = new Timer(new TimerCallback(HeartBeat), null,
                 heartbeatFrequency * 1000, heartbeatFrequency * 1000);
        }

        private void HeartBeat(object obj)
        {
            // Timer callbacks run on reused pool threads, and a thread name can be set only once.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "MelvefenConnectionManager: Heartbeat Thread";
            else
                Log.Debug("MelvefenConnectionManager: Heartbeat - Thread is already named = " + Thread.CurrentThread.Name);

            // Shares its lock with AddMelvefenConnection, so creating and disposing the timer
            // never interleave.
            lock (this)
            {
                Log.Debug("Heartbeat start:");

                // A callback already queued when the timer was disposed finds it null and exits.
                if (heartbeatTimer == null)
                    return;

                TimeSpan timeSinceLastHeartbeat = DateTime.Now - timeOfLastHeartbeat;
                // Example: with a frequency of 30, the window is 29 s, so a callback arriving 20 s
                // after the last heartbeat is skipped.
                TimeSpan noHeartbeatZone = TimeSpan.FromSeconds(heartbeatFrequency - 1);

                if (timeSinceLastHeartbeat < noHeartbeatZone)
                {
                    Log.Debug("Heartbeat skipped due to bunching");
                    return;
                }

                Log.Debug("Time since last heartbeat = " + timeSinceLastHeartbeat.TotalSeconds.ToString() + 
                    " sec : no heartbeat zone = " + noHeartbeatZone.TotalSeconds.ToString() + " sec");

                timeOfLastHeartbeat = DateTime.Now;
            }

            Log.Debug("Perform a Heartbeat");

            // Both watcher queries run outside the lock, so the count can change before the
            // disposal check below.
            MelvefenConnection[] quietConnections = connectionWatcher.GetQuietConnectionsByTag();
            int connectionCount = connectionWatcher.GetTotalConnectionCount();

            Log.Debug("Total connection count = " + connectionCount);

            // With no connections the timer disposes itself. The next AddMelvefenConnection starts
            // a new one.
            if ((quietConnections == null) || (connectionCount == 0))
            {
                if (quietConnections == null)
                    Log.Debug("Quiet connections is null - this happens only if shutting down - probably. Shutting down the timer.");
                else
                    Log.Debug("No connections - shutting down the timer");

                lock (this)
                {
                    // Counted again under the lock: a link added since the count above keeps the
                    // timer, because AddMelvefenConnection checks the timer under this lock.
                    if (heartbeatTimer != null && (quietConnections == null || connectionWatcher.GetTotalConnectionCount() == 0))
                    {
                        heartbeatTimer.Dispose();
                        heartbeatTimer = null;
                    }
                }
            }
            else
            {
                Log.Debug(quietConnections.Length + " quiet connections to check for pinging.");

                TimeSpan heartbeat = TimeSpan.FromSeconds(heartbeatFrequency);
                TimeSpan timeout = TimeSpan.FromSeconds(connectionTimeout);

                foreach (MelvefenConnection anMelvefenConnection in quietConnections)
                {
                    Log.Debug("Checking connection " + anMelvefenConnection.Name + " for activity:");

                    // A lost link is closed and skips the remaining checks in this pass.
                    if (anMelvefenConnection.LostConnection)
                    {
                        Log.Message("Lost connection: " + anMelvefenConnection.Name);
                        anMelvefenConnection.Close();
                        continue;
                    }                    

                    // An already closed wrapper only needs removing from the list and the watcher.
                    if (anMelvefenConnection.IsClosed)
                    {
                        RemoveMelvefenConnection(anMelvefenConnection);
                        continue;//We don't need to close it.
                    }

                    // Example with 30 s and 120 s: activity 10 s ago does nothing, 50 s ago gets a
                    // ping, and 130 s ago closes the link as timed out.
                    if (anMelvefenConnection.ActivitySince(heartbeat))
                    {
                        Log.Debug("Connection " + anMelvefenConnection.Name + " has had recent activity:");
                    }
                    else if (!anMelvefenConnection.ActivitySince(timeout))
                    {
                        Log.Message("Connection " + anMelvefenConnection.Name + " has timed out.");
                        RemoveMelvefenConnection(anMelvefenConnection);
                        anMelvefenConnection.Close();
                    }
                    else
                    {
                        try
                        {
                            Log.Message("Pinging Connection " + anMelvefenConnection.Name + ".");
                            // If the ping cannot be written, the link is treated as dead and
                            // removed and closed.
                            MelvefenConnectionMessenger.WriteObject(anMelvefenConnection.Connection, ping);
                        }
                        catch (System.Exception)
                        {
                            Log.Debug("Exception whilst pinging Connection " + anMelvefenConnection.Name + " so closing it");
                            RemoveMelvefenConnection(anMelvefenConnection);
                            anMelvefenConnection.Close();
                        }
                    }
                }
            }
        }

        public MelvefenConnection GetNextLoudMelvefenConnection()
        {
            // The watcher returns the wrapper tag registered by AddMelvefenConnection.
            return connectionWatcher.GetNextLoudConnectionTag();
        }

        public void ReturnLoudConnection(MelvefenConnection melvefenConnection)
        {
            // Hands the wrapper back to the watcher with the same connection and tag pair used
            // when it was added.
            connectionWatcher.ReturnLoudConnection(melvefenConnection.Connection, melvefenConnection);
        }

        protected virtual void OnMelvefenConnectionAdded(MelvefenConnection melvefenConnection)
        {
            // Events are raised on the calling thread, which may be the heartbeat timer's thread.
            if (MelvefenConnectionAdded != null)
                MelvefenConnectionAdded(this, new MelvefenConnectionEventArgs(melvefenConnection));
        }

        protected virtual void OnMelvefenConnectionRemoved(MelvefenConnection melvefenConnection)
        {
            if (MelvefenConnectionRemoved != null)
                MelvefenConnectionRemoved(this, new MelvefenConnectionEventArgs(melvefenConnection));
        }
    }
}
