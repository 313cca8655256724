/*
 * Holds an HTTP request or response header as a parsed first line plus raw header lines, built
 * either from defaults or by reading lines from a connection. Header lines are kept as read,
 * terminator included, and are looked up by name through HeaderSearcher, which needs the list
 * sorted. Sorting happens lazily, so after the first lookup the lines are emitted in name order.
 * The first line read is written back verbatim until one of its parts is changed, after which
 * FirstLine rebuilds it from the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Melvefen.Logging;

namespace CyleRia
{
    public class HttpHeader
    {
        public enum HTTPMessageType { Unknown, Request, Response }

        private string firstLine;
        private List<string> headerData = new List<string>();

        // Request line
        private string method;
        private string url;
        private string protocol;

        // Status line
        private string responseCode;
        private string responseMessage;

        // Request, response or unknown
        private HTTPMessageType messageType; 

        // Search object - used to search the header
        private IComparer<string> headerSearcher = new HeaderSearcher<string>();
        private bool headersSorted = false;

        /// <summary>
        /// Request defaults to "GET / HTTP/1.1" and Response to "HTTP/1.1 200 OK". Unknown leaves
        /// every part null, so FirstLine is null.
        /// </summary>
        public HttpHeader(HTTPMessageType messageType)
        {
            this.messageType = messageType;
            if (messageType == HTTPMessageType.Request)
            {
                method = "GET";
                url = "/";
                protocol = "HTTP/1.1";
            }
            else if (messageType == HTTPMessageType.Response)
            {
                protocol = "HTTP/1.1";
                responseCode = "200";
                responseMessage = "OK";
            }
        }

        /// <summary>
        /// Caps the header lines read after the first line. Reaching the cap without the blank line
        /// marks the header Unknown.
        /// </summary>
        private const int MAXIMUM_HEADER_COUNT = 50;
        public HttpHeader(Connection2 c)
        {
            Log.Debug("HttpHeader: Read first line...");
            string line = c.ReadLine();

            Log.Debug("Parsing First Line:\n" + line);
            firstLine = line;

            line = ConnectionReader.TrimCRLF(line);
            // Splits on single spaces. "HTTP/1.1 404 Not Found" gives four parts, and the reason
            // phrase is rejoined from part 2 on. A status line such as "HTTP/1.1 204" has only two
            // parts and becomes Unknown.
            string[] lineElements = line.Split(' ');

            if (lineElements.Length < 3) 
            {
                Log.Debug("Less than 3 elements - unknown header");
                messageType = HTTPMessageType.Unknown;
            }
            else
            {
                switch (lineElements[0])
                {
                    // A request line with extra spaces still parses, using only its first three
                    // parts.
                    case "GET": case "POST": case "HEAD": case "PUT": case "DELETE":
                    case "OPTIONS": case "TRACE": case "PATCH": case "LINK": case "UNLINK": case "CONNECT":
                        Log.Debug("Request: " + lineElements[0]);
                        messageType = HTTPMessageType.Request;
                        method = lineElements[0];
                        url = lineElements[1];
                        protocol = lineElements[2];
                        break;
                    default:
                        if (lineElements[0].StartsWith("HTTP/"))
                        {
                            messageType = HTTPMessageType.Response;
                            protocol = lineElements[0];
                            responseCode = lineElements[1];
                            responseMessage = string.Join(" ", lineElements, 2, lineElements.Length - 2);
                        }
                        else
                        {
                            Log.Debug("unknown header");
                            messageType = HTTPMessageType.Unknown; // we won't process further...
                        }
                        break;
                }
                // An Unknown header returns before any header lines are read, so they remain on
                // the connection.
                if (messageType == HTTPMessageType.Unknown) return; // we won't process further...

                bool endFound = false;
                int lineCount = 0;
                while (!endFound && lineCount < MAXIMUM_HEADER_COUNT)
                {
                    line = c.ReadLine();
                    // Only a line that is exactly "\r\n" ends the header. A line holding just "\n"
                    // would be stored as a header line.
                    if (line == "\r\n") endFound = true;
                    else
                    {
                        headerData.Add(line);
                    }
                    lineCount++;
                    // Hitting the line limit without the end line marks the header Unknown; lines
                    // already read stay consumed from the connection.
                    if (!endFound && lineCount == MAXIMUM_HEADER_COUNT)
                    {
                        messageType = HTTPMessageType.Unknown; // we won't process further...
                        return;
                    }
                } // No line is 'unlimited' - we must have too much post data...
                Log.Debug("HttpHeader: Read in " + lineCount + " lines of header.");
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(FirstLine);
            foreach (string line in headerData) sb.Append(line);
            sb.Append("\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the value without the ": " separator and the two trailing characters. For
        /// "Content-Length: 5\r\n", colonIndex is 14 and Substring(16, 19 - 14 - 4) gives "5". With
        /// duplicate names, BinarySearch may return any one of them.
        /// </summary>
        public string GetHeader(string key)
        {
            if (!headersSorted) 
            {
                headerData.Sort(headerSearcher);
                headersSorted = true;
            }
            int i = headerData.BinarySearch(key, headerSearcher);
            if (i < 0) return null;
            string line = headerData[i];
            int colonIndex = line.IndexOf(": ");
            return line.Substring(colonIndex + 2, line.Length - colonIndex - 4);
        }

        /// <summary>
        /// A null value removes the header. An existing name is overwritten in place, which keeps
        /// the list sorted. A new name is appended, which can unsort the list, so the flag is
        /// cleared and the next lookup re-sorts.
        /// </summary>
        public void SetHeader(string key, string value)
        {
            if (value == null)
            {
                RemoveHeader(key);
                return;
            }

            if (!headersSorted)
            {
                headerData.Sort(headerSearcher);
                headersSorted = true;
            }

            int i = headerData.BinarySearch(key, headerSearcher);
            if (i < 0)
            {
                headerData.Add(key + ": " + value + "\r\n");
                headersSorted = false;
            }
            else
            {
                headerData[i] = key + ": " + value + "\r\n";
            }
        }

        /// <summary>
        /// Sorts on every call regardless of headersSorted, and removes one line even if the name
        /// appears several times.
        /// </summary>
        public void RemoveHeader(string key)
        {
            headerData.Sort(headerSearcher);
            int i = headerData.BinarySearch(key, headerSearcher);
            if (i < 0) return;
            headerData.Remove(headerData[i]);
        }

        #region Properties
        /// <summary>
        /// Each first-line setter clears firstLine so that FirstLine rebuilds the line from the
        /// fields instead of reusing the text that was read.
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                firstLine = null;
            }
        }

        public string Method
        {
            get { return method; }
            set
            {
                method = value;
                firstLine = null;
            }
        }

        public string Protocol
        {
            get { return protocol; }
            set
            {
                protocol = value;
                firstLine = null;
            }
        }

        public string ResponseCode
        {
            get { return responseCode; }
            set
            {
                responseCode = value;
                firstLine = null;
            }
        }

        public string ResponseMessage
        {
            get { return responseMessage; }
            set
            {
                responseMessage = value;
                firstLine = null;
            }
        }

        /// <summary>
        /// A missing header reads as 0. A value int.Parse rejects makes it throw, and a negative
        /// value is returned unchanged. The setter replaces any existing Content-Length line.
        /// </summary>
        public int ContentLength
        {
            get
            {
                int length = 0;
                string str = GetHeader("Content-Length");
                if (str != null) length = int.Parse(str);

                return length;
            }
            set
            {
                SetHeader("Content-Length", value.ToString());
            }
        }

        /// <summary>
        /// True only when the whole value is "chunked", compared case-insensitively, so "gzip,
        /// chunked" reads as false.
        /// </summary>
        public bool IsChunkedEncoding
        {
            get
            {
                string str = GetHeader("Transfer-Encoding");
                if (str == null) return false;
                return str.ToLowerInvariant() == "chunked";
            }
            set
            {
                if (value) SetHeader("Transfer-Encoding", "chunked");
                else RemoveHeader("Transfer-Encoding");
            }
        }

        /// <summary>
        /// Returns the text read from the connection when it is present, or rebuilds the line
        /// ending in "\r\n". It is null for an Unknown header whose firstLine is unset.
        /// </summary>
        private string FirstLine
        {
            get
            {
                if (firstLine != null) return firstLine;

                if (messageType == HTTPMessageType.Request)
                {
                    return method + " " + url + " " + protocol + "\r\n";
                }
                else if (messageType == HTTPMessageType.Response)
                {
                    return protocol + " " + responseCode + " " + responseMessage + "\r\n";
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the same pieces as ToString, making one WriteLine call per stored line and ending
        /// with the closing "\r\n".
        /// </summary>
        public void StreamToConnection(Connection2 c)
        {
            c.WriteLine(FirstLine);
            foreach (string line in headerData) c.WriteLine(line);
            c.WriteLine("\r\n");
        }

        /// <summary>
        /// Changing the type only affects how FirstLine is rebuilt once firstLine has been cleared.
        /// </summary>
        public HTTPMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }
        #endregion
    }

    /// <summary>
    /// Compares the names before any colon, case-insensitively. "Content-Length" therefore matches
    /// "Content-Length: 5\r\n", and a key matches no longer header it is a prefix of.
    /// </summary>
    public class HeaderSearcher<T> : IComparer<T>
    {
        /// <summary>
        /// A T that is not a string reaches the string overload as null.
        /// </summary>
        public int Compare(T x, T y)
        {
            string xs = x as string;
            string ys = y as string;
            return Compare(xs, ys);
        }

        /// <summary>
        /// Lines without a colon compare by their whole text, terminator included.
        /// </summary>
        public int Compare(string x, string y)
        {
            x = x.Split(':')[0];
            y = y.Split(':')[0];
            return (x.ToLowerInvariant().CompareTo(y.ToLowerInvariant()));
       }
    }
}
