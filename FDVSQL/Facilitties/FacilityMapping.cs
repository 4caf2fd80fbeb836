/*
 * Pairs FlatFacility property names with column names of the facility and flat_facility tables,
 * for converting rows to objects and back. Each method builds a new dictionary on every call,
 * while FlatFacilityDisplayFields is one shared static list.
 */
using System.Collections.Generic;

namespace FDVSQL.Facilitties
{
    // Contains mapping of columns and getter methods
    public class FacilityMapping
    {
        public static Dictionary<string, string> FacilityTableMapping()
        {
            return new Dictionary<string, string>
            {
                {"FacilityCode", "facility_code"},
                {"FacilityDeactivated", "deactivated"},
                {"Description", "description" },
                {"SortOrder", "sort_order" }
            };
        }

        /// <summary>
        /// Description, FacilityDeactivated and SortOrder are absent, so copying a FlatFacility
        /// into a flat_facility row never writes them.
        /// </summary>
        public static Dictionary<string, string> FlatFacilityTableMapping()
        {
            return new Dictionary<string, string>
            {
                {"FacilityCode", "facility_code"},
                 {"BuildingCode", "building_code"},
                  {"FlatCode", "flat_code"},
                {"HasFacility", "flat_has_facility" },
                {"Comment", "flat_facility_comment" },
                {"CreatedBy", "created_by" },
                {"CreatedDate", "created_date"},
                {"ModifiedBy", "modified_by"},
                {"ModifiedDate", "modified_date"}
            };
        }

        public static List<string> FlatFacilityDisplayFields = new List<string>
        {
            "deactivated",
            "description",
            "sort_order"
        };
    }
}
