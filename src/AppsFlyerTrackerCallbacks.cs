// Stand-in for the AppsFlyer plugin's callback receiver as the project modified it (it uses the project's
// EventArgsGeneric, so it lives in src/): raises ReceiveConversionData with the conversion data JSON.
using System;
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event EventHandler<EventArgsGeneric<string>> ReceiveConversionData;

    // AppsFlyer sends these by SendMessage to the object named in loadConversionData.
    public void didReceiveConversionData(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
        EventHandler<EventArgsGeneric<string>> handler = ReceiveConversionData;
        if (handler != null)
        {
            handler(this, new EventArgsGeneric<string>(conversionData));
        }
    }

    public void didReceiveConversionDataWithError(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }
}
