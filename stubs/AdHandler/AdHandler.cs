// Stand-in for the ads-mediation SDK's AdHandler (headless vendor stand-in; see README): no ads are
// fetched; init succeeds, full-screen ads are cached when loaded and report shown (and, for a reward
// video, completed) at once, and the banner keeps its settings. Events are raised at once.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AdHandler : SingletonMonoBehaviour<AdHandler>
{
    public enum AdType
    {
        Banner,
        Interstitial,
        MoreApps,
        OfferWall,
        RewardVideo
    }

    public enum AdEventType
    {
        Cached,
        Showed,
        Clicked
    }

    public enum VerticalAlignment
    {
        TOP,
        CENTER,
        BOTTOM
    }

    public enum HorizontalAlignment
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public enum Rotation
    {
        Left,
        Right
    }

    public enum InitOrientation
    {
        ORIENTATION_NONE,
        PORTRAIT_DOWN_FULL
    }

    public event Action<AdType, AdEventType> AdEventAction;
    public event Action<bool> AdInitComplete;
    public event Action RewardVideoComplete;

    public string FlurryApiID { get; set; }
    public string ShortName { get; set; }
    public InitOrientation Orientation { get; set; }

    private bool _inited;
    private bool _adsRemoved;
    private bool _log;
    private readonly bool[] _cached = new bool[5];
    private bool _bannerVisible;
    private HorizontalAlignment _alignH;
    private VerticalAlignment _alignV;
    private int _posX, _posY, _width, _height;
    private float _scale, _scaleMin, _scaleMax;

    public AdHandler()
    {
        ResetBannerSettings();
    }

    public static string GetAndroidSdkVersion()
    {
        return "1.0.0";
    }

    public void ShowXiLog(bool show)
    {
        _log = show;
    }

    public void InitAds()
    {
        _inited = true;
        Log("InitAds " + ShortName + " " + Orientation);
        if (AdInitComplete != null)
        {
            AdInitComplete(true);
        }
    }

    // Hides the banner and stops every later ad.
    public void RemoveAds()
    {
        SetBannerVisibility(false);
        _adsRemoved = true;
        Log("RemoveAds");
    }

    // A stable id for this machine and user.
    public void GetDeviceID(Action<string> callback)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
        callback(new Guid(hash).ToString());
    }

    public void LoadFullScreenAd(AdType type, int timeoutMs)
    {
        if (!_inited || _adsRemoved)
        {
            return;
        }
        _cached[(int)type] = true;
        Raise(type, AdEventType.Cached);
    }

    // Shows a cached ad: it reports Showed and is closed again at once; a reward video also completes.
    public void ShowFullScreenAd(AdType type)
    {
        if (!_cached[(int)type] || _adsRemoved)
        {
            Log("ShowFullScreenAd " + type + ": nothing cached");
            return;
        }
        _cached[(int)type] = false;
        Raise(type, AdEventType.Showed);
        if (type == AdType.RewardVideo && RewardVideoComplete != null)
        {
            RewardVideoComplete();
        }
    }

    // Showing the banner after init reports it shown.
    public void SetBannerVisibility(bool visible)
    {
        bool show = visible && !_adsRemoved;
        bool changed = show && !_bannerVisible;
        _bannerVisible = show;
        if (changed && _inited)
        {
            Raise(AdType.Banner, AdEventType.Showed);
        }
    }

    public bool GetBannerVisibility()
    {
        return _bannerVisible;
    }

    public void ResetBannerSettings()
    {
        _alignH = HorizontalAlignment.CENTER;
        _alignV = VerticalAlignment.BOTTOM;
        _posX = 0;
        _posY = 0;
        _width = 320;
        _height = 50;
        _scale = 1f;
        _scaleMin = 0.5f;
        _scaleMax = 2f;
    }

    public void RotateBanner(Rotation rotation)
    {
        Log("RotateBanner " + rotation);
    }

    public void SetBannerAlignHorizontal(HorizontalAlignment align) => _alignH = align;
    public HorizontalAlignment GetBannerAlignHorizontal() => _alignH;
    public void SetBannerAlignVertical(VerticalAlignment align) => _alignV = align;
    public VerticalAlignment GetBannerAlignVertical() => _alignV;
    public void SetBannerPositionX(int x) => _posX = x;
    public int GetBannerPositionX() => _posX;
    public void SetBannerPositionY(int y) => _posY = y;
    public int GetBannerPositionY() => _posY;
    public void SetBannerWidth(int width) => _width = width;
    public int GetBannerWidth() => _width;
    public void SetBannerHeight(int height) => _height = height;
    public int GetBannerHeight() => _height;
    public void SetBannerScaleMin(float scale) => _scaleMin = scale;
    public float GetBannerScaleMin() => _scaleMin;
    public void SetBannerScaleMax(float scale) => _scaleMax = scale;
    public float GetBannerScaleMax() => _scaleMax;

    // The scale is kept within [min, max].
    public void SetBannerScale(float scale) => _scale = Math.Min(Math.Max(scale, _scaleMin), _scaleMax);
    public float GetBannerScale() => _scale;

    private void Raise(AdType type, AdEventType eventType)
    {
        Log(type + " " + eventType);
        if (AdEventAction != null)
        {
            AdEventAction(type, eventType);
        }
    }

    private void Log(string message)
    {
        if (_log)
        {
            Debug.Log("[Xi] " + message);
        }
    }
}
