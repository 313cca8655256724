/*
 * Records a type's full name with its assembly's simple and full names, so ObjectFactory.GetType
 * can look the type up again with looser or stricter assembly matching. The three strings are
 * written as consecutive string elements and read back in the same order. The parameterless
 * constructor leaves all three null until ReadXml fills them.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// Contains the .NET assembly info for a given Type. This allows serializers to recover the exact type during deserialization, even if the actual type is different.
    /// </summary>
    public class TypeInfo : IXmlSerializable
    {
        private string typeName;
        private string assemblySimpleName;
        private string assemblyFullName;

        public TypeInfo() { }
        public TypeInfo(Type type)
        {
            // FullName of a constructed generic type includes the assembly-qualified names of its
            // type arguments, so those assemblies are part of the lookup too.
            this.typeName = type.FullName;
            this.assemblySimpleName = type.Assembly.GetName().Name;
            this.assemblyFullName = type.Assembly.FullName;
        }

        /// <summary>
        /// The non-assembly-qualfied name of the type
        /// </summary>
        public string TypeName { get { return typeName; } }

        /// <summary>
        /// The non-version-qualified assembly (i.e. RoundtripCore)
        /// </summary>
        public string AssemblySimpleName { get { return assemblySimpleName; } }

        /// <summary>
        /// The fully-qualified (i.e. RoundtripCore, Version=3.1.9.2, Culture=en-US, PublicKeyToken=null)
        /// </summary>
        public string AssemblyFullName { get { return assemblyFullName; } }

        #region IXmlSerializable Members

        /// <summary>
        /// Explicit members keep GetSchema, ReadXml and WriteXml off the public surface;
        /// XmlSerializer still reaches them through the interface.
        /// </summary>
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema() { return null; }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Reads the three strings in the order they were written; reordering the calls in
            // either method swaps the stored names.
            reader.ReadStartElement(); //"TypeInfo"

            // read the pertinent data
            typeName = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            assemblySimpleName = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            assemblyFullName = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(reader);
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(writer, typeName);
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(writer, assemblySimpleName);
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(writer, assemblyFullName);
        }
        #endregion
    }
}
