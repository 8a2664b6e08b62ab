// Stand-in for the Timers package: TimersManager counts inspector-set timers down each frame and fires their UnityEvents.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Timers
{
    [System.Serializable]
    public class Timer
    {
        public float seconds;
        public bool repeat;
        public UnityEvent onTimer = new UnityEvent();
    }

    public class TimersManager : MonoSingleton<TimersManager>
    {
        class Entry
        {
            public Object owner;
            public Timer timer;
            public float left;
        }

        readonly List<Entry> entries = new List<Entry>();

        protected override void Init() { }

        protected override void UnInit() { }

        public void AddTimers(Object owner, List<Timer> timers)
        {
            foreach (Timer t in timers)
                entries.Add(new Entry { owner = owner, timer = t, left = t.seconds });
        }

        void Update()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.owner == null) { entries.Remove(e); continue; }
                if ((e.left -= Time.deltaTime) > 0) continue;
                if (e.timer.repeat) e.left += e.timer.seconds;
                else entries.Remove(e);
                e.timer.onTimer.Invoke();
            }
        }
    }
}
