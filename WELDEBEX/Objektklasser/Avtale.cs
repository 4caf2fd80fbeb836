/*
 * Builds the top level of a tree from the mvndcontype table. Each row becomes one root cNodeType
 * whose code and label come from that row, and whose SQL text lists the mvndcon rows for that
 * type.
 */
using System.Collections;
using System.Data;
using JTDBConn;

namespace WELDEBEX.Objektklasser
{
    public class Avtale
    {
        public static ArrayList RootNodes()
        {
            ArrayList arrRootNodes = new ArrayList();

            DataTable ddt = new DataTable();
            // The rows come back sorted by the second selected column, description, so the roots
            // appear in description order.
            cActiveConn.ActiveConn.GetDataTable(ref ddt, "select mvndcon_type, description from mvndcontype order by 2");
            if (ddt.Rows.Count > 0)
            {
                cNodeType jtn_root;
                foreach (DataRow dr in ddt.Rows)
                {
                    jtn_root = new cNodeType();
                    jtn_root.NodeName = dr["description"].ToString();
                    jtn_root.ObjectCategory = "MVNDCONTYPE";
                    jtn_root.ObjectCatType = "Node";
                    jtn_root.NodeType = "MVNDCONTYPE";
                    jtn_root.NodeLevel = 1;
                    jtn_root.NodeCode = dr["mvndcon_type"].ToString();
                    jtn_root.ShowList = true;
                    jtn_root.DspName = dr["description"].ToString();
                    jtn_root.NodeIconName = "isye22";
                    jtn_root.UseSQLInTree = true;
                    // The p_objectid_p marker stays as literal text; nothing here replaces it with
                    // the node code.
                    jtn_root.SQLText = "select * from mvndcon where mvndcon_type = 'p_objectid_p' order by description";
                    jtn_root.ObjTable = "mvndcontype";
                    jtn_root.IsRoot = true;
                    jtn_root.CanExpand = false;
                    arrRootNodes.Add(jtn_root);
                }
            }
            // With no rows, an empty list is returned, not null.
            return arrRootNodes;
        }
    }
}
