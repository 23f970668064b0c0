/*
 * Drives the main menu panel. It creates the MenuPanel, binds each panel button to a guard and a
 * click handler, and opens at most one popup at a time through queued Menu commands. _currentOpen
 * records which popup is open, and most handlers check it before re-enabling zoom or showing the
 * start-task button. The class listens to window manager, camera, boss battle, mission, game event
 * and guest visit events to hide, show or flash buttons. It raises its own before/after open/close
 * events and sends tracking data on each open.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin
{
   public class MenuMediator : IWindow, IMenuMediator
   {
      /// <summary>
      /// The name given to every queued open command.
      /// </summary>
      private const string OPEN_MENU = "OPEN_MENU";
      private const string CLOSE_MENU = "CLOSE_MENU";
      
      public event EventHandler<EventArgsGeneric<TrackData>> OpenWindowEvent;

      /// <summary>
      /// Must be assigned before any menu popup opens, because OnOpenWindow calls it without a null
      /// check.
      /// </summary>
      public IGameAnalytics GameAnalitics { get; set; }

      public LogicAtomWindow TypeWindow => LogicAtomWindow.Menu;

      public event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeOpenWindow;
      public event EventHandler<EventArgsGeneric<LogicAtomWindow>> AfterOpenWindow;
      public event EventHandler<EventArgsGeneric<LogicAtomWindow>> BeforeCloseWindow;
      public event EventHandler<EventArgsGeneric<LogicAtomWindow>> AfterCloseWindow;
      public event EventHandler<EventArgsGeneric<IWindow>> Opened;
      public event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;


      /// <summary>
      /// Flipped on each zoom button click and sent to the camera as the requested zoom state.
      /// </summary>
      private bool _isZoomOn;
      private IMenuPanel _menuPanel;
      /// <summary>
      /// The popup opened by this mediator, or null when none is open. It is set in the open
      /// callback and cleared only in OnCloseWindow.
      /// </summary>
      private IWindow _currentOpen;
      /// <summary>
      /// Maps a window type to the handler that creates it. Both mission types share OnMission,
      /// which decides itself whether to show the list or the active mission. OpenWindow indexes
      /// this map directly, so an unmapped type throws inside the queued command.
      /// </summary>
      private Dictionary<LogicAtomWindow, Action<LogicAtomWindow, Action<IWindow>>> _mapsButtonMethod;
      private readonly IWindowsManager _windowsManager;
      private readonly IPlayerEventsListener _playerEventsListener;
      private readonly ICommandProcessor _commands;
      private readonly IUIElementClickHandler _uiElementClickHandler;
      private readonly IShipCameraController _shipCameraController;
      private readonly IBossBattle _bossBattle;
      private readonly IPlayerData _playerData;
      private readonly IGuestVisit _guestVisit;
      private readonly IProcessOwner _processOwner;
      private readonly IEventsChecker _eventChecker;
      private readonly IPoolManager _poolManager;

      public bool IsModal => false;

      public MenuMediator(IWindowsManager windowsManager, ICommandProcessor commands, 
         IPlayerEventsListener playerEventsListener, IUIElementClickHandler uiElementClickHandler,
         IShipCameraController shipCameraController, IBossBattle bossBattle, IPlayerData playerData, IGuestVisit guestVisit,
         IProcessOwner processOwner, IEventsChecker eventChecker, IPoolManager poolManager)
      {
         _windowsManager = windowsManager;
         _commands = commands;
         _playerEventsListener = playerEventsListener;
         _uiElementClickHandler = uiElementClickHandler;
         _shipCameraController = shipCameraController;
         _bossBattle = bossBattle;
         _playerData = playerData;
         _guestVisit = guestVisit;
         _guestVisit.VipHasTask += OnVipHasTask;
         _processOwner = processOwner;
         _eventChecker = eventChecker;
         _poolManager = poolManager;
         Debug.Log("##################");
         // Initialize creates _menuPanel, which nearly every other member uses, so it has to run
         // during construction.
         Initialize();
      }

      /// <summary>
      /// Routed through the panel's PressButton instead of calling OpenWindow directly.
      /// </summary>
      public void Open(LogicAtomWindow typeWindow)
      {
         _menuPanel.PressButton(typeWindow);
      }

      /// <summary>
      /// Only the window this mediator opened is closed. Any other window is ignored.
      /// </summary>
      public void CloseWindow(IWindow window)
      {
         if (window == _currentOpen)
         {
            OnCloseWindow();
         }
      }

      public void CloseWindow(LogicAtomWindow typeWindow)
      {
         // The null check is needed because the comparison below reads _currentOpen.TypeWindow.
         if(_currentOpen == null) return;
         if (typeWindow == _currentOpen.TypeWindow)
         {
            OnCloseWindow();
         }
      }

      private void Initialize()
      {
         _windowsManager.BeforeOpenWindow += OnBeforeOpenWindowCommon;
         _windowsManager.BeforeCloseWindow += OnBeforeCloseWindowCommon;
         _shipCameraController.FinishZoom += OnFinishZoom;
         _bossBattle.Start += OnStartBossBattle;
         _bossBattle.Finish += OnFinishBossBattle;
         _processOwner.MissionComplete += OnMissionComplete;
         _eventChecker.GameEvent += OnGameEvent;
         // Only these six window types can be opened through OpenWindow.
         _mapsButtonMethod = new Dictionary<LogicAtomWindow, Action<LogicAtomWindow, Action<IWindow>>>()
         {
            {LogicAtomWindow.BusinessListInvestmentsPopup, OnInvestment},
            {LogicAtomWindow.ShipPopup, OnShip},
            {LogicAtomWindow.MissionsListPopup, OnMission},
            {LogicAtomWindow.MissionActivePopup, OnMission},
            {LogicAtomWindow.BusinessTeamListPopup, OnCrew},
            {LogicAtomWindow.BusinessListStorePopup, OnShopButton},
         };
         
         // Each BindAction ties a panel element to a guard and a handler. The open buttons and
         // Zoom use IsPossibleOpen, while StartTask uses IsPossibleStartClick.
         Binder<LogicAtomEnumMenuPanel> binder = _poolManager.Create<Binder<LogicAtomEnumMenuPanel>>();
         _menuPanel = UnityUtils.CreateWindow<MenuPanel> (GuiLayer.MENU);
         _menuPanel.SetDependencies(binder);
         binder.BindAction(LogicAtomEnumMenuPanel.OpenInvestment, IsPossibleOpen, OnInvestmentClick);
         binder.BindAction(LogicAtomEnumMenuPanel.OpenMission, IsPossibleOpen, OnMissionClick);
         binder.BindAction(LogicAtomEnumMenuPanel.OpenShip, IsPossibleOpen, OnShipClick);
         binder.BindAction(LogicAtomEnumMenuPanel.OpenStore, IsPossibleOpen, OnStoreClick);
         binder.BindAction(LogicAtomEnumMenuPanel.OpenTeam, IsPossibleOpen, OnTeamClick);
         binder.BindAction(LogicAtomEnumMenuPanel.Zoom, IsPossibleOpen, OnZoomClick);
         binder.BindAction(LogicAtomEnumMenuPanel.StartTask, IsPossibleStartClick, OnStartTaskClick);
         // A VipTaskComponent must be present in the scene, or SetDependencies throws during
         // construction.
         var vipTask = GameObject.FindObjectOfType<VipTaskComponent>();
         vipTask.SetDependencies(_playerData, this, _guestVisit);
         // The start-task button starts hidden and appears only after the guest visit reports a
         // task.
         _menuPanel.HideStartTaskButton();
      }

      private void OnVipHasTask(object sender, EventArgs e)
      {
         // While a popup is open the button stays hidden. OnAfterCloseWindow shows it later if the
         // guest visit button is still active.
         if(_currentOpen == null)
            _menuPanel.ShowStartTaskButton();
      }

      private void OnBeforeOpenWindowCommon(object sender, EventArgsGeneric<LogicAtomWindow> e)
      {
         // The space map is opened elsewhere through the windows manager. The menu buttons are
         // hidden while it opens and shown again when it closes.
         if (e.SomeObject == LogicAtomWindow.SpaceMap)
         {
            _menuPanel.HideButtonPanel();
         }       
      }
      
      private void OnBeforeCloseWindowCommon(object sender, EventArgsGeneric<IWindow> e)
      {
         if (e.SomeObject.TypeWindow == LogicAtomWindow.SpaceMap)
         {
            _menuPanel.ShowButtonPanel();
         }
      }

      private void OnInvestmentClick()
      {
         OpenWindow(LogicAtomWindow.BusinessListInvestmentsPopup);
      }
      
      private void OnMissionClick()
      {
         OpenWindow(LogicAtomWindow.MissionsListPopup);
      }
      
      private void OnShipClick()
      {
         OpenWindow(LogicAtomWindow.ShipPopup);
      }
      
      private void OnStoreClick()
      {
         OpenWindow(LogicAtomWindow.BusinessListStorePopup);
      }
      
      private void OnTeamClick()
      {
         OpenWindow(LogicAtomWindow.BusinessTeamListPopup);
      }

      private void OnZoomClick()
      {
         // The zoom button is disabled right after the request. OnFinishZoom re-enables it, but
         // only when no popup is open.
         _isZoomOn = !_isZoomOn;
         _shipCameraController.StartZoom(_isZoomOn);
         _menuPanel.SetZoomButtonVisualState(_isZoomOn);
         _menuPanel.DisableZoomButton();
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.zoom_button);
      }

      private bool IsPossibleStartClick(string elementName, string buttonName, Action<object[]> args)
      {
         // Starting a task is refused during boss combat and allowed at all other times.
         if (_bossBattle.IsCombat)
         {
            return false;
         }
         return true;
      }

      private void OnStartTaskClick()
      {
         _guestVisit.OnStartTaskClick();
         _menuPanel.HideStartTaskButton();
      }

      private bool IsPossibleOpen(string elementName, string buttonName, Action<object[]> args)
      {
         // Both the element and the button must be clickable according to the click handler. In
         // addition, Zoom is refused while a popup is open. For example, a Zoom tap with the ship
         // popup open returns false.
         if (!_uiElementClickHandler.IsPossibleClickByElement(elementName) ||
             !_uiElementClickHandler.IsPossibleClickByElement(buttonName))
         {
            return false;
         }
         if (elementName == LogicAtomEnumMenuPanel.Zoom.ToString())
         {
            if (_currentOpen != null)
            {
               return false;
            }
         }
         return true;
      }
      
      private void OnBeforeMapInitialize(object sender, EventArgs e)
      {
       
      }

      private void OnAfterMapClose(object sender, EventArgs e)
      {
         
      }

      /// <summary>
      /// The steps run in a set order. The button's visual state is reset and BeforeCloseWindow is
      /// raised while _currentOpen is still set. _currentOpen is cleared before AfterCloseWindow,
      /// so those listeners see no open popup. Zoom is re-enabled last.
      /// </summary>
      private void OnCloseWindow()
      {
         if (_currentOpen != null)
         {
            LogicAtomWindow buttonType = _currentOpen.TypeWindow;
            _menuPanel.SetButtonVisualState(buttonType, false);
            OnBeforeCloseWindow(buttonType);
            _windowsManager.CloseWindow(_currentOpen);
            _currentOpen = null;
            OnAfterCloseWindow(buttonType);
            _menuPanel.EnableZoomButton();
         }
      }

      private void OnBeforeOpenWindow (LogicAtomWindow button)
      {
         _menuPanel.HideStartTaskButton();
         EventHandler<EventArgsGeneric<LogicAtomWindow>> handler = BeforeOpenWindow;
         handler?.Invoke(this, new EventArgsGeneric<LogicAtomWindow> (button));
      }
      
      private void OnAfterOpenWindow (LogicAtomWindow button)
      {
         EventHandler<EventArgsGeneric<LogicAtomWindow>> handler = AfterOpenWindow;
         handler?.Invoke(this, new EventArgsGeneric<LogicAtomWindow> (button));
      }
      
      private void OnBeforeCloseWindow (LogicAtomWindow button)
      {
         EventHandler<EventArgsGeneric<LogicAtomWindow>> handler = BeforeCloseWindow;
         handler?.Invoke(this, new EventArgsGeneric<LogicAtomWindow> (button));
      }
      
      private void OnAfterCloseWindow (LogicAtomWindow button)
      {
         // The start-task button comes back only if the guest visit still has an active button.
         if(_guestVisit.IsActiveButton)
            _menuPanel.ShowStartTaskButton();
         EventHandler<EventArgsGeneric<LogicAtomWindow>> handler = AfterCloseWindow;
         handler?.Invoke(this, new EventArgsGeneric<LogicAtomWindow> (button));
      }

      private void OpenWindow(LogicAtomWindow typeWindow)
      {
         // Tapping the button of the open popup again closes it and reports close_menu. The same
         // happens for the missions button while the active mission popup is open. For example,
         // with MissionActivePopup open, a request for MissionsListPopup closes it and returns.
         // Any other open popup is closed before the new one is queued.
         if (_currentOpen != null)
         {
            if (_currentOpen.TypeWindow == typeWindow ||
                _currentOpen.TypeWindow == LogicAtomWindow.MissionActivePopup && typeWindow == LogicAtomWindow.MissionsListPopup)
            {
               OnCloseWindow();
               _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.close_menu);
               return;
            }
            OnCloseWindow();
         }
         // Zoom stays disabled from here until OnCloseWindow re-enables it.
         _menuPanel.DisableZoomButton();
         // Opening runs as a queued Menu command. Its callback is called only after the window is
         // created, recorded as _currentOpen and marked pressed on the panel.
         _commands.AddCommand (TypeOfCommand.Menu, new CommandCallMethod (OPEN_MENU,
            (Action callback) => {
               OnBeforeOpenWindow (typeWindow);
               _mapsButtonMethod[typeWindow].Invoke(typeWindow, openPanel =>
               {
                  _currentOpen = openPanel;
                  OnAfterOpenWindow (typeWindow);
                  _menuPanel.SetButtonVisualState(typeWindow, true);
                  callback();
               });
            } ));
      }
      
      /// <summary>
      /// Subscribers to OpenWindowEvent are notified first, and then the analytics service is
      /// called directly.
      /// </summary>
      protected virtual void OnOpenWindow(TrackData data)
      {
         EventHandler<EventArgsGeneric<TrackData>> handler = OpenWindowEvent;
         handler?.Invoke(this, new EventArgsGeneric<TrackData>(data));
         GameAnalitics.OnOpenMenutWnd(this, new EventArgsGeneric<TrackData>(data));
      }

      public void Close()
      {
      }

      private void OnStartBossBattle(object sender, EventArgs e)
      {
         _menuPanel.HideStartTaskButton();
         _menuPanel.DisableZoomButton();
         // A boss battle forces the camera to zoom in. The start-task button is hidden and the
         // zoom button disabled for the duration.
         _shipCameraController.StartZoom(true);
      }

      private void OnFinishBossBattle(object sender, EventArgs e)
      {
         // Zoom is re-enabled only when no popup is open, matching OnFinishZoom and OnCloseWindow.
         if(_currentOpen==null)
            _menuPanel.EnableZoomButton();
         if(_guestVisit.IsActiveButton)
            _menuPanel.ShowStartTaskButton();
      }

      private void OnFinishZoom(object sender, EventArgs e)
      {
         if(_currentOpen==null)
            _menuPanel.EnableZoomButton();
      }

      private void OnInvestment(LogicAtomWindow source, Action<IWindow> done)
      {
         // The creation callback passes the new window to done, which records it as _currentOpen.
         // The player event, the cleared flash and the tracking data all follow right after the
         // CreateWindow call.
         _windowsManager.CreateWindow(source, true, window =>
         {
            done(window);
         }, this);
         
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_investments_store);
         _menuPanel.FlashInvestment(false);
         
         TrackData data = new TrackData()
         {
            Name = "investments",
            Propositions = "coins",
            Source = "investments button",
            MissionStatus = null
         };
         OnOpenWindow(data);
      }
      
      private void OnShip(LogicAtomWindow source, Action<IWindow> done)
      {
         _windowsManager.CreateWindow(source, true, window =>
         {
            done(window);
         }, this);
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_ship_store);
         TrackData data = new TrackData()
         {
            Name = "ship-room",
            Propositions = "coins",
            Source = "ships-room button",
            MissionStatus = null
         };
         OnOpenWindow(data);
         _menuPanel.FlashShipRoom(false);
      }
      
      private void OnMission(LogicAtomWindow source, Action<IWindow> done)
      {
         // The source argument is ignored here. If a mission is active its popup opens, otherwise
         // the mission list opens. In both cases open_missions_store is reported and the missions
         // flash is cleared.
         if (_processOwner.GetActiveMission() == null)
         {
            _windowsManager.CreateWindow(LogicAtomWindow.MissionsListPopup, true, window =>
            {
               done(window);
            }, this);
            
            TrackData dataList = new TrackData()
            {
               Name = "mission",
               Propositions = "intel",
               Source = "missions button", 
               MissionStatus = null
            };
            OnOpenWindow(dataList);
         }
         else
         {
            _windowsManager.CreateWindow(LogicAtomWindow.MissionActivePopup, true, window =>
            {
               done(window);
            }, this);
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_mission_active);

            TrackData dataActive = new TrackData()
            {
               Name = "mission",
               Propositions = "intel",
               Source = "missions button",
               MissionStatus = "active"
            };
            OnOpenWindow(dataActive);
         }
         
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_missions_store);
         _menuPanel.FlashMissions(false);
      }
      
      private void OnCrew(LogicAtomWindow source, Action<IWindow> done)
      {
         _windowsManager.CreateWindow(source, true, window =>
         {
            done(window);
         }, this);
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_crew_store);

         TrackData data = new TrackData()
         {
            Name = "crew",
            Propositions = "unobtanium,hard",
            Source = "crew button", 
            MissionStatus = null
         };
         OnOpenWindow(data);
         _menuPanel.FlashTeam(false);
      }
      
      private void OnShopButton(LogicAtomWindow source, Action<IWindow> done)
      {
         _windowsManager.CreateWindow(source, true, window =>
         {
            done(window);
         }, this);
         _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_boosts_store);

         TrackData data = new TrackData()
         {
            Name = "boosts",
            Propositions = "unobtanium,hard",
            Source = "boost button",
            MissionStatus = null
         };
         OnOpenWindow(data);
         _menuPanel.FlashStore(false);
      }

      private void OnMissionComplete(object sender, EventArgs e)
      {
         // The missions button keeps flashing until OnMission clears it.
         _menuPanel.FlashMissions(true);
      }

      private void OnGameEvent(object sender, EventArgsGeneric<GameEventType> e)
      {
         // Game event types other than these three leave the panel unchanged.
         switch (e.SomeObject)
         {
            case GameEventType.Investment:
               _menuPanel.FlashInvestment(true);
               break;
            case GameEventType.ShipRoom:
               _menuPanel.FlashShipRoom(true);
               break;
            case GameEventType.Team:
               _menuPanel.FlashTeam(true);
               break;
         }
      }
   }
}
