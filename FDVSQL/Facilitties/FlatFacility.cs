/*
 * Holds one facility as it applies to one flat: register fields (code, description, deactivation,
 * sort order), per-flat values and audit names and dates.
 */
using System;

namespace FDVSQL.Facilitties
{
    public class FlatFacility
    {
        public string FacilityCode { get; set; }
        public string BuildingCode { get; set; }
        public string FlatCode { get; set; }
        public bool HasFacility { get; set; }
        public bool FacilityDeactivated { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }

        public int SortOrder { get; set; }
    }
}
