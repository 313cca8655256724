/*
 * Converts between raw bytes and a text packet made of header lines and a body. The byte
 * constructor decodes the buffer with DefaultEncoding and reads newline-separated headers up to
 * the first blank line. It fills its fields from the headers it recognises and keeps the text
 * after that line as Data. ToArray writes a POST line, fixed headers, a blank line and Data, then
 * encodes them. Because its headers are the ones the constructor recognises, destination, key,
 * encoding, message type and Data survive a round trip, apart from surrounding whitespace.
 */
using System;
using System.IO;
using System.Text;

namespace DalleVel
{
    public class TransmissionPacket
    {
        /// <summary>
        /// The byte constructor leaves these empty strings in place when a header is missing; the
        /// parameterless constructor overwrites them.
        /// </summary>
        private string _data = "";
        private string _destination = "";
        private string _encryptionKey = "";
        private string _encodingMethod = "";
        private long _datalength;
        private string _pageRequested = "";
        /// <summary>
        /// Stays Melvefen (0) unless a User-Agent or IziMiClient header appears; the last such
        /// header seen wins.
        /// </summary>
        private RequestType _request_Type;
        private PacketType _packettype;

        public enum RequestType
        {
            Melvefen,
            Web,
            AccessPoint
        }

        public PacketType Packettype
        {
            get { return _packettype; }
            set { _packettype = value; }
        }

        public string PageRequested
        {
            get { return _pageRequested; }
            set { _pageRequested = value; }
        }

        public RequestType Request_Type
        {
            get { return _request_Type; }
            set { _request_Type = value; }
        }


        public long Datalength
        {
            get { return _datalength; }
            set { _datalength = value; }
        }


        public TransmissionPacket()
        {
            _data = "";
            _destination = "0.0.0.0";
            _encryptionKey = "Sneaky";
            _encodingMethod = "Very";
        }

        public TransmissionPacket(Byte[] InputStream)
        {
            Encoding encoding = Encoding.GetEncoding(BaseInformation.DefaultEncoding);

            //need to account for something might go wrong with the encoding
            //such as a smiley face.
            string packetHeader = encoding.GetString(InputStream, 0, InputStream.Length);
            string packetHeader_line_wip = "";
            string packetHeader_value_wip = "";
            // startIndex marks the next newline and oldIndex the previous one; oldIndex starts at
            // -1 so the first line begins at offset 0.
            int startIndex = packetHeader.IndexOf("\n");
            int oldIndex = -1;
            bool headersEnded = false;

            do
            {
                if (startIndex >= 0 && headersEnded == false)
                {
                    // Drops a trailing carriage return so CRLF and LF input parse alike.
                    packetHeader_line_wip = packetHeader.Substring(oldIndex + 1, startIndex - (oldIndex + 1)).TrimEnd('\r');
                    oldIndex = startIndex;
                    // If no blank line ever appears, the loop stops at the last newline, and text
                    // after it is neither parsed nor stored as Data.
                    startIndex = packetHeader.IndexOf("\n", startIndex + 1);
                }
                else
                {
                    packetHeader_line_wip = "";
                    // Reached once headers have ended or no newline remains; with no newline at
                    // all, the whole input becomes Data.
                    this._data = packetHeader.Substring(oldIndex + 1);
                    startIndex = -1;
                }

                try
                {
                    // Splits at the first space, so "Destination: host" gives the key DESTINATION:
                    // and the value host. A line without a space makes Substring throw, which is
                    // caught: the key stays as the original line in its original case, and the
                    // value is not updated.
                    packetHeader_value_wip = packetHeader_line_wip.Substring(packetHeader_line_wip.IndexOf(" ")).Trim();
                    packetHeader_line_wip = packetHeader_line_wip.Substring(0, packetHeader_line_wip.IndexOf(" ")).ToUpper().Trim();
                }
                catch (Exception)
                {
                }

                if (headersEnded == false)
                {
                    switch (packetHeader_line_wip)
                    {
                        //incoming web request.
                        case "GET":
                        case "POST":
                        case "HEAD":
                            try
                            {
                                // Keeps the text up to the next space, upper-cased, so "GET /Page
                                // HTTP/1.1" gives /PAGE. When there is no further space, as in
                                // ToArray's own POST line, the page becomes /.
                                _pageRequested = packetHeader_value_wip.Substring(0, packetHeader_value_wip.IndexOf(" ")).ToUpper().Trim();
                            }
                            catch (Exception)
                            {
                                _pageRequested = "/";
                            }
                            break;

                        case "DESTINATION:":
                            try
                            {
                                _destination = packetHeader_value_wip.Substring(0, packetHeader_value_wip.IndexOf(" ")).Trim();
                            }
                            catch (Exception)
                            {
                                _destination = packetHeader_value_wip;
                            }
                            break;

                        case "ENCRYPTION-KEY:":
                            _encryptionKey = packetHeader_value_wip;
                            break;

                        case "ENCODING:":
                            _encodingMethod = packetHeader_value_wip;
                            break;

                        case "DATA-LENGTH:":
                            // This is not caught, so a non-numeric value throws out of the
                            // constructor.
                            _datalength = long.Parse(packetHeader_value_wip);
                            break;

                        case "USER-AGENT:":
                            _request_Type = RequestType.Web;
                            break;

                        case "MESSAGE-TYPE:":
                            // Accepts a member name or the number ToArray writes; other text
                            // throws out of the constructor.
                            _packettype = (PacketType)Enum.Parse(typeof(PacketType), packetHeader_value_wip);
                            break;

                        case "IZIMICLIENT:":
                            _request_Type = RequestType.AccessPoint;
                            break;

                        //the rest of the headers
                        //we dont really care, not going to pad the exe too much...
                        default:
                            break;

                        case "":
                            //loops around the while loop n' doesnt care about anything after it
                            headersEnded = true;
                            // The body begins right after the blank line; the next pass takes the
                            // else branch and ends the loop.
                            this._data = packetHeader.Substring(oldIndex + 1);
                            break;
                    }
                }
            } while (startIndex >= 0);

        }

        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public string Destination
        {
            get { return _destination; }
            set { _destination = value; }
        }

