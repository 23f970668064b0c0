/*
 * Tracks one task's progress against its data's target count, fed by player events whose name
 * matches the task's event name.
 */
using System;

namespace PrisaLin
{
	public class Task
	{
		public TaskData data;

		/// <summary>
		/// -1 marks that no matching event has arrived yet.
		/// </summary>
		double _counter = -1;

		#region Events
		public event EventHandler<EventArgsGeneric<double>> CounterChanged;
		public event EventHandler TaskCompleted;
		#endregion
		
		public Task()
		{
		}

		public double Counter
		{
			get { return _counter; }
			set 
			{ 
				_counter = value;
				OnCounterChanged();
			}
		}

		public string GetText()
		{
			double left = data.count1 - Counter;
			// With a target of 10 and a counter of 4, the format receives 6. At or past the
			// target, the localized completion text is shown instead.
			return left > 0 ? string.Format(data.format, left) : Localization.GetString("menu_panel_task_complete");
		}

		public bool IsComplete()
		{
			// A counter of 0 never counts as complete, whatever the target.
			if (Counter == 0)
				return false;
			
			return Counter >= data.count1;
		}

		public void PlayerEvent(TypeOfPlayerEvent eventName, double count)
		{
			if (data.eventName == eventName.ToString())
			{
				if (data.once)
				{
					// Once-tasks keep the highest single value reported, so reports of 3, 7 and 5
					// leave 7.
					if (Counter < count)
					{
						Counter = count;
					}
				}
				else
				{
					// The first cumulative event starts from 0 rather than the -1 marker; an event of
					// 5 gives 5.
					Counter = (Counter == -1 ? 0 : Counter) + count;
					if (IsComplete())
						OnCompleteTask();
				}
			}
		}

		#region Events
		protected virtual void OnCompleteTask()
		{
			EventHandler handler = TaskCompleted;
			if (handler != null)
			{
				handler(this, HelpersUtils.EmptyEventArgs);
			}
		}

		protected virtual void OnCounterChanged()
		{
			EventHandler<EventArgsGeneric<double>> handler = CounterChanged;
			if (handler != null)
			{
				handler(this, new EventArgsGeneric<double>(Counter));
			}
		}
		#endregion
	} // class
} // namespace
