using CommonLibraries.DatabaseManager;
using FDVLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;


namespace FDVSQL.Facilitties
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    /// <summary>
    /// Singleton holding the data set of the last fetched flat, which SaveFacilities writes back,
    /// so a fetch has to come before a save.
    /// </summary>
    public class FacilityDatabaseHandler
    {
        /// <summary>
        /// Lazy&lt;T&gt; builds the single instance on first access to Instance, and its default
        /// mode makes that creation thread-safe.
        /// </summary>
        private static readonly Lazy<FacilityDatabaseHandler> lazy = new Lazy<FacilityDatabaseHandler>(() => new FacilityDatabaseHandler());

        public static FacilityDatabaseHandler Instance { get { return lazy.Value; } }

        private List<FlatFacility> facilityList;

        private DataTable dtFlatFacilities;

        private DataSet flatFacilityDataSet;

        private string buildingCode;
        /// <summary>
        /// Set by FetchFacilitiesForFlat and reused by SaveFacilities as the flat to stamp on new
        /// rows.
        /// </summary>
        private string flatCode;

        /// <summary>
        /// Gets the list of facilities available in all flats available in the Facilitty register.
        /// </summary>
        /// <returns>List<FlatFacility></returns>
        public List<FlatFacility> GetFacilities()
        {
            // Ordered by sort_order so callers get facilities in register order.
            DataTable dtFacility = HelpClasses.GetDataTable("select * from facility order by facility.sort_order");

            var facilityTableMapping = FacilityMapping.FacilityTableMapping();

            List<FlatFacility> refreshedFacilityList = dtFacility.ToList<FlatFacility>(facilityTableMapping) as List<FlatFacility>;

            return refreshedFacilityList;
        }

        /// <summary>
        /// Gets the list of facilities available in all flats available in the Facilitty register.
        /// </summary>
        /// <returns>List<FlatFacility></returns>
        public List<FlatFacility> FetchAllRegisteredFacilitiesForFlat()
        {
            DataTable dtFacility = HelpClasses.GetDataTable("select * from flat_facility");

            var facilityTableMapping = FacilityMapping.FlatFacilityTableMapping();

            List<FlatFacility> refreshedFacilityList = dtFacility.ToList<FlatFacility>(facilityTableMapping) as List<FlatFacility>;

            return refreshedFacilityList;
        }

        /// <summary>
        /// Gets the list of facilities available on the specified flat.
        /// </summary>
        /// <param name="proBldCode"></param>
        /// <param name="proBldFlatCode"></param>
        /// <returns>List of Flat Facilities</returns>
        public List<FlatFacility> FetchFacilitiesForFlat(string proBldCode, string proBldFlatCode, bool fetchAll)
        {
            buildingCode = proBldCode;
            flatCode = proBldFlatCode;

            flatFacilityDataSet = new DataSet();
            // A new data set per fetch, so rows of a previously fetched flat are no longer held.
            dtFlatFacilities = HelpClasses.CreateDataTable(DatabaseManager.ActiveDatabase.DatabaseHandler, "flat_facility", "flat_facility", true);
            flatFacilityDataSet.Tables.Add(dtFlatFacilities);

            // Starts from every facility in the register, so each one appears even when the flat
            // has no stored row for it.
            facilityList = GetFacilities();

            string SQLStr = "select * from flat_facility ";

            if (!fetchAll)
            {
                // Single quotes are doubled so codes containing an apostrophe still form a valid
                // literal. With fetchAll the rows of every flat are loaded.
                SQLStr = SQLStr + "where flat_facility.building_code = '" + (buildingCode ?? string.Empty).Replace("'", "''") + "' and flat_facility.flat_code = '" + (flatCode ?? string.Empty).Replace("'", "''") + "'";
            }
            HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtFlatFacilities, SQLStr);

            if (facilityList != null)
            {
                foreach (FlatFacility ff in facilityList)
                {
                    // Only the first row Select returns is applied; rows are matched on this flat as
                    // well as the facility.
                    DataRow[] dr = flatFacilityDataSet.Tables["flat_facility"].Select("facility_code = '" + ff.FacilityCode.ToString() + "' and building_code = '" + (buildingCode ?? string.Empty).Replace("'", "''") + "' and flat_code = '" + (flatCode ?? string.Empty).Replace("'", "''") + "'");

                    if (dr.Length > 0)
                    {
                        //The fetched facility data should be displayed only if the facility is not deactivated in the Facility register 
                        //as at this point the facility data was already fetched and deactivation state will not take into effect by the UI.
                        ff.FacilityDeactivated = false;

                        // Stored "1" means true; any other value, null included, reads as false.
                        ff.HasFacility = dr[0]["flat_has_facility"].ToString() == "1";
                        ff.Comment = dr[0]["flat_facility_comment"].ToString();
                        ff.CreatedBy = dr[0]["created_by"].ToString();
                        // A null or empty date leaves the property at DateTime.MinValue instead of
                        // failing in Convert.
                        if (dr[0]["created_date"].ToString().Length > 0)
                        {
                            ff.CreatedDate = Convert.ToDateTime(dr[0]["created_date"]);
                        }
                        ff.ModifiedBy = dr[0]["modified_by"].ToString();
                        if (dr[0]["modified_date"].ToString().Length > 0)
                        {
                            ff.ModifiedDate = Convert.ToDateTime(dr[0]["modified_date"]);
                        }
                    }
                    // Stamped on every facility, stored row or not, so a later save writes them
                    // against this flat.
                    ff.BuildingCode = buildingCode;
                    ff.FlatCode = flatCode;
                }
            }
            // Deactivated facilities are left out unless the flat has a stored row for them, since
            // a matching row clears the flag.
            return facilityList.Where(f => f.FacilityDeactivated == false).OrderBy(f => f.SortOrder).ToList();
        }

        private void RefreshDataRowFromFlatFacility(DataRow facilityDataRow, FlatFacility flatFacility)
        {
            var facilityTableMapping = FacilityMapping.FlatFacilityTableMapping();
            SetDataRow(facilityTableMapping, flatFacility, facilityDataRow);
        }

        // Sets all data for the contract in the given datarow, data source is
        // the first argument
        private void SetDataRow(Dictionary<string, string> mappings, object contract,
            DataRow facilityDataRow)
        {
            // Only properties named in the mapping are copied, and a cell is written only when its
            // text differs; null compares as an empty string.
            foreach (PropertyInfo p in contract.GetType().GetProperties())
            {
                if (mappings.ContainsKey(p.Name))
                {
                    object val = p.GetValue(contract, null);
                    if (facilityDataRow[mappings[p.Name]].ToString() != (val == null ? string.Empty : val.ToString()))
                    {
                        facilityDataRow.SetDataCellNew(mappings[p.Name], val);
                    }
                }
            }
        } // SetDataRow(..)

        /// <summary>
        /// Builds a detached row with the flat_facility schema; the caller adds it to the table.
        /// </summary>
        private DataRow GenerateDataRowFromFlatFacility(FlatFacility settlement)
        {
            DataRow facilityDataRow = flatFacilityDataSet.Tables["flat_facility"].NewRow();
            RefreshDataRowFromFlatFacility(facilityDataRow, settlement);
            return facilityDataRow;
        }

        /// <summary>
        /// Saves the facilities of the flat.
        /// </summary>
        /// <param name="flatFacilities"></param>
        /// <param name="proBldCode"></param>
        /// <param name="proBldFlatCode"></param>
        /// <returns></returns>
        public string SaveFacilities(List<FlatFacility> flatFacilities,
            string proBldCode, string proBldFlatCode)
        {
            string strOut = "OK";
            try
            {
                // The passed codes are used only when no fetch has set them; after a fetch, the
                // fetched flat's codes take precedence over the arguments.
                if (string.IsNullOrEmpty(buildingCode))
                {
                    buildingCode = proBldCode;
                }
                if (string.IsNullOrEmpty(flatCode))
                {
                    flatCode = proBldFlatCode;
                }

                foreach (FlatFacility f in flatFacilities)
                {
                    // Rows are matched by facility code and by this flat's building and flat codes.
                    DataRow[] facilityDataRows = flatFacilityDataSet.Tables["flat_facility"].Select("facility_code = '" + f.FacilityCode.ToString() + "' and building_code = '" + (buildingCode ?? string.Empty).Replace("'", "''") + "' and flat_code = '" + (flatCode ?? string.Empty).Replace("'", "''") + "'");

                    if (facilityDataRows.Length > 0)
                    {
                        RefreshDataRowFromFlatFacility(facilityDataRows[0], f);
                    }
                    else
                    {
                        //Generate data row by using flat facility object
                        f.CreatedBy = cStartData.JTUser;
                        // Creation audit values are set only for facilities with no stored row.
                        f.CreatedDate = System.DateTime.Now;
                        f.BuildingCode = buildingCode;
                        f.FlatCode = flatCode;

                        flatFacilityDataSet.Tables["flat_facility"].Rows.Add(GenerateDataRowFromFlatFacility(f));
                    }
                }
                // Delete, insert and update run in this order; the first step not returning "OK"
                // stops the rest.
                strOut = HelpClasses.DeleteFromTable(flatFacilityDataSet, "flat_facility", "flat_facility", null, null);
                if (strOut != "OK")
                {
                    // Always terminate for inserts
                    throw new DatabaseException(strOut);
                }
                strOut = HelpClasses.InsertIntoTable(flatFacilityDataSet, "flat_facility", "flat_facility");
                if (strOut != "OK")
                {
                    // Always terminate for inserts
                    throw new DatabaseException(strOut);
                }

                strOut = HelpClasses.UpdateTable(flatFacilityDataSet, "flat_facility", "flat_facility");
                if (strOut != "OK")
                {
                    // Always terminate for inserts
                    throw new DatabaseException(strOut);
                }

            }
            catch (DatabaseException dex)
            {
                // Errors come back as text rather than exceptions; callers compare the result with
                // "OK".
                strOut = dex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                strOut = ex.Message;
            }

            return strOut;
        }
    }
}
