/*
 * Carries one change to a user's object access as plain strings: old and new value, user, object,
 * job categories, access type and change type.
 */
using System.ComponentModel.DataAnnotations;

namespace QuadaNix.PeriodicTask.Model.UserAccess
{
    public class ChangedAccessItem
    {
        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string UserId { get; set; }

        public string ObjectId { get; set; }

        public string JobCategories { get; set; }

        public string TypeOfAccess { get; set; }

        public string TypeOfChange { get; set; }


    }
}
