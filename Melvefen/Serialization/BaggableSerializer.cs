/*
 * Turns an IBaggable into compressed bytes and back. Serialize wraps the object in a BaggedObject,
 * serializes that wrapper and then compresses the result, while Deserialize undoes these steps in
 * reverse order. The serializer and compressor are built on first use and then shared by every
 * later call.
 */
using System;
using Melvefen.Serialization;

namespace Melvefen.Serialization
{
    public static class BaggableSerializer
    {
        static IDataCompressor dataCompressor;
        static ISerializer serializer;
        public static byte[] Serialize(IBaggable baggable)
        {
            BaggedObject baggedObject = new BaggedObject(baggable);
            var bytes = Serializer.Serialize(baggedObject);
            bytes = DataCompressor.Compress(bytes);
            return bytes;
        }
        public static IBaggable Deserialize(byte[] data)
        {
            // Decompression comes first because Serialize compressed last.
            var bytes = DataCompressor.DecompressToByteArray(data);
            // If the bytes do not yield a BaggedObject, the as cast gives null, so the next line
            // throws.
            BaggedObject baggedObject = Serializer.Deserialize(bytes, typeof(BaggedObject)) as BaggedObject;
            return baggedObject.Object;
        }

        private static IDataCompressor DataCompressor
        {
            get
            {
                // Builds the ZipCompressor only on the first access and reuses it afterwards.
                if (dataCompressor == null)
                {
                    dataCompressor = new ZipCompressor();
                }

                return dataCompressor;
            }

        }
        private static ISerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer();
                }

                return serializer;
            }
        }
    }
}
