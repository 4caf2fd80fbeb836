/*
 * Reads all probld buildings once, sorted by name, into a static list of ProBldLookUp items via
 * ProBldMapping, then appends an entry whose building code is empty. Each later read returns that
 * same list instance, so a change one caller makes to it is seen by all callers.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.Data;

namespace ZenriVel.Model.Areas
{
    public class ProBldLookUp
    {
        public string ProBldCode { get; set; }

        public string ProCode { get; set; }

        public string Name { get; set; }


        private static List<ProBldLookUp> allProBldCodes;
        public static List<ProBldLookUp> AllProBldCodes
        {
            get
            {
                if (allProBldCodes == null)
                {
                    DataTable queryRemResult = FDVLib.HelpClasses.GetDataTable("select pro_code, probld_code, name from probld order by name");

                    // ProCode is read from pro_code, the same column ProLookUp uses for its codes.
                    allProBldCodes = queryRemResult.ToList<ProBldLookUp>(ProBldMapping()) as List<ProBldLookUp>;

                    ProBldLookUp empty = new ProBldLookUp();
                    empty.ProBldCode = "";
                    allProBldCodes.Add(empty);
                }
                return allProBldCodes;
            }
        }

        public static Dictionary<string, string> ProBldMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Name", "name"},
                {"ProBldCode", "probld_code"},
                {"ProCode", "pro_code"}
            };
        }
    }
}
