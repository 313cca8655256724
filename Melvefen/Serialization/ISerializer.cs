using System;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// A serializer can be used to write and recover serialized objects from a .NET serialized data
    /// </summary>
	public interface ISerializer
	{
        /// <summary>
        /// Serializes any .NET serializable type to a binary .NET stream.
        /// </summary>
		byte[] Serialize(object obj);

        /// <summary>
        /// Deserializes a sequence of bytes to create the object instance.
        /// </summary>
		object Deserialize(byte[] data, Type type);
	}
}
