using System;
using System.Collections.Generic;
using CyleRia;

using Melvefen.Logging;

namespace CyleRia.AccessPoint
{
	/// <summary>
	/// This class exists to manage the threads for callback requests.
	/// For this application, sharing a thread pool between multiple tasks is
    /// a really bad idea.  This class spawns a new thread for each request,
    /// and then throws them all away.
	/// </summary>
	class CallbackManager : IDisposable
	{
		/// <summary>
		/// Shared between AddCallback and the callback threads that raise Finished. Every access
		/// outside Dispose takes a lock on this list.
		/// </summary>
		List<Callback> callbacks = new List<Callback>();


		#region Constructor and Dispose logic
		public CallbackManager()
		{

		}

		/// <summary>
		/// A helper method that does all the callback requests are made through.
		/// It creates the callback, adds it to the Callback Manager, and starts
		/// its thread.
		/// </summary>
		/// <param name="accessPointConnection"></param>
		/// <param name="clientInfo"></param>
		public void AddCallback(AccessPointConnection accessPointConnection, ClientInfo clientInfo)
		{
            // Once disposed, new requests are logged and dropped instead of started.
            if (isDisposed)
            {
                Log.Warning("CallbackManager.AddCallback(): Callback Manager is disposed");
                return;
            }

			Callback callback = new Callback(accessPointConnection, clientInfo);
			// Subscribe before Start so that a callback which finishes at once still removes
			// itself.
			callback.Finished += new EventHandler(callback_Finished);
			// Add before Start. Otherwise Finished could fire on the callback thread before the
			// entry exists, and the not-in-list warning would be hit.
			lock (callbacks)
				callbacks.Add(callback);
			callback.Start();
		}

		/// <summary>
		/// A callback says it has finished. So the CallbackManager cleans it up.
		/// The CallbackManager doesn't explicitly Abort the callback, because
		/// it will itself detect when it has finished. Aborting the thread here
		/// would not be correct.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void callback_Finished(object sender, EventArgs e)
		{
			// Runs on the callback's own thread, not on the thread that called AddCallback.
			Callback callback = sender as Callback;
			lock (callbacks)
			{
				// A missing entry only logs a warning and never throws.
				if (callbacks.Contains(callback))
					callbacks.Remove(callback);
				else
					Log.Warning("Callback has finished, but isn't in the CallbackManager's list of callbacks.");
			}
		}

		#endregion


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// This section is standard with the Dispose Pattern, refer to a VERY good
		/// source about the Dispose Pattern first for a better understanding.
		/// </summary>
		protected void Dispose(bool isDisposing)
		{
			if (isDisposed)
				return;

			if (isDisposing)
			{
                //before setting callbacks to null, call dispose on each callback
                Callback[] callbacksCopy = callbacks.ToArray();
                // Works on a copy so the list is not enumerated while a Finished handler removes
                // entries.
                foreach (Callback callback in callbacksCopy)
                {
                    callback.Dispose();
                }
				// dispose managed resources
				callbacks.Clear();
				callbacks = null;
			}

			isDisposed = true;
		}


		bool isDisposed;

		#endregion
	}
}
