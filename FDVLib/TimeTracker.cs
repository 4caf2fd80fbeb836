/*
 * Measures elapsed milliseconds between named steps. A shared static instance lets callers record
 * steps without passing a tracker around, and Reset restarts the clock.
 */
namespace FDVLib
{
    using System;
    using System.Collections.Generic;

    public class TimeTracker
    {
        public static TimeTracker TimeTrackerInstance = new TimeTracker();

        private DateTime currentTIme;

        public Dictionary<string, double> TrackerList => trackerList;

        private Dictionary<string, double> trackerList = new Dictionary<string, double>();

        public TimeTracker()
        {
            this.currentTIme = DateTime.Now;
        }

        public void Reset()
        {
            this.TrackerList.Clear();
            this.currentTIme = DateTime.Now;
        }

        /// <summary>
        /// Stores the time since the previous step, construction or Reset. A repeated stepText
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddStep(string stepText)
        {
            var now = DateTime.Now;
            this.TrackerList.Add(stepText, (now - currentTIme).TotalMilliseconds);
            this.currentTIme = now;
        }
    }
}
