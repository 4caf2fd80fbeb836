/*
 * Builds the tree for the initiative navigator: two fixed status roots, each with the same
 * hierarchy of objects below it, read from the utstyr table. The equipment rows and the icon
 * lookup are static; GetInitiativeNavigator loads them once and every node then shares them. A
 * status node builds its children through GetChilds. GetEquipmentChilds then follows parent_objid
 * links recursively, giving each child its name, type, level and icon, plus a
 * MaintenanceObjectForNavigator made from the same row.
 */
using FDVLib;
using System.Collections.Generic;
using System.Data;

namespace InitiativeModule.Models.NavigatorModels
{

    public class InitiativeNavigator
    {
        /// <summary>
        /// Shared by all nodes and null until GetEquipmentTable runs; GetEquipmentChilds requires
        /// it to be loaded.
        /// </summary>
        private static DataTable equipments;
        private static Dictionary<string, int> IconIndexes;

        #region Properties

        public InitiativeNavigator ParentNode { get; set; }
        public string NodeType { get; set; }
        public string NodeCode { get; set; }
        public string ParentNodeCode { get; set; }
        public string ParentNodeType { get; set; }
        public string NodeName { get; set; }
        public int NavigatorLevel { get; set; }
        private int? _NumberOfContainingItems = null;
        public int? NumberOfContainingItems
        {
            get { return _NumberOfContainingItems; }
            set { _NumberOfContainingItems = value; }
        }
        public int ImageIndex { get; set; }

        public MaintenanceObjectForNavigator MaintenanceObject { get; set; }

        private List<InitiativeNavigator> _ChildNodes = null;
        public List<InitiativeNavigator> ChildNodes
        {
            get
            {
                // Only Status nodes fill their children on demand. For any other node whose list
                // was never set, this returns null, while every node made by GetEquipmentChilds
                // receives a list, possibly empty.
                if (_ChildNodes == null) GetChilds();
                return _ChildNodes;
            }
            set { _ChildNodes = value; }
        }
        #endregion Properties

        public InitiativeNavigator RootNode
        {
            // Walks ParentNode links upward; the two status roots have no parent and return
            // themselves.
            get { return this.ParentNode == null ? this : this.ParentNode.RootNode; }
        }

        public void GetChilds()
        {
            // Status nodes start from objid 50 at level 1, so each root gets its own copy of the
            // same subtree.
            if (this.NodeType == "Status")
                _ChildNodes = this.GetEquipmentChilds(equipments, "50", 1);
        }

        public InitiativeNavigator()
        {
        }

        private List<InitiativeNavigator> GetEquipmentChilds(DataTable equipments, string objid, int navigatorLevel)
        {
            List<InitiativeNavigator> childs = new List<InitiativeNavigator>();
            // DataTable filter expression: with objid 50 it reads parent_objid = 50, with the
            // value concatenated unquoted.
            DataRow[] rows = equipments.Select(@"parent_objid = " + objid);
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    InitiativeNavigator childNavigator = new InitiativeNavigator();
                    childNavigator.ParentNode = this;
                    childNavigator.NodeCode = row["objid"].ToString();
                    childNavigator.ParentNodeCode = row["parent_objid"].ToString();
                    // The row's nivaa picks which columns name the node: with nivaa 2, k2_n Hall
                    // and k2 100, the name is Hall (100).
                    childNavigator.NodeName = row["k" + row["nivaa"].ToString() + "_n"].ToString() + " (" + row["k" + row["nivaa"].ToString()].ToString() + ")";
                    // An empty utstyr_k falls back to type U.
                    childNavigator.NodeType = row["utstyr_k"].ToString().Length > 0 ? row["utstyr_k"].ToString() : "U";
                    childNavigator.NavigatorLevel = navigatorLevel;
                    // Children are built depth first before this node is added, so the whole
                    // subtree is filled at once and the lazy getter never queries again for these
                    // nodes.
                    childNavigator.ChildNodes = childNavigator.GetEquipmentChilds(equipments, childNavigator.NodeCode, navigatorLevel + 1);
                    childNavigator.MaintenanceObject = new MaintenanceObjectForNavigator(row);
                    // Types missing from IconIndexes keep ImageIndex 0, the same index the status
                    // roots use.
                    if (IconIndexes.ContainsKey(childNavigator.NodeType)) childNavigator.ImageIndex = IconIndexes[childNavigator.NodeType];
                    childs.Add(childNavigator);
                }
            }
            return childs;
        }

        public static void GetEquipmentTable()
        {
            // Only rows with nivaa below 4 and utstyr_k starting with PRO are read; this one table
            // serves every later tree build.
            equipments = HelpClasses.GetDataTable("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, nivaa, kategori, navn, objid, parent_objid, utstyr_k, kopi from utstyr  where nivaa < 4 and utstyr_k like 'PRO%'");
        }

        private static void PopulateIconIndexes()
        {
            // Several types share an icon: PRO and PROGROUND use 2, while AREA, EQUIPGROUP, GROUP
            // and U use 9. Add throws on a duplicate key, so each type may appear only once.
            IconIndexes = new Dictionary<string, int>();
            IconIndexes.Add("PROGROUP", 1);
            IconIndexes.Add("PRO", 2);
            IconIndexes.Add("PROBLD", 3);
            IconIndexes.Add("PROBLDFLOOR", 4);
            IconIndexes.Add("PROBLDFLAT", 5);
            IconIndexes.Add("PROBLDZONE", 6);
            IconIndexes.Add("PROBLDROM", 7);
            IconIndexes.Add("PROLAND", 8);
            IconIndexes.Add("PROGROUND", 2);
            IconIndexes.Add("AREA", 9);
            IconIndexes.Add("EQUIPGROUP", 9);
            IconIndexes.Add("GROUP", 9);
            IconIndexes.Add("U", 9);
        }

        public static List<InitiativeNavigator> GetInitiativeNavigator()
        {
            // Each static lookup loads only while still null, so a second call reuses the earlier
            // equipment data unless GetEquipmentTable is called again to reload it.
            if (IconIndexes == null) PopulateIconIndexes();

            if (equipments == null)
            {
                GetEquipmentTable();
            }
            List<InitiativeNavigator> returnList = new List<InitiativeNavigator>();
            InitiativeNavigator navi = new InitiativeNavigator()
            {
                NodeCode = "A",
                NodeType = "Status",
                NodeName = "Aktive",
                NumberOfContainingItems = 10,
                ImageIndex = 0,
                ParentNodeCode = "0"
            };
            navi.GetChilds();
            returnList.Add(navi);

            navi = new InitiativeNavigator()
            {
                NodeCode = "L",
                NodeType = "Status",
                NodeName = "Avsluttet",
                NumberOfContainingItems = 20,
                ImageIndex = 0,
                ParentNodeCode = "0"
            };
            navi.GetChilds();
            returnList.Add(navi);

            return returnList;
        }
    }
}
