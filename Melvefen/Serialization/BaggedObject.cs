/*
 * Holds an IBaggable as a TypeInfo plus the DataBag that the object produced, and writes or reads
 * those two parts as consecutive child elements of its own XML element. The object is turned into
 * data when Object is set. It is rebuilt through ObjectFactory each time Object is read, so every
 * read returns a new instance built from the stored bag.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// A BaggedObject is a serialization-friendly container for serializing an IBaggable object.
    /// Typically you'll never use this class directly.
    /// </summary>
    public class BaggedObject : IXmlSerializable
    {
        public TypeInfo typeInfo;
        public DataBag data;

        public BaggedObject() { }
        public BaggedObject(IBaggable obj)
        {
            Object = obj;
        }

        [XmlIgnore]
        public IBaggable Object
        {
            get
            {
                // The setter always assigns both fields together, so a null typeInfo means no
                // object was stored.
                if (typeInfo == null) // implies data == null
                    return null;

                // Can throw UnableToDeserializeObjectException when the type cannot be found, and
                // yields null when the found type is not an IBaggable.
                return ObjectFactory.CreateBaggable(typeInfo, data);
            }
            set
            {
                if (value == null)
                {
                    typeInfo = null;
                    data = null;
                }
                else
                {
                    typeInfo = new TypeInfo(value.GetType());
                    data = value.GetDataBag();
                }
            }
        }

        #region IXmlSerializable Members

        // in case they want to do things with bare .NET IXmlSerializable, we'll provide this...
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            // ReadStartElement consumes the wrapper element. TypeInfo and DataBag are then read in
            // the same order WriteXml wrote them; swapping the order in either method breaks the
            // round trip.
            reader.ReadStartElement();

            typeInfo = (TypeInfo)new System.Xml.Serialization.XmlSerializer(typeof(TypeInfo)).Deserialize(reader);
            data = (DataBag)new System.Xml.Serialization.XmlSerializer(typeof(DataBag)).Deserialize(reader);

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // write the type
            new System.Xml.Serialization.XmlSerializer(typeof(TypeInfo)).Serialize(writer, typeInfo);

            // write the datbag version of the object
            new System.Xml.Serialization.XmlSerializer(typeof(DataBag)).Serialize(writer, data);
        }
        #endregion
    }
}
