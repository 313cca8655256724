/*
 * Carries a listener event's message text and an optional exception alongside the endpoint given
 * to ListenerEventArgs. Both values are fixed at construction and exposed read-only.
 */
namespace CyleRia {
    using System;
    using System.Net;

    public class ListenerMessageEventArgs : ListenerEventArgs {
        private Exception exception;
        private string message;

        public ListenerMessageEventArgs(IPEndPoint ipEndPoint, string message, Exception exception) : base(ipEndPoint) {
            this.exception = exception;
            this.message = message;
        }

        public Exception Exception {
            get { return exception; }
        }

        public string Message {
            get { return message; }
        }
    }
}
