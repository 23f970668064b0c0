// Stand-in for the AppsFlyer attribution plugin (headless vendor stand-in; see README): keeps what it
// was sent and answers through the named callback objects with SendMessage, at once, as an organic
// install. Nothing leaves the process.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private static string _appsFlyerId;
    private static string _validateObject;
    private static string _validateSuccessMethod;

    public static string DevKey { get; private set; }
    public static bool IsDebug { get; private set; }

    // Every receipt as its values plus purchase_data, signature, price, currency.
    public static readonly List<Dictionary<string, string>> Receipts = new List<Dictionary<string, string>>();

    // Every rich event as (name, a copy of its values), in order.
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> RichEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void init(string devKey)
    {
        DevKey = devKey;
    }

    public static void setAppID(string appID)
    {
    }

    public static void setCustomerUserID(string customerUserID)
    {
    }

    public static void setIsDebug(bool isDebug)
    {
        IsDebug = isDebug;
    }

    // This install's id: made on first use, then kept.
    public static string getAppsFlyerId()
    {
        if (_appsFlyerId == null)
        {
            _appsFlyerId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + (Guid.NewGuid().GetHashCode() & 0x7fffffff);
        }
        return _appsFlyerId;
    }

    // Sends the conversion data (JSON text) to callbackMethod on the object named callbackObject, or
    // the error to callbackFailedMethod when init was not called.
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
    {
        if (string.IsNullOrEmpty(DevKey))
        {
            Send(callbackObject, callbackFailedMethod, "AppsFlyer dev key is missing");
            return;
        }
        Send(callbackObject, callbackMethod, "{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":\"true\"}");
    }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        _validateObject = aObject;
        _validateSuccessMethod = callbackMethod;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        RichEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
        if (IsDebug)
        {
            Debug.Log("[AppsFlyer] trackRichEvent " + eventName);
        }
    }

    // Records the receipt and reports it validated to the listener object, if one was set.
    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams)
    {
        Dictionary<string, string> receipt = new Dictionary<string, string>(extraParams ?? new Dictionary<string, string>());
        receipt["purchase_data"] = purchaseData;
        receipt["signature"] = signature;
        receipt["price"] = price;
        receipt["currency"] = currency;
        Receipts.Add(receipt);
        if (_validateObject != null)
        {
            Send(_validateObject, _validateSuccessMethod, "Validate success");
        }
    }

    private static void Send(string objectName, string method, string value)
    {
        GameObject target = GameObject.Find(objectName);
        if (IsDebug)
        {
            Debug.Log("[AppsFlyer] " + objectName + "." + method + (target == null ? ": no such object" : ""));
        }
        if (target != null)
        {
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
