/*
 * Undefined is fixed at 0, so unset AssetType fields read as Undefined.
 */
namespace DalleVel
{
    public enum AssetType
    {
        Undefined=0,
        File,
        WebPage
    }
}
