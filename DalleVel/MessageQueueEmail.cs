/*
 * Declares a serializable email whose public fields hold the body, recipients, sender, subject and
 * label, with BodyType choosing text or HTML. AsText is 0, so it is the default.
 */
using System;

namespace DalleVel
{
    public enum BodyType
    {
        AsText,
        AsHTML
    };
    /// <summary>
    /// Summary description for MessageQueueEmail.
    /// </summary>
    [Serializable]
    public class MessageQueueEmail
    {
        public string Body;
        public BodyType BodyType;
        public string To;
        public string CC;
        public string BCC;
        public string From;
        public string Subject;
        public string Label;
    }
}
