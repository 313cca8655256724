/*
 * Runs a growing pool of background threads that take new connections from ConnectionManager2 and
 * read the first HTTP header with a timeout. Each connection is then either passed on with its
 * header through OnConnectionReceived or closed. Start launches one thread, and each thread that
 * receives a connection starts another before handling it, so one is normally left waiting, up to
 * 100 threads in all.
 */
using System;
using System.Runtime;
using System.Threading;
using System.Net.NetworkInformation;
using Melvefen.Logging;

namespace CyleRia
{
    /// <summary>
    /// Summary description for NewConnectionProcessor
    /// </summary>
    public class NewConnectionProcessor : IDisposable
    {
        private const int NUMBER_OF_NEW_CONNECTION_PROCESSING_THREADS = 100;
        private Thread[] processNewConnectionsThreads = new Thread[NUMBER_OF_NEW_CONNECTION_PROCESSING_THREADS];
        private bool isDisposed = false;
        /// <summary>
        /// Incremented for each thread started and not decremented anywhere in this class, so the
        /// 100-thread cap counts every thread started over the object's life.
        /// </summary>
        private int numberOfRunningProcessingThreads;

        private bool isRunning = false;
        public NewConnectionProcessor()
        {
        }

        public void Start()
        {
            if (isRunning) return;
            isRunning = true;

            StartNewProcessingThread();
        }

        private void StartNewProcessingThread()
        {
            // Locked because any worker may call this, and the count check, array slot and
            // increment must change together.
            lock (this)
            {
                // The array is gone once Dispose has run; no thread is started then.
                if (processNewConnectionsThreads != null && numberOfRunningProcessingThreads < NUMBER_OF_NEW_CONNECTION_PROCESSING_THREADS)
                {
                    Thread t = new Thread(new ThreadStart(ProcessNewConnections));
                    t.Name = "NewConnectionProcessor thread " + numberOfRunningProcessingThreads;
                    t.IsBackground = true;
                    t.Start();
                    processNewConnectionsThreads[numberOfRunningProcessingThreads] = t;
                    numberOfRunningProcessingThreads++;
                }
            }
        }

        public void Stop()
        {
            if (!isRunning) return;
            // Only clears the flag. Workers blocked in GetNextNewConnection leave once it returns,
            // and no thread is joined.
            isRunning = false;
        }

        private void ProcessNewConnections()
        {
            while (isRunning)
            {
                Connection2 connection = ConnectionManager2.Instance.GetNextNewConnection();
                // A null from the manager, or Stop having run, ends this worker.
                if (connection == null || !isRunning) return;

                // Starting another worker before the header read, which can wait up to 90 seconds,
                // keeps a thread available for the next connection.
                StartNewProcessingThread();

                Log.Debug("processing connection first data");
                try
                {
                    HttpHeader httpHeader = HttpMessageReader.ReadHeaderWithTimeout(connection);
                    // Unknown covers unrecognised first lines and headers that hit the 50-line
                    // cap.
                    if (httpHeader == null || httpHeader.MessageType == HttpHeader.HTTPMessageType.Unknown)
                    {
                        Log.Message("New connection made, but invalid header (or no header) received before timing out. Closing the connection.");
                        connection.Close();
                    }
                    else
                    {
                        Log.Debug("header read...");
                        ConnectionManager2.Instance.OnConnectionReceived(connection, httpHeader);
                    }
                }
                catch (Exception e)
                {
                    // Also reached when OnConnectionReceived throws, so a connection that was
                    // already handed on is closed here too.
                    Log.Debug("New Connection could not be read. Closing.\n" + e.ToString());
                    connection.Close();
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                if (isDisposing)
                {
                    Stop();
                    // Nulling the array under the same lock stops StartNewProcessingThread from
                    // starting any further threads.
                    lock (this)
                        processNewConnectionsThreads = null;
                }
                isDisposed = true;
            }
        }

        #endregion;
    }
}
