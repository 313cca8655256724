/*
 * Read-only records of a connection outcome: an endpoint paired with a state, set once in the
 * constructor and exposed through getters only. The subclass also carries an error message and,
 * optionally, the exception behind it.
 */
using System;
using System.Net;

namespace CyleRia
{
	public class ConnectionReport
	{
		private IPEndPoint address;
		private States state;
		public enum States {Unknown, Connected, ConnectionTimedOut, ConnectionRejected, ErrorOccurred, Error, Successful}
		
		public ConnectionReport (IPEndPoint address,States state)
		{
			this.address = address;
			this.state = state;
		}
		
		public IPEndPoint ConnectionAddress{ get{ return address; } }
		public States State{ get{ return state; } }
	}
	
	public class ConnectionErrorReport : ConnectionReport
	{
		private Exception ex;
		private string message;
		
		/// <summary>
		/// The message is copied from the exception's own Message.
		/// </summary>
		public ConnectionErrorReport (IPEndPoint ipEndPoint, States state, Exception ex) : base (ipEndPoint, state)
		{
			this.message = ex.Message;
			this.ex = ex;
		}
		/// <summary>
		/// This overload stores no exception, so the Exception property returns null.
		/// </summary>
		public ConnectionErrorReport (IPEndPoint ipEndPoint, States state, string message) : base (ipEndPoint, state)
		{
			this.message = message;
		}
		public ConnectionErrorReport (IPEndPoint ipEndPoint, States state, string message, Exception ex) : base (ipEndPoint, state)
		{
			this.message = message;
			this.ex = ex;
		}
		
		public Exception Exception{ get { return ex; } }
	}
}
