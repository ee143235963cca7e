/*
 * Lists the outcomes passed to ICustomInAppPurchase.RecordResolution; Failure is the default
 * value.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
