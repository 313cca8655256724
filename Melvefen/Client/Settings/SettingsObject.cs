using System;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;

namespace Melvefen.Client.Settings
{
	/// <summary>
	/// Base class that reads and writes settings under the product's registry root.
	/// </summary>
	public class SettingsObject
	{
		// We use a single protected root to store our settings. Subs may vary based on type of Settings Object (AppSettings-Uses ApplicationRegistryRoot, UserSettingsObject uses UserRegistryRoot)
		private const string _ProductRoot="Software\\MelvefenSN\\";
		// We must keep track of which root we are using
		public RegistryKey RootKey;



		/// <summary>
		/// This will encode a string using base64 encoding
		/// </summary>
		/// <param name="data">String to encode</param>
		/// <returns>Encoded string</returns>
		private string base64Encode(string data) 
		{
			try
			{
				byte[] encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
				string encodedData = Convert.ToBase64String(encData_byte);
				return encodedData;
			}
			catch 
			{
				// A null input throws and ends up here, so StoreEncoded stores an empty string for
				// null.
				return "";
			}
		}


		/// <summary>
		/// This will decode an encoded string using base64 decoding
		/// </summary>
		/// <param name="data">Encoded string</param>
		/// <returns>Decoded string</returns>
		private string base64Decode(string data)
		{
			try
			{
				System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
				System.Text.Decoder utf8Decode = encoder.GetDecoder();

				byte[] todecode_byte = Convert.FromBase64String(data);
				// The count must be taken first so the char buffer is exactly the decoded length;
				// for example "aGk=" gives 2 bytes and 2 chars, "hi".
				int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
				char[] decoded_char = new char[charCount];
				utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
				string result = new String(decoded_char);
				return result;
			}
			catch
			{
				// Malformed Base64 also returns an empty string rather than the default value.
				return "";
			}
		}

		/// <summary>
		/// SetApplicationStartup allows you set the application to load upon startup.  Use this sparingly.
		/// </summary>
		/// <param name="AppName">Name of the application component in Run= (i.e. Notify for notify.exe)</param>
		/// <param name="AppPath">Full path to the application including drive and extension</param>
		/// <param name="AddtoRegistry">If true we will add it to the registry, false we will remove it</param>
		public void SetApplicationStartup(string AppName, string AppPath, bool AddtoRegistry)
		{
			if(RootKey != null) 
			{
				try 
				{
					string WinRoot="Software\\Microsoft\\Windows\\CurrentVersion\\Run";
					// The Run key is opened under RootKey, so for AppSettingsObject it affects
					// every user and for UsersettingsObject only the current user; failures are
					// swallowed.
					RegistryKey Key = RootKey.OpenSubKey(WinRoot,true);
					if(Key==null) 
					{
						Key = RootKey.CreateSubKey(WinRoot);
					}
					if(AddtoRegistry) 
					{
						Key.SetValue(AppName,AppPath,RegistryValueKind.String);
					} 
					else 
					{
						// DeleteValue without the second argument throws when the entry is absent;
						// the empty catch below means removing a program that was never added has
						// no effect.
						Key.DeleteValue(AppName);
					}
					Key.Close();
				} 
				catch 
				{}
			}
		}


		/// <summary>
		/// StoreValue provides the actual storage routine. This is private because it can't store Enums in a useful way.
		/// I protect them because we don't want anyone to write to registry as a generic repository. All entries
		/// are stored below the "_ProductRoot" prefix.
		/// </summary>
		/// <param name="KeyName">Key name</param>
		/// <param name="ValueName">Name of a particular entry</param>
		/// <param name="Value">Value of entry</param>
		/// <param name="ValueKind">The type of entry</param>
		private void StoreValue(string KeyName, string ValueName, object Value, RegistryValueKind ValueKind) 
		{
			if(RootKey != null)
			{
				try
				{
					// Every key is placed under _ProductRoot, so KeyName "Options" becomes
					// Software\MelvefenSN\Options under the root key.
					string KeyRoot=_ProductRoot + KeyName;
					RegistryKey Key = RootKey.OpenSubKey(KeyRoot,true);
					if(Key==null) 
					{
						// CreateSubKey opens the key with write access, so SetValue works whether
						// the key was opened or newly made.
						Key = RootKey.CreateSubKey(KeyRoot);
					}
					Key.SetValue(ValueName,Value,ValueKind);
					Key.Close();
				}
				catch(Exception ex) 
				{
					// The inner exception is reduced to its message when it is wrapped.
					throw new MelvefenRegistryException("Error writing to registry: " + ex.Message);
				}
			} 
			else 
			{
				throw new MelvefenRegistryException("Unable to open Root Key");
			}
		}