        public string EncryptionKey
        {
            get { return _encryptionKey; }
            set { _encryptionKey = value; }
        }

        public string EncodingMethod
        {
            get { return _encodingMethod; }
            set { _encodingMethod = value; }
        }

        public Byte[] ToArray()
        {
            Encoding encoding = System.Text.Encoding.GetEncoding(BaseInformation.DefaultEncoding); // bytes at a time.
            string outputText = "";
            string delimiter = "\n";

            // Three random numbers are concatenated into the path, so the request line varies
            // between calls while only the host comes from Destination.
            Random random = new Random();

            StringBuilder story = new StringBuilder();
            story.Append("POST http://");
            story.Append(_destination);
            story.Append("/");
            story.Append(random.Next(int.MaxValue).ToString());
            story.Append(random.Next(int.MaxValue).ToString());
            story.Append(random.Next(int.MaxValue).ToString());
            story.Append("/fetch.aspx");
            story.Append(delimiter);

            story.Append("Accept: */*");
            story.Append(delimiter);

            story.Append("Content-type: Client");
            story.Append(delimiter);

            story.Append("Host: ");
            story.Append(_destination);
            story.Append(delimiter);

            story.Append("Destination: ");
            story.Append(_destination);
            story.Append(delimiter);

            story.Append("Encryption-key: ");
            story.Append(_encryptionKey);
            story.Append(delimiter);

            story.Append("Encoding: ");
            story.Append(_encodingMethod);
            story.Append(delimiter);

            story.Append("Data-length: ");
            // Writes the character count of Data, which differs from the encoded byte count when
            // Data holds non-ASCII characters.
            story.Append(_data.Length);
            story.Append(delimiter);

            story.Append("Message-type: ");
            story.Append(((int)this._packettype).ToString());
            story.Append(delimiter);

            // This empty line is what the byte constructor treats as the end of the headers.
            story.Append(delimiter);
            story.Append(_data);

            outputText = story.ToString();

            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter sw = new BinaryWriter(new BufferedStream(memoryStream));

            sw.Write(encoding.GetBytes(outputText));

            // Pushes buffered bytes through the BufferedStream into the MemoryStream; without
            // this, ToArray could return a truncated packet.
            sw.Flush();

            return memoryStream.ToArray();

        }
    }
}
