using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// Holds a generic object of some type and its name.
    /// Used only for (de)serialization, very similar in principle to System.Collection.DictionaryEntry.
    /// </summary>
    [Serializable]
    public class StringObjectPair : IXmlSerializable
    {
        private string name;
        private object value;

        public StringObjectPair() { }
        public StringObjectPair(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name { get { return name; } set { name = value; } }
        public object Value { get { return value; } set { this.value = value; } }


        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            TypeInfo typeInfo = (TypeInfo)new System.Xml.Serialization.XmlSerializer(typeof(TypeInfo)).Deserialize(reader);
            Type type = ObjectFactory.GetType(typeInfo);

            name = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            
            try
            {
                if (type != null)
                {
                    object obj = new System.Xml.Serialization.XmlSerializer(type).Deserialize(reader);
                    value = SerializationHelper.Unwrap(obj);
                }
                else
                {
                    // this is it...leaving the reader at this position will probably cause 
                    // the whole deserialization to fail (which it should)
                    value = null;
                    reader.Skip();
                }
            }
            catch (System.InvalidOperationException)
            {
                // set the value to null (I don't know what else to do)
                value = null;
                throw;
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Wrap the object, since can't be serialized as-is
            object valueToSerialize = SerializationHelper.Wrap(value);
            TypeInfo typeInfo = new TypeInfo(valueToSerialize.GetType());

            // write the value's type
            new System.Xml.Serialization.XmlSerializer(typeof(TypeInfo)).Serialize(writer, typeInfo);

            // write the name of the object
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(writer, name);

            // write the value
            new System.Xml.Serialization.XmlSerializer(valueToSerialize.GetType()).Serialize(writer, valueToSerialize);
        }
        #endregion
    }
}
