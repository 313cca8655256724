/*
 * Sorts watched connections into a quiet list, for those waiting for input, and a loud list, for
 * those with pending data or a lost connection, each with an optional tag. Start must run first:
 * it creates two AutoResetEvents and a background thread that sleeps until AddConnection signals.
 * That thread then polls the quiet list and moves each loud connection across, waking one consumer
 * blocked in GetNextLoudConnectionTag. Consumers take loud entries oldest first and hand them back
 * through ReturnLoudConnection, which makes them quiet again. Each list is locked on itself, and
 * the waiter counters let Stop keep signalling until every blocked thread has woken.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading;

namespace CyleRia
{
	/// <summary>
	/// Summary description for ConnectionWatcher.
	/// </summary>
	public class ConnectionWatcher<T> : IDisposable where T : class
	{
        /// <summary>
        /// A struct with no Equals of its own, so List.Remove matches a pair by comparing both its
        /// connection and its tag.
        /// </summary>
        private struct ConnectionTagPair
        {
            private Connection2 connection;
            private T tag;

            public ConnectionTagPair(Connection2 connection, T tag)
            {
                this.connection = connection;
                this.tag = tag;
            }

            public Connection2 Connection
            {
                get { return connection; }
            }

            public T Tag
            {
                get { return tag; }
            }
        }

        private AutoResetEvent waitForAQuietConnection = null;
        private AutoResetEvent waitForALoudConnection = null;
		private List<ConnectionTagPair> quietConnections = new List<ConnectionTagPair>(100);
		private List<ConnectionTagPair> loudConnections = new List<ConnectionTagPair>(100);
		private bool isRunning = false;
        private bool isDisposed = false;
        private Thread listeningForSoundThread = null;

        /// <summary>
        /// Counts threads that are in, or about to enter, WaitOne on the matching event. Stop keeps
        /// setting that event until the count falls to zero.
        /// </summary>
        private long waitForAQuietConnectionThreadCount = 0;
        private long waitForALoudConnectionThreadCount = 0;

		public ConnectionWatcher()
		{
		}

        public void Start()
        {
            // A second Start while running does nothing. The counters are reset because a fresh
            // pair of events has no waiters.
            if (isRunning) return;
            isRunning = true;

            waitForAQuietConnection = new AutoResetEvent(false);
            waitForALoudConnection = new AutoResetEvent(false);

            waitForAQuietConnectionThreadCount = 0;
            waitForALoudConnectionThreadCount = 0;

            listeningForSoundThread = new Thread(new ThreadStart(ListenForSound));
            listeningForSoundThread.Name = "ConnectionWatcher ListenForSound Thread";
            listeningForSoundThread.IsBackground = true;
            listeningForSoundThread.Start();
        }

        public void Stop()
        {
            if (!isRunning) return;
            isRunning = false;

            // Signal all threads that want a quiet connection to check the status of isRunning.
            AutoResetEvent waitForAQuietConnectionLocal = waitForAQuietConnection;
            // The field is nulled before signalling so that a woken or newly arriving thread skips
            // WaitOne instead of blocking on an event that is about to be closed.
            waitForAQuietConnection = null;
            while (waitForAQuietConnectionLocal != null && Interlocked.Read(ref waitForAQuietConnectionThreadCount) > 0)
            {
                // Each Set frees at most one waiter, and the 50 ms pause gives it time to
                // decrement the counter before the next check. Three waiters therefore need about
                // three rounds.
                waitForAQuietConnectionLocal.Set();
                Thread.Sleep(50);
            }
            waitForAQuietConnectionLocal.Close(); // Should force any 'closed' error.

            // Signal all threads that want a loud (active) connection to check the status of isRunning.
            AutoResetEvent waitForALoudConnectionLocal = waitForALoudConnection;
            waitForALoudConnection = null;
            while (waitForALoudConnectionLocal != null && Interlocked.Read(ref waitForALoudConnectionThreadCount) > 0)
            {
                waitForALoudConnectionLocal.Set();
                Thread.Sleep(50);
            }
            waitForALoudConnectionLocal.Close(); // Should force any 'closed' error.

            // Entries still listed are dropped without any connection being closed.
            quietConnections.Clear();
			loudConnections.Clear();

            // Waits for ListenForSound to see isRunning as false and return. A poll sleep of up to
            // one second can delay this.
            if (listeningForSoundThread != null && listeningForSoundThread.IsAlive)
                listeningForSoundThread.Join(); // hang around while thread ends
		}

	    /// <summary>
	    /// Adds the connection with a null tag. GetNextLoudConnectionTag then returns the
	    /// connection itself, cast to T.
	    /// </summary>
	    public void AddConnection(Connection2 connection)
        {
            AddConnection(connection, default(T));
        }

        public void AddConnection(Connection2 connection, T tag)
		{
			// Calls made before Start or after Stop are dropped silently, and ReturnLoudConnection
			// inherits this.
			if (!isRunning) return;
			if (connection == null)
			{
                Melvefen.Logging.Log.Warning("Connection Watcher has received a null connection to watch.");
			}
			else
			{
                lock (quietConnections)
                {
                    quietConnections.Add(new ConnectionTagPair(connection, tag));
                }

                try
                {
                    // Wakes the listening thread. If that thread is busy polling, the event stays
                    // signalled and its next WaitOne returns at once. Stop may already have closed
                    // or nulled the event, hence the catch.
                    waitForAQuietConnection.Set();
                }
                catch (Exception) { } // .Set() can throw an error, this catches it.
			}
		}

		private void RemoveQuietConnectionTagPair(ConnectionTagPair ctp)
		{
            lock (quietConnections)
            {
				quietConnections.Remove(ctp);
            }
		}

		private void RemoveLoudConnectionTagPair(ConnectionTagPair ctp)
		{
            lock (loudConnections)
            {
				loudConnections.Remove(ctp);
            }
		}

		private ConnectionTagPair[] GetQuietConnectionTags()
		{
            lock (quietConnections)
            {
                return quietConnections.ToArray();
            }
		}

		/// <summary>
		/// Returns null when not running. Entries added without a tag appear as default(T).
		/// </summary>
		public T[] GetQuietConnectionsByTag()
		{
			if (!isRunning) return default(T[]);
			ConnectionTagPair[] quietConnectionTags = GetQuietConnectionTags();
			T[] tags = new T[quietConnectionTags.Length];
			for (int i = 0; i < quietConnectionTags.Length; i++)
			{
				tags[i] = quietConnectionTags[i].Tag;
			}
			return tags;
		}

		private ConnectionTagPair[] GetLoudConnectionTags()
		{
            lock (loudConnections)
            {
                return loudConnections.ToArray();
            }
		}

		private void ListenForSound()
		{
            while (isRunning)
            {
                // The thread is counted before it waits so that Stop can tell a thread is, or may
                // soon be, blocked here.
                Interlocked.Increment(ref waitForAQuietConnectionThreadCount);
                if (waitForAQuietConnection != null)
                {
                    try
                    {
                        waitForAQuietConnection.WaitOne();
                    }
                    catch (Exception)
                    {
                    }
                }
                Interlocked.Decrement(ref waitForAQuietConnectionThreadCount);

                bool listening = true;
                while (isRunning && listening)
                {
                    // Works on a snapshot so the lock is not held while connection state is read.
                    // Connections added in the meantime are seen on the next pass.
                    ConnectionTagPair[] connections = GetQuietConnectionTags();
                    int connectionCount = connections.Length;

                    foreach (ConnectionTagPair ctp in connections)
                    {
                        if (!isRunning)
                        {
                            break;
                        }
                        // A lost connection counts as loud too, so it is handed to a consumer
                        // instead of staying in the quiet list.
                        if (ctp.Connection.LostConnection || ctp.Connection.ProcessingPending)
                        {
                            RemoveQuietConnectionTagPair(ctp);
                            AddLoudConnection(ctp);
                            Melvefen.Logging.Log.Debug("Loud Connection heard.");

                            // After the loop, connectionCount is the number still quiet in this
                            // snapshot.
                            connectionCount--;
                        }
                    }

                    // Polling stops once nothing is quiet, and the thread goes back to waiting on
                    // the event. Otherwise the pause shrinks as more connections stay quiet: 4
                    // give 250 ms, and more than 1000 give a zero sleep.
                    if (connectionCount == 0)
                        listening = false;
                    else
                        if (isRunning) // probably paranoid, in case this changes between tests, but...
                            Thread.Sleep(1000 / connectionCount);
                }
            }
		}

		private void AddLoudConnection(ConnectionTagPair ctp)
		{
            // After Stop the pair is dropped. It has already left the quiet list, so it is then
            // tracked nowhere.
            if (!isRunning) return;
            lock (loudConnections)
            {
				loudConnections.Add(ctp);
            }
            try
            {
                waitForALoudConnection.Set();
            }
            catch (Exception) { } // .Set() can throw an error
		}

        /// <summary>
        /// Blocks until a loud entry exists or the watcher stops. The list is checked under its
        /// lock before every wait, so an entry added before the caller arrived is taken without
        /// waiting.
        /// </summary>
        public T GetNextLoudConnectionTag()
        {
            bool returnFound = false;

            ConnectionTagPair ctp = new ConnectionTagPair();
            while (!returnFound && isRunning)
            {
                lock (loudConnections)
                {
                    if (loudConnections.Count > 0)
                    {
                        // Taking index 0 gives first-in, first-out order among loud connections.
                        ctp = loudConnections[0];
                        loudConnections.RemoveAt(0);
                        returnFound = true;
                        Melvefen.Logging.Log.Debug("Loud Connection found");
                    }
                }
                if (!returnFound)
                {
                    Interlocked.Increment(ref waitForALoudConnectionThreadCount);
                    if (waitForALoudConnection != null)
                    {
                        try
                        {
                            waitForALoudConnection.WaitOne();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    Interlocked.Decrement(ref waitForALoudConnectionThreadCount);
                }
            }

            // Returns default(T) once stopped, even if an entry was taken on this pass.
            if (!isRunning) return default(T);
            // An untagged entry yields the connection via an as-cast, which is null when T is a
            // type the connection is not.
            if (ctp.Tag == null) return ctp.Connection as T;
            return ctp.Tag;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Stop runs before the lists are nulled, which is why GetTotalConnectionCount checks for
        /// null.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                if (isDisposing)
                {
                    Stop();
                    quietConnections = null;
                    loudConnections = null;
                }
            }
        }

        #endregion;

        /// <summary>
        /// Searches the quiet snapshot, then the loud one, and removes only the first pair whose
        /// connection Equals the argument. A connection found in neither list is ignored.
        /// </summary>
        public void Remove(Connection2 connection)
        {
            ConnectionTagPair[] qcs = GetQuietConnectionTags();
            foreach (ConnectionTagPair ctp in qcs)
            {
                if (ctp.Connection.Equals(connection))
                {
                    RemoveQuietConnectionTagPair(ctp);
                    return;
                }
            }

            ConnectionTagPair[] lcs = GetLoudConnectionTags();
            foreach (ConnectionTagPair ctp in lcs)
            {
                if (ctp.Connection.Equals(connection))
                {
                    RemoveLoudConnectionTagPair(ctp);
                    return;
                }
            }
        }

        /// <summary>
        /// Works like Remove but matches on the tag. Untagged pairs are skipped, so a null argument
        /// removes nothing.
        /// </summary>
        public void RemoveByTag(T tag)
        {
            ConnectionTagPair[] qcs = GetQuietConnectionTags();
            foreach (ConnectionTagPair ctp in qcs)
            {
                if (ctp.Tag != null && ctp.Tag.Equals(tag))
                {
                    RemoveQuietConnectionTagPair(ctp);
                    return;
                }
            }

            ConnectionTagPair[] lcs = GetLoudConnectionTags();
            foreach (ConnectionTagPair ctp in lcs)
            {
                if (ctp.Tag != null && ctp.Tag.Equals(tag))
                {
                    RemoveLoudConnectionTagPair(ctp);
                    return;
                }
            }
        }

        public void ReturnLoudConnection(Connection2 connection, T tag)
        {
            AddConnection(connection, tag);
        }

        /// <summary>
        /// Reads the two counts under separate locks, so an entry moving between lists at that
        /// moment can be counted twice or missed. After Dispose, a nulled list counts as zero.
        /// </summary>
        public int GetTotalConnectionCount()
        {
            int count = 0;
            if (quietConnections != null)
            {
                lock (quietConnections)
                {
                    count += quietConnections.Count;
                }
            }

            if (loudConnections != null)
            {
                lock (loudConnections)
                {
                    count += loudConnections.Count;
                }
            }

            return count;
        }
    }
}
