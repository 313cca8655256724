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
			int minBytesToStream = length;
			//a princípio, colocar 1 aqui pra ele entrar no while, depois o conteúdo da variável será substituído pela quantidade de bytes de fato
			int bytesAddedToQueue = 1; 
			int streamBlockLength = ByteArrayPool.ByteArraySize;
			byte[] data = ByteArrayPool.Checkout (); 
			try {
				while (minBytesToStream > 0 && bytesAddedToQueue > 0) {
					// Each read asks for at most the bytes still owed, so the copy never takes
					// more than length from src even when the pooled buffer is larger; e.g. length
					// 10000 with a 4096 buffer reads 4096, 4096, then 1808.
					bytesAddedToQueue = minBytesToStream >= streamBlockLength ? src.Read (data, 0, streamBlockLength) : src.Read (data, 0, minBytesToStream);
					// A zero-byte read means the source has ended, so the loop stops short and the
					// return value reports fewer bytes than requested.
					if (bytesAddedToQueue == 0)
						break;
					
					dest.Write (data, 0, bytesAddedToQueue);	
					minBytesToStream = minBytesToStream - bytesAddedToQueue;
				}
			} catch (Exception e) {
				Log.Exception ("bytesLeftToStream=" + minBytesToStream + "\nbytesRead=" + bytesAddedToQueue 
					+ "\nstreamBlockLength=" + streamBlockLength + "\ndata.Length=" + data.Length + "+\n", e);
			}
			// Runs after the catch as well, so the buffer goes back to the pool even when a read
			// or write has failed.
			ByteArrayPool.Checkin (data);

			//returns the ammount of bytes streamed

			return length - minBytesToStream;
		}

		public static int Stream (BinaryReader src, Stream dest, int length)
		{
			int minBytesToStream = length;
			//a princípio, colocar 1 aqui pra ele entrar no while, depois o conteúdo da variável será substituído pela quantidade de bytes de fato
			int bytesAddedToQueue = 1; 
			int streamBlockLength = ByteArrayPool.ByteArraySize;
			byte[] data = ByteArrayPool.Checkout (); 
			try {
				while (minBytesToStream > 0 && bytesAddedToQueue > 0) {
					bytesAddedToQueue = minBytesToStream >= streamBlockLength ? src.Read (data, 0, streamBlockLength) : src.Read (data, 0, minBytesToStream);
					if (bytesAddedToQueue == 0)
						break;
					dest.Write (data, 0, bytesAddedToQueue);	
					
					minBytesToStream = minBytesToStream - bytesAddedToQueue;
				}
			} finally {
				// Nothing catches exceptions here, so a failing read or write reaches the caller,
				// but the buffer still goes back to the pool.
				ByteArrayPool.Checkin (data);
			}
			
			return length - minBytesToStream;
		}
	}
}
