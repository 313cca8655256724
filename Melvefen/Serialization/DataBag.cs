/*
 * A named, versioned map from string keys to values that serializes itself as XML: its name, its
 * version as a string, then its entries as an array of StringObjectPair, each recording its own
 * value's type. Objects put their state into a bag through GetDataBag and are rebuilt from one by
 * their DataBag constructor. ObjectFactory uses Name to look up type remaps. Null values are never
 * stored: assigning null removes the key and reading a missing key returns null, so the two cases
 * look the same.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// The generic mechanism for storing serialized data
    /// Typically, custom C# classes are serialized using the DataBag for data storage. This allow these class definitions to be version-independent.
    /// That is, the actual .NET type can be different than the .NET type in which it is serialized/deserialized.
    /// Serialization implementations may use a DataBag as part of their data storage methodology.
    /// </summary>
    public class DataBag : IXmlSerializable, ICloneable
    {
        private string name;
        private Version version;

        private Dictionary<string, Object> data = new Dictionary<string, object>();

        public DataBag()
            : this("")
        { }
        public DataBag(string name)
            : this(name, new Version(1, 0, 0, 0))
        { }
        public DataBag(string name, Version version)
        {
            this.name = name;
            this.version = version;
        }

        public string Name { get { return name; } }
        public Version Version { get { return version; } }

        /// <summary>
        /// Creates a copy of the passed in data bag
        /// </summary>
        public DataBag(DataBag toCopy)
        {
            this.name = toCopy.name;
            this.version = toCopy.version;
            // Copies one level deep: the new bag has its own dictionary, but reference-type values
            // are the same objects as in the original.
            string[] keys = toCopy.GetKeys();
            foreach (string key in keys)
                data[key] = toCopy[key];
        }

        /// <summary>
        /// Indexer property allows for data retrieval by name.
        /// Given a name, the data is retrieved from the passed-in DataBag.
        /// </summary>
        public Object this[string name]
        {
            get
            {
                if (data.ContainsKey(name))
                    return data[name];
                else
                    return null;
            }
            set
            {
                // Null clears the entry instead of storing it, which keeps null values out of
                // GetKeys and WriteXml.
                if (value == null)
                {
                    if (data.ContainsKey(name))
                        data.Remove(name);
                }
                else
                    data[name] = value;
            }
        }

        public string[] GetKeys()
        {
            // Returns a snapshot array, so callers can change the bag while looping over the keys.
            string[] keys = new string[data.Count];
            int index = 0;
            foreach (string key in data.Keys)
                keys[index++] = key;
            return keys;
        }

        #region IXmlSerializable members
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            Type arrayType = typeof(StringObjectPair[]);
            // The reader is expected to be on the DataBag element. Its children are read in the
            // order WriteXml writes them: name, version string, then the pairs array.
            reader.ReadStartElement(); //"DataBag"

            name = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            version = new Version((string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader));

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(arrayType);
            StringObjectPair[] pairs = (StringObjectPair[])serializer.Deserialize(reader);

            reader.ReadEndElement(); //"DataBag"

            // Entries are merged into the existing dictionary rather than replacing it, so keys
            // already in this bag stay unless the XML overwrites them.
            foreach (StringObjectPair pair in pairs)
                data[pair.Name] = pair.Value;
        }

        public void WriteXml(XmlWriter writer)
        {
            StringObjectPair[] pairs = new StringObjectPair[data.Count];

            int index = 0;
            foreach (KeyValuePair<string, object> pair in data)
                pairs[index++] = new StringObjectPair(pair.Key, pair.Value);

            // The type attribute goes on the DataBag element itself, so it must be written before
            // any child content; ReadXml does not read it back.
            writer.WriteAttributeString("type", pairs.GetType().ToString());

            System.Xml.Serialization.XmlSerializer serializer;
            serializer = new System.Xml.Serialization.XmlSerializer(typeof(string));
            serializer.Serialize(writer, name);
            serializer = new System.Xml.Serialization.XmlSerializer(typeof(string));
            serializer.Serialize(writer, version.ToString());

            serializer = new System.Xml.Serialization.XmlSerializer(pairs.GetType());
            serializer.Serialize(writer, pairs);
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Implemented explicitly, so Clone is reachable only through ICloneable; it uses the copy
        /// constructor.
        /// </summary>
        object ICloneable.Clone() { return new DataBag(this); }
        #endregion
    }
}
