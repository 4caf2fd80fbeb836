/*
 * Loads every probldflat row once, ordered by name, and maps each row onto a ProBldFlatLookUp
 * through ProBldFlatMapping. The result is cached in a static field, so later reads skip the
 * database and never see later table changes. One entry with an empty flat code is appended after
 * the sorted rows.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.Data;

namespace ZenriVel.Model.Areas
{
    public class ProBldFlatLookUp
    {
        public string ProBldCode { get; set; }

        public string ProBldFlatCode { get; set; }

        public string Name { get; set; }

        private static List<ProBldFlatLookUp> allProBldFlatCodes;
        public static List<ProBldFlatLookUp> AllProBldFlatCodes
        {
            get
            {
                if (allProBldFlatCodes == null)
                {
                    DataTable queryRemResult = FDVLib.HelpClasses.GetDataTable("select probldflat_code, probld_code, name from probldflat order by name");

                    // Mapping keys are property names and values are column names; each of the
                    // three queried columns has an entry.
                    allProBldFlatCodes = queryRemResult.ToList<ProBldFlatLookUp>(ProBldFlatMapping()) as List<ProBldFlatLookUp>;

                    // Only ProBldFlatCode is set here, so this trailing entry has a null Name and
                    // ProBldCode.
                    ProBldFlatLookUp empty = new ProBldFlatLookUp();
                    empty.ProBldFlatCode = "";
                    allProBldFlatCodes.Add(empty);
                }

                return allProBldFlatCodes;
            }
        }

        public static Dictionary<string, string> ProBldFlatMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Name", "name"},
                {"ProBldCode", "probld_code"},
                {"ProBldFlatCode","probldflat_code"}
            };
        }
    }
}
