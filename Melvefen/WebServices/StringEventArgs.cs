using System;

namespace Melvefen.WebServices
{
    /// <summary>
    /// Represents event arguments which contains a simple String. This allows string to be
    /// send as event data. 
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so every handler of one event reads the same text.
        /// </summary>
        private string message;

        /// <summary>
        /// Initialization constructor
        /// </summary>
        /// <param name="message">Text message</param>
        public StringEventArgs(string message)
        {
            // No null check, so a null message is stored and later returned by Message as null.
            this.message = message;
        }

        /// <summary>
        /// Text message.
        /// </summary>
        public string Message
        {
            get { return message; }
        }
    }
}
