/*
 * Reads all probldfloor rows once, ordered by description, maps them to ProBldFLoorLookUp items
 * with ProBldFloorMapping, and keeps the list in a static field for every later read. An item with
 * an empty floor code is appended last.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.Data;

namespace ZenriVel.Model.Areas
{
    public class ProBldFLoorLookUp
    {
        public string ProBldCode { get; set; }

        public string ProBldFloorCode { get; set; }

        public string Name { get; set; }

        private static List<ProBldFLoorLookUp> allProBldFloorCodes;
        public static List<ProBldFLoorLookUp> AllProBldFloorCodes
        {
            get
            {
                if (allProBldFloorCodes == null)
                {
                    DataTable queryRemResult = FDVLib.HelpClasses.GetDataTable("select probldfloor_code, probld_code, description from probldfloor order by description");

                    allProBldFloorCodes = queryRemResult.ToList<ProBldFLoorLookUp>(ProBldFloorMapping()) as List<ProBldFLoorLookUp>;

                    // This item has only ProBldFloorCode set, so it sits after every real floor
                    // with a null Name and ProBldCode.
                    ProBldFLoorLookUp empty = new ProBldFLoorLookUp();
                    empty.ProBldFloorCode = "";
                    allProBldFloorCodes.Add(empty);
                }
                return allProBldFloorCodes;
            }
        }

        /// <summary>
        /// Name is filled from the description column, which matches the query's select list and
        /// sort order.
        /// </summary>
        public static Dictionary<string, string> ProBldFloorMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Name", "description"},
                {"ProBldCode", "probld_code"},
                {"ProBldFloorCode","probldfloor_code"}
            };
        }
    }
}
