/*
 * Stores one named DataBag entry in XML as three child elements in a fixed order: the TypeInfo of
 * the value after wrapping, the name, and the value serialized as that type. Reading resolves the
 * recorded type. It accepts the type only if it is a simple value, an array of those, or one of
 * the library's own wrapper types, and then unwraps the result back to its original form. An
 * unresolved or refused type leaves the value null and skips its element.
 */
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
            // Resolves by name only; the DataBag remap table is not consulted here.
            Type type = ObjectFactory.GetType(typeInfo);
            // Only the kinds of value that WriteXml writes are read; any other type the document
            // names is skipped as an unknown one.
            if (type != null && !IsReadableType(type.IsArray ? type.GetElementType() : type))
                type = null;

            // The name is read after the type but before the value, matching the order in
            // WriteXml.
            name = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            
            try
            {
                if (type != null)
                {
                    // The value element is deserialized as the recorded type, then turned back
                    // from a BaggedObject or BitmapWrapper into the object it stood for.
                    object obj = new System.Xml.Serialization.XmlSerializer(type).Deserialize(reader);
                    value = SerializationHelper.Unwrap(obj);
                }
                else
                {
                    // this is it...leaving the reader at this position will probably cause 
                    // the whole deserialization to fail (which it should)
                    value = null;
                    // Skip moves past the value element so that ReadEndElement below still finds
                    // the pair's closing tag.
                    reader.Skip();
                }
            }
            catch (System.InvalidOperationException)
            {
                // set the value to null (I don't know what else to do)
                value = null;
                // The InvalidOperationException that XmlSerializer throws on bad content is passed
                // on after the value is cleared.
                throw;
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Wrap the object, since can't be serialized as-is; a null value is written as a nil object
            object valueToSerialize = SerializationHelper.Wrap(value);
            // A null value is recorded as System.Object, a type that ReadXml accepts again.
            Type valueType = valueToSerialize == null ? typeof(object) : valueToSerialize.GetType();
            TypeInfo typeInfo = new TypeInfo(valueType);

            // write the value's type
            new System.Xml.Serialization.XmlSerializer(typeof(TypeInfo)).Serialize(writer, typeInfo);

            // write the name of the object
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(writer, name);

            // write the value
            new System.Xml.Serialization.XmlSerializer(valueType).Serialize(writer, valueToSerialize);
        }
        #endregion

        /// <summary>
        /// The types a value is read as: simple values (or arrays of them) and this library's wrappers.
        /// </summary>
        private static bool IsReadableType(Type type)
        {
            // For arrays the caller passes the element type, so int[] or string[] pass while an
            // array of any other class does not. The object case admits the type that WriteXml
            // records for null.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(object)
                || type == typeof(BaggedObject) || type == typeof(BitmapWrapper) || type == typeof(DataBag) || type == typeof(TypeInfo);
        }
    }
}
