/*
 * Reads timer durations by TimerType from a config asset, which is loaded from Resources and
 * indexed on the first GetTimerTime call. TimerParam converts an entry to and from a string-keyed
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    [Serializable]
    public class TimerParam
    {
        [SerializeField] public TimerType timer;
        [SerializeField] public int time;

        /// <summary>
        /// Stores the enum as its int value, which FromJson casts back.
        /// </summary>
        public object ToJson()
        {
            Dictionary<string,object> res = new Dictionary<string, object>();
            res.Add("timer", (int)timer);
            res.Add("time", time);
            return res;
        }

        public static TimerParam FromJson(Dictionary<string, object> dic)
        {
            TimerParam res = new TimerParam();
            res.timer = (TimerType) ParseUtils.Parse<int>("timer", dic, 0);
            res.time = ParseUtils.Parse<int>("time", dic, 0);
            return res;
        }
    }

    public class Timers : ScriptableObject
	{
        [SerializeField] public List<TimerParam> timers = new List<TimerParam>();
        private Dictionary<TimerType, TimerParam> dic_timers = new Dictionary<TimerType, TimerParam>();

        static Timers Instance = null;

        static void Init()
	    {
	        Instance = (Timers) Resources.Load("configs/timers");
	        // Null entries are skipped; a repeated timer type makes Dictionary.Add throw
	        // ArgumentException.
	        for (int i = 0; i < Instance.timers.Count; i++)
	        {
	            TimerParam t = Instance.timers[i];
	            if(t != null)
                    Instance.dic_timers.Add(t.timer, t);
	        }
	    }

        internal static int GetTimerTime(TimerType tp)
        {
            if(Instance == null)
                Init();
            if(Instance.dic_timers.ContainsKey(tp))
                return Instance.dic_timers[tp].time;

            // A type missing from the asset logs an error and yields 0.
            Debug.LogError("ERROR: INVALID TIMER" + tp);
            return 0;
        }
	}
}
