/*
 * Sets up AppsFlyer tracking: it initialises the SDK and asks AdHandler for a device ID to use as
 * the customer user ID. It then requests conversion data and registers in-app purchase validation
 * callbacks, naming this object and its methods as the receivers.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{
    public void StartAppsFlyer()
    {
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AdHandler.Instance.GetDeviceID(deviceID =>
            {
                if (string.IsNullOrEmpty(deviceID))
                {
                    // An empty or null device ID falls back to Unity's device identifier.
                    deviceID = SystemInfo.deviceUniqueIdentifier;
                }
                AppsFlyer.setCustomerUserID(deviceID);
                AppsFlyer.setIsDebug(true);
                AppsFlyer.loadConversionData("StartUp", "didReceiveConversionData", "didReceiveConversionDataWithError");
            });


        AppsFlyer.createValidateInAppListener("StartUp", "onInAppBillingSuccess", "onInAppBillingFailure");

        // Printed straight after setup, possibly before the device-ID callback has run.
        print("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
    }


    public void didReceiveConversionData(string conversionData)
    {
        print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }
}
