/*
 * Bottom menu panel that exposes its inspector-assigned controls to the window logic.
 * SetDependencies registers the five window toggles, the camera zoom toggle and the start-task
 * button as event sources on a binder keyed by LogicAtomEnumMenuPanel. The other methods are
 * called from outside to change the controls' state. They enable or disable zoom, show or hide the
 * button panel and the start-task button, and start or stop the flash effect on each menu entry.
 * PressButton flips the toggle that matches a window type. SetButtonVisualState makes exactly one
 * menu toggle look checked.
 */
namespace PrisaLin
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MenuPanel : MonoBehaviour, IMenuPanel
    {
        [SerializeField]
        private ToggleGroup group = null;

        [SerializeField]
        private RectTransform scrollMarker = null;

		[SerializeField]
		private GameObject _buttonPanel = null;

		/// <summary>
		/// Camera zoom toggle; its interactable state and look are driven only by the zoom methods
		/// below.
		/// </summary>
		[SerializeField]
		private Toggle _toggleCameraZoom = null;

		/// <summary>
		/// The five menu toggles, one for each window group; the missions toggle serves both
		/// mission windows.
		/// </summary>
		[SerializeField]
		private Toggle _openInvestment = null;

		[SerializeField]
		private Toggle _openShip = null;

		[SerializeField]
		private Toggle _openMission = null;

		[SerializeField]
		private Toggle _openTeam = null;

		[SerializeField]
		private Toggle _openStore = null;

		/// <summary>
		/// Flash effects, one for each menu toggle, each switched through its matching Flash
		/// method.
		/// </summary>
		[SerializeField]
		private FlushComponent _flashInvest = null;

		[SerializeField]
		private FlushComponent _flashShipRoom = null;

		[SerializeField]
		private FlushComponent _flashMission = null;

		[SerializeField]
		private FlushComponent _flashTeam = null;

		[SerializeField]
		private FlushComponent _flashStore = null;

		[SerializeField]
		private Button _buttonStartTask = null;

        private void Awake()
        {
        }

		/// <summary>
		/// Each toggle is wrapped in a ToggleEventSource and the start-task button in a
		/// ButtonEventSource, keyed by enum. The serialized fields must already be assigned when
		/// this is called.
		/// </summary>
		public void SetDependencies(Common.IBinder<LogicAtomEnumMenuPanel> binder)
		{
			binder.BindSource(LogicAtomEnumMenuPanel.OpenInvestment, new Common.ToggleEventSource(this._openInvestment));
			binder.BindSource(LogicAtomEnumMenuPanel.OpenMission, new Common.ToggleEventSource(this._openMission));
			binder.BindSource(LogicAtomEnumMenuPanel.OpenShip, new Common.ToggleEventSource(this._openShip));
			binder.BindSource(LogicAtomEnumMenuPanel.OpenStore, new Common.ToggleEventSource(this._openStore));
			binder.BindSource(LogicAtomEnumMenuPanel.OpenTeam, new Common.ToggleEventSource(this._openTeam));
			binder.BindSource(LogicAtomEnumMenuPanel.Zoom, new Common.ToggleEventSource(this._toggleCameraZoom));
			binder.BindSource(LogicAtomEnumMenuPanel.StartTask, new Common.ButtonEventSource(this._buttonStartTask));
		}

		public void DisableZoomButton() 
		{
			this._toggleCameraZoom.interactable = false;
		}
		
		public void EnableZoomButton() 
		{
			this._toggleCameraZoom.interactable = true;
		}

		/// <summary>
		/// SendMessage calls SetVisualState on every component of the toggle's GameObject;
		/// DontRequireReceiver keeps it from logging an error when none has it.
		/// </summary>
		public void SetZoomButtonVisualState(bool isZoom) 
		{
			this._toggleCameraZoom.SendMessage("SetVisualState", isZoom, SendMessageOptions.DontRequireReceiver);
		}
		
		public void ShowButtonPanel() 
		{
			this._buttonPanel.SetActive(true);
		}
		
		public void HideButtonPanel() 
		{
			this._buttonPanel.SetActive(false);
		}
		
		/// <summary>
		/// Setting Toggle.isOn raises its onValueChanged when the value changes, so this acts like
		/// a user click for anything listening on the toggle. Window types not listed are ignored.
		/// </summary>
		public void PressButton(LogicAtomWindow typeWindow) 
		{
			switch (typeWindow) 
			{
				case LogicAtomWindow.BusinessListInvestmentsPopup:
					this._openInvestment.isOn = !this._openInvestment.isOn;
					break;
				case LogicAtomWindow.ShipPopup:
					this._openShip.isOn = !this._openShip.isOn;
					break;
				// MissionsListPopup and MissionActivePopup both flip the same missions toggle.
				case LogicAtomWindow.MissionsListPopup:
					this._openMission.isOn = !this._openMission.isOn;
					break;
				case LogicAtomWindow.MissionActivePopup:
					this._openMission.isOn = !this._openMission.isOn;
					break;
				case LogicAtomWindow.BusinessTeamListPopup:
					this._openTeam.isOn = !this._openTeam.isOn;
					break;
				case LogicAtomWindow.BusinessListStorePopup:
					this._openStore.isOn = !this._openStore.isOn;
					break;
			}
		}

		/// <summary>
		/// Each Flash method forwards to its own FlushComponent.Show, with no check on the other
		/// entries.
		/// </summary>
		public void FlashInvestment(bool isOn) 
		{
			this._flashInvest.Show(isOn);
		}
		
		public void FlashShipRoom(bool isOn) 
		{
			this._flashShipRoom.Show(isOn);
		}
		
		public void FlashMissions(bool isOn) 
		{
			this._flashMission.Show(isOn);
		}
		
		public void FlashTeam(bool isOn) 
		{
			this._flashTeam.Show(isOn);
		}
		
		public void FlashStore(bool isOn) 
		{
			this._flashStore.Show(isOn);
		}
		
		/// <summary>
		/// Start-task visibility is set on the button's GameObject, which also hides it from input.
		/// </summary>
		public void ShowStartTaskButton() 
		{
			this._buttonStartTask.gameObject.SetActive(true);
		}
		
		public void HideStartTaskButton() 
		{
			this._buttonStartTask.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Only the look changes, never isOn: the chosen toggle gets isCheck and the other four get
		/// false. For example, ShipPopup with true lights only the ship toggle. The zoom toggle is
		/// untouched, and unlisted window types change nothing.
		/// </summary>
		public void SetButtonVisualState(LogicAtomWindow typeWindow, bool isCheck) 
		{
			switch (typeWindow)
			{
				case LogicAtomWindow.BusinessListInvestmentsPopup:
					this._openInvestment.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					break;
				case LogicAtomWindow.ShipPopup:
					this._openInvestment.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					break;
				case LogicAtomWindow.MissionsListPopup:
					this._openInvestment.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					break;
				case LogicAtomWindow.MissionActivePopup:
					this._openInvestment.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					break;
				case LogicAtomWindow.BusinessTeamListPopup:
					this._openInvestment.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					break;
				case LogicAtomWindow.BusinessListStorePopup:
					this._openInvestment.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openShip.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openMission.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openTeam.SendMessage("SetVisualState", false, SendMessageOptions.DontRequireReceiver);
					this._openStore.SendMessage("SetVisualState", isCheck, SendMessageOptions.DontRequireReceiver);
					break;
			}
		}
	}
}
