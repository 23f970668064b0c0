/*
 * Drives the loading-screen prefab. Awake hides the main canvas and starts a chain of random tip
 * messages. Progress reports from IProgress are queued as commands. Each one animates the bar
 * towards its target and signals its callback when it arrives, so the next animation starts from
 * there. Close stops the tips, pushes the bar to 85% and then to 100%, and re-enables the main
 * canvas. It then plays the finish animation, invokes the callbacks and destroys the splash.
 */
using System.Collections;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class Splash : MonoBehaviour
    {
        private const int SPLASH_HOLD_TIME = 4;
        private const int SPLASH_CLOSE_TIME = 2;
        private const int MAX_LOADER_MSG = 35;
        private const float WAIT_TIME = 2f;
        [SerializeField]
        private LocalizedText _text;
        [SerializeField]
        private Animator _loaderAnimator;
        [SerializeField]
        private CeilProgress _progressImage;
        [SerializeField]
        private Text _progressLabel;
        [SerializeField]
        private Transform _progressGroup;

        /// <summary>
        /// Static, and initialised with an empty delegate so it can be invoked without a null
        /// check.
        /// </summary>
        public static event System.Action OnSplashClose = () => { };
        public System.Action _callbackDone = () => { };
        private ProcessingSequenceCommands commands = new ProcessingSequenceCommands();
        private ProcessingSequenceCommands commandsLoadingProgress = new ProcessingSequenceCommands();
        bool isClose;
        bool _pause;
        float _currentProgress;
        float _timeToLoad;
        Canvas mainCanvas;

        public void SetDependencies(ISplashScreen splashScreen, IProgress progress)
        {
            splashScreen.Close += OnClose;
            progress.ProgressChanged += OnProgress;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Close();
        }

        private void OnProgress(object sender, EventArgsGeneric<float> e)
        {            
            // Queued rather than started directly; the command's callback fires only when
            // ChangeProgress reaches the target.
            commandsLoadingProgress.AddCommand(new CommandCallMethod("progress", (callback) =>
            {
                StartCoroutine(ChangeProgress(e.SomeObject, callback));
            }));
        }

        IEnumerator ChangeProgress(float nextProgress, System.Action callback)
        {
            while (_currentProgress < nextProgress)
            {
                // Advances by deltaTime/6 per frame, so the whole range 0→1 takes about six
                // seconds. The clamp stops it from overshooting the target.
                _currentProgress = Mathf.Clamp(_currentProgress + Time.deltaTime / 6f, _currentProgress, nextProgress);
                SetProgressValue(_currentProgress);
                yield return null;
            }
            _currentProgress = nextProgress;
            callback();
        }

        void SetProgressValue(float normilizedProgress)
        {   
            _progressImage.SetProgress(normilizedProgress);

            // Above 90% the localized start text replaces the number; otherwise 0.456 shows as
            // "45%".
            if (normilizedProgress > 0.9f)
            {
                _progressLabel.text = Localization.GetString("loader_start_game");
            }
            else
            {
                _progressLabel.text = string.Format("{0}%", (int)(normilizedProgress * 100));
            }
        }

        public void Close()
        {
            // Setting isClose stops GetMsgCommand from scheduling further tips.
            isClose = true;
            _text.text = string.Empty;
            commands.Clear();

            // Queues 0.85, then 1.0 after WAIT_TIME; the 4-second hold below hides the bar.
            OnProgress(null, new EventArgsGeneric<float>(0.85f));
            UtilsMono.Wait(WAIT_TIME, (p)=>{
                OnProgress(null, new EventArgsGeneric<float>(1f));
            }, 0);

            UtilsMono.Wait(SPLASH_HOLD_TIME, (p) =>
            {
                _progressImage.gameObject.SetActive(false);
                // Assumes Awake found a canvas.
                mainCanvas.enabled = true;
                _loaderAnimator.SetTrigger("Splash_finish");

                _text.text = string.Empty;
                _progressGroup.gameObject.SetActive(false);
                UtilsMono.Wait(WAIT_TIME, (p2) =>
                {
                    // Runs after hold plus wait, about six seconds after Close; the instance
                    // callback fires before the static event.
                    _callbackDone();
                    OnSplashClose();
                    UnityUtils.Destroy(this.gameObject, false);
                }, 0);
            }, 0);
        }

        ICommand GetMsgCommand()
        {
            return new CommandCallMethod("loader_msg", (clb) =>
            {
                // Random.Range with int bounds excludes the maximum, so k is 0–34; for example 7
                // becomes "loader_msg_007".
                var k = UnityEngine.Random.Range(0, MAX_LOADER_MSG);
                _text.text = Localization.GetString("loader_msg_" + k.ToString().PadLeft(3, '0'));
                // While the splash is open, each tip queues the next one after WAIT_TIME, forming
                // an endless chain until Close.
                if(!isClose)
                {
                    UtilsMono.Wait(WAIT_TIME, (p) => {
                        commands.AddCommand(GetMsgCommand());
                        clb();
                    }, 0);
                }
            });
        }

        void Awake ()
        {
            Canvas[] canvases = GameObject.FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvases.Length; i++)
            {
                mainCanvas = canvases[i];

                // Disables the first canvas whose name contains "main". If none matches,
                // mainCanvas ends up as the last canvas found and remains enabled.
                if (mainCanvas.name.Contains("main"))
                {
                    mainCanvas.enabled = false;
                    break;
                }
            }

            commands.AddCommand(GetMsgCommand());
        }
    }
}
