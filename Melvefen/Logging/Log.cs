/*
 * Routes log text to subscribers through five static events, one per kind: message, warning,
 * debug, error and exception. Code subscribes through the events, and the Message, Warning, Error,
 * Debug and Exception methods invoke the matching delegate; with no subscriber the text is
 * dropped. Subscribing and unsubscribing are serialized under one lock, while raising reads a
 * snapshot without locking. A shared counter also hands out increasing numbers.
 */
using System;
using System.Threading;

namespace Melvefen.Logging
{
    public static class Log
    {
        private static MessageEventHandler messageHandler;
        private static MessageEventHandler warningHandler;
        private static MessageEventHandler debugHandler;
        private static MessageEventHandler errorHandler;
        
        private static ExceptionEventHandler exceptionHandler;
        
        /// <summary>
        /// GetUniqueNumber increments this before returning it, so the first value handed out is
        /// 101, then 102, and so on.
        /// </summary>
        private static long uniqueNumber = 100; 

        /// <summary>
        /// Each member is a separate bit, so kinds can be combined; for example, Error | Warning
        /// gives 18, and None (0) means no kind.
        /// </summary>
        [Flags]
        public enum LogMessageType
        {
            None = 0,
            Debug = 1,
            Error = 2,
            Exception=4,
            Message=8,
            Warning=16
        }

        public static event MessageEventHandler MessageReceived
        {
            // Synchronized on a static accessor locks the Log type itself, so adds and removes
            // across all five events run one at a time. Combining creates a new delegate that
            // replaces the field, which is why raisers can safely use a copy.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { messageHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { messageHandler -= value; }
        }

        public static event MessageEventHandler WarningReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { warningHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { warningHandler -= value; }
        }

        public static event MessageEventHandler DebugReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { debugHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { debugHandler -= value; }
        }

        public static event MessageEventHandler ErrorReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { errorHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { errorHandler -= value; }
        }
        
        public static event ExceptionEventHandler ExceptionReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add { exceptionHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove { exceptionHandler -= value; }
        }

        /// <summary>
        /// Listeners run synchronously on the caller's thread in subscription order. If one throws,
        /// the exception reaches the caller and later listeners are skipped.
        /// </summary>
        public static void Message(string s)
        {
            // The field is read once, so a listener removed on another thread between the check
            // and the call cannot leave it null.
            MessageEventHandler handler = messageHandler;
            if (handler != null)
                handler(s);
        }

        public static void Warning(string s)
        {
            MessageEventHandler handler = warningHandler;
            if (handler != null)
                handler(s);
        }

        public static void Error(string s)
        {
            MessageEventHandler handler = errorHandler;
            if (handler != null)
                handler(s);
        }

        /// <summary>
        /// Uses the same snapshot pattern as Message and passes both the text and the exception
        /// object unchanged to every listener.
        /// </summary>
        public static void Exception(string s, Exception ex)
        {
            ExceptionEventHandler handler = exceptionHandler;
            if (handler != null)
                handler(s, ex);
        }

        public static void Debug(string s)
        {
            MessageEventHandler handler = debugHandler;
            if (handler != null)
                handler(s);
        }

        /// <summary>
        /// Interlocked.Increment gives each concurrent caller a distinct value without a lock. Past
        /// long.MaxValue it wraps to long.MinValue.
        /// </summary>
        public static long GetUniqueNumber()
        {
            return Interlocked.Increment(ref uniqueNumber);
        }
    }
}
