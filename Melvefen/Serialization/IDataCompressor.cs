using System;

namespace Melvefen.Serialization
{
	/// <summary>
	/// Compresses and decompresses serialized data.
	/// </summary>
	public interface IDataCompressor
	{
		byte[] Compress(byte[] data);

		byte[] DecompressToByteArray(byte[] compressedData);
	}
}
