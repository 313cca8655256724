/*
 * Relays one HTTP exchange between a browser connection and a web server connection. The
 * already-parsed request header goes to the server first, followed by any request body. The
 * server's response header is then read with a timeout and relayed back with its body.
 * JoinForOneMessage returns true only when the whole round trip finishes. A response-header
 * timeout or any exception gives false, and only a ConnectionException not raised for the browser
 * connection also closes the server connection.
 */
using System;
using System.Runtime;
using Melvefen.Logging;

namespace CyleRia
{
    public class BrowserToWebServerJoin
    {
        public static bool JoinForOneMessage(Connection2 browserConnection, Connection2 webServerConnection, HttpHeader header)
        {
            try
            {
                Log.Debug("-----------------------");
                Log.Debug("-- JoinForOneMessage --");
                Log.Debug("browserConnection: " + browserConnection.ToString());
                Log.Debug("webServerConnection: " + webServerConnection.ToString());
                Log.Debug("-----------------------");

                Log.Debug("Request Header:\n" + header.ToString());

                Log.Debug("Streaming header to:" + webServerConnection.ToString());
                // Body bytes follow the header on the wire, so the header is written before any
                // content is copied.
                header.StreamToConnection(webServerConnection);

                int contentLength = header.ContentLength;
                // Content-Length takes precedence over chunked encoding when both are present. A
                // request with neither, such as a plain GET, forwards no body.
                if (contentLength > 0)
                {
                    Log.Debug("Streaming content: length=" + contentLength);

                    ConnectionReader.Stream(browserConnection, webServerConnection, contentLength);
                }
                else if (header.IsChunkedEncoding)
                {
                    Log.Debug("Stream ChunkedEncoding...");
                    HttpMessageReader.StreamChunkedContent(browserConnection, webServerConnection);
                }

                // The request is flushed before waiting so no request bytes are held back while
                // the server is expected to answer, which could otherwise run into the 90-second
                // default read timeout.
                webServerConnection.Flush();

                Log.Debug("------------------------------------------");

                Log.Debug("Waiting for Response:");
                Log.Debug("------------------------------------------");

                // Read and stream the response
                HttpHeader responseHeader = HttpMessageReader.ReadHeaderWithTimeout(webServerConnection);

                // A null header means the read timed out or failed. A failed parse has already
                // closed the connection inside ReadHttpHeader, so nothing more is closed here.
                if (responseHeader == null)
                {
                    Log.Debug("Reading the web server header errored/timed out. Closing down.");
                    return false;
                }

                Log.Debug("Stream Response Header back:\n" + responseHeader.ToString());

                responseHeader.StreamToConnection(browserConnection);

                int responseContentLength = responseHeader.ContentLength;
                // The body is chosen the same way as for the request: length first, then chunked.
                // A response with neither, such as a 304, relays only its header.
                if (responseContentLength > 0)
                {
                    Log.Debug("Streaming response content: length=" + responseContentLength);

                    ConnectionReader.Stream(webServerConnection, browserConnection, responseHeader.ContentLength);

                    Log.Debug("Streaming response content Done.");
                }
                else if (responseHeader.IsChunkedEncoding)
                {
                    Log.Debug("Stream response ChunkedEncoding.");
                    HttpMessageReader.StreamChunkedContent(webServerConnection, browserConnection);
                    Log.Debug("Streaming response ChunkedEncoding Done.");
                }

                browserConnection.Flush();

                Log.Debug("Done.");

                Log.Debug("------------------------------------------");

                return true;
            }
            catch (ConnectionException e)
            {
                Log.Debug("Browser/Forward Connection Error Caught:");
                // Only the server side is closed here; the browser connection is left to the
                // caller.
                if (e.Connection == browserConnection)
                {
                    Log.Message("BrowserToWebServerJoin: Browser connection has errored.");
                }
                else
                {
                    Log.Message("BrowserToWebServerJoin: Web Server connection has closed.");
                    webServerConnection.Close();
                }
                return false;
            }
            catch (Exception e2)
            {
                Log.Debug("BrowserToWebServerJoin: Exception: " + e2.ToString());
                return false;
            }
        }
    }
}
