/*
 * Unknown has value 0, so an unset AssetStatus field reads as Unknown.
 */
namespace DalleVel
{
    public enum AssetStatus
    {
        Unknown,
        Available,
        Blocked,
        Illegal,
        UnderReview
    }
}
