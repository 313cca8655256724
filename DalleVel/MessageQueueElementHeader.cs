/*
 * Extends System.Messaging.Message with public Reference, Source and Destination fields, which the
 * constructor sets to -1 and empty strings so none starts null.
 */
using System.Messaging;

namespace DalleVel
{
    /// <summary>
    /// Summary description for MessageQueueElementHeader.
    /// </summary>
    public class MessageQueueElementHeader : System.Messaging.Message
    {
        public long Reference;
        public string Source;
        public string Destination;


        public MessageQueueElementHeader()
        {
            Reference = -1;
            Source = "";
            Destination = "";
        }
    }
}
