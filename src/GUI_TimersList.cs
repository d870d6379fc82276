/*
 * Hands an inspector-editable list of timers to TimersManager on Start, passing this component
 * along with them.
 */
using System.Collections.Generic;
using Timers;
using UnityEngine;
using UnityEngine.Events;



 public class GUI_TimersList : MonoBehaviour
    {
    public List<Timer> Timers = new List<Timer>();

    // Use this for initialization
    protected virtual void Start()
    {
        TimersManager.AddTimers(this, Timers);
    }
}
