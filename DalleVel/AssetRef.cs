/*
 * Typed long reference for assets, holding -1 when built without a value.
 */
namespace DalleVel
{
    public class AssetRef : Int64BaseType
    {
        public AssetRef(long Value)
            : base(Value)
        {
        }

        public AssetRef()
            : base()
        { }
    }
}
