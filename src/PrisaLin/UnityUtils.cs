/*
 * Static helpers shared by UI and gameplay code: placing windows on named GUI layers, short number
 * formatting, sprite loading, hex color conversion, component searches over hierarchies, prefab
 * choice by screen height, and wrappers for analytics and Facebook login. Window creation loads a
 * prefab named after its component type, uses a low-resolution variant on short screens,
 * instantiates it, and stretches it over the layer transform from GUILayersHolder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Common;
using UnityEngine.UI;

namespace PrisaLin {
	public static class UnityUtils {
		/// <summary>
		/// Screens this many pixels tall or shorter count as low resolution and get the "_low"
		/// prefab variants.
		/// </summary>
		private const int MIN_SCREEN_HEIGHT = 1024;

		private const int THOUSAND = 1000;

		/// <summary>
		/// Indexed by the number of comma-separated digit groups: index 2 is thousands ("k"), 3 is
		/// millions, and so on. Indexes 0 and 1 are never read, because GetText returns early below
		/// 1000.
		/// </summary>
		static string[] symbols = new[] { "", "", "k", "m", "b", "t", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn" };

		public static void InitializeList<T>(this List<T> list, T[] array)
		{
			// A null list is left alone; a null array just empties the list.
			if (list == null) {
				return;
			}

			list.Clear();
			if (array != null) {
				list.AddRange(array);
			}
		}

		public static void GetCurrencyAndIcon(MoneyData moneyData,out string icon,out double coeff)
		{
			icon = "";
			coeff = 0;

			// Later checks overwrite earlier ones, so when several currencies are positive the
			// last in the order soft, hard, prestige, intel wins; if all are zero, icon stays
			// empty and coeff stays 0.
			if(moneyData.softCurrency > 0) {
				icon = ValueType.InstantSc.ToString();
				coeff = moneyData.softCurrency;
			}

			if(moneyData.hardCurrency > 0) {
				icon = ValueType.InstantHc.ToString();
				coeff = moneyData.hardCurrency;
			}

			if(moneyData.prestigeCurrency > 0) {
				icon = ValueType.InstantPc.ToString();
				coeff = moneyData.prestigeCurrency;
			}

			if(moneyData.intelCurrency > 0) {
				icon = ValueType.InstantIc.ToString();
				coeff = moneyData.intelCurrency;
			}
		}

		/// <summary>
		/// Sends a "task_completed" analytics event with the location, the current balances and the
		/// session and restart numbers.
		/// </summary>
		public static void TrackEventFaceBook(MoneyData money,string SessionNumber,string RestartNumber,string source,string FacebookID)
		{
			var param = new Dictionary<string, object>(){
				{"location",source},
				{"fb_id",FacebookID},
				{"coins",money.softCurrency},
				{"Unobtanium",money.hardCurrency},
				{"Intel",money.intelCurrency},
				{"Prestige_points",money.prestigeCurrency},
				{"session_number",SessionNumber.ToString()},
				{"restart_number",RestartNumber.ToString()},
			};

			AnalyticsComponent.TrackEvent("task_completed", param);
		}

		public static void OnFacebook(IPlayerData playerData,IFacebookController facebookController,string source,Action<string> clb)
		{
			// With no stored token this starts Facebook init; otherwise it logs out and clears the
			// stored token and ID. In both cases clb receives source, and in the first case only
			// after init completes.
			if(string.IsNullOrEmpty(playerData.FacebookToken)) {
				facebookController.InitFacebook(()=>{
					clb.Invoke(source);
				});
			}else {
				if(Facebook.Unity.FB.IsLoggedIn) {
					Facebook.Unity.FB.LogOut();
				}
				playerData.FacebookToken = string.Empty;
				playerData.FacebookID = string.Empty;
				clb.Invoke(source);
			}
		}

		public static void SetParent(RectTransform prototype, GuiLayer guiLayer, Vector3 localScale)
		{
			prototype.SetParent(GUILayersHolder.GetLayer(guiLayer),true);
			// A zero anchored position and zero sizeDelta make the element match its parent's
			// anchor rectangle, which fills the layer when the anchors are stretched.
			prototype.anchoredPosition = Vector2.zero;
			prototype.localScale = localScale;
			prototype.sizeDelta = Vector2.zero;
		}

		public static string GetRateSpriteName(int rate)
		{
			switch(rate)
			{
			case(1):
				return "category_bronze";
			case(2):
				return "category_silver";
			case(3):
				return "category_gold";
			case(4):
				return "category_embance";
			case(5):
				return "category_uno";
			}

			// Ratings outside 1 to 5 fall back to bronze.
			return "category_bronze";
		}

		public static void Destroy(GameObject go,bool immediate = false) {
			if(immediate) {
				UnityEngine.Object.DestroyImmediate(go);
			}else {
				UnityEngine.Object.Destroy(go);
			}
		}

		public static string FormatNumber(double value) {
			// N2 uses the current culture, so the separators depend on the device locale.
			return string.Format("{0:N2}",value);
		}

		public static string GetText(double val)
		{
			// Below 1000 the value is cut toward zero, so 999.9 shows as "999".
			if (val < THOUSAND) {
				return ((int)val).ToString();
			}

			// Invariant culture gives ',' group separators and a '.' decimal point, which the
			// cutting below depends on. For example, 1234567 becomes "1,234,567.0", then
			// "1,234,567", which has three groups and symbol "m". The first two digits of "234"
			// give "1.23m".
			string result = val.ToString("N1", CultureInfo.InvariantCulture);
			result = result.Substring(0, result.IndexOf('.'));
			var valueSplit = result.Split(',');
			if (valueSplit.Length == 0)
			{
				return "0";
			}

			string symbol = string.Empty;

			if (symbols.Length > valueSplit.Length)
			{
				symbol = symbols[valueSplit.Length];
			}
			else
			{
				// From 20 digit groups, meaning values of 10^57 and above, the table runs out and
				// "zz" is used.
				symbol = "zz";
			}

			// Takes the first two digits of the second group, cutting rather than rounding: 1999
			// gives "1.99k", and 1000000 gives "1m".
			var lowHundred = valueSplit[1].Substring(0, 2);
			if (lowHundred != "00")
			{
				return valueSplit[0] + "." + lowHundred + symbol;
			}
			else
			{
				return valueSplit[0] + symbol;
			}
		}

		public static T RayCastObject<T>() where T : Component
		{
			Ray mousePosition = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] raycasts = Physics.RaycastAll(mousePosition);
			for (int i = 0; i < raycasts.Length; i++) {
				// The collider's parent is checked before the collider itself, and the first hit
				// in the returned array that matches wins.
				if (raycasts[i].collider.transform.parent && raycasts[i].collider.transform.parent.GetComponent<T>()) {
					return raycasts[i].collider.transform.parent.GetComponent<T>();
				}
				else if (raycasts[i].collider.GetComponent<T>()) {
					return raycasts[i].collider.GetComponent<T>();
				}
			}
			return null;
		}

		public static void OnGUISprite(Sprite sprite) {
			float size = 25f; 
			GUILayout.Box(GUIContent.none, GUILayout.Height(size), GUILayout.Width(size)); 
			Rect r = sprite.textureRect; 
			Texture2D tex = sprite.texture; 
			// Converts the sprite's pixel rectangle within its texture to 0–1 texture coordinates:
			// a 64×64 rectangle at (128, 0) in a 256×256 texture gives (0.5, 0, 0.25, 0.25). It is
			// drawn into the 25-pixel box laid out just above.
			Rect push = new Rect(r.x / tex.width, r.y / tex.height, r.width / tex.width, r.height / tex.height); 
			GUI.DrawTextureWithTexCoords(GUILayoutUtility.GetLastRect(), tex, push); 
		}

		public static bool OnGUISpriteButton(Sprite sprite) {
			float size = 25f; 
			// True only on the frame the button is clicked.
			var result = GUILayout.Button(GUIContent.none, GUILayout.Height(size), GUILayout.Width(size)); 
			Rect r = sprite.textureRect; 
			Texture2D tex = sprite.texture; 
			Rect push = new Rect(r.x / tex.width, r.y / tex.height, r.width / tex.width, r.height / tex.height); 
			GUI.DrawTextureWithTexCoords(GUILayoutUtility.GetLastRect(), tex, push);

			return result;
		}

		static void ProcessChild<T>(Transform aObj, ref List<T> aList) where T : Component
		{
			// Depth-first: first the object's own component, then each child's subtree in order,
			// so the starting object is included.
			T c = aObj.GetComponent<T>();
			if (c != null)
				aList.Add(c);
			foreach (Transform child in aObj)
				ProcessChild(child, ref aList);
		}

		/// <summary>
		/// Gets all childs of type T.
		/// </summary>
		/// <returns>All childs.</returns>
		/// <param name="aObj">A object.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T[] GetAllChilds<T>(this Transform aObj) where T : Component
		{
			List<T> lList = new List<T>();
			ProcessChild(aObj, ref lList);
			return lList.ToArray();
		}

		/// <summary>
		/// Unlike the generic overloads, this returns only direct children, without the object
		/// itself or deeper descendants.
		/// </summary>
		public static Transform[] GetAllChilds(this Transform aObj){
			var list = new List<Transform>();
			for (var i = 0 ; i < aObj.childCount ; i++){
				list.Add(aObj.GetChild (i));
			}
			return list.ToArray ();
		}

		public static T[] GetAllChilds<T>(this GameObject aObj)  where T : Component
		{
			List<T> lList = new List<T>();
			ProcessChild(aObj.transform, ref lList);
			return lList.ToArray();
		}

		public static Sprite LoadSprite(string fileName, string rectName)
		{
			var sprites = Resources.LoadAll<Sprite>(fileName);
			var targetSprite = FindSprite(sprites, rectName);
			// If the sheet has no sprite with this name, rectName is tried as a standalone
			// Resources path; if that fails too, null is returned after a warning.
			if (targetSprite == null) {
				targetSprite = Resources.Load<Sprite>(rectName);
			}
			if (targetSprite == null) {
				Debug.LogWarning("Cannot load sprite " + fileName + " rect " + rectName);
			}
			return targetSprite;
		}

		public static Sprite FindSprite(Sprite[] sprites, string name)
		{
			return Array.Find(sprites, s => s.name == name);
		}

		public static T CreateWindow<T>(T prototype, GuiLayer guiLayer) where T : MonoBehaviour
		{
			var window = GameObject.Instantiate(prototype);
			var anim = window.GetComponent<WindowAnimation>();
			
			var rect = window.GetComponent<RectTransform>();
			rect.SetParent(GUILayersHolder.GetLayer(guiLayer),true);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = Vector3.one;
			rect.sizeDelta = Vector2.zero;

			return window;
		}

		public static GameObject InstantiateWindow(GameObject prototype, GuiLayer guiLayer)
		{
			var window = GameObject.Instantiate(prototype);
			var rect = window.GetComponent<RectTransform>();
			rect.SetParent(GUILayersHolder.GetLayer(guiLayer),true);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = Vector3.one;
			rect.sizeDelta = Vector2.zero;

			return window;
		}

		public static T InstantiateTemplate<T>(this GameObject prototype, GuiLayer guiLayer) where T : Component
		{
			var go = GameObject.Instantiate(prototype);
			var window = (T)go.GetComponent(typeof(T));
			var rect = window.GetComponent<RectTransform>();

			rect.SetParent(GUILayersHolder.GetLayer(guiLayer),true);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = Vector3.one;
			rect.sizeDelta = Vector2.zero;

			return window;
		}

		public static T LoadPrefab<T>() where T : MonoBehaviour
		{
			// The prefab is named after the component type, so LoadPrefab<HUD>() loads "HUD", or
			// "HUD_low" on short screens.
			string resName = GetNamePrefabName(typeof(T).Name);

			return Resources.Load<T>(resName);
		}

		static string GetNamePrefabName(string name) {
			switch (name)
			{
				case "HUD":
					if(IsLowResolution()) {
						return "HUD_low";
					}
					break;
				case "MenuPanel":
					if(IsLowResolution()) {
						return "MenuPanel_low";
					}
					break;
			}

			return name;
		}

		public static T CreateWindow<T>(GuiLayer guiLayer) where T : MonoBehaviour
		{
			var prototype = LoadPrefab<T> ();
			if (prototype) {
				prototype = CreateWindow (prototype, guiLayer);
			} else {
				// Without a prefab, a bare "Popup" object with a new T component is returned, and
				// it is not placed on any layer.
				prototype = new GameObject ("Popup").AddComponent<T>();
			}
			return prototype;
		}

		public static string ColorToHex(Color32 color)
		{
			// Alpha is dropped: (255, 128, 0) gives "FF8000".
			string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
			return hex;
		}

		public static Color HexToColor(string hex)
		{
			// Reads the first six characters as hex digit pairs with no leading '#'; anything
			// after them is ignored, alpha is always 255, and invalid digits throw.
			byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
			return new Color32(r,g,b, 255);
		}

		public static bool IsLowResolution() {
			// The comparison is <=, so a height of exactly 1024 counts as low.
			return Screen.height <= UnityUtils.MIN_SCREEN_HEIGHT;
		}
	}
}
