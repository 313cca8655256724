/*
 * Reads HTTP headers and bodies from connections. ReadHeader parses on the calling thread and
 * turns any failure into null. ReadHeaderWithTimeout runs the same parse through an asynchronous
 * delegate call and gives up after a timeout, 90 seconds by default. ReadContent buffers a
 * Content-Length body, while StreamChunkedContent relays a chunked body, including its size lines
 * and trailer, from one connection to another as it is read.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CyleRia
{
    /// <summary>
    /// Summary description for HttpMessageReader.
    /// </summary>
    public static class HttpMessageReader
    {
        private delegate HttpHeader ReadHttpHeaderDelegate(Connection2 connection, string callingThreadName);

        /// <summary>
        /// Static initialisers run in text order, so this value is set before the TimeSpan below
        /// reads it. If the two were declared the other way round, the default timeout would be
        /// zero.
        /// </summary>
        private static long timeToWaitForAHeaderToBeReadInSeconds = 90;
        private static TimeSpan tsTimeToWaitForAHeaderToBeReadInSeconds = TimeSpan.FromSeconds(timeToWaitForAHeaderToBeReadInSeconds);

        /// <summary>
        /// Field initialisers run before this body, and the delegate is assigned before any public
        /// method can run.
        /// </summary>
        static HttpMessageReader()
        {
            readHttpHeaderDelegate = new ReadHttpHeaderDelegate(ReadHttpHeader);
        }

        #region static methods
        public static HttpHeader ReadHeader(Connection2 c)
        {
            HttpHeader ret = null;
            try
            {
                ret = new HttpHeader(c);
            }
            catch (Exception e)
            {
                Melvefen.Logging.Log.Debug("HttpMessageReader: ReadHeader (blocking) error: " + e.ToString());
            }

            return ret;
        }

        public static HttpHeader ReadHeaderWithTimeout(Connection2 c)
        {
            return ReadHeaderWithTimeout(c, tsTimeToWaitForAHeaderToBeReadInSeconds);
        }

        private static ReadHttpHeaderDelegate readHttpHeaderDelegate;

        public static HttpHeader ReadHeaderWithTimeout(Connection2 c, TimeSpan timeout)
        {
            // Passes the caller's thread name so the background read can log where it was started.
            IAsyncResult ar = readHttpHeaderDelegate.BeginInvoke(c, Thread.CurrentThread.Name, null, new object());
            // On timeout the background read keeps running and its result is never collected. The
            // caller gets null, and the connection is not closed here.
            bool success = ar.AsyncWaitHandle.WaitOne(timeout, false);

            if (success)
            {
                // EndInvoke returns the header, or null when ReadHttpHeader caught a failure.
                return readHttpHeaderDelegate.EndInvoke(ar);
            }
            else
            {
                Melvefen.Logging.Log.Warning("ReadHeaderWithTimeout: timed out in " + timeout.TotalSeconds + " secs.");
                return null;
            }
        }

        private static HttpHeader ReadHttpHeader(Connection2 connection, string callingThreadName)
        {
            // A thread's name can be set only once, and reused threads keep theirs, so later reads
            // on a named thread only log the existing name.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "HttpMessageReader.ReadHttpHeader() on timeout thread " + Melvefen.Logging.Log.GetUniqueNumber();
            else
                Melvefen.Logging.Log.Debug("HttpMessageReader.ReadHttpHeader() on timeout thread - Thread is already named = " + Thread.CurrentThread.Name);
            if (callingThreadName == null)
                callingThreadName = "";
            Melvefen.Logging.Log.Debug("HttpMessageReader.ReadHttpHeader() called from \"" + callingThreadName + "\"");
            try
            {
                return new HttpHeader(connection);
            }
            catch (Exception e)
            {
                Melvefen.Logging.Log.Exception("HTTPMessageReader.ReadHttpHeader().", e);
                // A failed parse closes the connection before null is returned.
                connection.Close(); // we should close the connection - appears idle for too long - could also be erroring
                return null;
            }
        }

        /// <summary>
        /// Returns the body as one array. A length of 0, including a missing Content-Length, gives
        /// an empty array, and 20000 is read as 8192 + 8192 + 3616 bytes. Any read that returns
        /// fewer bytes than requested throws, so each Read call must fill its request in full.
        /// </summary>
        public static byte[] ReadContent(Connection2 c, HttpHeader httpHeader)
        {
            int length = httpHeader.ContentLength;
            if (length < 0) throw new ConnectionException(c, "Invalid content length");

            // Read in blocks so that memory grows only with the data actually received.
            using (MemoryStream content = new MemoryStream())
            {
                byte[] block = new byte[8192];
                int remaining = length;
                while (remaining > 0)
                {
                    int toRead = Math.Min(block.Length, remaining);
                    int count = c.Read(block, 0, toRead);
                    if (count < toRead) throw new ConnectionException(c, "Unable to read the whole of the content");
                    content.Write(block, 0, count);
                    remaining -= count;
                }
                return content.ToArray();
            }
        }

        // http://www.w3.org/Protocols/rfc2068/rfc2068
        // 19.4.6  Introduction of Transfer-Encoding
        public static void StreamChunkedContent(Connection2 src, Connection2 dest)
        {
            bool endFound = false;
            while (!endFound)
            {
                // Need to read a line that will tell me how much there is.
                string lenLine = src.ReadLine();
                dest.WriteLine(lenLine); // forward it on
                lenLine = ConnectionReader.TrimCRLF(lenLine);

                // "Any extensions MUST be ignored."
                int sc = lenLine.IndexOf(';');
                if (sc != -1) lenLine = lenLine.Substring(0, sc);
                lenLine = lenLine.Trim(); 

                int len = Convert.ToInt32(lenLine, 16);
                if (len == 0) endFound = true;
                else
                {
                    ConnectionReader.Stream(src, dest, len);
                    // Relays the line that ends each chunk's data.
                    dest.WriteLine(src.ReadLine()); // crlf at end 
                }
            }

            // read the trailer
            bool trailerEndFound = false;
            // Relays trailer lines up to and including the blank "\r\n" line that ends the
            // message.
            while (!trailerEndFound)
            {
                string headerLine = src.ReadLine();
                dest.WriteLine(headerLine);
                if (headerLine == "\r\n")
                    trailerEndFound = true;
            }
        }
        #endregion
    }
}
