using System;
using System.IO;
using Melvefen.Utils.MemoryManagement;
using Melvefen.Logging;

namespace CyleRia
{
	public class Streamer
	{
		static int defaultSleepTime = 50;

		/// <summary>
		/// Seria simulará o NetworkStream se você usar BinaryReader e BinaryWriter juntos.
		/// NetworkStream.CanSeek = false;
		/// </summary>
		/// <param name="src">Source.</param>
		/// <param name="dest">DestinationStream</param>
		/// <param name="length">Length</param>
		public int Stream (Stream src, Stream dest, int length)
		{
			int bytesLeftToStream = length;
			//a princípio, colocar 1 aqui pra ele entrar no while, depois o conteúdo da variável será substituído pela quantidade de bytes de fato
			int bytesRead = 1; 
			int streamBlockLength = ByteArrayPool.ByteArraySize;
			byte[] data = ByteArrayPool.Checkout (); 
			try {
				while (bytesLeftToStream > 0 && bytesRead > 0) {
					// Each read asks for at most the bytes still owed, so the copy never takes
					// more than length from src even when the pooled buffer is larger; e.g. length
					// 10000 with a 4096 buffer reads 4096, 4096, then 1808.
					bytesRead = bytesLeftToStream >= streamBlockLength ? src.Read (data, 0, streamBlockLength) : src.Read (data, 0, bytesLeftToStream);
					// A zero-byte read means the source has ended, so the loop stops short and the
					// return value reports fewer bytes than requested.
					if (bytesRead == 0)
						break;
					
					dest.Write (data, 0, bytesRead);	
					bytesLeftToStream = bytesLeftToStream - bytesRead;
				}
			} catch (Exception e) {
				Log.Exception ("bytesLeftToStream=" + bytesLeftToStream + "\nbytesRead=" + bytesRead 
					+ "\nstreamBlockLength=" + streamBlockLength + "\ndata.Length=" + data.Length + "+\n", e);
			}
			// Runs after the catch as well, so the buffer goes back to the pool even when a read
			// or write has failed.
			ByteArrayPool.Checkin (data);

			//returns the ammount of bytes streamed

			return length - bytesLeftToStream;
		}

		public static int Stream (BinaryReader src, Stream dest, int length)
		{
			int bytesLeftToStream = length;
			//a princípio, colocar 1 aqui pra ele entrar no while, depois o conteúdo da variável será substituído pela quantidade de bytes de fato
			int bytesRead = 1; 
			int streamBlockLength = ByteArrayPool.ByteArraySize;
			byte[] data = ByteArrayPool.Checkout (); 
			try {
				while (bytesLeftToStream > 0 && bytesRead > 0) {
					bytesRead = bytesLeftToStream >= streamBlockLength ? src.Read (data, 0, streamBlockLength) : src.Read (data, 0, bytesLeftToStream);
					if (bytesRead == 0)
						break;
					dest.Write (data, 0, bytesRead);	
					
					bytesLeftToStream = bytesLeftToStream - bytesRead;
				}
			} finally {
				// Nothing catches exceptions here, so a failing read or write reaches the caller,
				// but the buffer still goes back to the pool.
				ByteArrayPool.Checkin (data);
			}
			
			return length - bytesLeftToStream;
		}
	}
}