		/// <summary>
		/// This is the basic string function to store our Melvefen.Client.Settings in the registry
		/// </summary>
		public void Store(string KeyName, string ValueName, string Value) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.String;
			StoreValue(KeyName,ValueName,Value,DataFormat);
		}

		
		/// <summary>
		/// This is the basic string function to store our encoded Melvefen.Client.Settings in the registry.
		/// WARNING: This assumes that Value is NOT encoded, and will encode it for you before storing it.
		/// </summary>
		public void StoreEncoded(string KeyName, string ValueName, string Value) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.String;
			string encodedValue = this.base64Encode(Value);
			StoreValue(KeyName,ValueName,encodedValue,DataFormat);
		}

		
		/// <summary>
		/// Basic integer store function for Melvefen.Client.Settings in the registry
		/// </summary>
		public void Store(string KeyName, string ValueName, int Value) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.DWord;
			StoreValue(KeyName,ValueName,Value,DataFormat);
		}


		/// <summary>
		/// Basic boolean store function for Izmi.Client.Settings in the registry
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		/// <param name="ValueName">Name of entry</param>
		/// <param name="Value">Value of entry</param>
		public void Store(string KeyName, string ValueName, bool Value) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.Binary;
			// Flags are stored as a single byte, 1 for true and 0 for false, matching the boolean
			// Retrieve.
			byte[] Data = new byte[]{0};
			if(Value==true) 
			{
				Data[0]=1;
			} 
			else 
			{
				Data[0]=0;
			}
			StoreValue(KeyName,ValueName,Data,DataFormat);
		}


		/// <summary>
		/// Basic retreival routine for Melvefen.Client.Settings in the registry
		/// </summary>
		private object RetrieveValue(string KeyName, string ValueName, object DefaultValue, RegistryValueKind ValueKind) 
		{
			if(RootKey != null) 
			{
				try 
				{
					string KeyRoot=_ProductRoot + KeyName;
					RegistryKey Key = RootKey.OpenSubKey(KeyRoot);
					if(Key != null) 
					{
                        bool GetOK = true;
                        try 
						{
							// We can't test the data type, we have to try and read it and accept the exception if one is thrown
							Key.GetValue(ValueName,DefaultValue);
							Key.GetValueKind(ValueName);
                        } 
						catch 
						{
                            GetOK = false;
                        }
                        if (GetOK) 
						{
							// The value is read a second time only after the first read and
							// GetValueKind both succeeded; any failure there (for example a
							// missing entry, where GetValueKind throws) yields the default instead
							// of an exception.
							object Value = Key.GetValue(ValueName,DefaultValue);
							Key.Close();
							return Value;
						}
						else 
						{
							Key.Close();
							return DefaultValue;
						}
					}
					else 
					{
						return DefaultValue;
					}
				}
				catch(Exception ex) 
				{
					// Read failures are wrapped the same way as write failures, with the same
					// message text.
					throw new MelvefenRegistryException("Error writing to registry: " + ex.Message);
				}
			} 
			else 
			{
				throw new MelvefenRegistryException("Unable to open Root Key");
			}
		}


		/// <summary>
		/// This is the basic string function to retreive a string value from our Melvefen.Client.Settings on the registry
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		/// <param name="ValueName">Name of entry</param>
		/// <param name="DefaultValue">Value to return if the entry is not present on the registry</param>
		public string Retrieve(string KeyName, string ValueName, string DefaultValue) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.String;
			// A non-string stored value fails this cast outside RetrieveValue, so the caller sees
			// InvalidCastException.
			return (String)RetrieveValue(KeyName,ValueName,DefaultValue,DataFormat);
		}

		
		
		/// <summary>
        /// This is the basic string function to retreive an encoded string value from our Melvefen.Client.Settings on the registry.
        /// The stored value is decoded before it is returned; the default value is returned as it was passed.
        /// </summary>
        /// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
        /// <param name="ValueName">Name of entry</param>
        /// <param name="DefaultValue">Value to return if the entry is not present on the registry</param>
        public string RetrieveEncoded(string KeyName, string ValueName, string DefaultValue) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.String;
			string encodedValue = (String)RetrieveValue(KeyName,ValueName,DefaultValue,DataFormat);
            // The decode is skipped only when the value read equals the default, so a stored value
            // that happens to match the default comes back still encoded.
            if (DefaultValue != encodedValue)
            {
                encodedValue = base64Decode(encodedValue);
            }
			return encodedValue;
		}
		
		
		/// <summary>
		/// Integer retreieval function
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		/// <param name="ValueName">Name of entry</param>
		/// <param name="DefaultValue">Value to return if the entry is not present on the registry</param>
		public int Retrieve(string KeyName, string ValueName, int DefaultValue) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.DWord;
			// A stored value that is not a DWord (for example a string) makes this unboxing cast
			// throw InvalidCastException, which is not wrapped in MelvefenRegistryException.
			return (int)RetrieveValue(KeyName,ValueName,DefaultValue,DataFormat);
		}


		/// <summary>
		/// Boolean retrieval function
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		/// <param name="ValueName">Name of entry</param>
		/// <param name="DefaultValue">Value to return if the entry is not present on the registry</param>
		public bool Retrieve(string KeyName, string ValueName, bool DefaultValue) 
		{
			RegistryValueKind DataFormat = RegistryValueKind.Binary;
			// The default is given in the same one-byte form so that both a missing entry and a
			// stored flag can be handled by one cast.
			byte[] Data = new byte[]{0};
			if(DefaultValue==true) 
			{
				Data[0]=1;
			} 
			else 
			{
				Data[0]=0;
			}
			// A stored binary value of length zero would make Value[0] throw, and a value of
			// another type fails this cast; only a first byte of 0 reads as false.
			Byte[] Value = (Byte[])RetrieveValue(KeyName,ValueName,Data,DataFormat);
			if(Value[0] == 0) 
			{
				return false;
			} 
			else 
			{
				return true;
			}
		}


		/// <summary>
		/// Delete a key and it's Melvefen.Client.Settings from the Registry
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		public void DeleteKey(string KeyName) 
		{
			if(RootKey != null)
			{
				string KeyRoot=_ProductRoot + KeyName;
				// The false argument means a missing key is not an error; this DeleteSubKey throws
				// if the key still has subkeys.
				RootKey.DeleteSubKey(KeyRoot,false);
			}
		}


		/// <summary>
		/// Delete an entry from the registry
		/// </summary>
		/// <param name="KeyName">Group of Melvefen.Client.Settings this entry belongs to</param>
		/// <param name="ValueName">Name of entry</param>
		public void DeleteValue(string KeyName, string ValueName) 
		{
			if(RootKey != null)
			{
				string KeyRoot=_ProductRoot + KeyName;
				RegistryKey Key = RootKey.OpenSubKey(KeyRoot,true);
				if(Key != null)
				{
					Key.DeleteValue(ValueName,false);
					Key.Close();
				}
			}
		}
	} // End SettingsObject


	/// <summary>
	/// AppSettingsObject is an application level SettingsObject. These Melvefen.Client.Settings must work on all installations of an application, and 
	/// will be stored in the HKEY_LOCAL_MACHINE\Software\MelvefenSN\[KeyName]      root.
	/// </summary>
	public class AppSettingsObject : SettingsObject
	{
		public AppSettingsObject():base() 
		{
			// Writing under LocalMachine usually needs administrative rights; without them
			// StoreValue throws MelvefenRegistryException.
			RootKey = Microsoft.Win32.Registry.LocalMachine;
		}
	} // End AppSettingsObject

	/// <summary>
	/// UserSettingsObject is a user level Melvefen.Client.Settings object. These Melvefen.Client.Settings may vary between different users 
	/// on a machine. Example - They may log in with a name and password
	/// </summary>
	public class UsersettingsObject : SettingsObject 
	{
		public UsersettingsObject():base() 
		{
			// Values written through this object are visible only to the user running the process.
			RootKey=Microsoft.Win32.Registry.CurrentUser;
		}
	} // End UserSettingsObject
}
