/*
 * Holds a content type as a one-byte ID, a description and a type string, and compares instances
 * by all three values. It round-trips through a DataBag: GetDataBag writes the "Description", "ID"
 * and "Type" keys, and the DataBag constructor reads them back.
 */
using System;
using Melvefen.Serialization;

namespace Melvefen.Published
{
    public class LocalContentType : IBaggable
    {
        private const string constDataBagName = "ContentTypeData";

        public string ConstDataBagName
        {
            get
            {
                return constDataBagName;
            }
        }

        private string _description = "";
        private byte _ID = 0;
        private string _type = "";
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public byte ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public LocalContentType(string desc, byte id, string type)
        {
            _description = desc;
            _ID = id;
            _type = type;
        }

        /// <summary>
        /// "ID" must hold a boxed byte for the unboxing cast to work; text entries that are not
        /// strings become null through the as casts.
        /// </summary>
        public LocalContentType(DataBag db)
        {
            _description = db["Description"] as string;
            _ID = (byte)db["ID"];
            _type = db["Type"] as string;
        }

        /// <summary>
        /// Reference identity is checked only after the type test; otherwise all three fields must
        /// match for equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            LocalContentType l = obj as LocalContentType;
            if (l == null)
            {
                return false;
            }
            else if (obj == this)
            {
                return true;
            }
            else
            {
                return ((l._description == _description) && (l._ID == _ID) && (l._type == _type));
            }
        }

        /// <summary>
        /// Multiplies the three field hashes, so equal instances hash alike, and an ID of 0 makes
        /// the hash 0.
        /// </summary>
        public override int GetHashCode()
        {
            int desc = _description.GetHashCode();
            int ID = _ID.GetHashCode();
            int type = _type.GetHashCode();

            long ret = (desc * ID * type) % Int32.MaxValue;

            return (int)ret;
        }

        DataBag IBaggable.GetDataBag()
        {
            DataBag db = new DataBag(ConstDataBagName, new Version(1, 0, 0, 0));

            db["ID"] = _ID;
            db["Description"] = _description;
            db["Type"] = _type;

            return db;
        }
    }
}
