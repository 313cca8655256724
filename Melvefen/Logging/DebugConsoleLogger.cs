/*
 * Sends the static Log events chosen by a flag mask to the debug output, one line each with a
 * timestamp, thread and kind tag. Setting LogLevel removes all five handlers and then adds back
 * only those whose flag is set. Each handler adds its kind tag and passes the text to WriteLog.
 * Defining DEBUG here keeps the Debug.WriteLine call compiled in builds that do not define it.
 */
#define DEBUG

using System;
using System.Threading;
using System.Diagnostics;

namespace Melvefen.Logging
{
    public class DebugConsoleLogger
    {
        Log.LogMessageType logLevel;

        public DebugConsoleLogger()
        {
            // The default enables all five kinds.
            this.LogLevel = Log.LogMessageType.Debug | Log.LogMessageType.Error | Log.LogMessageType.Exception | Log.LogMessageType.Message | Log.LogMessageType.Warning;
        }

        public DebugConsoleLogger(Log.LogMessageType logLevel)
        {
            this.LogLevel = logLevel;
        }

        public Log.LogMessageType LogLevel
        {
            get { return logLevel; }
            set
            {
                logLevel = value;

                // Removing first keeps at most one subscription per event for this instance when
                // the level is set more than once, because a new delegate with the same target and
                // method matches the earlier one. A mask with none of the five flags leaves this
                // instance unsubscribed from everything.
                Log.MessageReceived -= new MessageEventHandler(Log_MessageReceived);
                Log.WarningReceived -= new MessageEventHandler(Log_WarningReceived);
                Log.ErrorReceived -= new MessageEventHandler(Log_ErrorReceived);
                Log.ExceptionReceived -= new ExceptionEventHandler(Log_ExceptionReceived);
                Log.DebugReceived -= new MessageEventHandler(Log_DebugReceived);

                // Each kind is tested on its own, so the level works as a mask: Message | Error
                // subscribes just those two.
                if ((logLevel & Log.LogMessageType.Message) == Log.LogMessageType.Message)
                    Log.MessageReceived += new MessageEventHandler(Log_MessageReceived);

                if ((logLevel & Log.LogMessageType.Warning) == Log.LogMessageType.Warning)
                    Log.WarningReceived += new MessageEventHandler(Log_WarningReceived);

                if ((logLevel & Log.LogMessageType.Error) == Log.LogMessageType.Error)
                    Log.ErrorReceived += new MessageEventHandler(Log_ErrorReceived);

                if ((logLevel & Log.LogMessageType.Exception) == Log.LogMessageType.Exception)
                    Log.ExceptionReceived += new ExceptionEventHandler(Log_ExceptionReceived);

                if ((logLevel & Log.LogMessageType.Debug) == Log.LogMessageType.Debug)
                    Log.DebugReceived += new MessageEventHandler(Log_DebugReceived);
            }
        }

        void Log_MessageReceived(string message)
        {
            this.WriteLog("{message}" + message);
        }

        void Log_WarningReceived(string message)
        {
            this.WriteLog("{warning}" + message);
        }

        void Log_ExceptionReceived(string message, Exception ex)
        {
            // The exception text goes on the lines after the message, separated by CRLF.
            this.WriteLog("{exception}" + message + "\r\n" + ex.ToString());
        }

        void Log_DebugReceived(string message)
        {
            this.WriteLog("{debug}" + message);
        }

        void Log_ErrorReceived(string message)
        {
            this.WriteLog("{error}" + message);
        }

        void WriteLog(string message)
        {
            // Both parts follow the current culture's date and time formats.
            string timeStamp = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString();

            // получаем имя текущего потока, из которого происходил вызов метода
            String thread = ""; string t = Thread.CurrentThread.Name; int h = Thread.CurrentThread.GetHashCode();
            // An unnamed thread shows only the hash, as "{12}", and a thread named Worker shows
            // "Worker{12}".
            if (t != null) thread = t; thread += "{" + h + "}";

            // An error could appear as "<date> <time>:Worker{12}:{error}disk full".
            Debug.WriteLine(timeStamp + ":" + thread + ":" + message);
        }
    }
}
