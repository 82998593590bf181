/*
 * Purchase stages: bought, verifying, verified, verification failed or unknown.
 */
namespace BraleTro
{
    public enum IAPStatus
    {
        None = 0,
        Purchased,
        Verifying,
        Verified,
        VerifyFailed,
        Unknown,
    }
}
