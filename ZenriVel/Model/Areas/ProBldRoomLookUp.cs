/*
 * Builds a list of rooms from probldrom, ordered by description, each carrying its building,
 * floor, flat and room codes through ProBldRoomMapping. The list is kept in a static field, with
 * an entry whose room code is empty appended at the end.
 */
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using System.Data;

namespace ZenriVel.Model.Areas
{
    public class ProBldRoomLookUp
    {
        public string ProBldCode { get; set; }

        public string ProBldFloorCode { get; set; }

        public string ProBldFlatCode { get; set; }

        public string ProBldRoomCode { get; set; }

        public string Name { get; set; }

        private static List<ProBldRoomLookUp> allProBldRoomCodes;
        public static List<ProBldRoomLookUp> AllProBldRoomCodes
        {
            get
            {
                    // The query and mapping run on every read of this property, but only the first
                    // result is stored. Later reads return that first list and discard the fresh
                    // one.
                    DataTable queryRemResult = FDVLib.HelpClasses.GetDataTable("select probldrom_code, probldflat_code, probldfloor_code, probld_code, description from probldrom order by description");

                    var result = queryRemResult.ToList<ProBldRoomLookUp>(ProBldRoomMapping());

                    if (allProBldRoomCodes == null)
                    {
                        allProBldRoomCodes = result as List<ProBldRoomLookUp>;

                        ProBldRoomLookUp empty = new ProBldRoomLookUp();
                        empty.ProBldRoomCode = "";
                        allProBldRoomCodes.Add(empty);
                    }

                return allProBldRoomCodes;
            }
        }

        public static Dictionary<string, string> ProBldRoomMapping()
        {
            // Room codes come from the probldrom_code column and Name comes from description; both
            // names must match the select list above.
            return new Dictionary<string, string>()
            {
                {"Name", "description"},
                {"ProBldCode", "probld_code"},
                {"ProBldFloorCode","probldfloor_code"},
                {"ProBldFlatCode","probldflat_code"},
                {"ProBldRoomCode","probldrom_code"}
            };
        }
    }
}
