/*
 * Serves HTTP responses for published ".melvefen" files, for pages under "/www/", and a fallback
 * HTML listing of every published file. ProcessRequest decodes the requested path, picks the body
 * and stores it with its content type and status in shared fields. GetRequestHeaderStream then
 * reads those same fields to build the header, so it must be called after ProcessRequest for the
 * same page. Published files and "/www/" pages are streamed from disk; the listing is built in
 * memory.
 */
using System;
using System.IO;
using System.Text;
using Melvefen;
using Melvefen.Published;
using Melvefen.Logging;
using System.Collections.Generic;

namespace Melvefen.WebServer
{
	public class WebServer
	{
		/// <summary>
		/// While this is null, ProcessRequest can only serve "/www/" pages and returns false for
		/// anything else.
		/// </summary>
		PublishedFileList _PublishedFiles = null;

		public PublishedFileList PublishedFiles
		{
			get { return _PublishedFiles; }
			set { _PublishedFiles = value; }
		}

		/// <summary>
		/// Set by ProcessRequest and written into the Content-Type header line.
		/// </summary>
		private string _contentType;

		/// <summary>
		/// Set to "200 OK" by ProcessRequest before any branch is taken, so failed requests also
		/// leave it at that value.
		/// </summary>
		private string _responseCode;

		/// <summary>
		/// Holds the body chosen by ProcessRequest; its Length becomes the Content-Length header.
		/// </summary>
		private System.IO.Stream _response;

		public System.IO.Stream Response
		{
			get { return _response; }
			set { _response = value; }
		}

		public Stream GetRequestHeaderStream(string Page)
		{
			MemoryStream headerStream = null;
			try
			{
				string fileNameForHeader = "";
				PublishedFile file;
				// "/www/" pages never get a Content-Disposition line, because fileNameForHeader
				// stays empty for them.
				if (!Page.StartsWith("/www/", StringComparison.CurrentCultureIgnoreCase))
				{
					if (_PublishedFiles != null)
					{
						file = null;
						//Melvefen file request
						if (Page.IndexOf(".melvefen", StringComparison.CurrentCultureIgnoreCase) > 0)
						{
							// The key drops the leading '/' and ends with ".melvefen", e.g.
							// "/song.melvefen" has the match at index 5, so Substring(1, 13) gives
							// "song.melvefen".
							file = _PublishedFiles.GetPublishedFile(Page.Substring(1, Page.IndexOf(".melvefen", StringComparison.CurrentCultureIgnoreCase) + 8).Trim());
						}
						else
						{
							file = null;
						}

						if (file != null)
						{
							// The file name is only sent when the file is on disk, the same
							// condition ProcessRequest uses before serving it.
							if (File.Exists(file.Filepath))
							{
								fileNameForHeader = file.Filename; 
							}
						}
					}
				}
				var header = new StringBuilder();
				string lineEnding = "\r\n";
				header.Append("HTTP/1.1 ");
				header.Append(_responseCode);
				header.Append(lineEnding);
				header.Append("Server: BelriTo_1");
				header.Append(lineEnding);
				header.Append("Age: 1/1/1900");
				header.Append(lineEnding);
				header.Append("Date: ");
				header.Append(DateTime.Now.ToUniversalTime());
				header.Append(lineEnding); //This is needed to force IE to reload from the Melvefen Webserver
				header.Append("Content-Type: ");
				header.Append(_contentType);
				header.Append(lineEnding);
				
				if (fileNameForHeader != "")
				{
					header.Append("Content-Disposition: inline; filename=\"" + fileNameForHeader + "\"");
					header.Append(lineEnding);
				}

				//Required for PDF and video/music
				header.Append("Accept-Ranges: bytes");
				header.Append(lineEnding);

				//IE caching is causing some problems
				header.Append("Cache-control: no-cache");
				header.Append(lineEnding);
				header.Append("Pragma: no-cache");
				header.Append(lineEnding); //This is optional if we are sending age
				header.Append("Keep-alive: yes");
				header.Append(lineEnding);
				header.Append("Content-Length: ");
				// If _response is still null this throws; the catch logs it and null is returned,
				// because headerStream has not been created yet.
				header.Append(_response.Length);
				header.Append(lineEnding);
				// The empty line ends the header block before the body.
				header.Append(lineEnding);
				
				headerStream = new MemoryStream();
				BinaryWriter binaryStream = new BinaryWriter(headerStream);
				Encoding aEncoding = Encoding.GetEncoding("ASCII");
				// The MemoryStream's position is left at the end of the written bytes.
				binaryStream.Write(aEncoding.GetBytes(header.ToString()));
			}
			catch (Exception e)
			{
				Log.Exception("WebserverClass : GetRequestHeaderStream", e);
			}
			return headerStream;
		}

		public string ContentType
		{
			get { return _contentType; }
			set	{_contentType = value;}
		}

