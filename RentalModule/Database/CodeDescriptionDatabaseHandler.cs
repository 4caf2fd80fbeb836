/*
 * Loads lookup lists of code/description records from database tables into typed objects, and
 * reads the current user's permissions. Each public list method builds a query ordered by one
 * column and passes it, with that type's column mapping, to a shared private helper. The helper
 * fetches a DataTable through the base class, maps the rows with a DataTable extension, and adds
 * one default-constructed item to any non-empty result. One lazily created shared instance is
 * exposed, but the public constructor also allows separate instances. GetActiveUser is static and
 * uses a different data helper, keyed by the start-up user.
 */
using DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.ExtensionMethods;
using RentalModule.Model.Users;
using RentalModule.Model.LookupValues;
using FDVLib;

namespace RentalModule.Database
{
    public class CodeDescriptionDatabaseHandler : DatabaseHandlerBase
    {

        /// <summary>
        /// Lazy&lt;T&gt; with only a factory is thread-safe by default, so the shared instance is
        /// built once, on the first read of Instance.
        /// </summary>
        private static readonly Lazy<CodeDescriptionDatabaseHandler> lazy =
            new Lazy<CodeDescriptionDatabaseHandler>(() => new CodeDescriptionDatabaseHandler());

        public static CodeDescriptionDatabaseHandler Instance { get { return lazy.Value; } }

        public CodeDescriptionDatabaseHandler()
        {
            
        }

        public List<Municipality> GetAllMunicipalities()
        {
            var sql = string.Format(@"Select * from promunic order by promunic_code");

            return GetListOfCodeDescriptionObjects<Municipality>(sql, Municipality.MunicipalityMapping()).ToList();
        }

        public List<Region> GetAllRegions()
        {
            var sql = string.Format(@"Select * from proregion order by proregion_code");

            return GetListOfCodeDescriptionObjects<Region>(sql, Region.RegionMapping()).ToList();
        }

        public List<CostOrgItem> GetAllCostOrgItems()
        {
            var sql = string.Format(@"Select * from ecoorg order by ecoorg_code");

            return GetListOfCodeDescriptionObjects<CostOrgItem>(sql, CostOrgItem.CostOrgItemMapping()).ToList();
        }

        public List<CostOrgItem> GetAllCostOrgItemsForPerson(string personK)
        {
            // Only ecoorg rows linked to the person through person_ecoorg are returned. The key is
            // escaped before it goes inside the quoted literal, so O'Neil becomes O''Neil.
            var sql = string.Format(@"Select ecoorg.* from ecoorg, person_ecoorg where ecoorg.ecoorg_code = person_ecoorg.ecoorg_code and person_ecoorg.person_k = '{0}' order by ecoorg.ecoorg_code", EscapeSqlLiteral(personK));

            return GetListOfCodeDescriptionObjects<CostOrgItem>(sql, CostOrgItem.CostOrgItemMapping()).ToList();
        }

        public List<CostCenter> GetAllCostCenterItems()
        {
            var sql = string.Format(@"Select * from ecocost order by ecocost_code");

            return GetListOfCodeDescriptionObjects<CostCenter>(sql, CostCenter.CostCenterMapping()).ToList();
        }

        public List<CostAccount> GetAllCostAccountItems()
        {
            var sql = string.Format(@"Select * from ecoact order by ecoact_code");

            return GetListOfCodeDescriptionObjects<CostAccount>(sql, CostAccount.CostAccountMapping()).ToList();
        }

        public List<CostService> GetAllCostServiceItems()
        {
            var sql = string.Format(@"Select * from ecoserv order by ecoserv_code");

            return GetListOfCodeDescriptionObjects<CostService>(sql, CostService.CostServiceMapping()).ToList();
        }

        public List<CostArticle> GetAllCostArticleItems()
        {
            var sql = string.Format(@"Select * from ecoarticle order by article");

            return GetListOfCodeDescriptionObjects<CostArticle>(sql, CostArticle.CostArticleMapping()).ToList();
        }

        public List<CostCategory> GetAllCostCategoryItems()
        {
            // This table is ordered by its id column rather than by a code column.
            var sql = string.Format(@"Select * from leaaddtype order by leaadd_id");

            return GetListOfCodeDescriptionObjects<CostCategory>(sql, CostCategory.CostCategoryItemMapping()).ToList();
        }

        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings)
        where T : new()
        {
            var dt = GetDataTableFromSQL(sql);

            // A null or empty table returns an empty list, so no blank item is added in that case.
            if (dt != null && dt.Rows.Count > 0)
            {
                // A null mapping, as passed by the single-argument overload, falls back to the
                // generic code/description mapping.
                var customMapping = codeMappings ?? CodeDescription.CodeDescriptionMapping();

                var result = dt.ToList<T>(customMapping);

                // A blank item is appended after the mapped rows, so three rows give four items.
                result.Add(new T());

                return result;
            }

            return new List<T>();
        }

        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql)
        where T : new()
        {
            return GetListOfCodeDescriptionObjects<T>(sql, null);
        }

        private static string EscapeSqlLiteral(object value)
        {
            // Single quotes are doubled. Convert.ToString turns null into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        public static ISYUser GetActiveUser()
        {
            var dt = FDVLib.HelpClasses.GetDataTable("select t11bruker.brukerid, t11bruker.navn, t146person.godkjenn, t146person.may_approve_leases, t146person.may_approve_invoices, t146person.may_generate_invoicing_data from t11bruker inner join t146person on t11bruker.brukerid = t146person.brukerid where t11bruker.brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'");
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is read. A flag is true only for an exact "J" or "1". Any
                // other value, including an empty one, gives false.
                return new ISYUser()
                {
                    UserId = dt.Rows[0]["brukerid"].ToString(),
                    UserName = dt.Rows[0]["navn"].ToString(),
                    HasApprovedPriv = dt.Rows[0]["godkjenn"].ToString() == "J",
                    MayApproveLeases = dt.Rows[0]["may_approve_leases"].ToString() == "1",
                    MayApproveInvoices = dt.Rows[0]["may_approve_invoices"].ToString() == "1",
                    MayGenerateInvoicingData = dt.Rows[0]["may_generate_invoicing_data"].ToString() == "1"
                };
            }
            // When no row matches, a user with default property values is returned instead of
            // null.
            return new ISYUser();
        }
    }
}
