/*
 * Start screen for ad-test settings. Start loads the short name, platform and analytics key from
 * PlayerPrefs, keeping the defaults when a stored value is empty, and shows them in the input
 * fields. The Set methods copy edited text back into the fields, and OnDestroy saves changed
 * values. The buttons load Scene1 or quit, and Escape also quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Scene0Buttons : MonoBehaviour
{
	string sname;
	string flurryKey="YOUR_FLURRY_API_KEY";
	string platform = "Android";

	public Text SdkVersion;
	public Text PlatformOrVersionCaption;
	public InputField PltaformOrVersion;
	public InputField ShortName;
	public InputField FlurryKey;
	
	protected void Awake()
	{
		Debug.Log(">>> Test App Started!");
		// When ShortName is assigned, Start overwrites this with the stored or default name.
		ShortName.text = "prisalin";
	}
	
	protected void Start()
	{
		// GetString returns an empty string for a missing key, so an unsaved key and a saved empty
		// value both fall back to the default.
		if (PlayerPrefs.GetString("snameAndroid")!=string.Empty)
		{
			sname = PlayerPrefs.GetString("snameAndroid");
		}
		else
		{
			sname = "a_test_app";
		}
		
		if (PlayerPrefs.GetString("platform") != string.Empty)
		{
			platform = PlayerPrefs.GetString("platform");
		}
		
		if (PlayerPrefs.GetString("flurryKey") != string.Empty)
		{
			flurryKey = PlayerPrefs.GetString("flurryKey");
		}
		
		
		if (SdkVersion != null)
		{
			SdkVersion.text = AdHandler.GetAndroidSdkVersion();
			SdkVersion.text += " / Unity 5";
		}
		if (PlatformOrVersionCaption != null)
		{
			PlatformOrVersionCaption.text = "Platform:";
		}
		
		if (PltaformOrVersion != null)
		{
			PltaformOrVersion.text = platform;
		}
		
		if (ShortName != null)
		{
			ShortName.text = sname;
		}
		
		if (FlurryKey != null)
		{
			FlurryKey.text = flurryKey;
		}
	}
		
	public void btStartAdTest()
	{
		SceneManager.LoadScene("Scene1");
	}
	
	public void btQuit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Input edits reach OnDestroy only through these setters; text typed without calling them is
	/// not saved.
	/// </summary>
	public void SetShortName()
	{
		if (ShortName != null)
		{
			sname = ShortName.text;
		}
	}
	
	public void SetPlatformOrVersion()
	{
		if (PltaformOrVersion != null)
		{
			platform = PltaformOrVersion.text;	
		}
	}
	
	public void SetFlurryKey()
	{
		if (FlurryKey != null)
		{
			flurryKey = FlurryKey.text;
		}
	}
	
	protected void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	protected void OnDestroy()
	{
		// Writes only values that differ; Scene1Buttons reads the snameAndroid and flurryKey keys.
		if (PlayerPrefs.GetString("snameAndroid") != sname)
		{
			PlayerPrefs.SetString("snameAndroid", sname);
		}
		
		if (PlayerPrefs.GetString("platform") != platform)
		{
			PlayerPrefs.SetString("platform", platform);
		}
		
		if (PlayerPrefs.GetString("flurryKey") != flurryKey)
		{
			PlayerPrefs.SetString("flurryKey", flurryKey);
		}
	}
}
