/*
 * Base logic for a timed process. Update adds elapsed time to Progress until it reaches
 * Data.Duration, then runs the finish hooks and raises RemoveAction when RemoveOnFinish allows it.
 * The Progress and IsCompleted setters raise ProgressEvent and ProcessCompleted, so every
 * assignment notifies listeners. Skip and Accelerate move progress forward, and Accelerate also
 * marks completion and tells the owner. The revenue, price and rate members are virtual defaults
 * for subclasses to override. Data must be set before Duration, Update, Skip or Accelerate are
 * used.
 */
using System;
using Common;

namespace PrisaLin
{
	public class Process : IProcess
	{
#pragma warning disable 0067
        public event System.EventHandler<EventArgsGeneric<float>> ProgressEvent;
        public event System.EventHandler ProcessCompleted;
        public event EventHandler<EventArgsGeneric<MoneyData>> RevenueAction;
        public event EventHandler<EventArgsGeneric<ProcessData>> RemoveAction;
#pragma warning restore 0067

        private ProcessData _data;
		protected MoneyData collectedReward = new MoneyData();
		public System.Action giveRewardAction;

		protected readonly IPlayerEventsListener _playerEvent;
		protected readonly IModifiedInvestmentRevenue _valueModifier;
		protected readonly IModifiedMoneyByCrewMembers _crewModifier;
		protected readonly IPlayerData _playerData;
		protected readonly IUpgadesOwner _upgradesOwner;
		protected readonly ICalculateClickRevenue _calculateClickRevenue;
		protected readonly IProcessOwner _processOwner;
		protected readonly IConfigs _configs;
		protected readonly ICalculateIndexStar _calculateIndexStar;

		private float _progress;
		private bool _isCompleted;

		[Zenject.Inject]
		public Process(
			IProcessOwner processOwner, 
			IModifiedInvestmentRevenue valueModifier, 
			IModifiedMoneyByCrewMembers crewModifier,
			IPlayerEventsListener playerEventsListener,
			IPlayerData playerData, 
			ICalculateClickRevenue calculateClickRevenue,
			IConfigs configs,
			ICalculateIndexStar calculateIndexStar
		)
		{
			_processOwner = processOwner;
			_valueModifier = valueModifier;
			_crewModifier = crewModifier;
			_playerEvent = playerEventsListener;
			_playerData = playerData;
			_calculateClickRevenue = calculateClickRevenue;
			_calculateIndexStar = calculateIndexStar;
			_configs = configs;
		}

        virtual public int improvement { get; set; }

        /// <summary>
        /// Assigning true raises ProcessCompleted every time, even when the process is already
        /// completed; assigning false raises nothing.
        /// </summary>
        public bool IsCompleted
		{
			get { return _isCompleted; }
			set
			{
				_isCompleted = value;
				if(_isCompleted)
				{
					OnProcessCompleted();
				}
			}
		}

		public float Elasped { get; protected set; }

		/// <summary>
		/// Every assignment raises ProgressEvent, including the += in Update, so listeners see each
		/// tick.
		/// </summary>
		public float Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				_progress = value;
				OnProgressChanged();
			}
		}

		public float Duration
		{
			get
			{
				return Data.Duration;
			}
		}

		public ProcessData Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		public int StartedAt { get; set; }

		/// <summary>
		/// The cast requires Data to be a BusinessData; with any other ProcessData type it throws.
		/// </summary>
		virtual public MoneyData GetRevenue( bool ignoreBoosts = false )
		{
			return ((BusinessData)this.Data).revenue;
		}

		virtual public MoneyData GetRevenue(int improvement, bool ignoreBoosts = false, double bannerCoeff = 1f)
		{
			return ((BusinessData)this.Data).revenue;
		}

		virtual public double GetRevenueTillTime(int sec)
		{
			return 0.0;
		}

		virtual public void CollectReward(MoneyData rev)
		{

		}
		virtual public void OnFinishCircle()
		{
		}
		virtual public void OnFinishTotal()
		{
		}
		virtual public bool RemoveOnFinish()
		{
			return true;
		}

		virtual public void OnStart()
		{
		}

		virtual protected void OnProcessCompleted()
		{
			var handler = ProcessCompleted;
			if(handler != null)
			{
				handler.Invoke(this, HelpersUtils.EmptyEventArgs);
			}
		}

		public virtual void Skip()
		{
			// Elasped keeps the progress from before the jump. Setting Progress to Duration makes
			// the zero-time Update below take its finished branch: it runs OnFinishCircle and
			// OnFinishTotal and raises RemoveAction when RemoveOnFinish is true. If IsCompleted is
			// already set, only removal is raised.
			Elasped = Progress;
			Progress = Data.Duration;
			Update(0f);
		}

		public virtual void Accelerate(float time)
		{
			// The value is clamped to Duration so the exact equality below holds. For example,
			// Progress 8, time 5 and Duration 10 give 10, which sets IsCompleted (raising
			// ProcessCompleted) before the owner's Complete is called.
			var elapsed = Progress + time;
			if(elapsed > Data.Duration)
			{
				elapsed = Data.Duration;
			}
			Progress = elapsed;
			if(Progress == Data.Duration)
			{
				IsCompleted = true;
				_processOwner.Complete(this);
			}
		}

		public void UpdateProcess(float time)
		{
            Update(time);
		}

		public virtual void Update(float time)
		{
			// A completed process only raises removal; its finish hooks are not run again here.
			if( IsCompleted )
			{
				if(RemoveOnFinish())
				    OnRemoveAction(Data);
				return;
			}

			// Reaching Duration is detected on the call after the one that crossed it. With
			// Duration 10 and Progress 9.5, Update(1) sets 10.5 and runs ProcessUpdate, and the
			// next call finishes. A zero Duration finishes on the first call.
			if( Data.Duration == 0f || Progress >= Data.Duration )
			{
				OnFinishCircle();
				OnFinishTotal();

				if(RemoveOnFinish())
				    OnRemoveAction(Data);
				return;
			}

			Progress += time;
            ProcessUpdate();
		}

        virtual public void ProcessUpdate()
        {

        }

		public virtual void GetReward()
		{
			// The reward runs only when the process is completed and an action is set, but
			// RemoveAction is raised either way.
			if(IsCompleted && giveRewardAction != null)
			{
				giveRewardAction();
			}

		    OnRemoveAction(Data);
		}

		virtual public MoneyData GetNextRevenue(bool ignoreBoosts)
		{
		    return null;
		}

        virtual public int GetRate()
        {
            return 0;
        }

	    virtual public string GetRatePercentText()
	    {
	        return String.Empty;
	    }

	    virtual public bool CanImprove()
		{
			return true;
		}

        virtual public MoneyData GetImprovePrice(int improvement)
        {
            return null;
        }

        virtual public MoneyData GetImprovePrice()
        {
            return null;
        }

		virtual protected void OnProgressChanged()
		{
			var handler = ProgressEvent;
			if(handler != null)
			{
				handler(this, new EventArgsGeneric<float>(_progress));
			}
		}

	    virtual protected void OnRevenueAction(MoneyData money)
	    {
	        var handler = RevenueAction;
	        if (handler != null)
	        {
	            handler(this, new EventArgsGeneric<MoneyData>(money));
	        }
	    }

        virtual protected void OnRemoveAction(ProcessData data)
	    {
	        var handler = RemoveAction;
	        if (handler != null)
	        {
	            handler(this, new EventArgsGeneric<ProcessData>(data));
	        }
	    }
	}
}
