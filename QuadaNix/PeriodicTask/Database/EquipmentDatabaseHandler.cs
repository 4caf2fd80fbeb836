/*
 * Reads one equipment row by object id and copies its ten code and name column pairs, its type
 * column and the id into an ObjectsForTask. It returns null when the id is not a whole number or
 * when the query does not return exactly one row. The column names match the equipment mapping in
 * PropertyObjectMapping, but the values are copied by hand here.
 */
using FDVLib;
using QuadaNix.PeriodicTask.Model;
using QuadaNix.PeriodicTask.Model.Areas;

namespace QuadaNix.PeriodicTask.Database
{
    public class EquipmentDatabaseHandler
    { 
        public static ObjectsForTask GetEquipment(string objid)
        {
            long numericId;
            // The value is parsed to long before it goes into the SQL, so only a number is
            // concatenated. For example, "12a" returns null without running a query.
            if (!long.TryParse(objid, out numericId))
            {
                return null;
            }
            var dt = HelpClasses.GetDataTable("select * from utstyr where objid = " + numericId);
            ObjectsForTask utstyr = null;
            // Zero matches and several matches both lead to a null result.
            if(dt.Rows.Count == 1)
            {
                utstyr = new ObjectsForTask();
                utstyr.Code1 = dt.Rows[0]["k1"].ToString();
                utstyr.Code2 = dt.Rows[0]["k2"].ToString();
                utstyr.Code3 = dt.Rows[0]["k3"].ToString();
                utstyr.Code4 = dt.Rows[0]["k4"].ToString();
                utstyr.Code5 = dt.Rows[0]["k5"].ToString();
                utstyr.Code6 = dt.Rows[0]["k6"].ToString();
                utstyr.Code7 = dt.Rows[0]["k7"].ToString();
                utstyr.Code8 = dt.Rows[0]["k8"].ToString();
                utstyr.Code9 = dt.Rows[0]["k9"].ToString();
                utstyr.Code10 = dt.Rows[0]["k10"].ToString();
                utstyr.Name1 = dt.Rows[0]["k1_n"].ToString();
                utstyr.Name2 = dt.Rows[0]["k2_n"].ToString();
                utstyr.Name3 = dt.Rows[0]["k3_n"].ToString();
                utstyr.Name4 = dt.Rows[0]["k4_n"].ToString();
                utstyr.Name5 = dt.Rows[0]["k5_n"].ToString();
                utstyr.Name6 = dt.Rows[0]["k6_n"].ToString();
                utstyr.Name7 = dt.Rows[0]["k7_n"].ToString();
                utstyr.Name8 = dt.Rows[0]["k8_n"].ToString();
                utstyr.Name9 = dt.Rows[0]["k9_n"].ToString();
                utstyr.Name10 = dt.Rows[0]["k10_n"].ToString();
                // ObjectId keeps the caller's original string rather than the parsed number, so
                // "007" stays "007" and not "7".
                utstyr.ObjectId = objid;
                utstyr.ObjectType = dt.Rows[0]["utstyr_k"].ToString();
            }
            return utstyr;
        }
    }
}
