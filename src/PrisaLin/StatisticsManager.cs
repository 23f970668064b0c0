/*
 * Keeps running totals per statistic type and saves them through the DataContext base. Its
 * constructor subscribes to revenue-per-time and screen-click events, which add to the
 * lifetime_earning and total_taps counters. Totals go to JSON as strings through Serialize and
 * ToJson and are rebuilt with FromJson and DeSerialize; the IStatisticsManager Load and Save calls
 * are passed on to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	public class StatisticsManager : DataContext, IDataSerializable, IJsonContext, IStatisticsManager
	{
        private readonly ICalculateRevenuePerTime _calculateRevenuePerTime;
        private readonly IClickScreenHandler _clickScreenHandler;

		/// <summary>
		/// Only types that have received at least one AddEvent, or came from saved data, have an
		/// entry.
		/// </summary>
		Dictionary<TypeOfEvent, double> _dicEvents = new Dictionary<TypeOfEvent, double>();

        public StatisticsManager(ICalculateRevenuePerTime calculateRevenuePerTime, IClickScreenHandler clickScreenHandler, Common.IResourcesManager resourcesManager)
        {
            _calculateRevenuePerTime = calculateRevenuePerTime;
            _calculateRevenuePerTime.RevenuePerTime += OnRevenuePerTime;
            _clickScreenHandler = clickScreenHandler;
            _clickScreenHandler.RevenueForClickScreen += OnRevenueForClickScreen;
            _ResourcesManager = resourcesManager;
        }

        /// <summary>
        /// Each screen click counts as one tap, whatever money it earned.
        /// </summary>
        private void OnRevenueForClickScreen(object sender, EventArgsGeneric<MoneyData> e)
        {
            AddEvent(TypeOfEvent.total_taps, 1);
        }

        void OnRevenuePerTime(object sender, EventArgsGeneric<double> e)
        {
            AddEvent(TypeOfEvent.lifetime_earning, e.SomeObject);
        }

        public void Initialize()
        {

        }

		/// <summary>
		/// A missing type starts at 0, so two calls adding 1 and then 2.5 leave 3.5.
		/// </summary>
		public void AddEvent(TypeOfEvent tp, double amountToAdd = 1)
		{
			if (!_dicEvents.ContainsKey(tp))
			{
				_dicEvents.Add(tp, 0);
			}
		    _dicEvents[tp] += amountToAdd;
		}
        public override string ToJson()
        {
            var dic = Serialize();
            return MiniJSON.jsonEncode(dic);
        }

        /// <summary>
        /// Any exception, whether from a failed cast or a bad key or value, comes back as a
        /// UnityException, so this method never returns false.
        /// </summary>
        public override bool FromJson(string json)
        {
            try
            {
                var dic = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
                DeSerialize(dic);
                return true;
            }
            catch (Exception ex)
            {
                throw (new UnityException("ERROR " + ex.Message));
            }
        }

        /// <summary>
        /// Types with no recorded events read as 0.
        /// </summary>
        public double GetValue(TypeOfEvent tp)
        {
            if (_dicEvents.ContainsKey(tp))
            {
                return _dicEvents[tp];
            }
            return 0;
        }

        /// <summary>
        /// With no data it writes "0" for the enum values 0 to 4; otherwise it writes only the
        /// recorded types. Values are written with double.ToString in the current culture.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            var dic = new Dictionary<string, object>();

            if (_dicEvents.Count == 0)
            {
                for (var i = 0; i < 5; i++)
                {
                    TypeOfEvent ev = (TypeOfEvent)i;
                    dic.Add(ev.ToString(), ("0"));
                }
            }
            else
            {
                foreach (var item in _dicEvents)
                {
                    dic.Add(item.Key.ToString(), item.Value.ToString());
                }
            }
            
            return dic;
        }

        /// <summary>
        /// Removes storage bookkeeping keys from the caller's dictionary itself, then parses each
        /// remaining key as a TypeOfEvent name and each value as a string holding a double. Any
        /// other key or a non-string value throws. The new dictionary replaces the old one
        /// entirely.
        /// </summary>
        public void DeSerialize(Dictionary<string, object> inputDic)
        {
            var dic = new Dictionary<TypeOfEvent, double>();
            inputDic.Remove("_id");
            inputDic.Remove("_$owner");
            inputDic.Remove("_$createdAt");
            inputDic.Remove("_$updatedAt");
            foreach (var item in inputDic)
            {
                var typeEvent = (TypeOfEvent)System.Enum.Parse(typeof(TypeOfEvent), item.Key);
                dic.Add(typeEvent, double.Parse((string)(item.Value)));
            }

            _dicEvents = dic;
        }

        /// <summary>
        /// Explicit interface members passing through to the DataContext Load and Save.
        /// </summary>
        void IStatisticsManager.Load(Action callbackDone)
        {
            Load(callbackDone);
        }

        void IStatisticsManager.Save()
        {
            Save();
        }
	}
}
