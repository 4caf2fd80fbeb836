/*
 * Loads code-and-description lookup lists (job categories, municipalities, regions) and reads the
 * current user's record. Every handler method goes through one lazily created instance. Each list
 * method builds a SQL string and runs it through the base class's GetDataTableFromSQL. It then
 * turns the rows into objects with DataTableExtensions.ToList and a dictionary that maps property
 * names to column names. Creating the instance runs the base constructor, which sets up the shared
 * ActiveDatabase handler if none exists yet. GetActiveUser is static and queries through FDVLib's
 * own data table helper instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaNix.PeriodicTask.Model.LookupValues;
using QuadaNix.PeriodicTask.ExtensionMethods;
using QuadaNix.PeriodicTask.Model.Users;
using FDVLib;
using Region = RentalModule.Model.LookupValues.Region;

namespace QuadaNix.PeriodicTask.Database
{
    public class CodeDescriptionDatabaseHandler : DatabaseHandlerBase
    {
        /// <summary>
        /// Singleton with lazy instantiation effect implemented
        /// </summary>
        private static readonly Lazy<CodeDescriptionDatabaseHandler> lazy =
        new Lazy<CodeDescriptionDatabaseHandler>(() => new CodeDescriptionDatabaseHandler());
        public static CodeDescriptionDatabaseHandler Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        public List<JobCategory> GetAllJobCategories()
        {
            // The isyNvl expression is aliased as description so the result has a column with that
            // name, and rows come back in sort_order.
            string sql = string.Format(@"Select mworkshop_type, " + isyDBC.isyNvl("description", "mworkshop_type") + " description from mworkshoptype order by sort_order");
            return GetListOfCodeDescriptionObjects<JobCategory>(sql, JobCategory.JobCategoryMapping()).ToList();
        }

        public List<Municipality> GetAllMunicipalities()
        {
            // Select * returns every column, but the mapper only reads the columns named in
            // MunicipalityMapping.
            string sql = string.Format(@"Select * from promunic order by promunic_code");
            return GetListOfCodeDescriptionObjects<Municipality>(sql, Municipality.MunicipalityMapping()).ToList();
        }

        public List<Region> GetAllRegions()
        {
            string sql = string.Format(@"Select * from proregion order by proregion_code");
            return GetListOfCodeDescriptionObjects<Region>(sql, Region.RegionMapping()).ToList();
        }

        /// <summary>
        /// Generic method for fetching list of CodeDescription objects
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            // GetDataTableFromSQL throws DatabaseException on any status other than "OK", so a
            // failed query propagates instead of giving an empty list.
            var dataTable = GetDataTableFromSQL(sql);
            if(dataTable != null && dataTable.Rows.Count > 0) { 
                // A null mapping falls back to CodeDescription.CodeDescriptionMapping; the
                // single-argument overload below depends on this.
                var mappings = codeMappings ?? CodeDescription.CodeDescriptionMapping();
                List<T> result = dataTable.ToList<T>(mappings) as List<T>;
                // One default-constructed T is appended after the mapped rows, so a table of 3
                // rows yields 4 items; the empty-table branch below returns no such extra item.
                result.Add(new T());
                return result;
            }
            return new List<T>();
        }

        /// <summary>
        /// Generic method for fetching list of CodeDescription objects
        /// </summary>
        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql) where T : new()
        {
            return GetListOfCodeDescriptionObjects<T>(sql, null);
        }

        /// <summary>
        /// Get logged in user
        /// </summary>
        public static ISYUser GetActiveUser()
        {
            // The user id comes from cStartData.JTUser, with null treated as empty and single
            // quotes doubled, because it is placed inside a quoted SQL literal.
            var data = FDVLib.HelpClasses.GetDataTable("select t11bruker.brukerid, t11bruker.navn, t146person.godkjenn " + 
                "from t11bruker inner join t146person on t11bruker.brukerid = t146person.brukerid " + 
                "where t11bruker.brukerid = '" + (cStartData.JTUser ?? string.Empty).Replace("'", "''") + "'");
            // The inner join means a user with no matching t146person row also gets no row and
            // falls through to an empty ISYUser.
            if(data != null && data.Rows.Count > 0)
            {
                return new ISYUser()
                {
                    UserId = data.Rows[0]["brukerid"].ToString(),
                    UserName = data.Rows[0]["navn"].ToString(),
                    HasApprovedPriv = data.Rows[0]["godkjenn"].ToString() == "J"
                };
            }
            return new ISYUser();
        }
    }
}
