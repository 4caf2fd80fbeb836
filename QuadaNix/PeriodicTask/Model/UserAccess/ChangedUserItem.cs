/*
 * Records a change to one user's replacer and absence period, with old and new values side by
 * side. Null dates mean there is no date.
 */
using System;

namespace QuadaNix.PeriodicTask.Model.UserAccess
{
    public class ChangedUserItem
    {
        public string Code { get; set; }

        public string OldCodeForReplacer { get; set; }

        public string NewCodeForReplacer { get; set; }

        public DateTime? OldAbsenceDateFrom { get; set; }

        public DateTime? NewAbsenceDateFrom { get; set; }

        public DateTime? OldAbsenceDateTo { get; set; }

        public DateTime? NewAbsenceDateTo { get; set; }
    }
}
