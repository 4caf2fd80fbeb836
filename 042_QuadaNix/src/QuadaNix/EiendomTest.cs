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
            DataRow dr = null;
            string s_objid = cStartData.JTArgs.ContainsKey("objectid") ? cStartData.JTArgs["objectid"].ToString() : "";
            cObject.GetObjectData(ActiveDatabase.DatabaseHandler, s_objid, ref dr, true, "");
            // Without the object the form opens empty.
            if (dr == null)
                return new cNodeType();
            return new cNodeType(ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
        }
    }
}
