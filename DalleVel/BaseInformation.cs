/*
 * Gathers application-wide settings as static fields and provides two string helpers: a timestamp
 * built from the current local time, and an IP address reformatted into fixed-width segments.
 * DefaultEncoding is the constant TransmissionPacket uses for both reading and writing packets.
 */
using System;

namespace DalleVel
{
	public static class BaseInformation
	{
        public static readonly string WebsiteURL = "http:||localhost/";

        public static readonly string EmailQueueServerLocation = @".";
        public static readonly string EmailActivationFromEmailAddress = "activation@mailhost.example";

        /// <summary>
        /// use only for queue debug - no performance impact
        /// </summary>
        public static readonly bool SaveMessageQueueMessageToDisk = true;

        //for sendmail
        public static readonly string SmtpRelay = "smtp.mailhost.example";
        public static readonly string SmtpRelayUserName = "activation@mailhost.example";
        public static readonly string SmtpRelayPassword = "<SMTP_RELAY_PASSWORD>";

        public const string DefaultEncoding = "utf-8";


        public static string GetDateTimeString()
        {
            DateTime now = DateTime.Now;
            // The result depends on the current culture. Spaces are replaced only in the date
            // part, and milliseconds are not zero-padded, so 7 ms adds one digit and 70 ms adds
            // two.
            return now.ToLongDateString().Replace(" ", "_") + now.ToLongTimeString() + now.Millisecond.ToString();
        }

        /// <summary>
        /// Splits at dots and left-pads each segment with spaces to width three: 7 becomes two
        /// spaces and then 7, 255 is unchanged, and longer segments are never cut. Dotted IPv4 text
        /// therefore compares as text in numeric order. Empty input returns empty, and null throws
        /// at the first IndexOf.
        /// </summary>
        public static string GetFixedPositionIPAddress(string IPAddress)
        {
            // take incoming IP address - work our way along it.
            string IPAddress_Wip = IPAddress;
            string IPAddress_fixed = "";

            while (IPAddress_Wip != "")
            {
                string IPAddress_Fragment;
                if (IPAddress_Wip.IndexOf('.') == -1)
                {
                    IPAddress_Fragment = IPAddress_Wip.PadLeft(3);
                    IPAddress_Wip = "";
                }
                else
                {
                    //first part
                    IPAddress_Fragment = IPAddress_Wip.Substring(0, IPAddress_Wip.IndexOf('.')).PadLeft(3) + ".";

                    // the rest
                    IPAddress_Wip = IPAddress_Wip.Substring(IPAddress_Wip.IndexOf('.') + 1);
                }

                IPAddress_fixed += IPAddress_Fragment;

            }

            return IPAddress_fixed;
        }
    }
}
