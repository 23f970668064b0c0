/*
 * Runs the tutorial as an ordered list of configured steps, where entries flagged startPoint open
 * segments. With no current step, every unpassed start point is created as a waiting step and
 * receives matching player events; the first to finish becomes current. After that, each finish
 * advances to the next config entry until a start point or the end, where the tutorial stops and
 * rebuilds the waiting set. Progress is written to IPlayerData before each save and read back when
 * the ship loads or the player changes. Clicks are gated by the current step's list or, between
 * steps, by a set of locked elements.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace PrisaLin
{
    public class Tutorial : ITutorial
    {
        protected ITutorialArrow _Arrow;
        protected ITutorialStep _CurrentStep;

        /// <summary>
        /// Called with IsEnabled each time UpdateDisablings runs, so listeners can re-query element
        /// state.
        /// </summary>
        public Action<Func<string, bool>> enableChangedDelegate;

        private readonly IShip _ship;
        private readonly IPlayerWallet _playerWallet;
        private readonly IPlayerData _playerData;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IWindowsManager _popupsManager;
        private readonly ISaveManager _saveManager;
        private readonly IResourcesManager _resourcesManager;
        private readonly StepFactory _stepFactory;
        private readonly IUpgadesOwner _upgradesOwner;
        /// <summary>
        /// Set only by Stop(true). Once set, IsPossibleClick allows every click.
        /// </summary>
        private bool _isStopped;

        void OnSelectNextStep(object sender, EventArgs e)
        {
            SelectNextStep();
        }

        private TutorialConfig _tutorialConfig;


        /// <summary>
        /// Overwritten only by steps whose save flag is set, so after a non-saving step it still
        /// names the last saving step. Start resumes from this name.
        /// </summary>
        protected string _CurrentStepName = string.Empty;
        protected List<string> _PassedStartPoints = new List<string>();


        /// <summary>
        /// Keyed by start-point name. Each list holds that start point and every following step up
        /// to the next start point. Example: steps A(start), B, C(start), D give A→[A,B] and
        /// C→[C,D].
        /// </summary>
        protected Dictionary<string, List<TutorialStepData>> _segments = new Dictionary<string, List<TutorialStepData>>();
        /// <summary>
        /// Every waiting start-point step, plus the same steps grouped by the event type they
        /// report. Steps reporting Undefined appear only in the list.
        /// </summary>
        protected List<ITutorialStep> _WaitingStartPoints = new List<ITutorialStep>();
        protected Dictionary<TypeOfPlayerEvent, List<ITutorialStep>> _DicWaitingStartPoints = new Dictionary<TypeOfPlayerEvent, List<ITutorialStep>>();

        /// <summary>
        /// Names that IsEnabled reports as disabled while a step is running; UpdateDisablings
        /// clears this list.
        /// </summary>
        protected List<string> _Disablings = new List<string>();

        /// <summary>
        /// _disabledUIElts is the full locked list from the config, and _dicDisabledUIElts is the
        /// working set that steps remove entries from. Only the dictionary's keys are read, and
        /// every value stored is 0.
        /// </summary>
        private List<string> _disabledUIElts = new List<string>();
        private Dictionary<string, int> _dicDisabledUIElts = new Dictionary<string, int>();

        public Tutorial(IShip ship,
            IPlayerWallet playerWallet,
            IPlayerData playerData,
            IPlayerEventsListener playerEventsListener,
            IWindowsManager popupsManager,
            ISaveManager saveManager,
            IResourcesManager resourcesManager,
            IGalacticGameLoop galacticGameLoop,
            DiContainer container,
            IUpgadesOwner upgradesOwner)
        {
            // Registers StepFactory with TutorialStepFactory doing the construction, then resolves
            // it for CreateCurrentStep and CreateWaitingStartPoints.
            container.BindFactory<TutorialStepType, ITutorialStep, StepFactory>().FromFactory<TutorialStepFactory>();
            _stepFactory = container.Resolve<StepFactory>();

            // Reuses an arrow already in the scene or creates one on the tutorial GUI layer. The
            // arrow is then bound in the container so that factory-made steps can receive it.
            _Arrow = Object.FindObjectOfType<TutorialArrow>();
            if (_Arrow == null)
            {
                _Arrow = UnityUtils.CreateWindow<TutorialArrow>(GuiLayer.TUTORIAL);
            }
            container.Bind<ITutorialArrow>().FromInstance(_Arrow);
            _Arrow.Hide();


            _popupsManager = popupsManager;

            _ship = ship;

            _playerWallet = playerWallet;
            _playerData = playerData;
            _playerEventsListener = playerEventsListener;
            _playerEventsListener.PlayerEvent += PlayerEvent;

            ship.AfterShipLoaded += OnShipLoaded;
            _playerData.PlayerChanged += OnPlayerChanged;

            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;

            _resourcesManager = resourcesManager;
            _upgradesOwner = upgradesOwner;
            _upgradesOwner.AvaibleNewRoom += OnAvaibleNewRoom;
            _upgradesOwner.AvaibleNewShip += OnAvaibleNewShip;

            // The copy below reads _disabledUIElts right after this request, so it sees the locked
            // list only if this callback has already run. OnPlayerChanged rebuilds the dictionary
            // from the list again.
            _resourcesManager.GetResource("tutorialconfig", obj =>
            {
                _tutorialConfig = (TutorialConfig)obj;
                _disabledUIElts.Clear();
                _disabledUIElts.AddRange(_tutorialConfig.GetLockedUIElements());
                _tutorialConfig.CreateIndecies();
            });
            _dicDisabledUIElts.Clear();
            foreach (string e in _disabledUIElts)
            {
                _dicDisabledUIElts.Add(e, 0);
            }
        }

        public event EventHandler BeforeStep;
        public event EventHandler<EventArgsGeneric<ITutorialStep>> FinishStep;

        /// <summary>
        /// Order of precedence: a full stop allows everything; with no current step, the locked set
        /// decides; otherwise the current step's own namesDisabledUI list decides.
        /// </summary>
        public bool IsPossibleClick(string nameElement)
        {
            if (_isStopped)
                return true;

            if (_CurrentStep == null)
            {
                if (_dicDisabledUIElts.ContainsKey(nameElement))
                    return false;
                return true;
            }

            return _CurrentStep.IsPossibleClick(nameElement);
        }

        /// <summary>
        /// Resumes the saved step by name first. CreateCurrentStep leaves _CurrentStep null when no
        /// config entry has that name (for example the empty name after a segment ended), and
        /// waiting start points are created instead.
        /// </summary>
        public void Start()
        {
            if (_CurrentStep == null)
            {
                CreateCurrentStep(_CurrentStepName, false);
            }

            if (_CurrentStep == null)
            {
                CreateWaitingStartPoints();
            }
        }

        public bool IsPossibleCombat()
        {
            if (_CurrentStep == null)
                return true;
            return _CurrentStep.IsPossibleCombat;
        }

        public bool IsCurrentStep(string step)
        {
            return _CurrentStepName == step;
        }

        /// <summary>
        /// Segments are rebuilt before unlocking because UnlockUIElements reads _segments.
        /// </summary>
        public void Load(IPlayerData data)
        {
            _Arrow.Hide();
            _CurrentStepName = data.TutorialCurrentStep;
            _PassedStartPoints.Clear();
            _PassedStartPoints.AddRange(data.TutorialPassedStartPoints);

            FillSegments();
            UnlockUIElements();
        }

        public void AddEnabledChangeListener(Action<Func<string, bool>> listener, bool add)
        {
            if (add)
                enableChangedDelegate += listener;
            else
                enableChangedDelegate -= listener;
        }

        /// <summary>
        /// Finished means every start point in the config has been passed and no step is running. A
        /// config with no start points and no current step counts as finished.
        /// </summary>
        public bool IsFinished()
        {
            var steps = _tutorialConfig.steps;
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].startPoint && !_PassedStartPoints.Contains(steps[i].name))
                {
                    return false;
                }
            }
            return !IsActive();
        }

        public bool IsActive()
        {
            return _CurrentStep != null;
        }

        /// <summary>
        /// With all set, every start point is also marked as passed, so IsFinished holds and
        /// tutorial_finished is raised. In both cases the current step and saved name are dropped,
        /// and progress is saved immediately.
        /// </summary>
        public void Stop(bool all)
        {
            if (all)
            {
                _isStopped = true;
                MarkAllStartPointsAsPassed();

            }
            _Arrow.Hide();
            _CurrentStepName = string.Empty;
            _CurrentStep = null;
            UpdateDisablings();
            if (IsFinished())
            {
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.tutorial_finished);
            }
            _saveManager.Save(true);
        }

        public void MarkAllStartPointsAsPassed()
        {
            // The list is cleared first, and the Contains check keeps a start-point name that
            // appears twice in the config from being added twice.
            _PassedStartPoints.Clear();
            var steps = _tutorialConfig.steps;
            for (int i = 0; i < steps.Count; i++)
            {
                var step = steps[i];
                if (step.startPoint && !_PassedStartPoints.Contains(step.name))
                    _PassedStartPoints.Add(step.name);
            }
        }

        /// <summary>
        /// Clears progress and starts again from the first config entry with saving. An empty step
        /// list makes steps[0] throw.
        /// </summary>
        public void Restart()
        {
            Stop(false);

            _PassedStartPoints.Clear();

            CreateCurrentStep(_tutorialConfig.steps[0].name, true);
        }

        /// <summary>
        /// Each unpassed start point gets a live step object that is started immediately so it can
        /// watch for its trigger, and several may wait at the same time.
        /// </summary>
        public void CreateWaitingStartPoints()
        {
            _WaitingStartPoints.Clear();
            _DicWaitingStartPoints.Clear();
            var steps = _tutorialConfig.steps;
            for (int i = 0; i < steps.Count; i++)
            {
                var step = steps[i];
                if (step.startPoint && !_PassedStartPoints.Contains(step.name))
                {
                    var point = _stepFactory.Create(step.stepType);
                    point.SetData(step);

                    // The first waiting step to finish while no step is current wins. It clears
                    // all waiting steps, becomes current, is recorded as passed, is saved if
                    // flagged, and advances. A later finish from another waiting step finds
                    // _CurrentStep set and only raises FinishStep.
                    point.FinishStep += (obj, e) =>
                    {
                        OnFinishStep(point);

                        if (_CurrentStep == null)
                        {
                            _WaitingStartPoints.Clear();
                            _DicWaitingStartPoints.Clear();
                            _CurrentStep = point;
                            if (!_PassedStartPoints.Contains(point.StepName))
                                _PassedStartPoints.Add(point.StepName);

                            if (_CurrentStep.isSave)
                            {
                                _CurrentStepName = _CurrentStep.StepName;
                                _saveManager.Save(true);
                            }

                            SelectNextStep();
                        }
                    };
                    // A step that finishes inside Start, such as EmptyTutorialStep, runs the
                    // handler above and becomes current before the lines below add it to the
                    // waiting lists.
                    point.Start();
                    _WaitingStartPoints.Add(point);
                    // Only steps that name a player event are indexed, so PlayerEvent can find
                    // them by type.
                    var tp = point.GetTutorialTypeOfPlayerEvent();
                    if (tp != TypeOfPlayerEvent.Undefined)
                    {
                        var tp2 = point.GetTutorialTypeOfPlayerEvent();
                        if (!_DicWaitingStartPoints.ContainsKey(tp2))
                        {
                            _DicWaitingStartPoints.Add(tp2, new List<ITutorialStep>());
                        }
                        _DicWaitingStartPoints[tp2].Add(point);
                    }
                }
            }
            UpdateDisablings();
        }

        public void SetStep(string stepName, bool withSave = false)
        {
            CreateCurrentStep(stepName, withSave);
        }

        /// <summary>
        /// An unknown name changes nothing. Otherwise the step's unlocked elements are removed from
        /// the locked set before it starts, and they stay unlocked after it ends.
        /// </summary>
        public void CreateCurrentStep(string stepName, bool withSave)
        {
            List<TutorialStepData> steps = _tutorialConfig.steps;
            TutorialStepData step = steps.Find(s => s.name == stepName);
            if (step != null)
            {
                foreach (string str in step.namesUnlockedUIElts)
                {
                    _dicDisabledUIElts.Remove(str);
                }
                _CurrentStep = _stepFactory.Create(step.stepType);
                _CurrentStep.SetData(step);
                // The handler reads the _CurrentStep field when it fires, not the object it was
                // attached to.
                _CurrentStep.FinishStep += (obj, e) =>
                {
                    OnFinishStep(_CurrentStep);

                    OnSelectNextStep(obj, e);
                };

                // Entering a start point directly, through Start, SetStep or Restart, also counts
                // it as passed.
                if (_CurrentStep.StartPoint && !_PassedStartPoints.Contains(_CurrentStep.StepName))
                {
                    _PassedStartPoints.Add(_CurrentStep.StepName);
                }

                if (_CurrentStep.isSave)
                {
                    _CurrentStepName = _CurrentStep.StepName;
                    // withSave false, as Start uses when resuming, updates the name without
                    // writing a save.
                    if (withSave)
                        _saveManager.Save(true);
                }

                _CurrentStep.Start();
                UpdateDisablings();
            }
        }

        /// <summary>
        /// Clears _Disablings and then hands IsEnabled to every listener so it can re-query element
        /// state.
        /// </summary>
        public void UpdateDisablings()
        {
            _Disablings.Clear();

            List<TutorialStepData> steps = _tutorialConfig.steps;
            int index = _CurrentStep == null ? -1 : _CurrentStep.Index;

            if (enableChangedDelegate != null)
            {
                enableChangedDelegate(IsEnabled);
            }
        }

        /// <summary>
        /// With a current step, only that step gets the event, with isCurrent true. Otherwise only
        /// the waiting steps registered for that event type get it, with isCurrent false.
        /// </summary>
        public void PlayerEvent(object sender, EventArgsGeneric<TypeOfPlayerEvent, double> e)
        {
            if (e.SomeFirstObject == TypeOfPlayerEvent.pass_star)
            {
                Debug.LogError(">>");
            }
            if (_CurrentStep != null)
            {
                _CurrentStep.PlayerEvent(e.SomeFirstObject, e.SomeSecondObject, true);
            }
            else if (_WaitingStartPoints.Count > 0 && _DicWaitingStartPoints.ContainsKey(e.SomeFirstObject))
            {
                List<ITutorialStep> list = _DicWaitingStartPoints[e.SomeFirstObject];
                foreach (ITutorialStep s in list)
                {
                    s.PlayerEvent(e.SomeFirstObject, e.SomeSecondObject, false);
                }
            }
        }

        public void Update()
        {
            if (_CurrentStep != null)
            {
                _CurrentStep.Update();
            }
        }

        /// <summary>
        /// Everything is enabled while no step runs; while one runs, names in _Disablings are
        /// disabled.
        /// </summary>
        public bool IsEnabled(string type)
        {
            return !IsActive() || !_Disablings.Contains(type);
        }

        public bool IsPossibleRedAlertEvent()
        {
            return true;
        }

        protected virtual void OnFinishStep(ITutorialStep step)
        {
            var handler = FinishStep;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<ITutorialStep>(step));
            }
        }

        /// <summary>
        /// Treats Index as the step's position in the config list. The following entry is created
        /// unless the index is -1, the current step is last, or the next entry is a start point; in
        /// those cases the segment ends and waiting starts. Example: for A(start,0), B(1),
        /// C(start,2), finishing A creates B, and finishing B stops and waits for C.
        /// </summary>
        private void SelectNextStep()
        {
            if (_CurrentStep == null)
                return;
            List<TutorialStepData> steps = _tutorialConfig.steps;
            int pos = _CurrentStep.Index;
            if (pos == -1 || pos + 1 >= steps.Count || steps[pos + 1].startPoint)
            {
                Stop(false);
                CreateWaitingStartPoints();
            }
            else
            {
                CreateCurrentStep(steps[pos + 1].name, true);
            }
        }

        private void Save(IPlayerData data)
        {
            data.TutorialCurrentStep = _CurrentStepName;
            data.SaveTutorialPassedStartPoints(_PassedStartPoints.ToArray());
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        private void OnPlayerChanged(object sender, EventArgs e)
        {
            // The new player starts from the full locked set and no running step.
            _CurrentStep = null;
            _dicDisabledUIElts.Clear();
            foreach (string elt in _disabledUIElts)
            {
                _dicDisabledUIElts[elt] = 0;
            }
            // Load then restores the new player's progress and unlocks the elements of their
            // passed segments.
            Load(_playerData);
        }

        private void OnShipLoaded(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        /// <summary>
        /// For each passed start point, unlocks the elements of its segment's steps in order.
        /// Example: for segment [A,B,C] with saved step B, the elements of A and B are unlocked but
        /// not those of C, and segments without the saved step are unlocked in full.
        /// </summary>
        private void UnlockUIElements()
        {
            foreach (string text in _PassedStartPoints)
            {
                if (_segments.ContainsKey(text))
                {
                    List<TutorialStepData> list = _segments[text];
                    foreach (TutorialStepData item in list)
                    {
                        foreach (string str in item.namesUnlockedUIElts)
                        {
                            _dicDisabledUIElts.Remove(str);
                        }

                        // The break comes after the unlock, so the saved step's own elements are
                        // included.
                        if (_playerData.TutorialCurrentStep == item.name)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the config once and opens a new list at each start point. Steps before the first
        /// start point go into a list that is not stored.
        /// </summary>
        private void FillSegments()
        {
            _segments.Clear();
            var str = string.Empty;
            List<TutorialStepData> list = new List<TutorialStepData>();
            foreach (TutorialStepData item in _tutorialConfig.steps)
            {
                // A start point with the same name as the segment just opened is kept in that
                // segment instead of opening a new one.
                if (item.startPoint && item.name != str)
                {
                    str = item.name;
                    list = new List<TutorialStepData>();
                    _segments.Add(str, list);
                }
                list.Add(item);
            }
        }

        /// <summary>
        /// Room and ship availability become player events with count 1 and are routed like any
        /// other event.
        /// </summary>
        void OnAvaibleNewRoom(object sender, EventArgsGeneric<RoomData> e)
        {
            PlayerEvent(this, new EventArgsGeneric<TypeOfPlayerEvent, double>(TypeOfPlayerEvent.avaible_new_room, 1d));
        }

        void OnAvaibleNewShip(object sender, EventArgsGeneric<ShipInfo> e)
        {
            PlayerEvent(this, new EventArgsGeneric<TypeOfPlayerEvent, double>(TypeOfPlayerEvent.avaible_new_ship, 1d));
        }
    }
}
