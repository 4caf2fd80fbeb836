/*
 * Builds a report table with one row per flat, carrying its probld, pro, ecoorg and progroup codes
 * and names, optionally filtered by ecoorg_code and progroup_code. For each active facility it
 * adds two string columns. It fills them from every flat_facility record whose building and flat
 * codes match the row. Cells for facilities a flat has no record for stay DBNull.
 */
using FDVLib;
using FDVSQL.Facilitties;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace FDVSQL.Facilitties
{
    public class FlatWithFacilityForReport
    {
        private string SQLText(Dictionary<string, string> parameters)
        {
            string SQLStr = "select pro.ecoorg_code, (select ecoorg.name from ecoorg where ecoorg.ecoorg_code =  pro.ecoorg_code) ecoorg_name, " +
            "pro.progroup_code, (select progroup.group_name from progroup where progroup.progroup_code = pro.progroup_code) progroup_name," +
            " pro.pro_code, pro.name pro_name, probldflat.probld_code, probld.name probld_name, probldflat.probldflat_code, probldflat.flat_ident, probldflat.name flat_name " +
            "from probldflat inner join probld on probldflat.probld_code = probld.probld_code left join pro on pro.pro_code = probld.pro_code ";

            string strWhereClause = "";
            if (parameters != null)
            {
                if (parameters.ContainsKey("ecoorg_code") && parameters["ecoorg_code"].ToString().Length > 0)
                {
                    // The first filter supplies " where " and the second joins with " and ",
                    // giving " where pro.ecoorg_code = 'A' and pro.progroup_code = 'B'" when both
                    // are set. Empty values add nothing, and a filter on pro columns drops flats
                    // with no matching pro row, since their values are null after the left join.
                    strWhereClause = (strWhereClause.Length > 0 ? strWhereClause + " and " : " where ") + "pro.ecoorg_code = '" + parameters["ecoorg_code"].ToString().Replace("'", "''") + "'";
                }
                if (parameters.ContainsKey("progroup_code") && parameters["progroup_code"].ToString().Length > 0)
                {
                    strWhereClause = (strWhereClause.Length > 0 ? strWhereClause + " and " : " where ") + "pro.progroup_code = '" + parameters["progroup_code"].ToString().Replace("'", "''") + "'";
                }
            }
            return SQLStr + strWhereClause + " order by probld.pro_code, probldflat.probld_code, probldflat.probldflat_code";

        }

        public DataTable Data { get; set; }

        /// <summary>
        /// Get-only, so it is set only in the constructor and ends up holding only active
        /// facilities.
        /// </summary>
        public List<FlatFacility> FacilityList { get; }

        /// <summary>
        /// Flat With Facility For Report
        /// </summary>
        /// <param name="parameters"></param>
        public FlatWithFacilityForReport(Dictionary<string, string> parameters)
        {
            Data = HelpClasses.GetDataTable(SQLText(parameters));
            FacilityList = FacilityDatabaseHandler.Instance.GetFacilities();

            // When every facility is deactivated, or none exist, the list becomes empty and no
            // facility columns are added.
            if (FacilityList.Any(f => f.FacilityDeactivated == false)) //there are active facilities
            {
                FacilityList = FacilityList.Where(f => f.FacilityDeactivated == false).ToList();
            }
            else
            {
                FacilityList = new List<FlatFacility>();
            }

            // Both texts are fetched once and reused for every cell.
            string goodText = cJTApplicationText.GetUserMessage("YES");
            string badText = cJTApplicationText.GetUserMessage("NO");

            foreach (FlatFacility f in FacilityList)
            {
                // Create calculated columns in dataTable
                Data.Columns.Add(new DataColumn("colHasFacility_" + f.FacilityCode, typeof(string)));
                // For facility code "F1" the columns are named colHasFacility_F1 and
                // colFacilityComment_F1, and they are later looked up by those same names.
                Data.Columns.Add(new DataColumn("colFacilityComment_" + f.FacilityCode, typeof(string)));
            }

            List<FlatFacility> allFlatFacilities = FacilityDatabaseHandler.Instance.FetchAllRegisteredFacilitiesForFlat();

            foreach (DataRow dr in Data.Rows)
            {
                // Records are matched by comparing strings with the row's probld_code and
                // probldflat_code.
                if (allFlatFacilities.Any(f => f.BuildingCode == dr["probld_code"].ToString() && f.FlatCode == dr["probldflat_code"].ToString()))
                {
                    foreach (FlatFacility f in allFlatFacilities.Where(f => f.BuildingCode == dr["probld_code"].ToString() && f.FlatCode == dr["probldflat_code"].ToString()).ToList())
                    {
                        // Records for deactivated facilities have no column here and are skipped.
                        if (Data.Columns["colHasFacility_" + f.FacilityCode] != null)
                        {
                            dr["colHasFacility_" + f.FacilityCode] = f.HasFacility ? goodText : badText;
                        }
                        if (Data.Columns["colFacilityComment_" + f.FacilityCode] != null)
                        {
                            dr["colFacilityComment_" + f.FacilityCode] = f.Comment;
                        }
                    }
                }
            }
        }
    }
}
