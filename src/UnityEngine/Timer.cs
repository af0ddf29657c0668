/*
 * A countdown that subtracts scaled or unscaled frame time on each Tick. It runs the optional
 * per-tick callback every Tick and runs callBack on any Tick that leaves the time below zero.
 * Owners such as UIMessageSystem call Tick only while IsDone is false.
 */
using UnityEngine;

namespace UnityEngine {
    public class Timer {

        public UAction callBack;
        public UAction onUpdateCallBack;
        public float timeLeft;
        private bool ingoreTimeScale;

        public Timer(float delay, bool ingoreTimeScale = false) {
            this.timeLeft = delay;
            this.ingoreTimeScale = ingoreTimeScale;
        }

        public Timer(float delay, UAction callBack, bool ingoreTimeScale = false) {
            this.timeLeft = delay;
            this.callBack = callBack;
            this.ingoreTimeScale = ingoreTimeScale;
        }

        public Timer(float delay, UAction callBack, UAction updateCallBack, bool ingoreTimeScale = false) {
            this.timeLeft = delay;
            this.callBack = callBack;
            this.onUpdateCallBack = updateCallBack;
            this.ingoreTimeScale = ingoreTimeScale;
        }

        public Timer(float delay, UAction[] callBack, bool ingoreTimeScale = false) {
            this.timeLeft = delay;
            // The array constructors chain every given delegate into one multicast callback, run
            // in array order.
            foreach (UAction clb in callBack)
                this.callBack += clb;
            this.ingoreTimeScale = ingoreTimeScale;
        }

        public Timer(float delay, UAction[] callBack, UAction[] updateCallBack, bool ingoreTimeScale = false) {
            this.timeLeft = delay;
            foreach (UAction clb in callBack)
                this.callBack += clb;
            foreach (UAction clb in updateCallBack)
                this.onUpdateCallBack += clb;
            this.ingoreTimeScale = ingoreTimeScale;
        }

        public bool IsDone() {
            // The test is strictly below zero, so a delay of 0 is not done until the first Tick.
            return this.timeLeft < 0;
        }

        public void Tick() {
            // Unscaled time ignores timeScale, so the countdown also runs at timeScale 0.
            this.timeLeft -= ingoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (onUpdateCallBack != null)
                onUpdateCallBack();
            // Runs on every Tick made while the time is below zero, not only the first.
            if (this.timeLeft < 0 && callBack != null) {
                callBack(); 
            }
        }


        public void Stop() {
            // Setting 0 does not make the timer done: the next Tick takes it below zero and runs
            // callBack.
            this.timeLeft = 0;
        }

    }

    public static class Timers {
        public static Timer[] AddTimer(Timer[] timers, Timer timer){
            timers = ArrayExtension.AddToArray<Timer> (timers, timer);
            return timers;
        }

        public static void TickTimer(Timer timer) {
            if (!timer.IsDone ()) {
                timer.Tick ();
            } else
                timer = null;
        }
    }
}
