namespace GoogleMobileAds.iOS
{
    /// <summary>
    /// A struct representing the stringified values mapping to Google Mobile Ads SDK NativeAdTypes defined in
    /// Google Mobile Ads SDK headers (i.e. GADNativeAdTypes.h).
    /// </summary>
    public struct NativeAdTypes
    {
        /// <summary>
        /// Flags for which native ad kinds to request. As struct fields, all default to false.
        /// </summary>
        public bool customTemplateAd;

        public bool appInstallAd;
        public bool contentAd;
    }
}
