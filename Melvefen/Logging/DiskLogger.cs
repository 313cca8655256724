using System;
using Melvefen.Logging;
using System.IO;
using System.Threading;
using System.Text;
using System.Reflection;
using System.Configuration;

namespace Melvefen.Logging
{
	public class DiskLogger : IDisposable
	{
		const string DEFAULT_LOG_DIRECTORY = "Logs";

		LoggerBuffer loggerBuffer = new LoggerBuffer();
		string relativeLogFileDirectory = DEFAULT_LOG_DIRECTORY;
		TimeSpan loggingTimeInterval = TimeSpan.FromSeconds(10);

		Log.LogMessageType DEFAULT_LOG_LEVEL = Log.LogMessageType.Error | Log.LogMessageType.Exception | Log.LogMessageType.Warning;
		Thread loggingThread;
		bool isDisposed = false;
		FileStream logFileStream = null;
		bool isRunning = false;

		public DiskLogger()
		{
			bool logLevelParamSet = false;
			string logLevelString = null;
			try
			{
				logLevelString = ConfigurationManager.AppSettings.Get("DiskLoggerLogLevel");
				if (logLevelString != null)
				{
					string[] logLevelSplit = logLevelString.Split("|".ToCharArray());
					Log.LogMessageType logLevel = Log.LogMessageType.None;
					foreach (string logLevelParameter in logLevelSplit)
					{
						// The first name sets the flags and later names are OR'ed in, so "A|B"
						// enables both. An unknown name makes Enum.Parse throw, and the default
						// level is used instead.
						if (logLevel == Log.LogMessageType.None)
							logLevel = (Log.LogMessageType)Enum.Parse(typeof(Log.LogMessageType), logLevelParameter);
						else
							logLevel |= (Log.LogMessageType)Enum.Parse(typeof(Log.LogMessageType), logLevelParameter);
					}
					LogLevel = logLevel;
					logLevelParamSet = true;
				}
			}
			catch (ThreadAbortException) { return; }
			catch (Exception ex)
			{
				Log.Exception("Exception whilst trying to set the LogLevel to \"" + logLevelString + "\"", ex);
			}

			if (!logLevelParamSet)
				LogLevel = DEFAULT_LOG_LEVEL;
		}

		/// <summary>
		///		Set this to specify which types of messages to log.
		/// </summary>
		public Log.LogMessageType LogLevel
		{
			get { return loggerBuffer.LogLevel; }
			set { loggerBuffer.LogLevel = value; }
		}


		~DiskLogger()
		{
			Dispose(false);
		}

		public string LogFileDirectory
		{
			get { return relativeLogFileDirectory; }
			set
			{
				relativeLogFileDirectory = value;
			}
		}

		public void Start()
		{
			// A second Start while running does nothing.
			if (isRunning)
				return;

			isRunning = true;
			loggingThread = new Thread(ContinueToWriteToDisk);
			loggingThread.IsBackground = true;
			loggingThread.Name = "DiskLogger Thread";
			loggingThread.Start();
		}

		public void Stop()
		{
			if (!isRunning)
				return;

			// Only clears the flag. The thread does its final write and exits on its own.
			isRunning = false;
		}

		/// <summary>
		///		Specify with this parameter how often logging information should be
		///		stored to disk. The default value is 10 seconds.
		/// </summary>
		public TimeSpan LoggingTimeInterval
		{
			get { return loggingTimeInterval; }
			set { loggingTimeInterval = value; }
		}


		/// <summary>
		///		Continues to call WriteLogToDisk, which writes
		///		any items that have accumulated.
		///		This is supposed to be used in its own thread.
		///		Returns when this functionality has been stopped.
		/// </summary>
		void ContinueToWriteToDisk()
		{
			while (isRunning)
			{
				WriteLogToDisk();

				// wait loggingTimeInterval seconds
				if (isRunning)
				{
					DateTime endTime = DateTime.Now.Add(loggingTimeInterval);
					// Sleeps in 500 ms slices so that Stop or Dispose is noticed within about half
					// a second, not after a whole interval.
					while (isRunning && DateTime.Now < endTime)
						Thread.Sleep(500);
				}
			}

			// write whatever's left
			WriteLogToDisk();
		}

		
		public void WriteLogToDisk()
		{
			// Serialises the background thread with outside callers, since both use the shared
			// logFileStream field.
			lock (this)
			{
				// read log items from the buffer - return if there are none.
				string logString = GetLogString();
				if (logString == null)
					return;

				// write the log items to disk.
				bool haveWrittenLogString = false;
				while (!haveWrittenLogString)
				{
					TextWriter tw = null;
					try
					{
						logFileStream = GetLogFileFileStream();
						if (logFileStream == null)
							return;

						tw = new StreamWriter(logFileStream);
						tw.Write(logString);

						haveWrittenLogString = true;
					}
					catch (ThreadAbortException)
					{
						return;
					}
					catch (Exception)
					{
						return;
					}
					finally
					{
						if (tw != null)
						{
							try
							{
								tw.Close();
								tw.Dispose();
							}
							catch (Exception)
							{
							}
						}

						if (logFileStream != null)
						{
							try
							{
								// The file is closed after every batch, so it is not held open
								// between intervals. It is opened with FileShare.None.
								logFileStream.Close();
								logFileStream.Dispose();
								logFileStream = null;
							}
							catch (Exception)
							{
							}
						}
					}
				}
			}
		}

