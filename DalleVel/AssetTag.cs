/*
 * Represents one tag on an asset, with its reference, kind and text.
 */
namespace DalleVel
{
    /// <summary>
    /// Summary description for AssetTag.
    /// </summary>
    public class AssetTag
    {
        private AssetTagRef _assetTagRef;
        private AssetTagType _tagType;
        private string _textTag;

        public AssetTagRef AssetTagRef
        {
            set { _assetTagRef = value; }
            get { return _assetTagRef; }
        }

        public AssetTagType TagType
        {
            set { _tagType = value; }
            get { return _tagType; }
        }

        public string TextTag
        {
            set { _textTag = value; }
            get { return _textTag; }
        }

        /// <summary>
        /// Sets Undefined explicitly because that member is -1, while the type's default of 0 is
        /// Default. The text starts empty rather than null.
        /// </summary>
        public AssetTag()
        {
            _assetTagRef = new AssetTagRef(-1);
            _tagType = AssetTagType.Undefined;
            _textTag = "";
        }
    }
}
