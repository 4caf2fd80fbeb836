using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// The property form (EiendomUI) of the start argument objectid, shown in a window of its own
    /// (JTAppType JTShowEiendomProp).
    /// </summary>
    public class EiendomTest : EiendomUI
    {
        public EiendomTest(bool docked) : base(GetNode(), "Get", docked)
        {
        }

        private static cNodeType GetNode()
        {
            string s_objid = cStartData.JTArgs.ContainsKey("objectid") ? cStartData.JTArgs["objectid"].ToString() : "";
            // The property is a row of pro, by its objid or its code (Eiendom reads it by pro_code).
            DataSet ds = new DataSet();
            DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
            conn.NewSelectCommand("select * from pro where to_char(objid) = ? or pro_code = ?");
            conn.NewParameterValue("Select", "objid", "varchar2", 50, s_objid);
            conn.NewParameterValue("Select", "pro_code", "varchar2", 50, s_objid);
            // Without the object the form opens empty.
            if (conn.GetDataSetForSelectCommand(ds, "pro") != "OK" || ds.Tables["pro"].Rows.Count == 0)
                return new cNodeType();
            return new cNodeType(conn, ds.Tables["pro"].Rows[0], "pro");
        }
    }
}
