/*
 * Static helpers for copying a fixed number of bytes between connections, trimming line
 * terminators, and polling a connection until it has data or a deadline passes.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace CyleRia
{
    /// <summary>
    /// Summary description for ConnectionReader.
    /// </summary>
    public static class ConnectionReader
    {
        private static int timeToSleepWhilstStreamingInMilliseconds = 10;
        #region Static Methods
        /// <summary>
        /// Copies length bytes from src's reader to dest's writer through Streamer.Stream and
        /// returns whatever count that call reports.
        /// </summary>
        public static int Stream(Connection2 src, Connection2 dest, int length)
        {
            BinaryReader reader = src.Reader;
            Stream writer = dest.Writer;

            return Streamer.Stream(reader, writer, length);
        }

        /// <summary>
        /// Removes at most one trailing terminator. "GET / HTTP/1.1\r\n" loses two characters,
        /// "x\n" loses one, and a lone trailing "\r" is kept.
        /// </summary>
        public static string TrimCRLF(string s)
        {
            if (s.EndsWith("\r\n")) return s.Substring(0, s.Length - 2);
            if (s.EndsWith("\n")) return s.Substring(0, s.Length - 1);
            return s;
        }

        public static int TimeToSleepWhilstStreamingInMilliseconds
        {
            get { return timeToSleepWhilstStreamingInMilliseconds; }
            set { timeToSleepWhilstStreamingInMilliseconds = value; }
        }

        /// <summary>
        /// Polls every 250 ms, so the wait can overrun timespan by up to a quarter second. It
        /// returns true as soon as ProcessingPending is seen, and false on timeout or once the
        /// connection is closed or disposed.
        /// </summary>
        public static bool WatchConnectionForData(Connection2 connection, TimeSpan timespan)
        {
            DateTime dt = DateTime.Now.Add(timespan);
            bool dataFound = false;
            while(DateTime.Now < dt)
            {
                if(connection.IsDisposed || connection.IsClosed)
                {
                    break;
                }
                if (connection.ProcessingPending)
                {
                    dataFound = true;
                    break;
                }
                System.Threading.Thread.Sleep(250); // sleep for a quarter of a second
            }

            return dataFound;
        }

        #endregion
    }
}
