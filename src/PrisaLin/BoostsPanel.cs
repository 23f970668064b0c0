/*
 * Strip of icons showing the boosts that are currently active. It listens to a process owner's add
 * and remove events, keeps the Boost processes in arrival order, and maps the i-th kept boost to
 * the i-th image slot. A repeating timer registered with the timers manager calls OnTick, which
 * updates each slot's fill from that boost's progress. SetDependencies has to run before the
 * object is destroyed, because OnDestroy unsubscribes from the owner it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BoostsPanel : MonoBehaviour, IBoostsPanel
    {
        /// <summary>
        /// Vertical shift applied by Move; from a default y of 200, the strip moves to y = 80.
        /// </summary>
        private const float OFFSET = -120f;
        
        [SerializeField] private RectTransform rootObj;
        [SerializeField] private List<Image> _images = new List<Image>();
        [SerializeField] private List<Image> _progressImages = new List<Image>();

        private IProcessOwner _processOwner;
        private ITimersManager _timeManager;

        /// <summary>
        /// Its order decides which image slot each boost uses, so removing a boost moves the later
        /// ones down one slot.
        /// </summary>
        private List<IProcess> _processes = new List<IProcess>();

        private Vector2 _defaultPosition = Vector2.zero;
        
        /// <summary>
        /// The timer is created already started and set to repeat, then handed to the timers
        /// manager, which owns it from here on.
        /// </summary>
        public void SetDependencies(IProcessOwner processOwner, ITimersManager timeManager)
        {
            _processOwner = processOwner;
            _processOwner.AddProcessEvent += OnAddProcess;
            _processOwner.RemoveProcessEvent += OnRemoveProcess;

            _timeManager = timeManager;

            var timer = new Timer(1, TimerType.BoostPanel);
            timer.AutoReset = true;
            timer.Elapsed += OnTick;
            timer.Start();
            _timeManager.AddTimer(timer);
        }

        /// <summary>
        /// The default position is recorded before any Move call, so ResetPosition restores the
        /// layout as authored.
        /// </summary>
        void Awake()
        {
            UpdateImages();

            _defaultPosition = rootObj.anchoredPosition;
        }

        void OnDestroy()
        {
            _processOwner.RemoveProcessEvent -= OnRemoveProcess;
            _processOwner.AddProcessEvent -= OnAddProcess;
        }

        public void Move()
        {
            rootObj.anchoredPosition = new Vector2(0, _defaultPosition.y + OFFSET);
        }

        public void ResetPosition()
        {
            rootObj.anchoredPosition = _defaultPosition;
        }

        /// <summary>
        /// Each slot's parent is shown only when a boost exists for that index; with 3 images and 2
        /// boosts, the third parent is hidden.
        /// </summary>
        public void UpdateImages()
        {
            for (var i = 0; i < _images.Count; i++)
            {
                _images[i].transform.parent.gameObject.SetActive((i < _processes.Count));

                if (i < _processes.Count)
                {
                    var sprite = SpritesCache.Find(((BoostData)_processes[i].Data).sprite.name);
                    _images[i].sprite = sprite;
                }
            }
        }

        public void OnAddProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            if (e.SomeObject is Boost)
            {
                var p = (Boost) e.SomeObject;
                // Boosts with zero duration never get a slot, which also keeps them out of the
                // division in OnTick.
                if (p.Duration == 0.0f)
                {
                    return;
                }
                var data = (BoostData) p.Data;

                _processes.Add(e.SomeObject);
                UpdateImages();
            }
        }

        /// <summary>
        /// Remove compares by reference, and a boost not in the list leaves it unchanged, though
        /// the images are still refreshed.
        /// </summary>
        public void OnRemoveProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            if (e.SomeObject is Boost)
            {
                _processes.Remove(e.SomeObject);
                UpdateImages();
            }
        }

        /// <summary>
        /// Fill counts down: a boost with Progress 30 and Duration 120 shows 1 - 30/120 = 0.75.
        /// </summary>
        void OnTick(object sender, System.EventArgs e)
        {
            for (var i = 0; i < _progressImages.Count; i++)
            {
                if (i < _processes.Count)
                    _progressImages[i].fillAmount = (1 - _processes[i].Progress / _processes[i].Duration);
            }
        }
    }
}
