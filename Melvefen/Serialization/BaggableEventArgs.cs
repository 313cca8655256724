/*
 * Event argument types and delegates that carry an IBaggable to handlers. The processable variant
 * adds a Processed flag that a handler can set. The flag has an effect only where the code raising
 * the event checks it after the handlers return.
 */
using System;

namespace Melvefen.Serialization
{
    /// <summary>
    /// The EventArg base class for passing an IBaggable to an event handler.
    /// </summary>
    public class BaggableEventArgs : EventArgs
    {
        private IBaggable baggableObject;

        public BaggableEventArgs(IBaggable baggableObject)
        {
            this.baggableObject = baggableObject;
        }

        public IBaggable BaggableObject { get { return baggableObject; } }
    }

    /// <summary>
    /// The EventArg base class for passing an IBaggable to an event handler, but where the event handler can cancel the event
    /// </summary>
    public class ProcessableBaggableEventArgs : BaggableEventArgs
    {
        /// <summary>
        /// False until a handler sets it; nothing in these types reads it.
        /// </summary>
        private bool processed;

        public ProcessableBaggableEventArgs(IBaggable baggableObject)
            : base(baggableObject)
        { }

        /// <summary>
        /// Indicates whether the object is "processed" or not. 
        /// Event handlers should should note that it's up to the deserialization mechanism to actually recognize this flag.
        /// </summary>
        public bool Processed { get { return processed; } set { processed = value; } }
    }


    // Delegate definitions
    public delegate void BaggableEventHandler(object sender, BaggableEventArgs args);
    public delegate void ProcessableBaggableEventHandler(object sender, ProcessableBaggableEventArgs args);
}
