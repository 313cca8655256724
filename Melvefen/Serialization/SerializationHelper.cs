/*
 * Converts values into forms XmlSerializer can write, and converts them back. StringObjectPair
 * uses it around each DataBag entry, and BaggableArrayWrapper uses it for its elements. Wrap
 * chooses a form by testing the value's kind in a fixed order, and Unwrap reverses the two
 * wrappers that Wrap produces.
 */
using System;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// Used to wrap and unwrap objects serialized with an XmlSerializer.
    /// Some objects require help when serializing. Validators would be an example of a non-serializable object.
    /// Other objects may have special serialization requirements, like Bitmaps. This class is for these "non-standard" serializable objects
    /// 
    /// This class shouldn't be used by users of the serialization library. It should only be used within the assembly.
    /// </summary>
    internal static class SerializationHelper
    {
        /// <summary>
        /// If the object is not directly serializable, wraps the object into an IXmlSerializable-compatible wrapper.
        /// It's like boxing to the max :)
        /// </summary>
        public static object Wrap(object value)
        {
            // It's already an IXmlSerializable, so return it.
            if (value is IXmlSerializable)
                return value;

            // It's an IBaggable, so wrap it in a BaggedObject
            if (value is IBaggable)
            {
                // An IBaggable that also implements IXmlSerializable never reaches this line,
                // because the first check returns it unchanged.
                return new BaggedObject((IBaggable)value);
            }

            // It's a Bitmap, wrap it in a BitmapWrapper
            if (value is System.Drawing.Image)
                return new BitmapWrapper((System.Drawing.Image)value);

            // It's a baggable array, so wrap it
            if (value is IBaggable[])
                return new BaggedObject(new BaggableArrayWrapper((IBaggable[])value));

            // we'll just return the value...hope for the best.
            return value;
        }

        /// <summary>
        /// Converts a wrapped object back into its original form.
        /// </summary>
        public static object Unwrap(object value)
        {
            // First look for any object-unwrapping
            if (value is BaggedObject)
            {
                // Object rebuilds the stored object through ObjectFactory, so this returns a new
                // instance, not the one that was wrapped.
                object result = ((BaggedObject)value).Object;
                // An array was wrapped as a BaggableArrayWrapper inside a BaggedObject, so the
                // plain array is taken back out of it here.
                if (result is BaggableArrayWrapper)
                    return ((BaggableArrayWrapper)result).BaggableArray;
                else
                    return result;
            }

            // there are no special object-unwrapping, is it a picture?
            if (value is BitmapWrapper)
                return ((BitmapWrapper)value).Image;

            // Anything else, including values Wrap returned unchanged, comes back as is.
            return value;
        }
    }
}
