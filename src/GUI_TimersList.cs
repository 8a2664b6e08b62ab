/*
 * Hands its inspector-editable timer list, together with itself, to the singleton timers manager
 * at start.
 */
using System.Collections.Generic;
using UnityEngine;


public class GUI_TimersList : MonoBehaviour {
    public List<Timers.Timer> Timers = new List<Timers.Timer>();
    protected virtual void Start()
    {
        MonoSingleton<Timers.TimersManager>.Instance.AddTimers(this, this.Timers);
    }
}
