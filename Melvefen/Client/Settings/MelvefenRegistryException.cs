using System;

namespace Melvefen.Client.Settings
{
	/// <summary>
	/// Melvefen Registry Exception class
	/// </summary>
	public class MelvefenRegistryException : ApplicationException
	{
		/// <summary>
		/// Only the message is kept; the inner exception that caused the failure is not attached.
		/// </summary>
		public MelvefenRegistryException(string ErrorMessage):base(ErrorMessage)
		{
		}
	}
}
