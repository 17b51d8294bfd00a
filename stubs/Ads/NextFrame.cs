// Helper of the service stand-ins (ads, billing): runs their answers on the main thread in a later frame,
// as the real SDKs call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
    public class NextFrame : MonoBehaviour
    {
        const string ObjectName = "ServiceStandIns";
        static NextFrame _runner;
        readonly List<Action> _queue = new List<Action>();

        public static void Run(Action action)
        {
            if (_runner == null || GameObject.Find(ObjectName) == null)
            {
                var obj = new GameObject(ObjectName);
                UnityEngine.Object.DontDestroyOnLoad(obj);
                _runner = obj.AddComponent<NextFrame>();
            }
            _runner._queue.Add(action);
        }

        void Update()
        {
            var actions = _queue.ToArray();
            _queue.Clear();
            foreach (var action in actions)
                action();
        }
    }
}
