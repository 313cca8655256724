/*
 * Marks a ConnectionException raised because the Connection2 it names was already closed.
 * Connection2 throws it when a read, write or UseConnection call comes after Close.
 */
namespace CyleRia {
    using System;

    public class ConnectionClosedException : ConnectionException {
        public ConnectionClosedException(Connection2 connection)
            : base(connection) {
        }

        public ConnectionClosedException(Connection2 connection, string message)
            : base(connection, message) {
        }

        public ConnectionClosedException(Connection2 connection, string message, Exception innerException)
            : base(connection, message, innerException) {
        }
    }
}
