/*
 * Lets an array of IBaggable objects travel through the bagging scheme as a single IBaggable.
 * GetDataBag records the array's element type, its length and each element under its index as a
 * string key. The DataBag constructor rebuilds an array of that same element type from those
 * entries. SerializationHelper.Wrap puts an IBaggable[] into this wrapper inside a BaggedObject,
 * and Unwrap hands back BaggableArray, so callers only ever see the plain array.
 */
using System;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// A wrapper for baggable arrays.
    /// When serializing C# for .NET, arrays of baggable objects were not serializable by default. This class circumvents
    /// the issue by wrapping the array of baggables object in a BaggableArrayWrapper object with an array of all baggable objects.
    /// Before the whole unserialization is complete, the BaggableArrayWrapper should be converted back into a C#-native array.
    /// </summary>
    public class BaggableArrayWrapper : IBaggable
    {
        private IBaggable[] theArray;

        /// <summary>
        /// Parameterless constructor is required so that the BaggableArrayWrapper can be serialized.
        /// </summary>
        public BaggableArrayWrapper() { }
        public BaggableArrayWrapper(IBaggable[] array)
        {
            this.theArray = array;
        }
        public BaggableArrayWrapper(DataBag databag)
        {
            // A bag without elementTypeInfo, such as the empty one GetDataBag returns for a null
            // array, leaves theArray null.
            TypeInfo typeInfo = databag["elementTypeInfo"] as TypeInfo;
            if (typeInfo == null)
                return;
            int count = (int)databag["arrayLength"];

            // Goes through the remap table keyed by this bag's name, so a registered remap can
            // change the element type that is built.
            Type elementType = ObjectFactory.GetMappedType(typeInfo, databag);
            if (elementType == null || !typeof(IBaggable).IsAssignableFrom(elementType))
                throw new UnableToDeserializeObjectException("BaggableArrayWrapper was unable to get the type \"" + typeInfo.TypeName + "\".", typeInfo);

            // The array is created with the recorded element type rather than IBaggable, so a
            // round trip of a Foo[] yields a Foo[] again.
            theArray = Array.CreateInstance(elementType, count) as IBaggable[];
            // Element i sits under the key i.ToString(), e.g. "0", "1" and "2" for three elements.
            // A null element was stored as an empty BaggedObject, which unwraps back to null.
            for (int i = 0; i < count; i++)
                theArray[i] = SerializationHelper.Unwrap(databag[i.ToString()]) as IBaggable;
        }

        #region IBaggable Members

        public DataBag GetDataBag()
        {
            DataBag result = new DataBag();
            // A null array gives an empty bag, which the DataBag constructor turns back into a
            // null array.
            if (theArray == null)
                return result;

            // Uses the runtime element type, not IBaggable, so the reader can recreate the same
            // kind of array.
            Type elementType = theArray.GetType().GetElementType();
            TypeInfo typeInfo = new TypeInfo(elementType);
            int count = theArray.Length;

            result["elementTypeInfo"] = typeInfo;
            result["arrayLength"] = count;
            for (int i = 0; i < count; i++)
                result[i.ToString()] = new BaggedObject(theArray[i]);

            return result;
        }
        #endregion

        [XmlIgnore]
        public IBaggable[] BaggableArray
        {
            get { return theArray; }
            set { theArray = value; }
        }
    }
}
