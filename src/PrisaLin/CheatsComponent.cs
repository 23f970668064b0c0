/*
 * Debug overlay. One uGUI button shows or hides the cheats button, the rooms button and the FPS
 * group. The cheats button toggles an immediate-mode menu that OnGUI draws every GUI pass. Each
 * menu button calls ICheats.Apply with an action and an amount. SetDependencies must run before
 * the menu is opened, because it supplies the cheats target and the FPS counter whose FpsChanged
 * event writes the text.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrisaLin
{
	public class CheatsComponent : MonoBehaviour
	{
		[SerializeField]
		private Button _showOrHideCheatsButton;
		[SerializeField]
		private Button _cheatsButton;
		[SerializeField]
		private Button _roomsButton;
		[SerializeField]
		private Text _fpsText;
		[SerializeField]
		private GameObject _fpsGroup;

		/// <summary>
		/// isShowCheat gates the OnGUI menu, while cheatsHidden gates the uGUI buttons. The two
		/// flags toggle independently.
		/// </summary>
		bool isShowCheat = false;
		bool isAutoClick;
		bool isEdit = false;

		ICheats _cheats;
		IFPSCounter _fpsCounter;

		ShipEditor shipEditor;

		GUIStyle style;
		bool cheatsHidden = true;

		/// <summary>
		/// Flips edit mode and enables the ship editor component to match it.
		/// </summary>
		private void OnMoveRoom()
		{
			isEdit = !isEdit;
			shipEditor.enabled = isEdit;
		}


		void OnGUI()
		{
			// OnGUI can run several times per frame, so the menu is rebuilt on each pass only
			// while shown.
			if (isShowCheat) 
			{
				DrawButtons();
			}
		}

		void Start()
		{
			_cheatsButton.onClick.AddListener(() => { isShowCheat = !isShowCheat; });
			_showOrHideCheatsButton.onClick.AddListener(() => { cheatsHidden = !cheatsHidden; ShowOrHideCheats(); });
			// The component starts with the cheat controls hidden, whatever the serialized scene
			// state.
			cheatsHidden = true;
			ShowOrHideCheats();
		}

		private void ShowOrHideCheats()
		{
			_cheatsButton.gameObject.SetActive(!cheatsHidden);
			_roomsButton.gameObject.SetActive(!cheatsHidden);
			_fpsGroup.gameObject.SetActive(!cheatsHidden);
		}

		public void SetDependencies(ICheats cheats, IFPSCounter fpsCounter)
		{
			_cheats = cheats;
			_fpsCounter = fpsCounter;

			_fpsCounter.FpsChanged += OnFpsChanged;
		}

		private void OnFpsChanged(object sender, EventArgsGeneric<int> e)
		{
			_fpsText.text = e.SomeObject.ToString();
		}


		public void DrawButtons() //Debug Menu
		{
			// The style is built lazily here because GUI.skin can only be read inside OnGUI. It is
			// cached after the first pass.
			if (style == null)
			{
				style = new GUIStyle(GUI.skin.button);
				style.fontSize = 20;
			}
			// Buttons scale with the screen. A 1080-pixel-high screen gives a minimum height of
			// 43, in a column a quarter of the screen wide.
			int ButtonHeight = Screen.height / 25 ;
			GUILayout.BeginVertical(GUILayout.Width(Screen.width / 4), GUILayout.Height(Screen.height));
			if (GUILayout.Button("Add 100 sc", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddSoftCurrency, 100d);
			}
			if (GUILayout.Button("Spend 100 sc", style, GUILayout.MinHeight(ButtonHeight)))
			{
				// Spending reuses the add action with a negative amount.
				_cheats.Apply(CheatAction.AddSoftCurrency, -100d);
			}
			if (GUILayout.Button("Reset PRGS", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.ResetProgress, 0d);
			}
			if (GUILayout.Button("Add 10 ^ 22 sc", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddSoftCurrency, Math.Pow(10, 22));
			}

			if (GUILayout.Button("Add 100 hc", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddHardCurrency, 100d);
			}
			if (GUILayout.Button("Set 1 IC", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddIntelCurrency, 1);
			}
			if (GUILayout.Button("Add 100 ic", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddIntelCurrency, 100d);
			}
			if (GUILayout.Button("Add 100 pc", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddPrestigeCurrency, 100d);
			}
			if (GUILayout.Button("Add VIP", style, GUILayout.MinHeight(ButtonHeight)))
			{
			}
			if (GUILayout.Button("Add 100k ticks", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.AddTicks, 1000000);
			}
			if (GUILayout.Button(" reset save", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.ResetSave, 0);
			}
			if (GUILayout.Button("Clean save ", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.CleanSave, 0);
			}
			if (GUILayout.Button("Stop Tutorial", style, GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.StopTutorial, 0);
			}

			// The toggle returns its new state every pass, so Apply is called only when that state
			// differs from isAutoClick, with 1 for on and 0 for off.
			bool TapToClick = GUILayout.Toggle(isAutoClick, " Auto Clicker!", style, GUILayout.MinHeight(ButtonHeight));
			if (TapToClick != isAutoClick)
			{
				isAutoClick = TapToClick;
				_cheats.Apply(CheatAction.AutoClick, isAutoClick ? 1 : 0);
			}
			// The achievement buttons pass no style, so they use the default skin rather than the
			// enlarged font.
			if (GUILayout.Button("Achive invest 50000", GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.Achievement, 50000d);
			}
			if (GUILayout.Button("Achive invest 5000000", GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.Achievement, 5000000d);
			}
			if (GUILayout.Button("Achive invest 5000000000", GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.Achievement, 5000000000d);
			}
			if (GUILayout.Button("Achive invest 5000000000000", GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.Achievement, 5000000000000d);
			}
			if (GUILayout.Button("Achive invest 5.0E16", GUILayout.MinHeight(ButtonHeight)))
			{
				_cheats.Apply(CheatAction.Achievement, 50000000000000000d);
			}

			GUILayout.EndVertical();
		}


		void InitRoomEditor()
		{

		}

	}
}