		FileStream GetLogFileFileStream()
		{
			bool newFilenameNeeded = false;
			while (logFileStream == null)
			{
				try
				{
					string logFilename = GetLogFilename(newFilenameNeeded);
					if (logFilename == null)
						return null;

					// open the file
					logFileStream = File.Open(logFilename, FileMode.Append, FileAccess.Write, FileShare.None);
				}
				catch (ThreadAbortException)
				{
					return null;
				}
				catch (Exception)
				{
					// Marks the next GetLogFilename call to skip existing files, so a locked file
					// is left for a new suffixed one. If that new file cannot be opened either, the
					// failure lasts (e.g. no write permission) and null is returned.
					if (newFilenameNeeded)
						return null;
					newFilenameNeeded = true;
					try
					{
						if (logFileStream != null)
							logFileStream.Dispose();
					}
					catch (Exception) { }
				}
			}

			return logFileStream;
		}
		

		string GetLogFilename(bool newFilenameNeeded)
		{
			string directory = GetLogDirectory();
			if (directory == null)
				return null;

			bool haveFoundFilename = false;
			string filename = null;

			DateTime now = DateTime.Now;
			int count = 0;
			while (!haveFoundFilename)
			{
				// The hour is followed by "00", so 09 gives "0900", and a retry gives
				// "0900(1).txt".
				filename = directory + "\\" + "log " + now.ToString("yyyy-MM-dd HH") + "00";
				if (count > 0)
					filename += "(" + count + ")";
				filename += ".txt";

				// Only after an open has failed does an existing file push the name on to "(1)",
				// "(2)" and so on; otherwise the current hour's file is appended to.
				if (File.Exists(filename) && newFilenameNeeded != false)
					count++;
				else
					haveFoundFilename = true;
			}

			return filename;
		}

		/// <summary>
		///		Returns the folder to store logging information
		///		and makes sure it exists.
		/// </summary>
		string GetLogDirectory()
		{
			string serviceDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string directory = null;

			int count = 0;
			bool haveFoundDirectory = false;
			// Tries the folder name, then the name with "(1)" up to "(99)" beside the executing
			// assembly. An existing folder is used as it is.
			while (!haveFoundDirectory && count < 100)
			{
				directory = serviceDirectory + "\\" + relativeLogFileDirectory;
				if (count > 0)
					directory += "(" + count + ")";

				if (Directory.Exists(directory))
				{
					haveFoundDirectory = true;
				}
				else
				{
					try
					{
						Directory.CreateDirectory(directory);
						return directory;
					}
					catch (Exception) { count++; }
				}
			}

			return directory;
		}

		/// <summary>
		///		Returns the log items that have accumulated
		///		since the last time this function was called.
		///		Returns null if there are none.
		/// </summary>
		string GetLogString()
		{
			LogItem[] logItems = loggerBuffer.GetLogItems();
			if (logItems.Length == 0)
				return null;

			StringBuilder sb = new StringBuilder();
			foreach (LogItem logItem in logItems)
			{
				sb.Append("<Log ts=\"");
				sb.Append(logItem.TimeStamp);
				sb.Append("\" th=\"");
				sb.Append(logItem.ThreadString);
				sb.Append("\" mt=\"");
				sb.Append(logItem.MessageType);
				sb.Append("\">");
				sb.Append(logItem.Message);
				sb.Append("</Log>\r\n");
			}
			return sb.ToString();
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool isDisposing)
		{
			// Cleared first so the writer loop exits during the join.
			isRunning = false;
			if (!isDisposed)
			{
				if (loggingThread != null)
				{
					if (loggingThread.IsAlive)
						loggingThread.Join(loggingTimeInterval.Add(TimeSpan.FromSeconds(30)));

					if (loggingThread.IsAlive)
						loggingThread.Abort();
				}

				isDisposed = true;
			}

			if (logFileStream != null)
			{
				logFileStream.Close();
				logFileStream.Dispose();
				logFileStream = null;
			}

			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
