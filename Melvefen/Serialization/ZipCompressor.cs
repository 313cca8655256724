using System;
using System.Text;


namespace Melvefen.Serialization
{
#region --> ZipCompressor <--
	/// <summary>
	/// Responsible for compressing and decompressing data
	/// </summary>
	public class ZipCompressor : IDataCompressor
	{		
		#region --> Compress <--
		/// <summary>
		/// Compress the string.
		/// </summary>
		/// <param name="strInput">The string to compress.</param>
		/// <returns>Compressed data bytes</returns>
		public byte [] Compress(string strInput)
		{	
			// An empty string is not rejected here; it compresses to a short non-empty stream that
			// Decompress turns back into "".
			if (strInput == null)
				return null;

			// Unicode is UTF-16 little-endian, two bytes per char, so "AB" becomes 4 bytes;
			// Decompress must use the same encoding.
			byte [] bData = Encoding.Unicode.GetBytes(strInput);
			return this.Compress(bData);
		}
		
		/// <summary>
		/// Compress the data bytes.
		/// </summary>
		/// <param name="data">The data bytes to compress.</param>
		/// <returns>Compressed data bytes</returns>
		public byte [] Compress(byte [] data)
		{						
			System.IO.MemoryStream ms = new System.IO.MemoryStream();			
			
			// ICSharpCode.SharpZipLib light weight compression provider
			System.IO.Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms);			
			s.Write(data, 0, data.Length);
			// Close finishes the deflate stream and flushes its final block into ms; reading ms
			// before this gives truncated data that will not inflate.
			s.Close();

			// ToArray still works after the stream is closed, returning only the written bytes,
			// not the spare buffer capacity.
			byte [] compressed = ms.ToArray();

			ms.Close();
			
			return compressed;
		}
		#endregion // Compress

		#region --> Decompress <--
		/// <summary>
		/// Decompress the compressed byte array into a safe string (unicode).
		/// </summary>
		/// <param name="compressedData">array to decompress.</param>
		/// <returns>UNICODE string of decompressed data</returns>
		public string Decompress(byte[] compressedData)
		{
			// Null and empty input both give null, never an empty string.
			if (compressedData == null || compressedData.Length == 0)
				return null;

			byte [] bData = this.DecompressToByteArray(compressedData);								
			return Encoding.Unicode.GetString(bData);
		}

		/// <summary>
		/// Decompress the compressed data byte array
		/// </summary>
		/// <param name="compressedData">array to decompress.</param>
		/// <returns>Byte array containing data</returns>
		public byte [] DecompressToByteArray(byte[] compressedData)
		{
			if (compressedData == null || compressedData.Length == 0)
				return null;
			
			System.IO.MemoryStream msIn = new System.IO.MemoryStream(compressedData);

			// ICSharpCode.SharpZipLib light weight compression provider
			System.IO.Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(msIn);
			
			System.IO.MemoryStream msOut = new System.IO.MemoryStream();		
			int nSize = 0;				

			byte[] writeData = new byte[4096];

			// Read returns 0 only at end of stream; a shorter count mid-stream is normal, so only
			// nSize bytes are copied.
			while ((nSize = s.Read(writeData, 0, writeData.Length)) > 0)
			{								 													
				msOut.Write(writeData, 0, nSize);				
			}


			s.Close();
			msIn.Close();			

			byte [] outData = msOut.ToArray();

			msOut.Close();
			
			return outData;

		}

		#endregion // Decompress		
	}
#endregion // ZipCompressor
}
