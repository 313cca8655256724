/*
 * Holds a content rating as a one-byte ID plus a description and compares ratings by value. It
 * converts to and from a DataBag for serialization: the DataBag constructor reads back the same
 * "ID" and "Description" keys that GetDataBag writes.
 */
using System;
using Melvefen.Serialization;

namespace Melvefen.Published
{
    public class LocalContentRating : IBaggable
    {
        private const string constDataBagName = "ContentRatingData";

        public string ConstDataBagName
        {
            get
            {
                return constDataBagName;
            }
        }

        

        private string _description = "";
        private byte _ID = new byte(); 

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

        public LocalContentRating(string desc, byte id)
        {
            _ID = id;
            _description = desc;
        }

        /// <summary>
        /// The "ID" entry is unboxed straight to byte, so the bag must hold a byte there, as
        /// GetDataBag stores; a non-string "Description" becomes null through the as cast.
        /// </summary>
        public LocalContentRating(DataBag db)
        {
            _ID = (byte)db["ID"];
            _description = db["Description"] as string;
        }

        public override bool Equals(object obj)
        {
            LocalContentRating l = obj as LocalContentRating;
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
                return ((l._description == _description) && (l._ID == _ID));
            }
        }

        /// <summary>
        /// Hashes the product of the two field hashes, so equal ratings give equal hashes; any
        /// rating with ID 0 hashes to 0 whatever its description.
        /// </summary>
        public override int GetHashCode()
        {
            int desc = _description.GetHashCode();
            int ID = _ID.GetHashCode();
            long ret = (desc * ID) % Int32.MaxValue;

            return (int)ret;
        }

        /// <summary>
        /// Explicit interface member, so it is reachable only through an IBaggable reference; the
        /// bag is tagged with this type's constant name and version 1.0.0.0.
        /// </summary>
        DataBag IBaggable.GetDataBag()
        {
            DataBag db = new DataBag(ConstDataBagName, new Version(1, 0, 0, 0));

            db["ID"] = _ID;
            db["Description"] = _description;

            return db;
        }
    }
}
