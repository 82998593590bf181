// Stands in for the tangle classes that Unity IAP's obfuscator generates from the app's store keys
// (GooglePlayTangle, AppleTangle, UnityChannelTangle). The keys are not part of this source, so
// each holds none; the stand-in CrossPlatformValidator checks the stand-in store's signature.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class UnityChannelTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
