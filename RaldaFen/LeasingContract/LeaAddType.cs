/*
 * Loads the lease additional-cost types once from the leaaddtype table into a static list and
 * answers lookups by ID from that list. The list gets an extra entry with ID -1, so a lookup for
 * any negative code finds one shared empty type. A lookup for an unknown code gets a new object
 * carrying only that ID, so GetLeaAddTypeForCode never returns null.
 */
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using RaldaFen.ExtensionMethods;
namespace RaldaFen.LeasingContract
{
    public class LeaAddType
    {
        /// <summary>
        /// Stays null until the LeaAddTypes getter first runs. Nothing shown here resets it, so the
        /// loaded rows are kept for the life of the process.
        /// </summary>
        private static List<LeaAddType> leaAddTypes;

        public int ID { get; set; }
        public string Description { get; set; }
        public string CostService { get; set; }
        public string CostCenter { get; set; }
        public string CostOrg { get; set; }
        public string InvVatCode { get; set; }

        public static Dictionary<string,string> LeaAddTypeMapping()
        {
            return new Dictionary<string, string>(){
                { "ID", "leaadd_id" },
                { "Description", "description" },
                { "CostService", "ecoserv_code" },
                { "CostCenter", "ecocost_code" },
                { "CostOrg", "ecoorg_code" },
                { "InvVatCode", "invvat_code" }};
        }

        public static List<LeaAddType> LeaAddTypes{
            get {
                if (leaAddTypes == null){
                    // Columns are matched to properties through LeaAddTypeMapping; for example,
                    // column ecoserv_code fills CostService.
                    leaAddTypes = HelpClasses.GetDataTable("select * from leaaddtype").ToList<LeaAddType>(LeaAddTypeMapping()) as List<LeaAddType>;
                    // add an empty entry with ID -1 at the end of the list
                    LeaAddType empty = new LeaAddType();
                    empty.ID = -1;
                    leaAddTypes.Add(empty); 
                }
                return leaAddTypes;
            } 
        }

        public static LeaAddType GetLeaAddTypeForCode(int code)
        {
            int codetofind = code;
            // special case to always return the empty / invalid type
            if(codetofind < 0)
            {
                codetofind = -1;
            }

            // A found entry is the cached instance itself, so changes made to it are seen by every
            // later lookup.
            LeaAddType result = LeaAddTypes.FirstOrDefault(c => c.ID == codetofind);
            
            // in case the code is still invalid, we return a default leaaddtype with the correct ID value
            if(result == null)
            {
                // Example: code 42 with no matching row gives a new LeaAddType with ID 42 and all
                // strings null. This object is not added to the cache.
                result = new LeaAddType();
                result.ID = codetofind;
            }

            return result;
        }
    }
}
