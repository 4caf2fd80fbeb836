/*
 * Builds the two tree roots, Tiltak (initiatives) and Anskaffelser (procurements), each with one
 * child node per row of its table. It also provides the object constructors for initiative nodes.
 * The child lists are filled by a database query while each root is constructed, so every call to
 * RootNodes runs both queries through ActiveDatabase. Root and child nodes share the same
 * category, type and icon. Children also keep their source DataRow in NodeRow, so later code can
 * read row values without querying again.
 */
using System.Linq;
using CommonLibraries.DatabaseManager;
using System.Collections;
using System.Data;

namespace FDVSQL.Objektklasser
{
    public class Initiative : cISYObject
    {
        public Initiative(DatabaseHandler conn, string s_cat_in, cNodeType jtnode)
            :base(conn, s_cat_in, jtnode)
        {
            
        }
        
        /// <summary>
        /// The sevent argument is not used here. The database handler comes from ActiveDatabase,
        /// and the category is taken from the node itself.
        /// </summary>
        public Initiative(cNodeType jtnode, string sevent) :
            base(ActiveDatabase.DatabaseHandler, jtnode.ObjectCategory, jtnode)
        {
        }

        /// <summary>
        /// The order of the list is the order of the roots: initiatives first, then procurements.
        /// </summary>
        public static ArrayList RootNodes()
        {
            return new ArrayList
            {
                GetInitiativeNode("Tiltak"),
                GetProcurementNode("Anskaffelser")
            };
        }

        /// <summary>
        /// Root node for procurements. Det receives the child nodes, which ProcurementDetailNodes
        /// fetches right away while this initializer runs.
        /// </summary>
        private static cNodeType GetProcurementNode(string name)
        {
            return new cNodeType
            {
                NodeName = name,
                ObjectCategory = "PROCUREMENT",
                ObjectCatType = "Node",
                NodeType = "PROCUREMENT",
                NodeLevel = 1,
                NodeCode = "PROCUREMENT",
                ShowList = true,
                DspName = name,
                NodeIconName = "ConciliationSmall",
                UseSQLInTree = true,
                SQLText = "select * from procurement",
                ObjTable = "procurement",
                IsRoot = true,
                CanExpand = true,
                RefreshAllowed = false,
                Det = ProcurementDetailNodes()
            };
        }

        /// <summary>
        /// Returns one leaf node per procurement row, or an empty list when the table has no rows.
        /// </summary>
        private static ArrayList ProcurementDetailNodes()
        {
            ArrayList al = new ArrayList();

            DataTable dt = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select * from procurement");

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    cNodeType jtnode = new cNodeType();

                    jtnode.NodeName = dr["name"].ToString();

                    jtnode.ObjectCategory = "PROCUREMENT";
                    jtnode.ObjectCatType = "Node";
                    jtnode.NodeType = "PROCUREMENT";
                    jtnode.NodeLevel = 1;
                    // The row's name is used both as NodeCode and as the display name. Two rows
                    // with the same name therefore give two nodes with the same NodeCode, which
                    // can only be told apart by NodeObjectId (procurement_id).
                    jtnode.NodeCode = dr["name"].ToString();
                    jtnode.NodeObjectId = dr["procurement_id"].ToString();
                    jtnode.ParentCategory = "PROCUREMENT";
                    // These parent values tie each child to the PROCUREMENT root built in
                    // GetProcurementNode.
                    jtnode.ParentNodeCode = "PROCUREMENT";
                    jtnode.ShowList = true;
                    jtnode.DspName = dr["name"].ToString();
                    jtnode.NodeIconName = "ConciliationSmall";
                    jtnode.SQLText = "select * from procurement";
                    jtnode.ObjTable = "procurement";
                    jtnode.CanExpand = false;
                    jtnode.NodeRow = dr;
                    jtnode.RefreshAllowed = false;

                    al.Add(jtnode);
                }
            }

            return al;
        }

        /// <summary>
        /// Root node for initiatives. It follows the same pattern as the procurement root, and its
        /// children are loaded at once by InitiativeDetailNodes.
        /// </summary>
        private static cNodeType GetInitiativeNode(string name)
        {
            return new cNodeType
            {
                NodeName = name,
                ObjectCategory = "INITIATIVE",
                ObjectCatType = "Node",
                NodeType = "INITIATIVE",
                NodeLevel = 1,
                NodeCode = "INITIATIVE",
                ShowList = true,
                DspName = name,
                NodeIconName = "ConciliationSmall",
                UseSQLInTree = true,
                SQLText = "select * from Initiative",
                ObjTable = "INITIATIVE",
                IsRoot = true,
                CanExpand = true,
                RefreshAllowed = false,
                Det = InitiativeDetailNodes()
            };
        }

        /// <summary>
        /// Returns one leaf node per initiative row, with initiative_id as NodeObjectId. An empty
        /// table gives an empty list.
        /// </summary>
        private static ArrayList InitiativeDetailNodes()
        {
            ArrayList al = new ArrayList();

            DataTable dt = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select * from initiative");

            if (dt.Rows.Count > 0)
            {
                foreach(DataRow dr in dt.Rows)
                {
                    cNodeType jtnode = new cNodeType();

                    jtnode.NodeName = dr["name"].ToString();

                    jtnode.ObjectCategory = "INITIATIVE";
                    jtnode.ObjectCatType = "Node";
                    jtnode.NodeType = "INITIATIVE";
                    jtnode.NodeLevel = 1;
                    jtnode.NodeCode = dr["name"].ToString();
                    jtnode.NodeObjectId = dr["initiative_id"].ToString();
                    jtnode.ParentCategory = "INITIATIVE";
                    jtnode.ParentNodeCode = "INITIATIVE";
                    jtnode.ShowList = true;
                    jtnode.DspName = dr["name"].ToString();
                    jtnode.NodeIconName = "ConciliationSmall";
                    jtnode.SQLText = "select * from initiative";
                    jtnode.ObjTable = "initiative";
                    jtnode.CanExpand = false;
                    jtnode.NodeRow = dr;
                    jtnode.RefreshAllowed = false;

                    al.Add(jtnode);
                }
            }

            return al;
        }
    }
}
