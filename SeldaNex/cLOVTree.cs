/*
 * A tree-view list-of-values picker. The constructor reads the type string and builds one or more
 * root nodes, some from rows or names in the jtrotnoder table fetched through the supplied
 * connection. It also sets LOVTree, the key that SetChosenRow later uses to decide which nodes may
 * be chosen. Selecting a node runs SetChosenRow, which checks the node, keeps each accepted
 * cNodeType in chosennodes with its index path in NodeProperty1 and the mark "Chosen" in
 * NodeProperty2. The owner-drawn DrawNode paints marked nodes with a bisque background. Holding
 * Ctrl, tracked by the key handlers, adds to or toggles the selection instead of replacing it, and
 * callers read the result through ChosenNodes, ChosenNode and Chosenrow.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using JTDBConn;
using System.Windows.Forms;
using WELDEBEX;
using JTLib;
using QuadaNix;

#endregion

namespace SeldaNex
{
    /// <summary>
    /// Extends cJTTreeView: b_lov goes to its constructor, and LOVTree, JTImageList, jtafterexpand
    /// and AddNodeToJTTreeView are used from it.
    /// </summary>
    public class cLOVTree : cJTTreeView
    {
        #region Declarations      
        /// <summary>
        /// Connection used by GetNewCondForEquip and by the individual-assignment check in
        /// SetChosenRow; the constructor's root queries use its conn argument directly.
        /// </summary>
        private cDBConn activeconn = null;
        /// <summary>
        /// Ids supplied by the caller that cLOVTree_jtafterexpand marks as Chosen. Each matched id
        /// is removed from this same list, so the caller's list shrinks and an id is marked at most
        /// once.
        /// </summary>
        private List<int> existing = null;
        /// <summary>
        /// DataRow of the last accepted node, taken from its NodeRow; set to null when a selection
        /// is rejected or no node is selected.
        /// </summary>
        private DataRow chosenrow = null;
        /// <summary>
        /// cNodeType of the most recently accepted node; ClearSelection and rejected selections set
        /// it back to null.
        /// </summary>
        private cNodeType chosennode = null;
        /// <summary>
        /// Accepted cNodeType objects, created on the first accepted selection, so it stays null
        /// until then; entries are told apart by NodeCode.
        /// </summary>
        private ArrayList chosennodes = null;
        /// <summary>
        /// Type string that picks the roots and the selection filter; the constructor reads
        /// characters from index 7 on, after a seven-character prefix such as "FOLDER_", and reads
        /// its Length, so it must not be null.
        /// </summary>
        String sLOVType = null;
        /// <summary>
        /// Object id from the caller; GetNewCondForEquip runs its query only when this is
        /// non-empty.
        /// </summary>
        String objid = null;
        

        /// <summary>
        /// Raised with the original sender and arguments for each double-click on the tree.
        /// </summary>
        public event EventHandler jtlovtreedoubleclick;
        // Process a double-click on the treeview
        //
        void cLOVTree_DoubleClick(object sender, System.EventArgs e)
        {
            if (jtlovtreedoubleclick != null)
            {
                jtlovtreedoubleclick(sender, e);
            }
        }

        /// <summary>
        /// Forwarded with the original arguments for every key-down, after the Ctrl handling.
        /// </summary>
        public event EventHandler jtlovtreekeydown;
        // Process a keydown on the treeview
        //
        void cLOVTree_KeyDown(object sender, KeyEventArgs e)
        {
            // e.Control is true for any key pressed while Ctrl is held, so each such key-down sets
            // the flag and raises ControlDown again.
            if (e.Control == true)
            {
                b_ctrldown = true;
                if (jtlovtreekcontroldown != null)
                {
                    jtlovtreekcontroldown(this, new cJTEventArgs("ControlDown"));
                }
            }
            if (jtlovtreekeydown != null)
            {
                jtlovtreekeydown(sender, e);
            }
        }

        /// <summary>
        /// True from a key-down with Ctrl until the next key-up; SetChosenRow reads it to add to or
        /// toggle the selection instead of replacing it.
        /// </summary>
        private bool b_ctrldown = false;
        /// <summary>
        /// Exposes the Ctrl flag; the setter lets the owner change it without a key event.
        /// </summary>
        public bool ControlDown
        {
            get
            {
                return b_ctrldown;
            }
            set
            {
                b_ctrldown = value;
            }
        }

        
        /// <summary>
        /// Raised with this tree as sender and cJTEventArgs "ControlDown" from the key-down handler
        /// or "ControlUp" from the key-up handler.
        /// </summary>
        public event EventHandler jtlovtreekcontroldown;
        

        /// <summary>
        /// Set to false in the constructor for the FM and FA type strings.
        /// </summary>
        private bool b_multiselect = true;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public cLOVTree(cDBConn conn, string in_sLOVType, bool b_lov, List<int> in_existing, string s_objid)
            : base(b_lov)
        {
            // The type string must be stored before the root-building branches below, which test
            // it; the other arguments are kept for the selection and expand handlers.
            sLOVType = in_sLOVType;
            objid = s_objid;
            activeconn = conn;
            existing = in_existing;
            DoubleClick += new EventHandler(cLOVTree_DoubleClick);
            KeyDown += new KeyEventHandler(cLOVTree_KeyDown);
            KeyUp += new KeyEventHandler(cLOVTree_KeyUp);

            // AfterSelect runs SetChosenRow with b_select true, so every new selection is checked
            // and recorded.
            AfterSelect += new TreeViewEventHandler(cLOVTree_AfterSelect);
            // The handler casts the arguments to cJTEventArgs and reads the expanded node from
            // EventObject.
            jtafterexpand += new EventHandler(cLOVTree_jtafterexpand);

            FullRowSelect = true;
            // OwnerDrawText makes the tree call cLOVTree_DrawNode for each node's text area, which
            // is where the Chosen background is painted.
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += new DrawTreeNodeEventHandler(cLOVTree_DrawNode);
            // MouseDown selects by the widened bounds from NodeBounds, so a click just beside a
            // node's text also selects it.
            MouseDown += new MouseEventHandler(cLOVTree_MouseDown);

            // Image list that the GetImageListIndex calls below resolve icon names against.
            JTImageList = new cJTImageList();

            // Suspends repainting while roots are added; the EndUpdate at the end of the
            // constructor resumes it.
            BeginUpdate();

            // Replaces the bold Helvetica field initializer, so NodeBounds measures tag text in
            // the control's own font.
            tagFont = this.Font;

            // Build first level
            //
            ArrayList a_refnodes = null;
            // nfirst is the main root and a_refnodes holds extra roots added after it; the
            // FOLDER_ANALYSE branch fills only a_refnodes, every other branch sets nfirst.
            cTreeNode nfirst = null;
            // Examples: "FOLDER_U_COND" has 'U' at index 7, "FOLDER_ADM" has "ADM" at indices 7 to
            // 9. The length guards keep Substring inside the string, so "FOLDER_" (length 7) skips
            // this test.
            if ((sLOVType.Length > 7 && sLOVType.Substring(7, 1) == "U") || (sLOVType.Length > 9 && (sLOVType.Substring(7, 3) == "ADM" || sLOVType.Substring(7, 3) == "BOK")))
            {   // LOV for new object of certain category: U, Admin or Bookkeeping; block level will be shown
                nfirst = new cTreeNode(new cNodeType());

                String s_descr = "";
                String s_text = null;
                if (sLOVType.Substring(7, 1) == "U" || (sLOVType.Substring(7, 1) == "DP"))
                {
                    // The root text comes from s_descr, filled through the ref argument of
                    // GetText; LangSuffix picks the rotnodenavn column for the current language.
                    s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 50", ref s_descr);
                    ((cNodeType)nfirst.Tag).NodeCode = "50";
                    ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.U.ToString();
                }
                else if (sLOVType.Length > 9 && (sLOVType.Substring(7, 3) == "ADM"))
                {
                    // Same lookup for root code 53 when the type string holds ADM at index 7.
                    s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 53", ref s_descr);
                    ((cNodeType)nfirst.Tag).NodeCode = "53";
                    ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.ADM.ToString();
                }
                else if (sLOVType.Length > 9 && (sLOVType.Substring(7, 3) == "BOK"))
                {
                    // Same lookup for root code 52 when the type string holds BOK at index 7.
                    s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 52", ref s_descr);
                    ((cNodeType)nfirst.Tag).NodeCode = "52";
                    ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.BOK.ToString();
                }

                nfirst.Text = s_descr;
                ((cNodeType)nfirst.Tag).NodeName = s_descr;

                // Adds an extra "Eiendommer" root with code 70002 only when cStartData.CheckModule
                // reports the EBA module.
                if ((sLOVType == "FOLDER_U" || sLOVType == "FOLDER_U_ROS") && cStartData.CheckModule("EBA"))
                {
                    cTreeNode nbta = new cTreeNode(new cNodeType());
                    ((cNodeType)nbta.Tag).NodeCode = "70002";
                    ((cNodeType)nbta.Tag).ObjectCategory = "PROGRPROOT";
                    ((cNodeType)nbta.Tag).NodeName = "Eiendommer";
                    nbta.Text = "Eiendommer";
                    ((cNodeType)nbta.Tag).NodeType = "PROGRPROOT";
                    ((cNodeType)nbta.Tag).ObjectCatType = "Node";
                    ((cNodeType)nbta.Tag).NodeLevel = -99;
                    ((cNodeType)nbta.Tag).CalledFromObject = "LOV";
                    nbta.ImageIndex = JTImageList.GetImageListIndex("MarketPlaceLevelSmall");
                    nbta.SelectedImageIndex = JTImageList.GetImageListIndex("MarketPlaceLevelSmall");
                    a_refnodes = new ArrayList();
                    a_refnodes.Add(nbta);
						
                }
                if (sLOVType == "FOLDER_U_ROS")
                {
                    // ROS root with code 62, at level 1 under the OBJEKTER hive.
                    cTreeNode ros = new cTreeNode(new cNodeType());
                    ((cNodeType)ros.Tag).NodeCode = "62";
                    ((cNodeType)ros.Tag).ObjectCategory = JTLib.eObjCategory.ROSOROOT.ToString();
                    ((cNodeType)ros.Tag).NodeName = "ROS-objekter";
                    ros.Text = "ROS-objekter";
                    ((cNodeType)ros.Tag).NodeType = JTLib.eProgHive.OBJEKTER.ToString();
                    ((cNodeType)ros.Tag).ObjectCatType = "Node";
                    ((cNodeType)ros.Tag).NodeLevel = 1;
                    ((cNodeType)ros.Tag).CalledFromObject = "LOV";

                    ros.ImageIndex = JTImageList.GetImageListIndex("RedF");
                    ros.SelectedImageIndex = JTImageList.GetImageListIndex("RedFO");


                    a_refnodes = new ArrayList();
                    a_refnodes.Add(ros);
                }

                if (sLOVType == "FOLDER_U_V")
                {   // Admin roots
                    // For FOLDER_U_V an admin root for code 53 is added beside the U root, with
                    // its own name lookup into s_descradm.
                    cTreeNode adm = new cTreeNode(new cNodeType());
                    String s_descradm = "";
                    s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 53", ref s_descradm);
                    ((cNodeType)adm.Tag).NodeCode = "53";
                    ((cNodeType)adm.Tag).ObjectCategory = JTLib.eObjCategory.ADM.ToString();
                    ((cNodeType)adm.Tag).NodeName = s_descradm;
                    adm.Text = s_descradm;
                    ((cNodeType)adm.Tag).NodeType = JTLib.eProgHive.UTSTYR.ToString();
                    ((cNodeType)adm.Tag).ObjectCatType = "LOV_ADM";
                    ((cNodeType)adm.Tag).NodeLevel = -99;

                    adm.ImageIndex = JTImageList.GetImageListIndex("OrangeF");
                    adm.SelectedImageIndex = JTImageList.GetImageListIndex("OrangeFO");


                    a_refnodes = new ArrayList();
                    a_refnodes.Add(adm);
                }
                else if (sLOVType == "FOLDER_U_C")
                {   // LOV for new condition values
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_C";
                }
                else if (sLOVType == "FOLDER_U_U")
                {   // LOV for new condition values
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_U";
                }
                else if (sLOVType == "FOLDER_ADM")
                {
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_ADM";
                }
                else if (sLOVType == "FOLDER_BOK")
                {
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_BOK";
                }
                else if (sLOVType == "FOLDER_U_JS")
                {
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_JS";
                }
                else if (sLOVType == "FOLDER_U_COND")
                {   // Add conditions valid for this equipment
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_COND";
                }
                else if (sLOVType == "FOLDER_U_COUN")
                {   // Add counters valid for this equipment
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_COUN";

                    // Add counters (not valid for roots)
                    cTreeNode metermaster = new cTreeNode(new cNodeType());
                    // Counter folder root with NodeCode "0" and text from the COUNTERS application
                    // message; level -99 marks it as a root for the LOV_U check.
                    String s_metersdesc = JTLib.cJTApplicationText.GetUserMessage("COUNTERS");


                    ((cNodeType)metermaster.Tag).NodeCode = "0";
                    ((cNodeType)metermaster.Tag).ObjectCategory = "COUNTERS";
                    ((cNodeType)metermaster.Tag).NodeName = s_metersdesc;
                    metermaster.Text = s_metersdesc;
                    ((cNodeType)metermaster.Tag).NodeType = JTLib.eProgHive.OBJFOLDERS.ToString();
                    ((cNodeType)metermaster.Tag).ObjectCatType = "LOV_COUN";
                    ((cNodeType)metermaster.Tag).NodeLevel = -99;

                    metermaster.ImageIndex = JTImageList.GetImageListIndex("BlueF");
                    metermaster.SelectedImageIndex = JTImageList.GetImageListIndex("BlueFO");


                    a_refnodes = new ArrayList();
                    a_refnodes.Add(metermaster);

                }
                else if (sLOVType == "FOLDER_U_METE")
                {   // Add meters valid for this equipment
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_METE";

                    // Add meters (not valid for roots)
                    cTreeNode metermaster = new cTreeNode(new cNodeType());
                    // Meter folder root built like the counter root above, with text from the
                    // METERS application message.
                    String s_metersdesc = JTLib.cJTApplicationText.GetUserMessage("METERS");

                    ((cNodeType)metermaster.Tag).NodeCode = "0";
                    ((cNodeType)metermaster.Tag).ObjectCategory = "METERS";
                    ((cNodeType)metermaster.Tag).NodeName = s_metersdesc;
                    metermaster.Text = s_metersdesc;
                    ((cNodeType)metermaster.Tag).NodeType = JTLib.eProgHive.OBJFOLDERS.ToString();
                    ((cNodeType)metermaster.Tag).ObjectCatType = "LOV_METE";
                    ((cNodeType)metermaster.Tag).NodeLevel = -99;

                    metermaster.ImageIndex = JTImageList.GetImageListIndex("BlueF");
                    metermaster.SelectedImageIndex = JTImageList.GetImageListIndex("BlueFO");


                    a_refnodes = new ArrayList();
                    a_refnodes.Add(metermaster);

                }
                else if (sLOVType == "FOLDER_U_SPKT")
                {   // Add condition reasons valid for this equipment
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_U_SPKT";
                }
                else
                {
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_" + sLOVType.Substring(7, 1);
                }
                ((cNodeType)nfirst.Tag).NodeType = JTLib.eProgHive.UTSTYR.ToString();
                ((cNodeType)nfirst.Tag).NodeLevel = -99;

                // LOVTree is the key SetChosenRow branches on. Types not listed here, such as
                // "FOLDER_U", "FOLDER_U_ROS" and "FOLDER_U_V", get "LOV_U", which rejects any node
                // at level -99, that is, these roots.
                if (sLOVType == "FOLDER_U_C")
                {
                    LOVTree = "LOV_U_C";
                }
                else if (sLOVType == "FOLDER_U_U")
                {
                    LOVTree = "LOV_U_U";
                }
                else if (sLOVType == "FOLDER_U_JS")
                {
                    LOVTree = "LOV_U_JS";
                }
                else if (sLOVType == "FOLDER_U_COND")
                {
                    LOVTree = "LOV_U_COND";
                }
                else if (sLOVType == "FOLDER_U_COUN")
                {
                    LOVTree = "LOV_U_COUN";
                }
                else if (sLOVType == "FOLDER_U_METE")
                {
                    LOVTree = "LOV_U_METE";
                }
                else if (sLOVType == "FOLDER_U_SPKT")
                {
                    LOVTree = "LOV_U_SPKT";
                }
                else if (sLOVType == "FOLDER_ADM")
                {
                    LOVTree = "LOV_ADM";
                }
                else if (sLOVType == "FOLDER_BOK")
                {
                    LOVTree = "LOV_BOK";
                }
                else
                {
                    LOVTree = "LOV_U";
                }
            }
            else if (sLOVType.Length > 7 && (sLOVType.Substring(7, 1) == "J"))
            {   // LOV for new object of certain category; project level will be shown
                    // "Anlegg" root for code 50; LOV_JOBB makes SetChosenRow accept only nodes of
                    // category J.
                    nfirst = new cTreeNode(new cNodeType());
                    nfirst.Text = "Anlegg";
                    ((cNodeType)nfirst.Tag).NodeName = "Anlegg";
                    ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.U.ToString();
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_JOBB";
                    ((cNodeType)nfirst.Tag).NodeType = JTLib.eProgHive.UTSTYR.ToString();
                    ((cNodeType)nfirst.Tag).NodeCode = "50";
                    ((cNodeType)nfirst.Tag).NodeLevel = -99;
                    LOVTree = "LOV_JOBB";                
            }
            else if (sLOVType.IndexOf("FOLDER_ANALYSE") > -1)
            {
                // "FOLDER_ANALYSE" has 14 characters, so for "FOLDER_ANALYSE_RCMGeneric"
                // Substring(15) skips the separator and gives "RCMGeneric". A bare
                // "FOLDER_ANALYSE" leaves s_mod empty, so only module 'RCM' rows match.
                String s_mod = "";
                if (sLOVType.Length > 15)
                {
                    s_mod = sLOVType.Substring(15);
                }
                // Roots of module RCM plus module s_mod, excluding category 'Q' and ordered by
                // rotnodekode; quotes in s_mod are doubled so it stays one SQL literal.
                String s_txt = "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, " +
                    " rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2, " +
                    " modulrettighet from jtrotnoder where (modul = 'RCM' or modul = '" + s_mod.Replace("'", "''") + "') " +
                    " and rotnodekategori <> 'Q' " +
                    " order by rotnodekode";

                if (s_mod == "RCMGeneric")
                {
                    // RCMGeneric limits the roots to that module alone, without the RCM rows.
                    s_txt = "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, " +
                    " rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2, " +
                    " modulrettighet from jtrotnoder where modul = '" + s_mod + "' " +
                     " and rotnodekategori <> 'Q' " +
                    " order by rotnodekode";
                }

                DataSet global = new DataSet();

                // Anything other than "OK" is treated as error text and thrown as cDBException,
                // which leaves the constructor.
                String sError = conn.GetDataSet(ref global, "jtrotnoder", s_txt);


                if (sError != "OK")
                {
                    throw new cDBException(sError);
                }

                // One root per row and nfirst stays null. An empty result leaves a_refnodes empty
                // but non-null, so the tree gets no nodes and nothing is expanded.
                a_refnodes = new ArrayList();
                foreach (DataRow r in global.Tables[0].Rows)
                {
                    cTreeNode t = new cTreeNode(new cNodeType());
                    ((cNodeType)t.Tag).NodeName = r["rotnodenavn_" + cStartData.LangSuffix].ToString();
                    t.Text = r["rotnodenavn_" + cStartData.LangSuffix].ToString();
                    ((cNodeType)t.Tag).ObjectCategory = r["rotnodekategori"].ToString();
                    ((cNodeType)t.Tag).ObjectCatType = r["rotnodevariant"].ToString();
                    ((cNodeType)t.Tag).NodeType = r["rotnodetype"].ToString();
                    ((cNodeType)t.Tag).NodeLevel = Convert.ToInt32(r["rotnodenivaa"].ToString());
                    ((cNodeType)t.Tag).NodeCode = r["rotnodekode"].ToString();
                    ((cNodeType)t.Tag).ShowList = true;
                    ((cNodeType)t.Tag).DspName = r["rotnodenavn_" + cStartData.LangSuffix].ToString();
                    ((cNodeType)t.Tag).NodeIconName = r["icon1"].ToString();
                    // Only the value "J" makes a root expandable; any other value, null included,
                    // gives false.
                    if (r["canexpand"].ToString() == "J")
                    {
                        ((cNodeType)t.Tag).CanExpand = true;
                    }
                    else
                    {
                        ((cNodeType)t.Tag).CanExpand = false;
                    }
                    a_refnodes.Add(t);
                }
            }
            else if (sLOVType == "FOLDER_LAG")
            {   // LOV for new object of certain category; pcs eller lag level will be shown
                // Warehouse root for code 75, restricted to rows whose rotnodetype is LAGER.
                nfirst = new cTreeNode(new cNodeType());

                String s_descr = "";

                String s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where " +
                                             "rotnodekode = 75 and rotnodetype = '" + eProgHive.LAGER.ToString() + "'", ref s_descr);
                nfirst.Text = s_descr;
                ((cNodeType)nfirst.Tag).NodeCode = "75";
                ((cNodeType)nfirst.Tag).ObjectCategory = eObjCategory.LAGERROT.ToString();
                ((cNodeType)nfirst.Tag).ObjectCatType = cObjCatType.STD.ToString();
            }
            else if (sLOVType.Length > 7 && (sLOVType.Substring(7, 1) == "M") && !(sLOVType.Length > 8 && sLOVType.Substring(7, 2) == "MD"))
            {   // LOV for new object of certain category; project level will be shown
                    // The M test excludes "MD" and the MD test excludes "MDM", so each of
                    // "FOLDER_M", "FOLDER_MD" and "FOLDER_MDM" reaches exactly one of these three
                    // branches.
                    nfirst = new cTreeNode(new cNodeType());
                    nfirst.Text = "Bilder";
                    ((cNodeType)nfirst.Tag).NodeName = "Bilder"; ;
                    ((cNodeType)nfirst.Tag).ObjectCategory = "M";
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV";
                 
            }
            else if (sLOVType == "FOLDER_K")
            {   // LOV for new object of certain category; project level will be shown
                // Root for code 72 with category K, its text looked up like the U roots.
                nfirst = new cTreeNode(new cNodeType());

                String s_descrk = "";

                String s_txtk = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 72", ref s_descrk);
                ((cNodeType)nfirst.Tag).NodeCode = "72";
                ((cNodeType)nfirst.Tag).ObjectCategory = eObjCategory.K.ToString();
                nfirst.Text = s_descrk;
                ((cNodeType)nfirst.Tag).NodeName = s_descrk;
            }
            else if (sLOVType.Length > 8 && (sLOVType.Substring(7, 2) == "MD") && !(sLOVType.Length > 9 && sLOVType.Substring(7, 3) == "MDM"))
            {
                    // "Dokumenter" root with category MD.
                    nfirst = new cTreeNode(new cNodeType());
                    nfirst.Text = "Dokumenter";
                    ((cNodeType)nfirst.Tag).NodeName = "Dokumenter"; ;
                    ((cNodeType)nfirst.Tag).ObjectCategory = "MD";
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV";
             
            }
            else if (sLOVType.Length > 9 && (sLOVType.Substring(7, 3) == "MDM"))
            {
                    // "Dokumentmaler" root with category MDM.
                    nfirst = new cTreeNode(new cNodeType());
                    nfirst.Text = "Dokumentmaler";
                    ((cNodeType)nfirst.Tag).NodeName = "Dokumentmaler"; ;
                    ((cNodeType)nfirst.Tag).ObjectCategory = "MDM";
                    ((cNodeType)nfirst.Tag).ObjectCatType = "LOV";
              
            }
            else if (sLOVType.Length > 8 && (sLOVType.Substring(7, 2) == "FM"))
            {  
                // Code list root with NodeCode 448 and text from the FMCODE message; multiselect
                // is switched off.
                b_multiselect = false;
                nfirst = new cTreeNode(new cNodeType());
                nfirst.Text = cJTApplicationText.GetUserMessage("FMCODE");
                ((cNodeType)nfirst.Tag).NodeName = cJTApplicationText.GetUserMessage("FMCODE");
                ((cNodeType)nfirst.Tag).ObjectCategory = "KODER";
                ((cNodeType)nfirst.Tag).ObjectCatType = "KODE_T116FEILMODE";
                ((cNodeType)nfirst.Tag).NodeCode = "448";
            }
            else if (sLOVType.Length > 8 && (sLOVType.Substring(7, 2) == "FA"))
            {
                // Code list root with NodeCode 449 and text from the FACODE message; multiselect
                // is switched off.
                b_multiselect = false;
                nfirst = new cTreeNode(new cNodeType());
                nfirst.Text = cJTApplicationText.GetUserMessage("FACODE");
                ((cNodeType)nfirst.Tag).NodeName = cJTApplicationText.GetUserMessage("FACODE");
                ((cNodeType)nfirst.Tag).ObjectCategory = "KODER";
                ((cNodeType)nfirst.Tag).ObjectCatType = "KODE_T117FEILAARSAK";
                ((cNodeType)nfirst.Tag).NodeCode = "449";
            }

            else if (sLOVType.Length > 7 && (sLOVType.Substring(7, 1) == "T"))
            {   // LOV for new object of certain category; project level will be shown
                // "Arbeidsmaler" root with NodeCode 5; LOV_T makes SetChosenRow accept only
                // JOBBSPES nodes of category M_A.
                nfirst = new cTreeNode(new cNodeType());
                nfirst.Text = "Arbeidsmaler";
                ((cNodeType)nfirst.Tag).NodeName = "Arbeidsmaler";
                ((cNodeType)nfirst.Tag).ObjectCategory = "M_JMAL";
                ((cNodeType)nfirst.Tag).NodeLevel = 1;
                ((cNodeType)nfirst.Tag).NodeType = JTLib.eProgHive.OBJEKTER.ToString();
                ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_T";
                ((cNodeType)nfirst.Tag).NodeCode = "5";
                LOVTree = "LOV_T";
            }

            else if (sLOVType.Length > 9 && sLOVType.Substring(7, 3) == "DAM")
            {   // LOV for damper

                // The text comes from the name of root 50 while NodeName is "Damdeler"; LOV_DAM
                // accepts only nodes of category DP.
                nfirst = new cTreeNode(new cNodeType());

                String s_descr = "";

                String s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = 50", ref s_descr);
                nfirst.Text = s_descr;
                ((cNodeType)nfirst.Tag).NodeName = "Damdeler";
                
                ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.DAM.ToString();
                ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_DAM";
                ((cNodeType)nfirst.Tag).NodeCode = "50";
                ((cNodeType)nfirst.Tag).NodeLevel = 1;
                LOVTree = "LOV_DAM";
            }
            else if (sLOVType.Length > 9 && (sLOVType.Substring(7, 3) == "EIE"))
            {   // LOV for new object of certain category; project level will be shown
                // Root for code 56 plus a second root for code 51 with category R; LOV_EIE accepts
                // EIENDOM nodes at any level and R nodes only below level 2.
                nfirst = new cTreeNode(new cNodeType());

                String s_descr = "";

                String s_text = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where " +
                                             "rotnodekode = 56", ref s_descr);
                nfirst.Text = s_descr;
                ((cNodeType)nfirst.Tag).NodeName = "Eiendommer";
                ((cNodeType)nfirst.Tag).ObjectCategory = eObjCategory.EIENDOM.ToString();
                ((cNodeType)nfirst.Tag).NodeType = JTLib.eProgHive.UTSTYR.ToString();
                ((cNodeType)nfirst.Tag).ObjectCatType = "LOV_EIE";
                ((cNodeType)nfirst.Tag).NodeCode = "56";
                ((cNodeType)nfirst.Tag).NodeLevel = -99; 
                LOVTree = "LOV_EIE";
                nfirst.ImageIndex = JTImageList.GetImageListIndex("RedF");
                nfirst.SelectedImageIndex = JTImageList.GetImageListIndex("RedFO");

                cTreeNode nfirst2 = new cTreeNode(new cNodeType());

                String s_descr2 = "";

                String s_text2 = conn.GetText("select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where " +
                                             "rotnodekode = 51", ref s_descr2);
                ((cNodeType)nfirst2.Tag).NodeCode = "51";
                ((cNodeType)nfirst2.Tag).ObjectCategory = eObjCategory.R.ToString();
                ((cNodeType)nfirst2.Tag).NodeName = s_descr2;
                nfirst2.Text = s_descr2;
                ((cNodeType)nfirst2.Tag).NodeType = JTLib.eProgHive.UTSTYR.ToString();
                ((cNodeType)nfirst2.Tag).ObjectCatType = "LOV_RETT";
                ((cNodeType)nfirst2.Tag).NodeLevel = -99;

                nfirst2.ImageIndex = JTImageList.GetImageListIndex("BlueF");
                nfirst2.SelectedImageIndex = JTImageList.GetImageListIndex("BlueFO");

                a_refnodes = new ArrayList();
                a_refnodes.Add(nfirst2);
            }
            else
            {   // LOV for new object of certain category; project level will be shown
                // Fallback for every other type string, including empty or short ones; this branch
                // leaves LOVTree unchanged.
                nfirst = new cTreeNode(new cNodeType());
                nfirst.Text = "Anlegg";
                ((cNodeType)nfirst.Tag).NodeName = "Anlegg"; ;
                ((cNodeType)nfirst.Tag).ObjectCategory = JTLib.eObjCategory.U.ToString();
                ((cNodeType)nfirst.Tag).NodeCode = "50";
                ((cNodeType)nfirst.Tag).ObjectCatType = "LOV";
            }

            if (nfirst != null)
            {
                // Image indices 0 and 1 are set on the main root here.
                nfirst.ImageIndex = 0;
                nfirst.SelectedImageIndex = 1;
                this.Nodes.Add(nfirst);
                
                // A placeholder child of type "Child" gives the root an expand sign before its
                // real children exist.
                Nodes[Nodes.Count - 1].Nodes.Add(new cTreeNode(new cNodeType("Child")));
            }

            if (a_refnodes != null)
            {
                for (int i = 0; i < a_refnodes.Count; i++)
                {
                    // Each extra root gets the same placeholder child as the main root.
                    this.Nodes.Add((cTreeNode)a_refnodes[i]);
                    Nodes[Nodes.Count - 1].Nodes.Add(new cTreeNode(new cNodeType("Child")));
                }
            }
            else
            {
                // Runs only when there are no extra roots. Nodes[0] exists here because every
                // branch that leaves a_refnodes null sets nfirst.
                Nodes[0].Expand();
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Returns condition parameters valid for equipment s_uts that it does not yet have, or
        /// null when objid is empty or the query fails.
        /// </summary>
        private DataTable GetNewCondForEquip(String s_uts)
        {
            String sError = "OK";

            
            DataTable dt = null;
            try
            {
                // objid only gates the query; the equipment the query works on is s_uts.
                if (objid.Length > 0)
                {             
                    String s_txt = "";

                    // SQL literal put before each description with the || concatenation operator:
                    // the localized MNew text followed by " - ".
                    String s_const = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";


                    // Keeps parameters related to this equipment by the RelCodeWhere clause, with
                    // paramnr >= 0 and kategori TILST (a null kategori counts as TILST via nvl).
                    // It drops those already present in t160tilstander for this uts_objectid.
                    s_txt = "select " + s_const + " p.beskrivelse_" + cStartData.LangSuffix + " beskrivelse_" + cStartData.LangSuffix + ", p.paramnr paramnr "
                        + " from t159tilstandsparam p where" + cCodeEquipRelations.RelCodeWhere(activeconn,s_uts) + "and p.paramnr >= 0 and " + cDBFunctions.nvl("p.kategori", "'TILST'") + " = 'TILST'"
                        + " and p.paramnr not in (select t.paramnr from t160tilstander t where uts_objectid = " + s_uts + ")";

                    s_txt = s_txt + " order by p.beskrivelse_" + cStartData.LangSuffix;

                    DataSet data = new DataSet();
                    sError = activeconn.GetDataSet(ref data, "t159tilstandsparam", s_txt);
                    if (sError != "OK")
                    {
                        throw new cDBException(sError);
                    }
                    // Read by the same table name that was passed to GetDataSet.
                    dt = data.Tables["t159tilstandsparam"];
                }
            }
            catch (cDBException e)
            {
                // Errors are shown to the user and not rethrown; dt stays null, which the expand
                // handler treats like an empty result.
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }
            return dt; 
        }

        private void cLOVTree_jtafterexpand(object sender, EventArgs e)
        {
            // EventObject carries the node that was expanded.
            TreeNode n = (TreeNode)((cJTEventArgs)e).EventObject;
           

            if (sLOVType == "FOLDER_U_COND")
            {
                // Only condition nodes in a FOLDER_U_COND tree get this treatment; every other
                // expansion is left to the base class.
                if (((cNodeType)n.Tag).ObjectCategory == eObjCategory.CONDITIONS.ToString())
                {
                    // Children whose NodeCode, converted by ObjectIdToInt, is in existing get the
                    // Chosen mark that DrawNode paints bisque. These marks are not added to
                    // chosennodes, so ClearSelection does not reset them.
                    if (existing != null && existing.Count > 0)
                    {
                        foreach (TreeNode nchild in n.Nodes)
                        {
                            if (existing.Contains(cFunctions.ObjectIdToInt(((cNodeType)nchild.Tag).NodeCode)))
                            {
                                ((cNodeType)nchild.Tag).NodeProperty2 = "Chosen";
                                // Removing from existing inside this loop is allowed because the
                                // loop enumerates n.Nodes, not existing.
                                existing.Remove(cFunctions.ObjectIdToInt(((cNodeType)nchild.Tag).NodeCode));
                            }
                        }
                    }
                    cNodeType n_parent = (cNodeType)n.Tag;
                    // The expanded node's NodeCode serves as the equipment id for the condition
                    // query.
                    if (n_parent.NodeCode != null)
                    {
                        String s_uts = n_parent.NodeCode;
                        DataTable dt = GetNewCondForEquip(s_uts);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow r in dt.Rows)
                            {
                                bool b_ok = true;
                                // Builds the child from the row and table name, with the expanded
                                // node's cNodeType as parent, then records the equipment id as
                                // ParentNodeCode.
                                cNodeType n_child = new cNodeType(cActiveConn.ActiveConn, r, dt.TableName, null, (cNodeType)n.Tag);
                                n_child.ParentNodeCode = s_uts;
                                // Skips a row whose NodeCode matches a child already under the
                                // node, so expanding again adds no duplicates.
                                for (int i = 0; i < n.Nodes.Count; i++)
                                {
                                    cNodeType o = (cNodeType)n.Nodes[i].Tag;
                                    if (o.NodeCode == n_child.NodeCode)
                                    {
                                        b_ok = false;
                                        break;
                                    }
                                }
                                if (b_ok) AddNodeToJTTreeView(n, n_child);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process the AfterSelect for the treeview
        /// </summary>
        void cLOVTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            String sError = "";
            // The error text is discarded; Refresh repaints so DrawNode shows the new Chosen
            // state.
            SetChosenRow(ref sError, true);
            this.Refresh();
        }

        void cLOVTree_MouseDown(object sender, MouseEventArgs e)
        {
           // GetNodeAt may return null; NodeBounds then returns an empty rectangle whose Contains
           // is false, so nothing is selected.
           TreeNode node = this.GetNodeAt(e.X, e.Y);
           if (NodeBounds(node).Contains(e.X, e.Y)) 
           {
            // Assigning a different node raises AfterSelect, which runs SetChosenRow.
            SelectedNode = node;}
        }

        void cLOVTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            bool b_sel = false;
            // A node counts as selected for drawing only through the Chosen mark in NodeProperty2,
            // not through the tree's own selection.
            if (e.Node != null && e.Node.Tag != null)
            {
                if (((cNodeType)e.Node.Tag).NodeProperty2 == "Chosen") {
                    b_sel = true;
                }
            }
            if (b_sel) 
            {
              // Fills the widened bounds from NodeBounds, so the colour covers the tag width as
              // well as the text.
              e.Graphics.FillRectangle(Brushes.Bisque, NodeBounds(e.Node));
            } else 
            {
              e.Graphics.FillRectangle(Brushes.White, NodeBounds(e.Node));
            }
              Font font = e.Node.NodeFont;
              // Falls back to the tree's font when the node has none of its own.
              if (font == null) font = ((TreeView)sender).Font;
              // Inflate(e.Bounds, 2, 0) widens the text rectangle by 2 pixels on each side.
              e.Graphics.DrawString(e.Node.Text, font, Brushes.Black, Rectangle.Inflate(e.Bounds, 2, 0));
        }

        void myTreeView_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Extends a node's bounds to the right by the tag text width plus 6. Example: bounds x
        /// 100, width 50 and tag text measuring 40 give tagWidth 46. Offset by 23 moves x to 123,
        /// then inflating by 23 each side gives x 100 and width 96.
        /// </summary>
        private Rectangle NodeBounds(TreeNode node)
        {
        if (node != null)
        {
          Rectangle bounds = node.Bounds;
          if (node.Tag != null)
          {
            // A Graphics object is created for each measurement and disposed right after.
            Graphics g = this.CreateGraphics();
            int tagWidth = (int)g.MeasureString(node.Tag.ToString(), tagFont).Width + 6;
            bounds.Offset(tagWidth/2, 0);
            bounds = Rectangle.Inflate(bounds, tagWidth/2, 0);
            
            g.Dispose();
          }
          return bounds;
        }
        // Null nodes get an empty rectangle at the origin, which contains no point.
        return new Rectangle();
        }

        /// <summary>
        /// Process the Click for the treeview
        /// </summary>
        void cLOVTree_Click(object sender, EventArgs e)
        {
            // Same work as the AfterSelect handler: check and record the selected node, then
            // repaint.
            String sError = "";
            SetChosenRow(ref sError, true);
            this.Refresh();
        }

        void cLOVTree_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key-up while the flag is set clears it and raises ControlUp, not only the
            // release of Ctrl.
            if (b_ctrldown)
            {
                b_ctrldown = false;
                if (jtlovtreekcontroldown != null)
                {
                    jtlovtreekcontroldown(this,new cJTEventArgs("ControlUp"));
                }
            }
        }

        /// <summary>
        /// used to find index-path for a given node
        /// </summary>
        void FindNodeIndexPath(ref String s_path, TreeNode node)
        {
            // Prepends each ancestor's index and a dot. For a node at Nodes[0].Nodes[2].Nodes[5],
            // the path becomes "2.", then "0.2."; the node's own index is not included.
            if (node.Parent != null)
            {
                s_path = node.Parent.Index.ToString() + "." + s_path;
                FindNodeIndexPath(ref s_path, node.Parent);
            }
        }

        /// <summary>
        /// used to set reference to node based on index-path
        /// </summary>
        void FindNodeFromPath(ref String s_path, ref TreeNode node)
        {
            // s_temp lets the recursion stop if a step did not shorten the path.
            String s_temp = s_path;
            int i_node = -1;
            int i_pt = s_path.IndexOf(".");
            if (i_pt > -1)
            {
                // Convert.ToInt32 throws FormatException if a path segment is not a number.
                i_node = Convert.ToInt32(s_path.Substring(0, i_pt));
                s_path = s_path.Substring(i_pt + 1);
            }
            else if (s_path.Length >0)
            {
                i_node = Convert.ToInt32(s_path);
                s_path = "";
            }
            // The first segment picks a child of node. Example: path "1.3" from node X gives
            // X.Nodes[1], then X.Nodes[1].Nodes[3]. An index out of range stops the descent and
            // leaves node at the last node reached.
            if (i_node > -1 && node.Nodes.Count > i_node)
            {
                node = node.Nodes[i_node];
                if (s_path.Length > 0 && s_path != s_temp)
                {
                    FindNodeFromPath(ref s_path, ref node);
                }
            }
        }

        /// <summary>
        /// Reset all chosen rows
        /// </summary>
        public void ClearSelection()
        {
            // chosenrow is not reset here; only chosennode and the list are.
            chosennode = null;
            
            if (chosennodes != null && chosennodes.Count > 0)
            {
                if (this.Nodes.Count > 0)  
                {
                    for (int i = 0; i < chosennodes.Count; i++)
                    {
                        cNodeType n = ((cNodeType)chosennodes[i]);
                        // Only entries with a recorded path are processed; the Chosen mark is
                        // cleared before the path is looked up.
                        if (n.NodeProperty1.Length > 0)
                        {
                            // Path lookup starts from the first root of the tree.
                            TreeNode tn = this.Nodes[0];  
                            String s_path = n.NodeProperty1;
                            n.NodeProperty2 = "";
                            FindNodeFromPath(ref s_path, ref tn);
                            if (tn != null)
                            {
                                // Undoes the Bisque back colour that SetChosenRow set on the tree
                                // node.
                                tn.BackColor = Color.White;
                            }
                        }
                    }
                }
            }
            if (chosennodes != null)
            {
                // Empties the same list instance, so references from ChosenNodes see it empty.
                chosennodes.Clear();
            }
        }

        /// <summary>
        /// Remove a chosen node
        /// </summary>
        public void RemoveChosenRow()
        {
            if (chosennodes != null && chosennodes.Count > 0)
            {
                // SelectedNode must be set when this is called; it is also used after the loop
                // even when the list is empty.
                cNodeType n1 = (cNodeType)this.SelectedNode.Tag;
                int i_del = -1;
                for (int i = 0; i < chosennodes.Count; i++)
                {
                    cNodeType n2 = ((cNodeType)chosennodes[i]);
                    // Entries are matched by NodeCode; if several match, the last index is
                    // removed.
                    if (n1.NodeCode == n2.NodeCode)
                    {
                        i_del = i;
                        // Clears the mark on chosennode, which is the selected node's tag when
                        // called from SetChosenRow.
                        chosennode.NodeProperty2 = "";
                    }
                }
                if (i_del > -1)
                {
                    chosennodes.RemoveAt(i_del);
                }
            }
            // Resets the colour and clears the tree selection.
            SelectedNode.BackColor = Color.White;
            SelectedNode = null;
        }

        /// <summary>
        /// Set the node data of the node considered as chosen
        /// </summary>
        //
        public Boolean SetChosenRow(ref String sError)
        {
            // With b_select false the node is checked only when nothing is chosen yet; otherwise
            // the current choice stays and true is returned.
            return SetChosenRow(ref sError, false);
        }

        /// <summary>
        /// Given the chosen node, narrow this down according to content of name and where it is inside the tree structure
        /// Also do not include any nodes already added
        /// </summary>
        public Boolean SetChosenRow(ref String sError,Boolean b_select)
        {
            Boolean b_ok = true;
            if (!b_ctrldown)
            {
            }
            // With b_select true, as in AfterSelect, the selected node is checked even when nodes
            // are already chosen.
            if (chosennodes == null || chosennodes.Count == 0 || b_select)
            {
                if (SelectedNode != null)
                {
                    // Filter chain keyed on LOVTree. Any value not tested here leaves b_ok true,
                    // so every selected node is accepted.
                    if (LOVTree == "LOV_JOBB")
                    {   // Only projects can be choosen in this case
                        if (((cNodeType)this.SelectedNode.Tag).ObjectCategory != eObjCategory.J.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_SPKT")
                    {   // Only condition reasons can be choosen in this case
                        // LOV_U_SPKT, LOV_U_COUN and LOV_U_METE need a node type equal to
                        // TILSTAND.
                        if (((cNodeType)this.SelectedNode.Tag).NodeType != eCondCatNodeType.TILSTAND.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_COND")
                    {   // Only condition standards can be choosen in this case
                        // StartsWith accepts any node type beginning with TILSTAND.
                        if (!((cNodeType)this.SelectedNode.Tag).NodeType.StartsWith(eCondCatNodeType.TILSTAND.ToString()))
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_JS")
                    {   // Only job specifications can be choosen in this case
                        if (((cNodeType)this.SelectedNode.Tag).NodeType != JTLib.eCondCatNodeType.JOBBSPES.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_COUN")
                    {   // Only counters can be choosen in this case
                        if (((cNodeType)this.SelectedNode.Tag).NodeType != JTLib.eCondCatNodeType.TILSTAND.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_METE")
                    {   // Only meters can be choosen in this case
                        if (((cNodeType)this.SelectedNode.Tag).NodeType != JTLib.eCondCatNodeType.TILSTAND.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U")
                    {   // No root can be choosen
                        // -99 is the level the constructor gives these roots, so only nodes below
                        // them qualify.
                        if (((cNodeType)this.SelectedNode.Tag).NodeLevel == -99)
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_U_C")
                    {   // Only individual objects can be choosen; this shall be checked
                        // Two error codes go to sError: LOVINDNOINDFOLLOWUP when the node is not
                        // followed up individually, LOVINDALREADYASSIGNED when
                        // cEquipment.HasIndividualAssigned reports an existing assignment.
                        if (((cNodeType)this.SelectedNode.Tag).IndividualFollowUp != "J")
                        {
                            sError = "LOVINDNOINDFOLLOWUP";
                            b_ok = false;
                        }
                        else
                        {
                            if (cEquipment.HasIndividualAssigned(activeconn, ((cNodeType)this.SelectedNode.Tag).NodeCode))
                            {
                                sError = "LOVINDALREADYASSIGNED";
                                b_ok = false;
                            }
                        }
                    }
                    else if (LOVTree == "LOV_T")
                    {   // Only job specifications can be choosen in this case
                        // Both conditions are needed: node type JOBBSPES and category M_A.
                        if (((cNodeType)this.SelectedNode.Tag).NodeType == eProgHive.JOBBSPES.ToString() && ((cNodeType)this.SelectedNode.Tag).ObjectCategory == eObjCategory.M_A.ToString())
                        {
                            b_ok = true;
                        }
                        else
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_DAM")
                    {   // Only damper allowed
                        if (((cNodeType)this.SelectedNode.Tag).ObjectCategory != eObjCategory.DP.ToString())
                        {
                            b_ok = false;
                        }
                    }
                    else if (LOVTree == "LOV_EIE")
                    {   // Only facilities and PSMs may be chosen; brand lines are not OK
                         // EIENDOM nodes pass at any level, R nodes only with NodeLevel above 2,
                         // and every other category is rejected.
                         if (((cNodeType)this.SelectedNode.Tag).ObjectCategory == eObjCategory.EIENDOM.ToString())
                        {
                            
                        }
                         else if (((cNodeType)this.SelectedNode.Tag).ObjectCategory == eObjCategory.R.ToString() && ((cNodeType)this.SelectedNode.Tag).NodeLevel > 2)
                         {
                             
                         }
                         else
                         {
                             b_ok = false;
                         }
                    }

                    if (b_ok)
                    {
                        if (chosennodes == null)
                        {
                            chosennodes = new ArrayList();
                        }
                        // Without Ctrl the selection is replaced. ClearSelection empties the list
                        // first, so the already-chosen check below finds nothing and the node is
                        // added.
                        if (!b_ctrldown)
                        {
                            ClearSelection();
                        }
                        // Bisque back colour on the tree node, on top of the Chosen mark that
                        // DrawNode paints.
                        SelectedNode.BackColor = Color.Bisque;
                        chosennode = (cNodeType)this.SelectedNode.Tag;
                        chosenrow = chosennode.NodeRow;
                        Boolean b_alreadychosen = false;
                        if (chosennodes != null && chosennodes.Count > 0)
                        {
                            for (int i = 0; i < chosennodes.Count; i++)
                            {
                                cNodeType n = ((cNodeType)chosennodes[i]);
                                // Already chosen means a list entry with the same NodeCode.
                                if (chosennode.NodeCode == n.NodeCode)
                                {
                                    b_alreadychosen = true;
                                }
                            }
                        }
                        if (!b_alreadychosen)
                        {
                            String s_path = "";
                            // The index path is stored in NodeProperty1 so ClearSelection can find
                            // the tree node again.
                            FindNodeIndexPath(ref s_path, SelectedNode);
                            chosennode.NodeProperty1 = s_path;
                            chosennode.NodeProperty2 = "Chosen";
                            chosennodes.Add(chosennode);
                        }
                        else
                        {
                            // Ctrl on an already chosen node toggles it off through
                            // RemoveChosenRow, which also clears SelectedNode; b_ok stays true.
                            if (b_ctrldown)
                            {
                                RemoveChosenRow();
                            }
                        }
                    }
                    else
                    {
                        // A rejected node clears the single choice, but earlier entries in
                        // chosennodes are kept.
                        chosennode = null;
                        chosenrow = null;
                        if (chosennodes != null)
                        {
                        }
                    }
                }
                else
                {
                    // No selected node: everything chosen is dropped and false is returned.
                    chosennode = null;
                    chosenrow = null;
                    if (chosennodes != null)
                    {
                        chosennodes.Clear();
                    }
                    b_ok = false;
                }
            }
            return b_ok;
        }

        /// <summary>
        /// Get all chosen nodes
        /// </summary>
        public ArrayList ChosenNodes
        {
            get
            {
                // Returns the field itself, null until the first accepted selection; callers see
                // later changes to it.
                return chosennodes;
            }
        }

        /// <summary>
        /// Get the chosen node
        /// </summary>
        public cNodeType ChosenNode
        {
            get
            {
                // Most recently accepted node, or null after a rejection or ClearSelection.
                return chosennode;
            }
        }

        /// <summary>
        /// Get the chosen data row
        /// </summary>
        public DataRow Chosenrow
        {
            get
            {
                // NodeRow of the most recently accepted node, or null after a rejection.
                return chosenrow;
            }
        }
        #endregion

        /// <summary>
        /// Replaced by the control's font in the constructor; used only to measure tag text width
        /// in NodeBounds.
        /// </summary>
        private Font tagFont = new Font("Helvetica", 8, FontStyle.Bold);
    }
}
