/*
 * Ad test screen driving the AdHandler singleton. Start subscribes to the init, ad-event and
 * reward-video callbacks, passes the stored short name and analytics key, and calls InitAds.
 * Callbacks and many buttons write lines into an on-screen log, newest first. Each button except
 * RemoveAds and ClearLog first takes a per-button lock through LockButton, which ignores repeat
 * presses until a coroutine releases it. Toggle buttons read a banner setting and switch between
 * two values.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class Scene1Buttons : MonoBehaviour
{
	/// <summary>
	/// Lock durations are in milliseconds; ReleaseButtonLock divides by 1000, so 300 gives 0.3 s
	/// during which repeat presses are ignored.
	/// </summary>
	private const int UiLockDelay = 300;
	private const int ShrtRquestDelay = 500;
	private const int LongRequestLockDelay = 4000;

	/// <summary>
	/// Set by OnApplicationPause; while it is true, Update ignores Escape.
	/// </summary>
	private bool _isBackground = false;
	public Text LogOutput;

	[SerializeField]
	private string _testLog;
	[SerializeField]
	private Camera _camera;

	/// <summary>
	/// The setter mirrors the log into LogOutput when that field is assigned; the getter never
	/// touches the UI.
	/// </summary>
	private string TestLogStr
	{
		get
		{
			return _testLog;
		}
		set
		{
			_testLog = value;
			if (LogOutput != null)
			{
				LogOutput.text = _testLog;
			}
		}
	}

	private Vector2 _scrollPosition;
	private Text _logOutput;
	/// <summary>
	/// One flag per button id; Start sizes the array to 19 for ids 0 to 18, so a new button needs a
	/// new id and a larger array.
	/// </summary>
	private bool[] _buttonLock;

	private void Start()
	{
		AdHandler.Instance.Orientation = AdHandler.InitOrientation.ORIENTATION_NONE;
		// Handlers are attached before InitAds, so TestInitComplete is registered before
		// initialisation starts.
		AdHandler.Instance.AdInitComplete += TestInitComplete;
		AdHandler.Instance.AdEventAction += TestProcessAdEvent;
		AdHandler.Instance.RewardVideoComplete += TestProcessRVComplete;
		// Reads keys written by Scene0Buttons.OnDestroy; a missing key yields an empty string.
		AdHandler.Instance.ShortName = PlayerPrefs.GetString("snameAndroid");
		AdHandler.Instance.FlurryApiID = PlayerPrefs.GetString("flurryKey");
		AdHandler.Instance.InitAds();
		_scrollPosition = new Vector2(_scrollPosition.x, float.PositiveInfinity);

		_buttonLock = new bool[19];
	}

    private void TestProcessRVComplete()
    {
        TestLog("Reward Video viewed!");
    }

    private void TestProcessAdEvent(AdHandler.AdType adType, AdHandler.AdEventType adEvent)
    {
        TestLog("Ad Event: " + adType + " " + adEvent);
    }

    private void TestInitComplete(bool result)
    {
        TestLog("Ad initied: " + result);
        // Banner logging and scale limits are applied only after a successful init; a false result
        // is only logged.
        if (result)
        {
            AdHandler.Instance.ShowXiLog (true);
            AdHandler.Instance.SetBannerScaleMin(0.1f);
            AdHandler.Instance.SetBannerScaleMax(1.5f);
        }
    }

	private void TestLog(string message)
	{
		Debug.Log(" - " + message);
		// Prepends with CRLF, so the newest entry is on top; assigning through TestLogStr
		// refreshes LogOutput.
		TestLogStr = " - " + message + "\r\n" + _testLog;
	}

	/// <summary>
	/// Returns true and schedules the release only when the id is free. A second press within the
	/// delay returns false and the caller skips its action. For example, two Load Interstitial
	/// presses within 4 s run one load.
	/// </summary>
	private bool LockButton(int buttonId, int delay)
	{
		if(!_buttonLock[buttonId])
		{
			_buttonLock[buttonId] = true;
			Debug.Log("Btn " + buttonId + " lock set;");
			StartCoroutine(ReleaseButtonLock(buttonId, delay));
			return true;
		}
		Debug.Log("Btn " + buttonId + " locked!");
		return false;
	}

	private IEnumerator ReleaseButtonLock(int buttonId, int delay)
	{
		// Float division turns 4000 into 4.0 s; WaitForSeconds uses scaled time, so a timeScale of
		// 0 holds the lock.
		yield return new WaitForSeconds(delay/1000f);
		Debug.Log("Btn " + buttonId + " lock released;");
		_buttonLock[buttonId] = false;
	}

	public void SwitchVisibility()
	{
		if(LockButton(0, UiLockDelay))
		{		
			// The logged state is derived from the value read before the toggle.
			bool currentVisibility = AdHandler.Instance.GetBannerVisibility();
			AdHandler.Instance.SetBannerVisibility(!currentVisibility);
			TestLog(!currentVisibility ? "Banner visible" : "Banner hidden");
		}
	}

	public void SwitchHorizontalAlignment()
	{
		if (LockButton(1, UiLockDelay))
		{
			// Any alignment other than LEFT becomes LEFT; only LEFT switches to RIGHT. The log
			// shows the value read back afterwards.
			if (AdHandler.Instance.GetBannerAlignHorizontal() != AdHandler.HorizontalAlignment.LEFT)
			{
				AdHandler.Instance.SetBannerAlignHorizontal(AdHandler.HorizontalAlignment.LEFT);
			}
			else
			{
				AdHandler.Instance.SetBannerAlignHorizontal(AdHandler.HorizontalAlignment.RIGHT);
			}
			TestLog(string.Format ("Banner Align Horizontal: {0}", AdHandler.Instance.GetBannerAlignHorizontal ()));
		}
	}

	public void SwitchVerticalAlignment()
	{
		if (LockButton(2, UiLockDelay))
		{
			TestLog(string.Format("Banner Align Vertical is: {0}", AdHandler.Instance.GetBannerAlignVertical()));
			// Anything other than BOTTOM becomes BOTTOM, including the CENTER set by the rotate
			// buttons.
			if (AdHandler.Instance.GetBannerAlignVertical() != AdHandler.VerticalAlignment.BOTTOM)
			{
				TestLog("Banner Align Vertical setting to: BOTTOM");
				AdHandler.Instance.SetBannerAlignVertical(AdHandler.VerticalAlignment.BOTTOM);
			}
			else
			{
				TestLog("Banner Align Vertical setting to: TOP");
				AdHandler.Instance.SetBannerAlignVertical(AdHandler.VerticalAlignment.TOP);
			}
			TestLog(string.Format("Banner Align Vertical set to: {0}\r\n", AdHandler.Instance.GetBannerAlignVertical()));
		}
	}

	public void SetCustomPosition()
	{
		if (LockButton(3, UiLockDelay))
		{
			TestLog("Init banner position: " + AdHandler.Instance.GetBannerPositionX() + ", " + AdHandler.Instance.GetBannerPositionY());
			// X of 42 marks the first preset. Any other X, such as the initial position, moves to
			// (42, 300), since Y takes UiLockDelay. From 42 the banner moves to (150, 280).
			if(AdHandler.Instance.GetBannerPositionX() != 42)
			{
				AdHandler.Instance.SetBannerPositionX(42);
				AdHandler.Instance.SetBannerPositionY(UiLockDelay);
			}
			else
			{
				AdHandler.Instance.SetBannerPositionX(150);
				AdHandler.Instance.SetBannerPositionY(280);
			}
			TestLog("Result banner position: " + AdHandler.Instance.GetBannerPositionX() + ", " + AdHandler.Instance.GetBannerPositionY());
		}
	}

	public void SwitchScale()
	{
		if (LockButton(4, UiLockDelay))
		{
			TestLog("Init banner scale " + AdHandler.Instance.GetBannerScaleMin() + " <= " + 
				AdHandler.Instance.GetBannerScale() + " >= " + AdHandler.Instance.GetBannerScaleMax());
			// The 0.01 tolerance avoids an exact float comparison. A scale within it of 0.72 goes
			// to 1.0, and anything else goes to 0.72.
			if (System.Math.Abs(AdHandler.Instance.GetBannerScale() - 0.72f) > 0.01f)
			{
				AdHandler.Instance.SetBannerScale(0.72f);
			}
			else
			{
				AdHandler.Instance.SetBannerScale(1.0f);
			}
			TestLog("Result banner scale " + AdHandler.Instance.GetBannerScaleMin() + " <= " + 
				AdHandler.Instance.GetBannerScale() + " >= " + AdHandler.Instance.GetBannerScaleMax());
		}
	}

	public void SwitchWidth()
	{
		if (LockButton(5, UiLockDelay))
		{
			TestLog("Init banner width " + AdHandler.Instance.GetBannerWidth());
			// Any width but 420 becomes 420; 420 becomes 290. SwitchHeight toggles 50 and 80 the
			// same way.
			if(AdHandler.Instance.GetBannerWidth() != 420)
			{
				AdHandler.Instance.SetBannerWidth(420);
			}
			else
			{
				AdHandler.Instance.SetBannerWidth(290);
			}
			TestLog("Result banner width " + AdHandler.Instance.GetBannerWidth());
		}
	}

	public void SwitchHeight()
	{
		if(LockButton(6, UiLockDelay))
		{
			
			TestLog("Init banner height " + AdHandler.Instance.GetBannerHeight());
			if(AdHandler.Instance.GetBannerHeight() != 50)
			{
				TestLog("Set " + 50);
				AdHandler.Instance.SetBannerHeight(50);
			}
			else
			{
				TestLog("Set " + 80);
				AdHandler.Instance.SetBannerHeight(80);
			}
			TestLog("Result banner height " + AdHandler.Instance.GetBannerHeight());
		}
	}

	public void ResetBannerSettings()
	{
		// Reset, device ID and rotate buttons use the 500 ms lock, between the toggles' 300 ms and
		// the ad requests' 4000 ms.
		if (LockButton(7, ShrtRquestDelay))
		{
			AdHandler.Instance.ResetBannerSettings();
		}
	}

	public void LoadInterstitial()
	{
        // Load and show use separate lock ids, so Show can be pressed while the load's 4 s lock is
        // still held.
        if (LockButton(8, LongRequestLockDelay))
        {
            AdHandler.Instance.LoadFullScreenAd(AdHandler.AdType.Interstitial, 10000);
        }
	}

	public void ShowInterstitial()
	{
		if (LockButton(9, LongRequestLockDelay))
        {
			AdHandler.Instance.ShowFullScreenAd(AdHandler.AdType.Interstitial);
		}
	}

	public void LoadMoreAppsAd()
	{
		if (LockButton(10, LongRequestLockDelay))
        {
            AdHandler.Instance.LoadFullScreenAd(AdHandler.AdType.MoreApps, 10000);
		}
	}

	public void ShowMoreAppsAd()
	{
		if (LockButton(11, LongRequestLockDelay))
        {
			AdHandler.Instance.ShowFullScreenAd(AdHandler.AdType.MoreApps);
		}
	}

	public void LoadOfferWall()
	{
		if (LockButton(12, LongRequestLockDelay))
        {
            AdHandler.Instance.LoadFullScreenAd(AdHandler.AdType.OfferWall, 10000);
		}
	}

	public void ShowOfferWall()
	{
		if (LockButton(13, LongRequestLockDelay))
        {
			AdHandler.Instance.ShowFullScreenAd(AdHandler.AdType.OfferWall);
		}
	}

	public void LoadRewardVideo()
	{
		if (LockButton(14, LongRequestLockDelay))
        {
            AdHandler.Instance.LoadFullScreenAd(AdHandler.AdType.RewardVideo, 10000);
		}
	}

	public void ShowRewardVideo()
	{
		if (LockButton(15, LongRequestLockDelay))
        {
			AdHandler.Instance.ShowFullScreenAd(AdHandler.AdType.RewardVideo);
		}
	}

	public void GetDeviceId()
	{
		if (LockButton(16, ShrtRquestDelay))
		{
			// TestLog is passed as the callback, so the ID appears as a log line rather than a
			// return value.
			AdHandler.Instance.GetDeviceID(TestLog);
		}
	}

	public void RotateCWAndAlignLeft()
	{
		if (LockButton(17, ShrtRquestDelay))
		{
			// After rotating, the banner is pinned to one side and centred vertically.
			AdHandler.Instance.RotateBanner(AdHandler.Rotation.Right);
			AdHandler.Instance.SetBannerAlignHorizontal(AdHandler.HorizontalAlignment.LEFT);
			AdHandler.Instance.SetBannerAlignVertical(AdHandler.VerticalAlignment.CENTER);
		}
	}

	public void RotateCCWAndAlignRight()
	{
		if (LockButton(18, ShrtRquestDelay))
		{
			AdHandler.Instance.RotateBanner(AdHandler.Rotation.Left);
			AdHandler.Instance.SetBannerAlignHorizontal(AdHandler.HorizontalAlignment.RIGHT);
			AdHandler.Instance.SetBannerAlignVertical(AdHandler.VerticalAlignment.CENTER);
		}
	}

	/// <summary>
	/// With no lock, every press calls RemoveAds.
	/// </summary>
	public void RemoveAds()
    {
        AdHandler.Instance.RemoveAds();
    }

	public void ClearLog()
	{
		TestLogStr = string.Empty;
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Quits only while in the foreground, per the last OnApplicationPause value.
			if(!_isBackground)
			{
				Application.Quit ();
			}
		}
	}
	
	private void OnApplicationPause(bool pause)
	{
		_isBackground = pause;
	}
	
	private void OnDestroy()
	{
		// Removes the ad-event and init handlers so those events no longer reach this object; the
		// check avoids dereferencing a singleton that is already gone.
		if (AdHandler.Instance != null)
		{
			AdHandler.Instance.AdEventAction -= TestProcessAdEvent;
			AdHandler.Instance.AdInitComplete -= TestInitComplete;
		}
	}
}
