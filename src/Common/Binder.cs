/*
 * Maps each logic key to one event source plus an optional argument delegate, then hooks a
 * validated action onto that source. BindSource must run first for a key. BindAction looks the
 * pair up, wraps the action so it runs only when the validator approves the key text, the source
 * name and the stored delegate, and registers that wrapper on the source. Release detaches each
 * stored wrapper but leaves both dictionaries filled.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class Binder<T> : IBinder<T>
    {
        private UnityAction _unityAction;
        private Dictionary<T, UnityAction> _unityActions = new Dictionary<T, UnityAction>();
        /// <summary>
        /// Key to (source, argument delegate) pairs registered by BindSource; the delegate may be
        /// null and is handed to the validator unchanged.
        /// </summary>
        protected Dictionary<T, Tuple<IEventSource, Action<object[]>>> _BinderUnits = new Dictionary<T, Tuple<IEventSource, Action<object[]>>>();

        public void BindSource(T logicUnit, IEventSource eventSource, Action<object[]> args = null)
        {
            // Each key may be bound once; a second BindSource with the same key throws instead of
            // replacing the pair.
            if (_BinderUnits.ContainsKey(logicUnit))
                throw new UnityException("Key already exist " + logicUnit);

            _BinderUnits.Add(logicUnit, new Tuple<IEventSource, Action<object[]>>(eventSource, args));
        }

        public void BindAction(T logicUnit, Func<string, string, Action<object[]>, bool> actionValidate, Action action)
        {
            if (actionValidate == null)
            {
                throw new UnityException("actionValidate == null ");
            }
            if (action == null)
            {
                throw new UnityException(" action==null");
            }
            Tuple<IEventSource, Action<object[]>> pair;
            var find = _BinderUnits.TryGetValue(logicUnit, out pair);
            if (!find)
            {
                throw new UnityException("There is no binder unit for this logic: " + logicUnit);
            }

            // The most recent wrapper is kept in this field; each key's wrapper is also kept so
            // Release can remove it.
            this._unityAction = () =>
                {
  
                    // The validator sees logicUnit.ToString(), so keys whose ToString output
                    // matches look the same to it.
                    if (actionValidate(logicUnit.ToString(), pair.First.GetName(), pair.Second))
                    {
                        action();
                    }
                };
            pair.First.AddListener(_unityAction);
            // The indexer overwrites, so calling BindAction twice for one key leaves only the
            // latest wrapper for Release to remove.
            _unityActions[logicUnit] = _unityAction;
        }

        public void Release()
        {
            foreach (var pair in _BinderUnits)
            {
                UnityAction boundAction;
                if (_unityActions.TryGetValue(pair.Key, out boundAction))
                    pair.Value.First.RemoveListener(boundAction);
            }
        }
    }
}
