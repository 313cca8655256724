/*
 * Converts an object to XML bytes and back using the framework's XmlSerializer. A new serializer
 * is built on each call, from the object's runtime type when writing and from the caller's type
 * when reading.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace Melvefen.Serialization
{
    public class XmlSerializer : ISerializer
    {
        private IDataCompressor dataCompressor;

        public XmlSerializer()
        {
        }

        #region ISerializer Members

        public byte[] Serialize(object obj)
        {
            MemoryStream serializedData = new MemoryStream();
            // Uses the runtime type, not a declared one, so a null obj fails here.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
            serializer.Serialize(serializedData, obj);
            serializedData.Position = 0;
            byte[] serializedDataBuf = serializedData.ToArray();
            serializedData.Close();
            return serializedDataBuf;
        }

        public object Deserialize(byte[] data, Type type)
        {
            MemoryStream deserializeData = new MemoryStream(data);
            // type must match the root element that was written, or Deserialize throws
            // InvalidOperationException.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);
            Object res = serializer.Deserialize(deserializeData);
            deserializeData.Close();
            return res;
        }

        #endregion
    }
}
