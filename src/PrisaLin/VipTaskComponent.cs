/*
 * Shows the current guest-visit task text in a HUD group. The group is hidden while a menu window
 * is open and the task is restored after the window closes. Nothing updates until SetDependencies
 * subscribes to the window, progress reset, task progress and task finish events. The last
 * requested task is kept so a closed window can restore it, and repeated progress texts are
 * filtered out.
 */
using UnityEngine;
using Common;
using System;
using UnityEngine.UI;

namespace PrisaLin
{
    public class VipTaskComponent : MonoBehaviour
    {
        private const float TIME_WAIT = 1f;

        [SerializeField]
        private Text _taskText;
        [SerializeField]
        private Transform _taskGroup;

        private IPlayerData _playerData;
        private IMenuMediator _openMenuWindowHandler;
        private IGuestVisit _guestVisit;
        /// <summary>
        /// The task most recently passed to SetTask; OnUpdateTask redisplays it after a window
        /// closes.
        /// </summary>
        private string _storedTask = string.Empty;
        /// <summary>
        /// The last progress text shown, used to ignore repeats of the same text.
        /// </summary>
        private string _lastText = string.Empty;


        public void SetDependencies(
            IPlayerData playerData,
            IMenuMediator openMenuWindowHandler,
            IGuestVisit guestVisit
            )
        {
            _openMenuWindowHandler = openMenuWindowHandler;
            _openMenuWindowHandler.BeforeOpenWindow += OnBeforeOpenWindow;
            _openMenuWindowHandler.AfterCloseWindow += OnAfterCloseWindow;

            _playerData = playerData;
            _playerData.ProgressReseted += OnProgressReseted;

			_guestVisit = guestVisit;
			_guestVisit.TaskProgressChanged += OnTaskProgressChanged;
			_guestVisit.FinishTask += OnFinishTask;
		}

        private void OnFinishTask(object sender, EventArgsGeneric<Task> e)
        {
	        // On finish the task is cleared through UtilsMono.Wait with TIME_WAIT (1 second)
	        // rather than at once.
	        UtilsMono.Wait(TIME_WAIT, delegate(int p) {
		        SetTask(string.Empty);
	        }
	        );
        }

        private void OnTaskProgressChanged(object sender, EventArgsGeneric<string> e)
        {
			// An identical repeat, such as "2/5" arriving twice, causes no second SetTask call.
			if(_lastText != e.SomeObject)
			{	
				_lastText = e.SomeObject;
				SetTask(_lastText);
			}
        }

        private void OnBeforeOpenWindow(object sender, EventArgsGeneric<LogicAtomWindow> e)
        {
			_taskGroup.gameObject.SetActive(false);
        }

		private void OnAfterCloseWindow(object sender, EventArgsGeneric<LogicAtomWindow> e)
        {			
			// Reapplies the stored task, showing the group again only if a task is non-empty.
			OnUpdateTask();
        }

        private void OnProgressReseted(object sender, EventArgs e)
        {
            SetTask(string.Empty);
        }

        public void SetTask(string p)
        {
            _storedTask = p;

			// Clearing _lastText here lets the same text be shown again if it later arrives as new
			// progress.
			if(string.IsNullOrEmpty(p))
			{
				_lastText = string.Empty;
				_taskGroup.gameObject.SetActive(false);
			}
			else
			{
				OnUpdateTask();
			}
        }

		private void OnUpdateTask()
		{
			if(!string.IsNullOrEmpty(_storedTask))
			{
				_taskGroup.gameObject.SetActive(true);
				_taskText.text = _storedTask;
			}
			else
			{
				_taskGroup.gameObject.SetActive(false);
			}
		}
    }
}
