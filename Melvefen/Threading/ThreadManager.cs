/*
 * Tracks registered threads so a caller can block until all of them have unregistered. Registering
 * resets a manual-reset event and removing the last thread sets it, which releases
 * WaitForAllThreadsToFinish. The event starts signaled, so waiting with none registered returns at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Melvefen.Logging;

namespace Melvefen.Threading {
	public class ThreadManager {
		private List<Thread> threads = new List<Thread>();
		private ManualResetEvent waitForRunningThreads = new ManualResetEvent(true);

		public void Register() {
			Register(Thread.CurrentThread);
		}

		public void Register(string name) {
			Register(Thread.CurrentThread, name);
		}

		public void Register(Thread thread, string name) {
			// An existing name is kept, so the given name applies only to unnamed threads.
			if (thread.Name == null) {
				thread.Name = name;
			}

			Register(thread);
		}

		public void Register(Thread thread) {
			lock(threads) {
				// A duplicate is logged and ignored, so each thread needs exactly one Unregister
				// to leave the list.
				if (threads.Contains(thread)) {
					Log.Warning("ThreadManager - attempted registration of a registered thread: \"" + (thread.Name ?? "(unnamed thread)") + "\".");
				} else {
					threads.Add(thread);
					waitForRunningThreads.Reset();
				}
			}
		}

		public void Unregister() {
			Unregister(Thread.CurrentThread);
		}

		public void Unregister(Thread thread) {
			lock (threads) {
				if (!threads.Contains(thread)) {
					Log.Warning("ThreadManager - thread not found to deregister: \"" + (thread.Name ?? "(unnamed thread)") + "\".");
				} else {
					threads.Remove(thread);

					if (threads.Count == 0) {
						waitForRunningThreads.Set();
					}
				}
			}
		}

		public void WaitForAllThreadsToFinish() {
			waitForRunningThreads.WaitOne();
		}
	}
}
