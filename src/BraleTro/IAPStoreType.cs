namespace BraleTro
{
    /// <summary>
    /// The "storeType" sent with pay.iapValidating.
    /// </summary>
    public static class IAPStoreType
    {
        public const string googleplay = "googleplay";
        public const string appstore = "appstore";
    }
}
