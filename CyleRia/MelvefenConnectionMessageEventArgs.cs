/*
 * Pairs a deserialized baggable message with where it came from: the wrapper for messages read by
 * ProcessMelvefenConnection, or the bare Connection2 for those read by ProcessConnection. Handlers
 * receive either one through the common ProcessableBaggableEventArgs type.
 */
using Melvefen.Serialization;

namespace CyleRia
{
    public class MelvefenConnectionMessageEventArgs : ProcessableBaggableEventArgs
    {
        private MelvefenConnection melvefenConnection;

        public MelvefenConnectionMessageEventArgs(IBaggable baggableObject, MelvefenConnection melvefenConnection)
            : base(baggableObject)
        {
            this.melvefenConnection = melvefenConnection;
        }

        public MelvefenConnection MelvefenConnection
        {
            get
            {
                return melvefenConnection;
            }
        }
    }

    public class ConnectionMessageEventArgs : ProcessableBaggableEventArgs
    {
        private Connection2 connection;

        public ConnectionMessageEventArgs(IBaggable baggableObject, Connection2 connection) : base(baggableObject) 
        {
            this.connection = connection;
        }

        public Connection2 Connection
        {
            get
            {
                return connection;
            }
        }
    }
}
