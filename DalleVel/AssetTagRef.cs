/*
 * Typed long reference for asset tags, defaulting to -1.
 */
namespace DalleVel
{
    public class AssetTagRef : Int64BaseType
    {
        public AssetTagRef(long Value)
            : base(Value)
        {
        }

        public AssetTagRef()
            : base()
        { }
    }
}
