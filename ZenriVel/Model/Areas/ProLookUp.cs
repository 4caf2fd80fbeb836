/*
 * Caches every pro row, ordered by name, as ProLookUp items that hold a code and a name. The rows
 * are loaded on the first read of AllProCodes and reused afterwards, with an entry that has an
 * empty ProCode and a null Name appended after them.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.Data;

namespace ZenriVel.Model.Areas
{
    public class ProLookUp
    {

        public string ProCode { get; set; }

        public string Name { get; set; }


        private static List<ProLookUp> allProCodes;
        public static List<ProLookUp> AllProCodes
        {
            get
            {
                if (allProCodes == null)
                {
                    DataTable queryRemResult = FDVLib.HelpClasses.GetDataTable("select pro_code, name from pro order by name");

                    allProCodes = queryRemResult.ToList<ProLookUp>(ProMapping()) as List<ProLookUp>;

                    ProLookUp empty = new ProLookUp();
                    empty.ProCode = "";
                    allProCodes.Add(empty);
                }
                return allProCodes;
            }
        }

        /// <summary>
        /// Each call returns a new dictionary from property names to the pro table's column names.
        /// </summary>
        public static Dictionary<string, string> ProMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Name", "name"},
                {"ProCode", "pro_code"}
            };
        }
    }
}
