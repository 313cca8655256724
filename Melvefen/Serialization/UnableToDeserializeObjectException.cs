/*
 * An exception for a failed deserialization that can carry the TypeInfo involved, alongside the
 * usual message, inner-exception and serialization constructors.
 */
namespace Melvefen.Serialization
{
    using System;
    using System.Runtime.Serialization;

    public class UnableToDeserializeObjectException : System.Exception
    {
        /// <summary>
        /// Only the message-and-TypeInfo constructor sets this; every other constructor leaves it
        /// at its default value.
        /// </summary>
        private TypeInfo typeInfo;

        public UnableToDeserializeObjectException() : base()
        {
        }

        public UnableToDeserializeObjectException(string message) : base(message)
        {
        }

        public UnableToDeserializeObjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public UnableToDeserializeObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public UnableToDeserializeObjectException(string message, TypeInfo typeInfo) : base(message)
        {
            this.typeInfo = typeInfo;
        }

        /// <summary>
        /// Read-only, so the TypeInfo is fixed once the exception is constructed.
        /// </summary>
        public TypeInfo TypeInfo
        {
            get { return this.typeInfo; }
        }
    }
}
