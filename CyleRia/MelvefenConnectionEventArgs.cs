/*
 * Carries the MelvefenConnection that a MelvefenConnectionManager raises its Added and Removed
 * events for.
 */
using System;

namespace CyleRia
{
    public class MelvefenConnectionEventArgs : EventArgs
    {
        private MelvefenConnection melvefenConnection;

        public MelvefenConnectionEventArgs(MelvefenConnection melvefenConnection)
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
}
