/*
 * Wraps one Connection2, plus any number of child connections, and manages their shared shutdown.
 * The manager calls ActivitySince to decide whether the link is alive, and that check also closes,
 * removes and recycles children whose connection is lost. SendByeAndClose writes a Bye message on
 * a pool thread, waits a bounded time for it, and then closes. Close and Dispose both end in
 * Dispose(bool), which closes and recycles the children and the main connection once and then
 * drops them. Until Connect is called, Connection is null and LostConnection reports true.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Melvefen.Client.Messages;
using Melvefen.Logging;

namespace CyleRia
{
    public class MelvefenConnection : IDisposable
    {

        private Connection2 connection;

        private string name = null; //A name for trace logs

        /// <summary>
        /// A delegate type is needed so BeginInvoke can run SendByeOnTimeout on a thread-pool
        /// thread instead of the caller's thread.
        /// </summary>
        private delegate void SendByeOnTimeoutDelegate();
        private SendByeOnTimeoutDelegate sendByeOnTimeoutDelegate;

        /// <summary>
        /// One Bye instance is shared by every wrapper, since it is only ever passed to WriteObject
        /// to be serialized.
        /// </summary>
        private static Bye bye = new Bye();

        /// <summary>
        /// Set by SendByeAndClose before the Bye goes out and readable through ClosureExpected, so
        /// other code can tell an expected close from a dropped link.
        /// </summary>
        private bool closureExpected = false;
        /// <summary>
        /// isClosed gates the close path once, while isDisposed gates Dispose(bool) as a whole;
        /// both end up true after the first Close or Dispose.
        /// </summary>
        private bool isClosed = false;
        private bool isDisposed = false;


        public MelvefenConnection()
        {
            sendByeOnTimeoutDelegate = new SendByeOnTimeoutDelegate(SendByeOnTimeout);
        }

        public void Connect(Connection2 connection)
        {
            this.connection = connection;
        }

        public Connection2 Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// True if the main connection or any live child has been active within the span. As a side
        /// effect, children that have lost their connection are closed, removed and recycled. A
        /// closed wrapper has no connection left and reports no activity.
        /// </summary>
        public bool ActivitySince(TimeSpan timeSpan)
        {
            // Example: with a span of 30 s, a main connection last active 10 s ago returns true at
            // once and the children are not swept on that call.
            if (connection != null && connection.TimeSinceLastActivity < timeSpan)
                return true;

            return HasBeenChildConnectionActivityWithin(timeSpan);
        }

        public WaitHandle SendByeAndClose(int timeToStayAliveAfterByeMessageSent)
        {
            // A closed wrapper sends nothing more and just returns.
            if (isClosed)
                return null;

            closureExpected = true;

            try
            {
                //We don't want to hang this thread just because the receiving thread is not available.
                //so we do it on another thread.
                IAsyncResult result = sendByeOnTimeoutDelegate.BeginInvoke(null, new object());

                // The argument is in seconds, so 2 becomes a 2000 ms wait; whether the Bye
                // finished or not, control falls through to the close below.
                if (result.AsyncWaitHandle.WaitOne(timeToStayAliveAfterByeMessageSent * 1000, false))
                {
                    //this method has been completed.
                }
                else
                {
                    //the method hasn't completed, but we don't care.
                    //just close the connection and let the GC do its thing
                }
            }
            catch (Exception)
            {
                // If the asynchronous send could not even be started, the wrapper is closed
                // straight away without a Bye.
                Close();
                return null;
            }

            CloseAfterByeMessage(null);

            // Every path returns null, so callers never get a handle to wait on.
            return null;

        }

        private void SendByeOnTimeout()
        {
            // Pool threads are reused and Thread.Name can be assigned only once, so a second
            // assignment on an already named thread would throw.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "MelvefenConnection.SendByeOnTimeout() thread " + Log.GetUniqueNumber();
            else
                Log.Debug("MelvefenConnection.SendByeOnTimeout() - Thread is already named = " + Thread.CurrentThread.Name);

            try
            {
                MelvefenConnectionMessenger.WriteObject(connection, bye);
            }
            catch (Exception exc)
            {
                // Send errors are logged and swallowed here, because nothing collects this call's
                // result.
                Log.Warning("Send Bye on Timeout throw exception : " + exc.ToString());
            }
        }

        private void CloseAfterByeMessage(object obj)
        {
            Close();
        }

        public string Name
        {
            get
            {
                // With no name set, a connection named "A" gives "{MelvefenConnection:A}"; with
                // neither a name nor a connection the result is null.
                if (name == null && connection != null)
                    return "{MelvefenConnection:" + connection.Name + "}";

                return name;
            }
            set
            {
                name = value;
            }
        }

        public bool LostConnection
        {
            // After Close, connection is null, so a closed wrapper always reports a lost
            // connection.
            get { return (connection == null || connection.LostConnection); }
        }

        public bool IsClosed
        {
            get { return isClosed; }
        }

        public void Close()
        {
            // Close does nothing after the wrapper is closed. Dispose still calls Dispose(bool),
            // which ignores the call once isDisposed is set.
            if (!isClosed)
                Dispose(true);
        }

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
                    if (!isClosed)
                    {
                        // Marked closed before the teardown so a repeated Close skips this block.
                        isClosed = true;

                        if (childConnections != null)
                        {
                            // Children are closed and recycled before the main connection.
                            CloseChildConnections();
                            childConnections.Clear();
                            childConnections = null;
                        }

                        // A main connection that is already closed is neither closed again nor
                        // recycled here.
                        if (connection != null && !connection.IsClosed)
                        {
                            connection.Close();
                            connection.Recycle();
                        }

                        // Dropping the reference makes LostConnection true and stops ActivitySince
                        // from reporting main-connection activity.
                        connection = null;
                    }

                }
                isDisposed = true;
            }
        }

        public bool ClosureExpected
        {
            get { return closureExpected; }
            set { closureExpected = value; }
        }

        /// <summary>
        /// Created lazily by AddChildConnection. It is null before the first child and again after
        /// Dispose, which makes GetChildConnections return null.
        /// </summary>
        private List<Connection2> childConnections;

        public void AddChildConnection(Connection2 connection)
        {
            // The lock on the wrapper stops two threads from each creating a list and losing one
            // thread's child.
            lock (this)
            {
                if (childConnections == null)
                    childConnections = new List<Connection2>();
            }

            lock (childConnections)
            {
                childConnections.Add(connection);
            }
        }

        public void RemoveChildConnection(Connection2 connection)
        {
            lock (childConnections)
            {
                if (childConnections.Contains(connection))
                    childConnections.Remove(connection);
                else
                    Log.Warning("Unable to remove child connection from MelvefenConnection");

            }
        }

        /// <summary>
        /// Returns a snapshot so callers can loop while other threads add or remove children. It
        /// returns null when no list exists.
        /// </summary>
        private Connection2[] GetChildConnections()
        {
            if (childConnections == null)
                return null;
            else
            {
                lock (childConnections)
                {
                    return childConnections.ToArray();
                }
            }
        }

        private bool HasBeenChildConnectionActivityWithin(TimeSpan timeSpan)
        {
            bool currentlyActive = false;
            Connection2[] connectionsToCheck = GetChildConnections();
            if (connectionsToCheck != null)
            {
                // The loop never stops early, so every child is swept even after activity has been
                // found.
                foreach (Connection2 aConnection in connectionsToCheck)
                {
                    // A child that lost its connection is closed first, so the next test treats it
                    // as closed and removes and recycles it in the same pass.
                    if ((!aConnection.IsClosed) && aConnection.LostConnection)
                    {
                        aConnection.Close();
                    }
                    if (aConnection.IsClosed)
                    {
                        RemoveChildConnection(aConnection);
                        aConnection.Recycle();
                    }
                    else
                    {
                        TimeSpan timeSinceLastActivity = aConnection.TimeSinceLastActivity;

                        // Example: with a span of 30 s, a live child idle for 12 s makes the
                        // result true.
                        if (timeSinceLastActivity < timeSpan)
                            currentlyActive = true;
                    }
                }
            }
            return currentlyActive;
        }

        private void CloseChildConnections()
        {
            Connection2[] connectionsToClose = GetChildConnections();
            if (connectionsToClose != null)
            {
                foreach (Connection2 aConnection in connectionsToClose)
                {
                    aConnection.Close();
                    aConnection.Recycle();
                }
            }
        }
    }
}
