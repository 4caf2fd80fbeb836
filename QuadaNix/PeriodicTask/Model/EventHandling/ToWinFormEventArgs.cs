/*
 * Event arguments that carry an event type, an object category and an object id as plain strings,
 * with no logic.
 */
using System;

namespace QuadaNix.PeriodicTask.Model.EventHandling
{
    public class ToWinFormEventArgs : EventArgs
    {
        public string TypeOfEvent { get; set; }

        public string ObjectCategory { get; set; }

        public string ObjectId { get; set; }
    }
}