		public bool ProcessRequest(string Page)
		{
			try
			{
				PublishedFile file; 
				// A null or empty page gets no response and returns false.
				if ((Page != "") && (Page != null))
				{
					string responseString = "";
					URL url = new URL();
					// All the checks below see the decoded path.
					Page = url.URLDecode(Page);
					Log.Message("WebserverClass : ProcessRequest.  Page Requested: " + Page);
	
					// Pages under "/www/" map into the "My Melvefen" folder inside the user's
					// personal documents folder.
					string localWWWPath  = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\My Melvefen\\";
					_responseCode = "200 OK";

					if (Page.StartsWith("/www/", StringComparison.CurrentCultureIgnoreCase))
					{
						// Any path containing ".." is refused before it is joined to the folder
						// path.
						if (Page.IndexOf("..") >= 0)
						{
							Log.Error("WebserverClass : ProcessRequest.  WWW NO Page served: " + Page);
							return false;
						}

						// Substring(5) strips "/www/", e.g. "/www/a.htm" maps to the folder plus
						// "a.htm", and a bare "/www/" maps to "Index.htm".
						if (Page.Substring(5) != "")
						{
							Page = localWWWPath + Page.Substring(5);
						}
						else
						{
							Page = localWWWPath + "Index.htm";
						}
						
						if (File.Exists(Page))
						{
							// The stream stays open in _response for the caller to read, and
							// FileShare.ReadWrite lets other processes keep writing to the file.
							_response = new FileStream(Page, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
							_contentType = FileExtensionHelper.GetHeaderTypeForExtension(Page);
							Log.Message("WebserverClass : ProcessRequest.  WWW Page served: " + Page);
							return true; 
						}
						else
						{
							Log.Error("WebserverClass : ProcessRequest.  WWW NO Page served: " + Page);
							return false;
						}
					}

                    if (_PublishedFiles != null)
                    {
                        // A page without ".melvefen" leaves file null and falls through to the
                        // listing.
                        int melvefenLetterStartIndex = Page.IndexOf(".melvefen", StringComparison.CurrentCultureIgnoreCase);
                        file = null;
                        if (melvefenLetterStartIndex >= 0)
                        {
                            // The leading '/' is skipped; the key runs to the end of ".melvefen".
                            string melvefenArtificalFileName = Page.Substring(1, melvefenLetterStartIndex + 8);
                            file = _PublishedFiles.GetPublishedFile(melvefenArtificalFileName);
                        }
                        if (file != null) //Melvefen file is returned on the published list
                        {
                            // The content type comes from the published file name's extension, not
                            // from the on-disk path.
                            _contentType = FileExtensionHelper.GetHeaderTypeForExtension(file.Filename);

							//we use a file stream instead of loading it into memory.
							//loading large files into memory causes the pda to freeze for many seconds even a few MBs
							if (File.Exists(file.Filepath))
                            {
								// A published entry whose file is missing on disk returns false
								// instead of falling back to the listing.
								_response = new FileStream(file.Filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                Log.Message("WebserverClass : ProcessRequest.  Content served: " + file.Filename);
                                return true;
                            }
                            else
                            {
                                Log.Error("WebserverClass : ProcessRequest.  NO Content served: " + file.Filename);
                                return false;
                            }
                        }
                        else
                        {
                            // An unknown or non-.melvefen page is not an error to the client. It
                            // gets the listing of all published files and a true result.
                            Log.Error("WebserverClass : ProcessRequest.  Invalid Page Request:  Serving Default Page" + Page);
                            _contentType = "text/html";
                            // Each published file becomes one table with its title, summary,
                            // description, tags and download link.
                            IList<PublishedFile> publishedFileList = _PublishedFiles.PublishedFiles;


                            StringBuilder b = new StringBuilder();
                            b.AppendLine("<HTML><BODY>");


                            foreach (PublishedFile f in publishedFileList)
                            {
                                b.AppendLine("<TABLE border=\"4\" bordercolor=\"#808080\"frame=\"box\" rules=\"rows\" WIDTH=500>");
                                b.AppendLine("<TR><TD WIDTH=100><bold>Title:</bold></TD><TD>" + f.Title + "</TD></TR>");
                                b.AppendLine("<TR><TD><bold>Summary:</bold></TD><TD>" + f.Headline + "<TD></TR>");
                                b.AppendLine("<TR><TD><bold>Description:</bold></TD><TD>" + f.Description + "</TD></TR>");
                                b.AppendLine("<TR><TD><bold>Tags:</bold></TD><TD>");

                                // Tags are written one per line, each followed by a <br>.
                                for(int i=0;i<f.Taglist.Count;i++) 
                                {
                                    b.AppendLine(f.Taglist[i] + "<br>");
                                }
                                b.AppendLine("</TD></TR>");
                                // The download link uses the entry's own URL.
                                b.AppendLine("<TR><TD></TD><TD ALIGN=RIGHT><a href=\"" + f.URL + "\">Download Now</a></TD></TR>");
                                b.AppendLine("</TABLE>");
                                b.AppendLine("<BR>");
                                b.AppendLine("<BR>");
                            }
							b.AppendLine("</BODY></HTML>");
							responseString = b.ToString();
							// The listing replaces any previous _response, and its length sets
							// Content-Length in the header.
							_response = new MemoryStream();
							BinaryWriter responseStream = new BinaryWriter(_response);
							Encoding enc = Encoding.GetEncoding("ASCII");
							// ASCII encoding matches the header; the stream position is left at
							// its end.
							responseStream.Write(enc.GetBytes(responseString));
							return true;
                        }
                    }
                }
				// Reached for a null or empty page, or when no published list is set and the page
				// is not under "/www/".
				return false;
			}
			catch (Exception e)
			{
				// Any exception is logged and reported as an unserved request.
				Log.Exception("WebserverClass : ProcessRequest", e);
				return false;
			}
		}
	}

	
	/// <summary>
	/// Signature for handlers that receive the event source and the raw request string.
	/// </summary>
	public delegate void DelegateOnWebRequestRecieved(object source, string request);
}
