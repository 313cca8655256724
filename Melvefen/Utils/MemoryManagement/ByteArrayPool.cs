/*
 * Lends 4 KB byte arrays from one static queue shared by all callers: Checkout takes one, Checkin
 * puts one back, and the pool grows by 128 new arrays whenever it is empty.
 */
using System.Collections.Generic;

namespace Melvefen.Utils.MemoryManagement
{
    public class ByteArrayPool
    {
        private const int INITIAL_POOL_SIZE = 128;
	private const int byteArraySize = 4 * 1024;

	private static Queue<byte[]> byteArrayQueue;

	static ByteArrayPool ()
	{
	    byteArrayQueue = new Queue<byte[]> (INITIAL_POOL_SIZE);
	    AddSomeByteArraysToThePool ();
	}

	static void AddSomeByteArraysToThePool()
	{
	    lock (byteArrayQueue) {
		for (int i = 0; i < INITIAL_POOL_SIZE; ++i) {
		    byteArrayQueue.Enqueue (new byte[byteArraySize]);
		}
	    }
	}

	public static byte[] Checkout()
	{
	    // Count is read once without the lock and checked again under it, so a thread that finds
	    // the queue emptied meanwhile falls through.
	    if (byteArrayQueue.Count > 0) {
		lock (byteArrayQueue) {
		    if (byteArrayQueue.Count > 0)
			return byteArrayQueue.Dequeue ();
		}
	    }
	    // An empty queue gets 128 fresh arrays, then Checkout calls itself to dequeue one.
	    AddSomeByteArraysToThePool ();

	    return Checkout ();
	}

	public static void Checkin (byte[] buffer)
	{
	    lock (byteArrayQueue) {
		byteArrayQueue.Enqueue (buffer);
	    }
	}

	public static int ByteArraySize
	{
	    get {
		return byteArraySize;
	    }
	}
    }
}
