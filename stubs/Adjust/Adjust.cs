// Stands in for the Adjust attribution SDK (com.adjust.sdk): there is no attribution service
// here, so starting it tracks nothing.
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
        }

        public void setSendInBackground(bool sendInBackground)
        {
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
        }
    }

    public static class Adjust
    {
        public static void start(AdjustConfig adjustConfig)
        {
        }
    }
}
