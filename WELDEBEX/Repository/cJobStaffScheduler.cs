/*
 * Holds a name, an object identifier and a planned date as one mutable record, set by the
 * constructor and changeable later through plain properties.
 */
using System;

namespace WELDEBEX.Repository
{
    public class cJobStaffScheduler
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _objectId;
        public string ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; }
        }
        /// <summary>
        /// The DateTime is stored as given, with its Kind, and is never converted.
        /// </summary>
        private DateTime _plannedDate;
        public DateTime PlannedDate
        {
            get { return _plannedDate; }
            set { _plannedDate = value; }
        }
        /// <summary>
        /// Assigns through the setters without checking for null or empty values.
        /// </summary>
        public cJobStaffScheduler(string name, string objectId, DateTime planDate)
        {
            Name = name;
            ObjectId = objectId;
            PlannedDate = planDate;
        }
    }
}
