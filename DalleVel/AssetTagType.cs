/*
 * Undefined is -1, so an unset field reads as Default (0), not Undefined.
 */
namespace DalleVel
{
    public enum AssetTagType
    {
        Undefined=-1,
        Default,
        Text,
        Image
    }
}
