/*
 * Sends analytics events to Infinario, Flurry and AppsFlyer through static methods that rely on
 * one instance set in Awake. Initialize must run first, because it creates the Infinario client,
 * identifies the device and starts the Flurry session. Pause and quit events close Infinario
 * sessions.
 */
using System.Collections.Generic;
using UnityEngine;
using Infinario;
using Analytics;

namespace PrisaLin
{

	public class AnalyticsComponent : MonoBehaviour
	{
		private Infinario.Infinario infinario;

		private static AnalyticsComponent Instance = null;

		/// <summary>
		/// Values are converted with ToString, so a null value throws. Only AppsFlyer receives this
		/// event.
		/// </summary>
		public static void TrackEventAppsFlyer(string key, Dictionary<string, object> dic)
		{
			Dictionary<string,string> Af = new Dictionary<string, string>();
			foreach(KeyValuePair<string,object> item in dic)
			{
				Af.Add(item.Key, item.Value.ToString());
			}
			AppsFlyer.trackRichEvent(key, Af);
		}
		/// <summary>
		/// Uses Instance without a null check, so it needs Awake to have run and Initialize to have
		/// set the client. The same event goes to Infinario with the original values and to Flurry
		/// on Android as strings.
		/// </summary>
		public static void TrackEvent(string key, Dictionary<string, object> dic)
		{
			Instance.infinario.Track(key, dic);
			Dictionary<string,string> Af = new Dictionary<string, string>();
			foreach(KeyValuePair<string,object> item in dic)
			{
				Af.Add(item.Key, item.Value.ToString());
			}
			FlurryAndroid.SetLogEnabled(true);
			FlurryAndroid.LogEvent(key, Af);
		}

		private void Awake()
		{
			Instance = this;
		}

		private string _version = string.Empty;

		public void Initialize(string version) {
            _version = version;
			// _version is set first because InitInfinario passes it to the client.
			InitInfinario ();
			InitFlurry ();
		}

		#region Infinario

		private void InitInfinario()
		{
            infinario = Infinario.Infinario.GetInstance();

			infinario.Initialize("YOUR_INFINARIO_PROJECT_TOKEN", _version);
			
			// The device ID comes back through a callback. When it is empty, Unity's device unique
			// identifier is used for identification instead.
			SingletonMonoBehaviour<AdHandler>.Instance.GetDeviceID((deviceID) => {
				if (string.IsNullOrEmpty(deviceID)) {
					deviceID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
				}
				infinario.Identify(deviceID);
			});
		}

		#region Session Track

		private void OnApplicationQuit()
		{
			if (infinario != null) infinario.TrackSessionEnd ();
		}

		/// <summary>
		/// The pause state is always reported to the client, and a pause also ends the session;
		/// resuming only reports the status.
		/// </summary>
		void OnApplicationPause(bool pause)
		{
			if (infinario == null)
				return;
			infinario.SessionStatus (pause);
			if (pause) infinario.TrackSessionEnd ();
		}

		#endregion

		#endregion

		#region Flurry
		private void InitFlurry()
		{
			// Runs only when the Flurry singleton exists.
			if(MonoSingleton<Flurry>.Instance)
			{
				MonoSingleton<Flurry>.Instance.StartSession("ios_api_key","android_api_key");
				MonoSingleton<Flurry>.Instance.LogUserID("Github User");
				MonoSingleton<Flurry>.Instance.LogEvent("event",new Dictionary<string, string>{
					{"platform","Github"}
				});
			}
		}
		#endregion

		private void OnDestroy() {

		}

		/// <summary>
		/// Unlike TrackEvent, this is skipped silently when there is no instance or client yet.
		/// </summary>
		public static void UpdateInfinario(Dictionary<string, object> dicAnalytics)
		{
			if (Instance != null && Instance.infinario != null )
				Instance.infinario.Update(dicAnalytics);
		}
	}
}
