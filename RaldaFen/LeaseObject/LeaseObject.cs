/*
 * Keeps an in-memory list of lease objects read from every property table and looks entries up by
 * category and code. On first use, the LeaseObjectTypes getter runs one union query and maps its
 * columns to properties through LeaseObjectTypeMapping. It then appends a placeholder entry with
 * code null and category NULL, and the list is kept from then on. GetLeaseObjectForCode maps null
 * arguments to those same placeholder strings, so a null pair finds the placeholder, and it
 * returns a new placeholder when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using RaldaFen.ExtensionMethods;

namespace RaldaFen.LeaseObject
{
    public class LeaseObject
    {
        public int ObjectId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string AdditionalDescription { get; set; }
        public string Category { get; set; }
        public int ParentObjectId { get; set; }
        public string ParentCode { get; set; }
        public string ParentCategory { get; set; }

        /// <summary>
        /// Backing list for LeaseObjectTypes; null means it has not been loaded yet.
        /// </summary>
        private static List<LeaseObject> leaseObjectTypes = null;
        /// <summary>
        /// Maps each property name to the column alias the query returns, for the ToList
        /// conversion. A new dictionary is built on each call.
        /// </summary>
        public static Dictionary<string, string> LeaseObjectTypeMapping()
        {
            return new Dictionary<string, string>()
            {
                {"ObjectId","objid"},
                {"Code","code"},
                {"Name","name"},
                {"AdditionalDescription","adddescription"},
                {"Category","category"},
                {"ParentCode","parentcode"},
                {"ParentCategory","parentcategory"}
            };
        }


        public static List<LeaseObject> LeaseObjectTypes
        {
            get
            {
                if (leaseObjectTypes == null)
                {                                       
                    // Floor, flat, zone and room codes are built as the building code, then '->',
                    // then their own code, so room R1 in building B1 gets code B1->R1, and lookups
                    // for those categories must pass that combined form. UNION also drops
                    // duplicate rows across the selects.
                    leaseObjectTypes = HelpClasses.GetDataTable(@"select objid, proground_code code, name, gnr || '/' || bnr adddescription, 'PROGROUND' category, progroundgroup_code parentcode, 'PROGROUNDGROUP' parentcategory from proground 

                                                                    union 

                                                                    select objid, pro_code code, name, null adddescription, 'PRO' category, progroup_code parentcode, 'PROGROUP' parentcategory from pro

                                                                    union

                                                                    select objid, probld_code code, name, null adddescription, 'PROBLD' category, pro_code parentcode, 'PRO' parentcategory from probld

                                                                    union

                                                                    select objid, probld_code || '->' || probldfloor_code code, description name, null adddescription, 'PROBLDFLOOR' category, probld_code parentcode, 'PROBLD' parentcategory from probldfloor

                                                                    union

                                                                    select objid, probld_code || '->' || probldflat_code code, flat_ident name, null adddescription, 'PROBLDFLAT' category, probld_code parentcode, 'PROBLD' parentcategory from probldflat

                                                                    union

                                                                    select objid, probld_code || '->' || probldzone_code code, description name, null adddescription, 'PROBLDZONE' category, probld_code parentcode, 'PROBLD' parentcategory from probldzone

                                                                    union 
                                                                    
                                                                    select objid, probld_code || '->' || probldrom_code code, description name, null adddescription, 'PROBLDROM' category, probld_code parentcode, 'PROBLD' parentcategory from probldrom

                                                                    union

                                                                    select objectid objid, proland_code code, description name, null adddescription, 'PROLAND' category, prolandgroup_code parentcode, 'PROLANDGROUP' parentcategory from proland").ToList<LeaseObject>(LeaseObjectTypeMapping()) as List<LeaseObject>;

                    // This placeholder is what GetLeaseObjectForCode finds when both arguments are
                    // null. It is added only after the query has loaded.
                    LeaseObject lo = new LeaseObject();
                    lo.ObjectId = 0;
                    lo.Code = "null";
                    lo.Category = "NULL";
                    leaseObjectTypes.Add(lo);
                    

                }
                return leaseObjectTypes;
            }
        }


        /// <summary>
        /// Uses exact, case-sensitive equality on Code and Category. When no entry matches, it
        /// returns a new placeholder with ObjectId 0, so the result is never null.
        /// </summary>
        public static LeaseObject GetLeaseObjectForCode(string category, string code)
        {
            string codetofind = code;
            if (codetofind == null)
            {
                codetofind = "null";
            }
            string cattofind = category;
            if (cattofind == null)
            {
                cattofind = "NULL";
            }
            LeaseObject ret = LeaseObjectTypes.FirstOrDefault(c => c.Code == codetofind && c.Category == cattofind);

            if (ret == null)
            {
                ret = new LeaseObject();
                ret.ObjectId = 0;
                ret.Code = "null";
                ret.Category = "NULL";
                
            }
            return ret;
        }


    }
}
