/*
 * Turns a stored TypeInfo and DataBag back into a live IBaggable. It resolves the Type,
 * substituting a type registered under the bag's name if there is one, and calls that type's
 * single-DataBag constructor through reflection. The remap table is static and shared by all
 * deserialization in the process, so registrations must happen before the bags they affect are
 * read. Type resolution tries progressively more specific names so that objects written by another
 * build can still be found.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melvefen.Serialization
{
    /// <summary>
    /// Used to create IBaggables.
    /// 
    /// When an IBaggable is serialized, a TypeInfo is written out containing the type name and assembly name.
    /// Later, when the IBaggable is deserialized, this factory re-creates the object from the TypeInfo and DataBag
    /// </summary>
    public class ObjectFactory
    {
        /// <summary>
        /// Keyed by DataBag.Name. A remap applies to every bag with that name, whatever TypeInfo is
        /// stored next to it.
        /// </summary>
        static Dictionary<string, TypeInfo> remappedTypes = new Dictionary<string, TypeInfo>();

        /// <summary>
        /// Creates an IBaggable object, given the IBaggable's type info and data.
        /// If the type cannot be found, an UnableToDeserializeObjectException is thrown
        /// If the IBaggable is an existing object, use IBaggable.Unbag() instead of this method.
        /// </summary>
        /// <returns>A new instance of the IBaggable</returns>
        public static IBaggable CreateBaggable(TypeInfo typeInfo, DataBag dataBag)
        {
            Type type = GetMappedType(typeInfo, dataBag);
            if (type == null)
                throw new UnableToDeserializeObjectException("BaggedObject could not Unbag() - type \"" + typeInfo.TypeName + "\" not found.", typeInfo);

            // A resolved type that is not an IBaggable gives null rather than an exception, unlike
            // a type that cannot be found.
            if (!typeof(IBaggable).IsAssignableFrom(type))
                return null;

            // Requires a public constructor taking a single DataBag; if there is none, Activator
            // throws MissingMethodException.
            return Activator.CreateInstance(type, new object[] { dataBag }) as IBaggable;
        }

        public static Type GetMappedType(TypeInfo typeInfo, DataBag dataBag)
        {
            TypeInfo remappedTypeInfo;
            // The remap wins over the stored TypeInfo whenever the bag's name is registered. For
            // example, a bag named "page" that is registered to a newer class is built as that
            // class.
            if (remappedTypes.ContainsKey(dataBag.Name))
                remappedTypeInfo = remappedTypes[dataBag.Name];
            else
                remappedTypeInfo = typeInfo;

            return GetType(remappedTypeInfo);
        }

        /// <summary>
        /// Tries three lookups in turn. First the bare full name, which Type.GetType finds only in
        /// the calling assembly or the core library. Then the name with the assembly's simple name,
        /// which ignores version. Last the full assembly name with version, culture and key.
        /// Returns null if all three fail.
        /// </summary>
        public static Type GetType(TypeInfo typeInfo)
        {
            // try just the type name (works for same-program serialization where fully-qualified names are the same)...
            Type type = Type.GetType(typeInfo.TypeName);
            if (type != null)
                return type;

            // .. now try the simple name...
            type = Type.GetType(typeInfo.TypeName + "," + typeInfo.AssemblySimpleName);
            if (type != null)
                return type;

            // .. lastly the full name
            type = Type.GetType(typeInfo.TypeName + "," + typeInfo.AssemblyFullName);
            // if this is null, it doesn't matter - proceed to CreateBaggable which will throw an exception if necessary.
            return type;
        }

        // Use this method to have serialization use a new object definition for serialized objects. 
        // This allows old code to deserialize objects from a new DLL or when the class structure has changed.
        // dataBagName - the name of the data bag for the object (e.g. "page", "project", etc) OR the type's full name.

        // This is the new method. It relies on the IBaggable's implementation of DataBagName to get the
        // name to register.
        public static void RegisterDataBagType(Type typeofIBaggable)
        {
            // check to make sure that typeofIBaggable is an IBaggable
            if (!typeof(IBaggable).IsAssignableFrom(typeofIBaggable))
                throw new ArgumentException("RegisterDataBagName(Type typeofIBaggable) expects a type of IBaggable");

            // get the "public static string DataBagName" property
            PropertyInfo property = typeofIBaggable.GetProperty("DataBagName", typeof(string));
            // GetProperty finds only a public property named DataBagName of type string. The
            // getter is then invoked with no target, so it must be static.
            if (property == null)
                throw new ArgumentException("The \"" + typeofIBaggable.Name + "\" does not contain the property \"public static string DataBagName {get;}\".");

            // get the DataBagName from the object's static DataBagName property
            string dataBagName = property.GetGetMethod().Invoke(null, null) as string;

            // mapping from dataBagType to typeOfIBaggable.
            RegisterDataBagType(dataBagName, new TypeInfo(typeofIBaggable));
        }

        /// <summary>
        /// Changes the mapping of a serialized data bag to a new type.
        /// This is useful when a class changes shape, but contains "previous" properties that should serialized to 
        /// a the new shape class.
        /// 
        /// Call RegisterDataBagType before the deserialization of the object, such as "Page" or a "Project"
        /// </summary>
        public static void RegisterDataBagType(string dataBagName, Type type)
        {
            // Wraps the Type in a TypeInfo and stores it like the overload below.
            RegisterDataBagType(dataBagName, new TypeInfo(type));
        }

        /// <summary>
        /// Changes the mapping of a serialized data bag to a new type.
        /// This is useful when a class changes shape, but contains "previous" properties that should serialized to 
        /// a the new shape class.
        /// 
        /// Call RegisterDataBagType before the deserialization of the object, such as "Page" or a "Project"
        /// </summary>
        public static void RegisterDataBagType(string dataBagName, TypeInfo typeInfo)
        {
            // Passing null unregisters the name, so later bags fall back to their stored TypeInfo;
            // any other value replaces an earlier registration for that name.
            if (typeInfo == null)
            {
                if (remappedTypes.ContainsKey(dataBagName))
                    remappedTypes.Remove(dataBagName);
            }
            else
                remappedTypes[dataBagName] = typeInfo;
        }
    }
}
