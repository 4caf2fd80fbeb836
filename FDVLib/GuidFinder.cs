/*
 * Collects the IFC GUIDs and the IFC file path for an equipment object and, recursively, for its
 * child objects in the utstyr table. FindGuidForEquipmentObject starts an empty list and calls
 * FindGuidForObject. That method uses the object's own guid and ifcfile_path when both are set,
 * and otherwise falls back to the ifcguid table. Every object that is found overwrites
 * ifcFilePath, so the path from the last one processed is returned. An id goes into query text
 * only if it parses as a long.
 */
using System.Collections.Generic;
using System.Globalization;

namespace FDVLib
{
    public class GuidFinder
    {
        private static bool IsNumericId(string objid)
        {
            long id;
            // NumberStyles.Integer allows a sign and surrounding whitespace, so " -5 " passes and
            // "12a" is rejected.
            return long.TryParse(objid, NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
        }

        /// <summary>
        /// Find the ifc-file from the ifcguid table (if not in the utstyr record)
        /// </summary>
        private static void FindGuidFromTable(string objid, ref List<string> guids, ref string ifcFilePath)
        {
            if (!IsNumericId(objid))
                return;
            System.Data.DataTable dt = HelpClasses.GetDataTable("select * from ifcguid where objectid = " + objid);
            if (dt.Rows.Count > 0)
            {
                // The file path comes from the first row only, while a GUID is collected from
                // every row.
                ifcFilePath = dt.Rows[0]["ifcfile_path"].ToString();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    guids.Add(dt.Rows[i]["guid"].ToString());
                }
            }
        }

        /// <summary>
        /// Collects the guids for an object and its subobjects
        /// </summary>
        private static void FindGuidForObject(string objid, ref List<string> guids, ref string ifcFilePath)
        {
            if (!IsNumericId(objid))
                return;
            System.Data.DataTable dt = HelpClasses.GetDataTable("select guid, ifcfile_path from utstyr where objid = " + objid);
            if (dt.Rows.Count > 0)
            {
                // Both columns must be non-empty; if the row has a GUID but no path, the ifcguid
                // table is used instead.
                if (dt.Rows[0]["guid"].ToString().Length > 0 && dt.Rows[0]["ifcfile_path"].ToString().Length > 0)
                {
                    guids.Add(dt.Rows[0]["guid"].ToString());
                    ifcFilePath = dt.Rows[0]["ifcfile_path"].ToString();
                }
                else
                {
                    FindGuidFromTable(objid, ref guids, ref ifcFilePath);
                }
                //Looks for sub objects
                if (dt.Rows[0]["ifcfile_path"].ToString().Length > 0)
                {
                    // Child objects are searched only when this object's own ifcfile_path is set,
                    // so the children of an object resolved through the ifcguid table are not
                    // visited.
                    System.Data.DataTable subDT = HelpClasses.GetDataTable("select objid, guid, ifcfile_path from utstyr where parent_objid = " + objid);
                    if (subDT.Rows.Count > 0)
                    {
                        for (int i = 0; i < subDT.Rows.Count; i++)
                            FindGuidForObject(subDT.Rows[i]["objid"].ToString(), ref guids, ref ifcFilePath);
                    }
                }
            }
        }


        public static List<string> FindGuidForEquipmentObject(string objid, ref string ifcFilePath)
        {
            var guids = new List<string>();
            // If no rows are found, the list is empty and ifcFilePath keeps the value the caller
            // passed in.
            FindGuidForObject(objid, ref guids, ref ifcFilePath);
            return guids;
        }
    }
}
