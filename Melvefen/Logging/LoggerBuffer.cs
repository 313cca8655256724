using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Melvefen.Logging
{
	/// <summary>
	/// Contains as log buffer that keeps track of unsent log messages
	/// </summary>
	public class LoggerBuffer
	{
		#region Private Members
		private Log.LogMessageType logLevel;
		/// <summary>
		/// The capacity is only preallocated; the list keeps growing without limit until
		/// GetLogItems drains it.
		/// </summary>
		private List<LogItem> logItems = new List<LogItem>(10000);
		#endregion

		#region Constructors
		/// <summary>
		/// Message and Debug messages are not buffered until LogLevel is set to include them.
		/// </summary>
		public LoggerBuffer()
		{
			// Start logging
			this.LogLevel = Log.LogMessageType.Error | Log.LogMessageType.Exception | Log.LogMessageType.Warning;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The LogLevel monitored by the LoggerBuffer
		/// </summary>
		public Log.LogMessageType LogLevel
		{
			get
			{
				return this.logLevel;
			}
			set
			{
				this.logLevel = value;

				// Remove existing event handlers as we might be changing log levels
				Log.MessageReceived -= new MessageEventHandler(Log_MessageReceived);
				// Removing a fresh delegate works because delegates compare equal by target and
				// method, and removing one never added does nothing, so repeated sets never attach
				// a handler twice.
				Log.WarningReceived -= new MessageEventHandler(Log_WarningReceived);
				Log.ErrorReceived -= new MessageEventHandler(Log_ErrorReceived);
				Log.ExceptionReceived -= new ExceptionEventHandler(Log_ExceptionReceived);
				Log.DebugReceived -= new MessageEventHandler(Log_DebugReceived);

				// Recreate using new ones
				if ((this.logLevel & Log.LogMessageType.Message) == Log.LogMessageType.Message)
				{
					// The static event holds a reference to this buffer, keeping it alive while
					// subscribed.
					Log.MessageReceived += new MessageEventHandler(Log_MessageReceived);
				}

				if ((this.logLevel & Log.LogMessageType.Warning) == Log.LogMessageType.Warning)
				{
					Log.WarningReceived += new MessageEventHandler(Log_WarningReceived);
				}

				if ((this.logLevel & Log.LogMessageType.Error) == Log.LogMessageType.Error)
				{
					Log.ErrorReceived += new MessageEventHandler(Log_ErrorReceived);
				}

				if ((this.logLevel & Log.LogMessageType.Exception) == Log.LogMessageType.Exception)
				{
					Log.ExceptionReceived += new ExceptionEventHandler(Log_ExceptionReceived);
				}

				if ((this.logLevel & Log.LogMessageType.Debug) == Log.LogMessageType.Debug)
				{
					Log.DebugReceived += new MessageEventHandler(Log_DebugReceived);
				}
			}
		}
		#endregion

		#region Private Methods
		private void Log_MessageReceived(string message)
		{
			AddToLog(Log.LogMessageType.Message, message);
		}

		private void Log_WarningReceived(string message)
		{
			AddToLog(Log.LogMessageType.Warning, message);
		}

		private void Log_ExceptionReceived(string message, Exception ex)
		{
			StringBuilder exceptionMessage = new StringBuilder();
			exceptionMessage.Append(message);
			exceptionMessage.Append("\nException:\n");
			exceptionMessage.Append(ex.ToString());
			AddToLog(Log.LogMessageType.Exception, exceptionMessage.ToString());
		}

		private void Log_DebugReceived(string message)
		{
			AddToLog(Log.LogMessageType.Debug, message);
		}

		private void Log_ErrorReceived(string message)
		{
			AddToLog(Log.LogMessageType.Error, message);
		}

		/// <summary>
		/// Creates the LogItem to add into the list
		/// </summary>
		/// <param name="messageType">The type of this log message</param>
		/// <param name="message">The message for this LogItem</param>
		private void AddToLog(Log.LogMessageType messageType, string message)
		{
			// Both parts use the current culture's formats.
			string timeStamp = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString();
			// An unnamed thread gives just the hash in braces, e.g. "{12}"; a named one gives
			// "Worker{12}".
			string threadString = (Thread.CurrentThread.Name == null ? "" : Thread.CurrentThread.Name) + "{" + Thread.CurrentThread.GetHashCode() + "}";

			lock(this.logItems)
			{
				this.logItems.Add(new LogItem(timeStamp, threadString, messageType, message));
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns an array of all the LogItems in the buffer
		/// </summary>
		public LogItem[] GetLogItems()
		{
			LogItem[] ret;

			lock(this.logItems)
			{
				// Copy and clear happen under one lock, so each message lands in exactly one
				// batch; an empty buffer yields an empty array.
				ret = this.logItems.ToArray();
				this.logItems.Clear();
			}

			return ret;
		}
		#endregion
	}

	public struct LogItem
	{
		public string TimeStamp;
		public string ThreadString;
		public Log.LogMessageType MessageType;
		public string Message;

		public LogItem(string timeStamp, string threadString, Log.LogMessageType messageType, string message)
		{
			this.TimeStamp = timeStamp;
			this.ThreadString = threadString;
			this.MessageType = messageType;
			this.Message = message;
		}
	}
}
