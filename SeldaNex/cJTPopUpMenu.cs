/*
 * Builds the context menus for tree and list nodes, and for drag-and-drop, and sends most item
 * clicks back to an owner object. Some menus are built in code for a given node type. Others are
 * read from the jtmenyelementer table by category, variant and level, falling back to the standard
 * variant and to lower levels. UpdatePUMenu stores the node, list type and read-only flag in
 * fields, clears the items and hands off through PopupMenuItems to one builder per type, while the
 * public Add methods append further table sections. Drag-and-drop items call cDragDrop directly
 * with the active connection, and all other items pass their Tag text to the owner's ViewJTItem.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;

using JTDBConn;
using JTLib;
using JTUserMessage;

using WELDEBEX;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Derives from the WinForms ContextMenuStrip, so Items, ImageList and disposal come from the
    /// base class; the methods here only add, clear and enable items. Builders append to Items in
    /// the order they are called, so which builders run, and in what order, decides the sections
    /// and where their separators fall.
    /// </summary>
    public class cJTPopupMenu: ContextMenuStrip, IDisposable
    {

        /// <summary>
        /// Cut, copy, paste and paste-shortcut items from the most recent CutCopyPaste call. Each
        /// call makes new items and overwrites these fields, so when one menu gets two
        /// cut/copy/paste groups, the fields point only at the second. They stay null until
        /// CutCopyPaste runs, and SetPaste depends on mnu_paste being set.
        /// </summary>
        private ToolStripMenuItem mnu_cut;
        private ToolStripMenuItem mnu_copy;
        private ToolStripMenuItem mnu_paste;
        /// <summary>
        /// Always created disabled in CutCopyPaste, and no method here changes its Enabled state
        /// afterwards.
        /// </summary>
        private ToolStripMenuItem mnu_paste_shortcut;

        /// <summary>
        /// Receives CallMenuEvent clicks. It is cast to IJTHasPopUp only at click time, so an owner
        /// of the wrong type shows up as a message then, not at construction. Set only by the
        /// (string, object) constructor and cleared in Dispose.
        /// </summary>
        private object ownerobj;
        /// <summary>
        /// Node the menu was last built for. It is set only in UpdatePUMenu's last branch and read
        /// by the builders that take no node parameter, such as IndividItems, ImageItems and
        /// WorkOrderItems. ItemsFromDB has a parameter of the same name that hides this field, so
        /// it works on whatever node is passed in, such as the throwaway KODE node.
        /// </summary>
        private cNodeType popupnode;
        /// <summary>
        /// List type of the last node menu. PopupMenuItems uses it as the node type when there is
        /// no node, and DocumentItems and ImageItems read it to leave out cut/copy/paste in
        /// relation lists and to disable unlinking in the DQ and IQ lists.
        /// </summary>
        private string s_listtype;

        public event EventHandler jtpopupmenuclicked;
        /// <summary>
        /// Third character of the CutCopyPaste pattern: "N" until PopupMenuItems finds nodes on the
        /// clipboard, then "Y". CutCopyPaste also checks this field on its own, so "Y" here enables
        /// paste even when a caller passes "N" in the third position.
        /// </summary>
        string spaste = "N";
        /// <summary>
        /// True leaves out the delete, unlink and rename entries in DocumentItems, ImageItems and
        /// ImageFolderItems. Like popupnode, it changes only in UpdatePUMenu's last branch.
        /// </summary>
        private bool b_readonly = false; // N = kan legge til, rediger osv, J = bare kik
        /// <summary>
        /// Leaves the menu empty and without an owner. Unlike the other constructors it does not
        /// call InitMenu, so ImageList is not set to the menu icons here.
        /// </summary>
        public cJTPopupMenu()
        {
        }


        /// <summary>
        /// Chooses the menu shown after a drag-and-drop. Dropping a job specification from the
        /// "M_A" category onto equipment ("U") offers to create a work order. Dropping from image
        /// or document folders offers only the move entry as usable. Every other drop gets copy,
        /// move and shortcut. s_event is not used.
        /// </summary>
        public cJTPopupMenu(cNodeType putonode, cNodeType pufromnode, string s_event)
        {
            // Target and source must both match: target category "U", source category "M_A" and
            // source node type "JOBBSPES". A JOBBSPES node from another category, or one dropped
            // on a target that is not "U", falls through to the folder check and then to the full
            // drag-and-drop menu.
            if (putonode.ObjectCategory == "U" && pufromnode.ObjectCategory == "M_A" &&
                pufromnode.NodeType == "JOBBSPES")
            {
                InitMenu("NewJob");
            }                  
             else if (pufromnode.ObjectCategory == "M" ||
                pufromnode.ObjectCategory == "MD" ||
                pufromnode.ObjectCategory == "MDM" ||
                pufromnode.ObjectCategory == "AVDM" ||
                pufromnode.ObjectCategory == "AVDMD")
            {
                // Only the source category is tested here; the target node is never looked at.
                // Example: an image dragged out of an "AVDM" folder onto any node gets this menu,
                // with copy and shortcut visible but disabled.
                InitMenu("DragDropFolder");
            }
            else
            {
                // Every other drop, for example from equipment or a job, gets copy, move and
                // shortcut, all enabled.
                InitMenu("DragDrop");
            }
        }
        /// <summary>
        /// The owner receives CallMenuEvent calls, so menus built with the constructors that take
        /// no owner cannot raise table or fixed item events.
        /// </summary>
        public cJTPopupMenu(string stype, object owner)
            : this(stype)
        {
            // Set after this(stype) has run InitMenu. InitMenu only builds items and never calls
            // the owner, so setting the owner afterwards leaves nothing behind.
            ownerobj = owner;
        }

        /// <summary>
        /// Builds only the starting items. Node-specific items come later from UpdatePUMenu or the
        /// Add methods, which either clear these items or append after them.
        /// </summary>
        public cJTPopupMenu(string stype)
        {
            InitMenu(stype);
        }


        /// <summary>
        /// Builds the starting items for the given type. Any type other than the drag-and-drop and
        /// new-job types starts with a single separator.
        /// </summary>
        private void InitMenu(string stype)
        {
            // Set before any item is built, so the ImageIndex values given by this builder and by
            // every later one index into the shared menu icon list from cJTIconLists.
            ImageList = cJTIconLists.MenuIcons;

            // Both drag types share one item set and differ only in which items are enabled. Each
            // handler calls cDragDrop directly with a fixed action word rather than going through
            // the owner.
            if (stype == "DragDrop" || stype == "DragDropFolder")
            {
                // This local has the same name as the mnu_copy field and hides it, so
                // drag-and-drop menus leave the field untouched.
                ToolStripMenuItem mnu_copy = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopy"));
                mnu_copy.ImageIndex = cJTIconLists.GetMenuIconIndex("Copy");
                mnu_copy.Click += new EventHandler(this.DragAndDrop_Copy);

                // Move has no icon and is never disabled, so it is the one usable choice on a
                // folder drop.
                ToolStripMenuItem mnu_move = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MMove"));
                mnu_move.Click += new EventHandler(this.DragAndDrop_Move);

                ToolStripMenuItem mnu_shortcut = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MShortcut"));
                mnu_shortcut.Click += new EventHandler(this.DragAndDrop_Link);

                // Cancel is passed to cDragDrop like the other choices, rather than only closing
                // the menu.
                ToolStripMenuItem mnu_cancel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCancel"));
                mnu_cancel.Click += new EventHandler(this.DragAndDrop_Cancel);

                // Folder drops allow only move. Copy and shortcut stay visible but disabled.
                if (stype == "DragDropFolder")
                {
                    mnu_copy.Enabled = false;
                    mnu_shortcut.Enabled = false;
                }

                // The order here is the visible order: copy, move, shortcut, a separator, then
                // cancel.
                this.Items.Add(mnu_copy);
                this.Items.Add(mnu_move);
                this.Items.Add(mnu_shortcut);
                this.Items.Add(new ToolStripSeparator());

                this.Items.Add(mnu_cancel);
            }
            else if (stype == "NewJob")
            {
                // The Tags "DragDropNewJob" and "DragDropNewJobEdit" are the exact strings the
                // owner gets in ViewJTItem, so changing them changes which action the owner runs.
                ToolStripMenuItem mnu_newWO = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMNewWorkOrder"));
                mnu_newWO.Tag = "DragDropNewJob";
                mnu_newWO.Click += new EventHandler(this.CallMenuEvent);

                ToolStripMenuItem mnu_newWOEdit = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCreateAndEdit"));
                mnu_newWOEdit.Tag = "DragDropNewJobEdit";
                mnu_newWOEdit.Click += new EventHandler(this.CallMenuEvent);

                ToolStripMenuItem mnu_separator = new ToolStripMenuItem("-");

                // In the new-job menu, cancel still uses the drag-and-drop handler, while the two
                // create entries go to the owner through CallMenuEvent.
                ToolStripMenuItem mnu_cancel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCancel"));
                mnu_cancel.Click += new EventHandler(this.DragAndDrop_Cancel);

                this.Items.Add(mnu_newWO);
                this.Items.Add(mnu_newWOEdit);
                this.Items.Add(mnu_separator);

                this.Items.Add(mnu_cancel);
            }
            else
            {
                // Once this separator is in, Items is no longer empty, so an Add method called
                // next puts its own separator after this one. UpdatePUMenu clears the items before
                // it builds a node menu.
                ToolStripSeparator mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
            }
        }
        /// <summary>
        /// Replaces the menu with the table's edit entries, and only in list mode "EDIT". In any
        /// other mode the current items are left as they are.
        /// </summary>
        public void ShowEditMenu(cDBConn conn, string s_listmode)
        {
            // Only the exact string "EDIT" starts the rebuild. The rows are read with no node,
            // category "LISTEDIT", variant "EDIT" and level 1, so if no EDIT rows exist, the
            // lookup falls back to the STD variant at level 1.
            if (s_listmode == "EDIT")
            {
                // Clearing first makes this a replacement, not an append. The print, window and
                // home Add methods called afterwards then add their sections after these rows.
                this.Items.Clear();
                ItemsFromDB(conn, null, "LISTEDIT", "EDIT", 1);
            }
        }
        /// <summary>
        /// Appends the print entries. A separator is added first only when items already exist, so
        /// an empty menu does not start with a separator. s_listmode is not used.
        /// </summary>
        public void AddPrintMenu(cDBConn conn, string s_listmode)
        {
            if (Items.Count > 0)
            {
                ToolStripSeparator mnu_separator1 = new ToolStripSeparator();
                Items.Add(mnu_separator1); 
            }
            // Reads category LISTEDIT, variant PRINT at level 1. If PRINT has no rows, the STD
            // variant for LISTEDIT at level 1 is used instead, and those can be the same rows the
            // edit section added when EDIT also had none.
            ItemsFromDB(conn, null, "LISTEDIT", "PRINT", 1);
        }
        /// <summary>
        /// Same pattern as AddPrintMenu for variant WINDOW: a separator only when items already
        /// exist, then the LISTEDIT rows at level 1 with the same STD fallback. s_listmode is not
        /// used.
        /// </summary>
        public void AddWindowMenu(cDBConn conn, string s_listmode)
        {
            if (Items.Count > 0)
            {
                ToolStripSeparator mnu_separator1 = new ToolStripSeparator();
                Items.Add(mnu_separator1);
            }
            ItemsFromDB(conn, null, "LISTEDIT", "WINDOW", 1);
        }

        /// <summary>
        /// The home entries are always added. Lists of type "HomeUserDefined" also get the
        /// HOMEUSERDEF entries after them.
        /// </summary>
        public void AddHomeMenu(cDBConn conn, string s_listmode, string s_listtype)
        {
            if (Items.Count > 0)
            {
                ToolStripSeparator mnu_separator1 = new ToolStripSeparator();
                Items.Add(mnu_separator1);
            }

            // The home rows and the user-defined rows are appended one after the other, with no
            // separator added between them here.
            ItemsFromDB(conn, null, "LISTEDIT", "HOME", 1);
            if (s_listtype == "HomeUserDefined")
            {
                ItemsFromDB(conn, null, "LISTEDIT", "HOMEUSERDEF", 1);
            }
        }

        /// <summary>
        /// Rebuilds the items for the clicked node. For image variant lists with no node, only the
        /// "save variant" entry is shown. For image series lists with no node, the menu is left
        /// empty. The read-only flag, list type and node are stored only in the last branch, so the
        /// earlier branches keep the previous values.
        /// </summary>
        public void UpdatePUMenu(cDBConn conn, cNodeType punode, bool breadonly, string listtype)
        {
            // The image-variant case needs no database call; its single item is built here with
            // Tag "AddNewImageVar". An IMG_VAR list with a non-null node goes to the last branch
            // instead.
            if (listtype == "IMG_VAR" && punode == null)
            {
                this.Items.Clear();
                ToolStripMenuItem mnu_imagevarsave = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveImageVariant"));
                mnu_imagevarsave.Tag = "AddNewImageVar";
                mnu_imagevarsave.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_imagevarsave);
            }
            else if (listtype == "BILDESERIE" && punode == null)
            {
                this.Items.Clear();
            }
            else
            {
                // These fields must be set before PopupMenuItems runs, because it and the builders
                // it calls read them instead of taking parameters.
                b_readonly = breadonly;
                s_listtype = listtype;
                popupnode = punode;
                this.Items.Clear();
                PopupMenuItems(conn);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. Null stays null.
        /// </summary>
        private static string SqlText(string s_value)
        {
            // Example: the value it's becomes it''s, which SQL reads back as the original text
            // inside single quotes.
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the popup rows for one category, variant and level, ordered by the sortering
        /// column. When nothing matches, it first retries the same level with variant "STD", then
        /// steps down one level at a time with "STD" until level 1. Example: variant "AREA" at
        /// level 3 with no rows tries STD/3, then STD/2, then STD/1. A database failure is shown to
        /// the user and is not rethrown.
        /// </summary>
        private void GetMenuFromDB(cDBConn conn, ref DataSet ds, string s_c, string s_var, int i_lev)
        {
            // Starts as "OK" and is replaced by the GetDataSet result. Any other value is turned
            // into a cDBException, so query failures and thrown errors end in the same message
            // handling.
            string s_status = "OK";

            try
            {
                string s_menyvariant = s_var;
                string s_category = s_c;
                // A null or empty variant is treated as "STD", so the standard menu is also the
                // starting point for callers without a variant.
                if (s_var == null || s_var.Length == 0)
                {
                    s_menyvariant = "STD";
                }
                // From here on, s_variant is the variant in effect. The query and the fallback
                // checks use it, not the raw s_var, so a null variant is queried and compared as
                // "STD".
                string s_variant = s_menyvariant;

                // Text values are passed through SqlText before being placed inside quotes. The
                // level is an int and goes into the statement unquoted.
                string s_catstring = "kategori = '" + SqlText(s_category) + "'";
                // The project categories also pick up the shared "PROFELLES" rows, so the common
                // project entries appear under every project level.
                if (s_category == "PRO" || s_category == "PROBLD" || s_category == "PROBLDFLOOR" ||
                    s_category == "PROBLDFLAT" || s_category == "PROBLDZONE" || s_category == "PROBLDROM")
                {
                    s_catstring = "(kategori = '" + SqlText(s_category) + "' or kategori = 'PROFELLES')";
                }
                // The caption column is chosen from the language suffix, so each supported
                // language needs its own ledetekst_ column in jtmenyelementer. brukerid is matched
                // with IN, which is plain equality, so "%" is a stored value that marks rows meant
                // for all users, not a wildcard.
                s_status = conn.GetDataSet(ref ds, "jtmenyelementer",
                    "select kategori, variant, nivaa, ledetekst_" + cStartData.LangSuffix + ", " +
                    "hendelse, ikon, navn, tilhorer, type, startgruppe, modul, kommando   " +
                    "from jtmenyelementer   " +
                    "where (menytype = 'POPUP' or menytype = 'POPUPANDTOOLBAR') and brukerid in ('%','" +
                    SqlText(cStartData.JTUser) + "') and " + s_catstring + " and " +
                    "variant = '" + SqlText(s_variant) + "' and nivaa = " + i_lev.ToString() +
                    " order by sortering");

                if (s_status != "OK")
                {
                    throw (new cDBException(s_status));
                }
              
                // ds is passed by ref into each recursive call, so whatever the fallback query
                // leaves in it is what the caller, and in the end ItemsFromDB, reads from
                // Tables[0].
                if (ds.Tables[0].Rows.Count == 0)
                {
                    // Stop conditions: the recursion ends when a query returns rows, or when it
                    // reaches variant "STD" at level 1 or below. Each step either switches to
                    // "STD" or lowers the level, so it always ends.
                    if (s_variant != "STD")
                    {
                        // The level stays the same when switching to STD, so a non-standard
                        // variant never drops a level by itself. Only STD queries walk down
                        // through the levels.
                        GetMenuFromDB(conn, ref ds, s_category, "STD", i_lev);
                    }
                    else
                    {
                        if (i_lev > 1)
                        {
                            // With STD at level 1 or below and still no rows, nothing more is
                            // tried. The caller gets the empty result and ItemsFromDB adds no
                            // items.
                            GetMenuFromDB(conn, ref ds, s_category, s_variant, i_lev - 1);
                        }
                    }
                }

            }
            catch (cDBException ePop)
            {
                // Errors are shown and not rethrown. A failure inside a recursive fallback ends
                // only that call, and the calls above it then return normally.
                cUserMessage.ShowMessage(ePop.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Takes category, variant and level from the node itself: ObjectCategory, ObjectCatType
        /// and NodeLevel. The node is read before the inner method's null check, so it must not be
        /// null here.
        /// </summary>
        private void ItemsFromDB(cDBConn conn, cNodeType popupnode)
        {
            ItemsFromDB(conn, popupnode, popupnode.ObjectCategory, popupnode.ObjectCatType, popupnode.NodeLevel);
        }
        /// <summary>
        /// Adds menu items from the menu table rows. Rows are handled in sort order, and that order
        /// also builds the submenus: a "MENY" row becomes the parent for the next rows whose
        /// tilhorer matches its navn. popupnode may be null for list menus; the node-dependent
        /// rules then see an empty category and "N" as the physical equipment flag.
        /// </summary>
        private void ItemsFromDB(cDBConn conn, cNodeType popupnode, string s_cat_in, string s_var, int i_lev)
        {
            string s_status = "OK";
            string s_category = s_cat_in;
            // Holds the node's ObjectCategory for the level lookups in the New_Equip rule. It
            // stays empty when there is no node.
            string s_phys_eq = "";
            string s_obj_cat = "N";
            // Set back to true for each MENYELEMENT row before its rules run, so a row hidden by
            // one rule does not hide the rows after it.
            bool b_add = true;
            try
            {
                // Without a node, s_obj_cat stays "N", so the rules that require physical
                // equipment ("J") drop their entries.
                if (popupnode != null)
                {
                    s_phys_eq = popupnode.ObjectCategory;
                    // IsPhysicalEquipment is upper-cased, so "j" and "J" both count as physical
                    // equipment in the rules below.
                    s_obj_cat = popupnode.IsPhysicalEquipment.ToUpper();
                }

                // Each call makes its own DataSet, so the nested call for an OTHERMENU row cannot
                // overwrite the rows this loop is still reading.
                DataSet menyds = new DataSet();
                GetMenuFromDB(conn, ref menyds, s_category, s_var, i_lev);

                // s_belongs and mnu_item3 hold the navn and the item of the most recent MENY row.
                // They are local to this call, so a menu included through OTHERMENU starts with
                // its own parent tracking and cannot add rows into a submenu of the menu that
                // includes it.
                string s_belongs = "";
                ToolStripMenuItem mnu_item3 = null;
                bool b_filter;
                if (menyds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow r in menyds.Tables[0].Rows)
                    {
                        // Each row starts unfiltered. The module check and the area and group
                        // check below may set b_filter, and once it is set the row adds nothing.
                        b_filter = false;

                        // A row naming a module is shown only when that module is licensed. An
                        // empty modul means the row is always allowed.
                        if (r["modul"].ToString().Length > 0)
                        {
                            if (cStartData.CheckModule(r["modul"].ToString()) == false)
                            {
                                b_filter = true;
                            }
                        }

                        if (!b_filter)
                        {
                            // For these installations, the "new work" entries and the "adv" entry
                            // are hidden on area and equipment group nodes, so that work can only
                            // be registered lower in the tree.
                            if (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                            {
                                // Applies only when the variant passed into this call is AREA or
                                // EQUIPGROUP, so a menu included through OTHERMENU with another
                                // variant is not filtered, even on the same node.
                                if (s_var == "AREA" || s_var == "EQUIPGROUP")
                                {
                                    string hendelse = r["hendelse"].ToString();
                                    string navn = r["navn"].ToString();

                                    // hendelse must match exactly, except for New_JobSpec, which
                                    // may appear anywhere in the string. Example:
                                    // "New_JobSpecCopy" is hidden too.
                                    if (hendelse == "New_Defect" || hendelse == "New_History" || hendelse.IndexOf("New_JobSpec") > -1 ||
                                        hendelse == "New_NonConf" || hendelse == "New_Order" || hendelse == "New_WorkOrder" ||
                                        navn == "adv")
                                    {
                                        b_filter = true;
                                    }
                                } 
                            }
                        }

                        if (!b_filter)
                        {
                            // The caption comes from the language column named by LangSuffix. That
                            // is the same column the query selected, so both places must use the
                            // same suffix.
                            string s_text = r["ledetekst_" + cStartData.LangSuffix].ToString();
                            // s_menyevent is a working copy of hendelse that the New_Equip rule
                            // may rewrite. All the rules below compare against this copy.
                            string s_menyevent = r["hendelse"].ToString();

                            // The event object keeps the row's original hendelse. The New_Equip
                            // rule below may rewrite the event, and the rewritten value is copied
                            // in before the item is created.
                            cJTMenuEvent menuevent = new cJTMenuEvent(r["hendelse"].ToString(), r["kommando"].ToString());

                            //Menyelement
                            if (r["type"].ToString() == "MENYELEMENT")
                            {
                                b_add = true;
                                // Code plan names are compared exactly. Any spelling other than
                                // MIBEDEX or EBL falls into the last else and hides the entry.
                                if (s_menyevent == "New_EquipArea") // Nye nivåer i eq
                                {
                                    if (cStartData.CodePlanName == "MIBEDEX")
                                    {
                                        // On physical equipment (s_obj_cat "J") no new area is
                                        // offered. Without a node s_obj_cat is "N", so this check
                                        // alone never hides the entry in list menus.
                                        if (s_obj_cat == "J")
                                        {
                                            b_add = false;
                                        }
                                        // At or past the last configured equipment level no
                                        // further level can be added. Example: with
                                        // NoOfEquipLevels 5, level 4 and above are hidden.
                                        if (i_lev > cStartData.NoOfEquipLevels - 1)
                                        {
                                            b_add = false;
                                        }
                                    }
                                    else if (cStartData.CodePlanName == "EBL")
                                    {
                                        // Here an area needs more than 6 free levels below the
                                        // current one. Example: with NoOfEquipLevels 10, level 3
                                        // leaves 7 and is shown, while level 4 leaves 6 and is
                                        // hidden.
                                        if ((cStartData.NoOfEquipLevels - i_lev) > 6)
                                        {
                                            //Ok
                                        }
                                        else
                                        {
                                            b_add = false;
                                        }
                                    }
                                    else
                                    {
                                        // Code plans other than the two handled above never get
                                        // this entry from the table.
                                        b_add = false;
                                    }
                                }
                                else if (s_menyevent == "New_EquipGroup" && (s_cat_in.StartsWith("PRO") == false)) // Nye nivåer i eq
                                {
                                    // Same checks as the MIBEDEX rule for areas, but there is no
                                    // EBL case, so every code plan except MIBEDEX hides new
                                    // groups. Categories starting with "PRO" skip this rule
                                    // entirely and keep the row.
                                    if(cStartData.CodePlanName == "MIBEDEX")
                                    {
                                        if (s_obj_cat == "J")
                                        {
                                            b_add = false;
                                        }
                                        if (i_lev > cStartData.NoOfEquipLevels - 1)
                                        {
                                            b_add = false;
                                        }
                                    }
                                    else
                                    {
                                        b_add = false;
                                    }
                                }
                                else if (s_menyevent == "New_DamPart")
                                {
                                    string s_pot = string.Empty;
                                    // Shown only to users whose t11bruker row has a maledata value
                                    // other than "Ingen", or to the database owner, and only on
                                    // physical equipment. A failed lookup leaves s_pot empty,
                                    // which counts as not allowed.
                                    s_status = conn.GetText("select 'ALLOW' from t11bruker where maledata <> 'Ingen' and maledata is not null and brukerid = '" + SqlText(cStartData.JTUser) + "'", ref s_pot);
                                    // Database owner names are compared without regard to case, so
                                    // the owner passes this test even without a maledata value.
                                    // The row stays only when both tests pass: an allowed user,
                                    // and physical equipment.
                                    if (s_pot != "ALLOW" && cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper())
                                    {
                                        b_add = false;
                                    }
                                    if (s_obj_cat != "J")
                                    {
                                        b_add = false;
                                    }
                                }
                                else if (s_menyevent == "ShowInMap")
                                {
                                    // A map entry is offered only for physical equipment, so list
                                    // menus with no node never get it.
                                    if (s_obj_cat != "J")
                                    {
                                        b_add = false;
                                    }
                                }
                                else if (s_menyevent == "New_Equip" && (s_cat_in.StartsWith("PRO") == false)) // Nye nivåer i eq
                                { 
                                    // Same level cap as the MIBEDEX rules, but without a code plan
                                    // check. Example: with NoOfEquipLevels 5, level 4 and above
                                    // hide the entry. Categories starting with "PRO" skip this
                                    // whole rule, including the rewrite below.
                                    if (i_lev > cStartData.NoOfEquipLevels - 1)
                                    {
                                        b_add = false;
                                    }


                                    // The new item goes one level below the clicked node, and
                                    // never above level 1. Example: level 0 gives "1" and level 2
                                    // gives "3". The caption and the event then follow the object
                                    // type configured for that level, so "New_Equip" can become an
                                    // area, group or equipment group event.
                                    string s_thislev = (i_lev + 1).ToString();
                                    if (i_lev < 1)
                                    {
                                        s_thislev = "1";
                                    }

                                    // s_phys_eq is the node's category, or empty without a node.
                                    // The caption and the object type are both looked up for level
                                    // s_thislev in that category.
                                    s_text = cCommonSQL.EquipLevelPrompt(conn, s_phys_eq, s_thislev);
                                    string s_lev_object = cCommonSQL.EquipLevelObjType(conn, s_phys_eq, s_thislev);
                                    // Any other object type leaves the event as "New_Equip", while
                                    // the caption still comes from the level prompt looked up
                                    // above.
                                    if (s_lev_object == "EQUIPGROUP")
                                    {
                                        s_menyevent = "New_EquipEquipGroup";
                                    }
                                    else if (s_lev_object == "AREA")
                                    {
                                        s_menyevent = "New_EquipArea";
                                    }
                                    else if (s_lev_object == "GROUP")
                                    {
                                        s_menyevent = "New_EquipGroup";
                                    }
                                }
                                else if (s_menyevent == "AddNewSystem" && s_menyevent.StartsWith("U"))
                                {
                                    if ((i_lev > cStartData.NoOfEquipLevels - 1) || i_lev < cStartData.AreaLevel)
                                    {
                                        b_add = false;
                                    }
                                }

                                // Only MENYELEMENT rows that passed every rule get here. A child
                                // row is added only when its tilhorer matches the last "MENY" row
                                // seen. Rows that point to any other parent, or that come before
                                // their parent, are dropped.
                                if (b_add)
                                {
                                    ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(s_text);

                                    // The event object is changed only when the rule above rewrote
                                    // the event, so most items carry the row's hendelse and
                                    // kommando exactly as read.
                                    if (s_menyevent != menuevent.s_event)
                                    {
                                        menuevent.s_event = s_menyevent;
                                    }

                                    // Unlike the built-in items, whose Tag is a plain string,
                                    // table items carry a cJTMenuEvent, so its ToString result is
                                    // what the owner receives.
                                    mnu_item2.Tag = menuevent;
                                    mnu_item2.Click += new EventHandler(this.CallMenuEvent);
                                    // An empty ikon leaves ImageIndex unset, so the item shows no
                                    // icon.
                                    if (r["ikon"].ToString().Length > 0)
                                    {
                                        mnu_item2.ImageIndex = cJTIconLists.GetMenuIconIndex(r["ikon"].ToString());
                                    }

                                    // An empty tilhorer makes the row a top-level item. It is
                                    // appended after whatever earlier sections or builders have
                                    // already added.
                                    if ((r["tilhorer"].ToString().Length == 0))
                                    {
                                        // startgruppe "J" puts a separator before the item, which
                                        // starts a new group.
                                        if (r["startgruppe"].ToString() == "J")
                                        {
                                            ToolStripSeparator mnu_separator = new ToolStripSeparator();
                                            this.Items.Add(mnu_separator);
                                        }
                                        this.Items.Add(mnu_item2);
                                    }
                                    else
                                    {
                                        if (r["tilhorer"].ToString() == s_belongs)
                                        {
                                            if (mnu_item3 != null)
                                            {
                                                if (r["startgruppe"].ToString() == "J")
                                                {
                                                    ToolStripSeparator mnu_separator = new ToolStripSeparator();
                                                    mnu_item3.DropDownItems.Add(mnu_separator);
                                                }
                                                mnu_item3.DropDownItems.Add(mnu_item2);
                                            }
                                        }
                                    }
                                }
                            }

                            //Meny
                            else if (r["type"].ToString() == "MENY")
                            {
                                // A MENY row only makes an item that holds a dropdown. It gets no
                                // Tag and no Click handler, so it never reaches the owner.
                                ToolStripMenuItem mnu_menu = new ToolStripMenuItem(r["ledetekst_" + cStartData.LangSuffix].ToString());
                                if (r["ikon"].ToString().Length > 0)
                                {
                                    mnu_menu.ImageIndex = cJTIconLists.GetMenuIconIndex(r["ikon"].ToString());
                                }

                                if ((r["tilhorer"].ToString().Length == 0))
                                {
                                    if (r["startgruppe"].ToString() == "J")
                                    {
                                        ToolStripSeparator mnu_separator = new ToolStripSeparator();
                                        this.Items.Add(mnu_separator);
                                    }
                                    this.Items.Add(mnu_menu);
                                }
                                else
                                {
                                    // A MENY row with a non-empty tilhorer nests under the
                                    // previous MENY item. This allows submenus inside submenus, as
                                    // long as the rows come in parent-before-child order.
                                    if (r["tilhorer"].ToString() == s_belongs)
                                    {
                                        if (mnu_item3 != null)
                                        {
                                            if (r["startgruppe"].ToString() == "J")
                                            {
                                                ToolStripSeparator mnu_separator = new ToolStripSeparator();
                                                mnu_item3.DropDownItems.Add(mnu_separator);
                                            }
                                            mnu_item3.DropDownItems.Add(mnu_menu);
                                        }
                                    }
                                }

                                // From here on, rows with tilhorer equal to this menu's navn go
                                // into its dropdown. Only the most recent MENY row can take
                                // children.
                                s_belongs = r["navn"].ToString();
                                // Set after the MENY item has been placed, so a nested menu is
                                // first added under the previous menu and only then becomes the
                                // new parent. Rows after it can no longer reach the outer menu.
                                mnu_item3 = mnu_menu;
                            } 

                            //Cut copy paste
                            else if (r["type"].ToString() == "CCP")
                            {
                                // Cut and copy are enabled. Paste follows spaste, which is "Y"
                                // when the clipboard held nodes.
                                CutCopyPaste("YY" + spaste + "N");
                            } 

                            //annen meny
                            else if (r["type"].ToString() == "OTHERMENU")
                            {
                                // Includes another menu from the table in place of this row.
                                // hendelse is split on "_" as category, variant and level, and a
                                // missing part keeps the current value. Example: "ABC_STD_2" gives
                                // category ABC, variant STD, level 2. "ABC_STD" gives category
                                // ABC, the current variant and level 1, because "STD" cannot be
                                // converted and any value that fails to convert becomes 1.
                                string s_event = r["hendelse"].ToString();
                                // The defaults are this call's category, variant and level. A
                                // hendelse with no underscore therefore keeps both, and only its
                                // conversion to a number sets the level. Example: "3" includes the
                                // same category and variant at level 3.
                                string s_newcat = s_category;
                                string s_newvar = s_var;
                                int i_newlev = i_lev;
                                if (s_event.IndexOf("_") > -1) // _ = DAA_UTSTYR, DAA_KATEGORI_VARIANT_NIVÅ
                                {
                                    s_newcat = s_event.Substring(0, s_event.IndexOf("_"));
                                    s_event = s_event.Substring(s_event.IndexOf("_") + 1);
                                }
                                if (s_event.IndexOf("_") > -1) // _ = DAA_UTSTYR, DAA_KATEGORI_VARIANT_NIVÅ
                                {
                                    s_newvar = s_event.Substring(0, s_event.IndexOf("_"));
                                    s_event = s_event.Substring(s_event.IndexOf("_") + 1);
                                }
                                try
                                {
                                    // The remainder after splitting must be a whole number. An
                                    // empty remainder, as in "ABC_", also fails to convert and
                                    // gives level 1.
                                    i_newlev = Convert.ToInt32(s_event);
                                }
                                catch
                                {
                                    i_newlev = 1;
                                }

                                // The included rows go into the same Items, in place of the
                                // OTHERMENU row and with the same node, so the node rules above
                                // apply to them as well.
                                ItemsFromDB(conn, popupnode, s_newcat, s_newvar, i_newlev);
                            }
                        }
                    }
                }
            }
            catch (cDBException ePop)
            {
                // A failure stops the rest of this call's rows but keeps the items already added.
                // Errors in a nested include are handled by that call's own catch, and this loop
                // then goes on.
                cUserMessage.ShowMessage(ePop.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Builds a fixed equipment menu from the node's level and physical equipment flag, without
        /// reading the menu table. A root node gets two list entries and a short New submenu. Other
        /// nodes get New with work, document and image entries, then list entries, cut/copy/paste,
        /// delete and properties.
        /// </summary>
        private void EquipItems(cNodeType popupnode)
        {
            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;
            // Nodes below level 1 are the tree root. They only get the list entries and the choice
            // of new area, group or equipment.
            if (popupnode.NodeLevel < 1)
            {

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                mnu_item1.Tag = "ShowList_JOBPLAN";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MHistory"));
                mnu_item1.Tag = "ShowList_HISTORY";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;
            
                // The root's New submenu offers area, group and equipment with no level or
                // physical-equipment checks.
                ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

                ToolStripMenuItem mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MArea"));
                mnu_item3.Tag = "New_EquipArea";
                mnu_item3.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3);
                mnu_item3 = null;

                mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MGroup"));
                mnu_item3.Tag = "New_EquipGroup";
                mnu_item3.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3);
                mnu_item3 = null;

                mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                mnu_item3.Tag = "New_Equip";
                mnu_item3.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3);

                this.Items.Add(mnu_item2);
            }
            else
            {
                ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

                ToolStripMenuItem mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRegWork"));
                mnu_item3.Tag = "New_History";
                mnu_item3.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3);

                ToolStripMenuItem mnu_item3b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MWorkOrder"));
                mnu_item3b.Tag = "New_WorkOrder";
                mnu_item3b.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3b);
                ToolStripMenuItem mnu_item3c = new ToolStripMenuItem(cJTApplicationText.GetMenuText("GetOrder"));
                mnu_item3c.Tag = "New_Order";
                mnu_item3c.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3c);

                mnu_separator = new ToolStripSeparator();
                mnu_item2.DropDownItems.Add(mnu_separator);
                mnu_separator = null;
                ToolStripMenuItem mnu_item3d = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobSpec"));
                mnu_item3d.Tag = "New_JobSpec";
                mnu_item3d.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3d);


                mnu_separator = new ToolStripSeparator();
                mnu_item2.DropDownItems.Add(mnu_separator);
                mnu_separator = null;

                if (cStartData.CustomerID == "1000")
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewFromSharePoint"));
                    mnu_item1.Tag = "NewRel_DocFromSharePoint";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    mnu_item2.DropDownItems.Add(mnu_item1);
                    mnu_item1 = null;
                }

                // With IDAINT, the IDA entry goes at the top level of the menu, not into New, and
                // the two ordinary document entries are added to New only when IDAINTAdvanced is
                // set. Without IDAINT those two entries always go into New.
                if (cStartData.CheckModule("IDAINT"))
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                    mnu_item1.Tag = "NewRel_DocFromIDA";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    if (cStartData.IDAINTAdvanced)
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDoc"));
                        mnu_item1.Tag = "NewRel_Doc";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        mnu_item2.DropDownItems.Add(mnu_item1);
                        mnu_item1 = null;

                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDocDB"));
                        mnu_item1.Tag = "NewRel_DocFromDB";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        mnu_item2.DropDownItems.Add(mnu_item1);
                        mnu_item1 = null;
                    }
                }
                else
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDoc"));
                    mnu_item1.Tag = "NewRel_Doc";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    mnu_item2.DropDownItems.Add(mnu_item1);
                    mnu_item1 = null;


                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDocDB"));
                    mnu_item1.Tag = "NewRel_DocFromDB";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    mnu_item2.DropDownItems.Add(mnu_item1);
                    mnu_item1 = null;
                }

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewImg"));
                mnu_item1.Tag = "NewRel_Image";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewImgDB"));
                mnu_item1.Tag = "NewRel_ImageFromDB";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                mnu_item2.DropDownItems.Add(mnu_separator);
                mnu_separator = null;

                ToolStripMenuItem mnu_item3e = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MArea"));
                mnu_item3e.Tag = "New_EquipArea";
                mnu_item3e.Click += new EventHandler(this.CallMenuEvent);
                // Areas and groups cannot be created under physical equipment ("J") or past level
                // 9. Equipment can still be added under physical equipment, up to level 9.
                if (popupnode.NodeLevel > 9 || popupnode.IsPhysicalEquipment == "J")
                {
                    mnu_item3e.Enabled = false;
                }
                mnu_item2.DropDownItems.Add(mnu_item3e);
                mnu_item3e = null;

                mnu_item3e = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MGroup"));
                mnu_item3e.Tag = "New_EquipGroup";
                mnu_item3e.Click += new EventHandler(this.CallMenuEvent);
                if (popupnode.NodeLevel > 9 || popupnode.IsPhysicalEquipment == "J")
                {
                    mnu_item3e.Enabled = false;
                }
                mnu_item2.DropDownItems.Add(mnu_item3e);
                mnu_item3e = null;


                mnu_item3e = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                mnu_item3e.Tag = "New_Equip";
                mnu_item3e.Click += new EventHandler(this.CallMenuEvent);
                if (popupnode.NodeLevel > 9)
                {
                    mnu_item3e.Enabled = false;
                }
                mnu_item2.DropDownItems.Add(mnu_item3e);

                this.Items.Add(mnu_item2);

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                mnu_item1.Tag = "ShowList_JOBPLAN";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMWO"));
                mnu_item1.Tag = "ShowList_WORKO_ACC";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MHistory"));
                mnu_item1.Tag = "ShowList_HIST_ACC";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSpecification"));
                mnu_item1.Tag = "ShowList_JOBSPE_ACC";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MImages"));
                mnu_item1.Tag = "ShowList_IMG_U";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocs"));
                mnu_item1.Tag = "ShowList_DOC_U";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                mnu_item1.Tag = "ShowList_U";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                if (cStartData.CustomerID == "1000")
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEditEquip"));
                    mnu_item1.Tag = "ShowEditList_EQUIP";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;
                }

                // Only the database owner gets cut, copy and paste here. Other users see the three
                // entries disabled.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    CutCopyPaste("YY" + spaste + "N");
                }
                else
                {
                    // Paste can still be enabled here: CutCopyPaste checks spaste on its own, so
                    // when spaste is "Y" paste is on despite "NNNN". Only cut and copy are always
                    // off in this branch.
                    CutCopyPaste("NNNN");
                }


                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                mnu_item1.Tag = "Delete";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                // Properties sends "Get", the same Tag every properties entry in this class uses,
                // so the owner cannot tell from the Tag which builder made it.
                ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_prop.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                mnu_prop.Tag = "Get";
                mnu_prop.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_prop);
            }
            mnu_item1 = null;
        }


        /// <summary>
        /// Builds the individual menu from the popupnode field's ObjectCatType and
        /// IndividualStatus, so UpdatePUMenu must have stored a node before this runs.
        /// </summary>
        private void IndividItems()
        {

            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRegWork"));
            mnu_item3.Tag = "New_History";
            mnu_item3.Click += new EventHandler(this.CallMenuEvent);
            // Sub-individuals ("SUBIND") cannot register work or show individual history.
            if (popupnode.ObjectCatType == "SUBIND")
            {
                mnu_item3.Enabled = false;
            }
            mnu_item2.DropDownItems.Add(mnu_item3);

            mnu_separator = new ToolStripSeparator();
            mnu_item2.DropDownItems.Add(mnu_separator);
            mnu_separator = null;

            // New individual stays enabled for sub-individuals. Only the work entry and the
            // history list check for SUBIND.
            ToolStripMenuItem mnu_item3a = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MInd"));
            mnu_item3a.Tag = "New_Individ";
            mnu_item3a.Click += new EventHandler(this.CallMenuEvent);
            mnu_item2.DropDownItems.Add(mnu_item3a);

            // Status "K" disables the whole New submenu. Moving to the dump is offered only for
            // status "L".
            if (popupnode.IndividualStatus == "K")
            {
                // Disabling the parent item also makes its children unreachable, including new
                // individual, whatever the SUBIND check set.
                mnu_item2.Enabled = false;
            }
            this.Items.Add(mnu_item2);

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MIndHist"));
            mnu_item1.Tag = "ShowList_IND_HIST";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            if (popupnode.ObjectCatType == "SUBIND")
            {
                mnu_item1.Enabled = false;
            }
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MMoveIndToDump"));
            mnu_item1.Tag = "MoveIndivid_MoveToDump";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            // Any status other than "L", including empty or null, leaves the move entry disabled.
            if (popupnode.IndividualStatus == "L")
            {
                mnu_item1.Enabled = true;
            }
            else
            {
                mnu_item1.Enabled = false;
            }
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            mnu_item1.Tag = "Delete";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            // Unlike the delete entry above, properties here gets no icon.
            ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_prop.Tag = "Get";
            mnu_prop.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_prop);
            mnu_item1 = null;

        }

        /// <summary>
        /// Store nodes get only New, with a single new-individual entry and no status or category
        /// checks.
        /// </summary>
        private void IndividStoreItems()
        {
            ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem mnu_item3a = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewInd"));
            mnu_item3a.Tag = "New_Individ";
            mnu_item3a.Click += new EventHandler(this.CallMenuEvent);
            mnu_item2.DropDownItems.Add(mnu_item3a);

            this.Items.Add(mnu_item2);
        }

        /// <summary>
        /// "B" is a single user, which can only be deleted. Any other category is a user or profile
        /// container with New entries. Only "BRUKERE" gets "show all users", and every other
        /// category gets the privilege update instead.
        /// </summary>
        private void UserItems(string s_cat)
        {

            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            // Any category other than exactly "B", including null, takes the container branch
            // below.
            if (s_cat == "B") //bruker
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_item1.Tag = "Delete";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                this.Items.Add(mnu_item1);
            }
            else
            {
                ToolStripMenuItem mnu_item3d = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewUser"));
                mnu_item3d.Tag = "New_User";
                mnu_item3d.Click += new EventHandler(this.CallMenuEvent);
                mnu_item3d.ImageIndex = cJTIconLists.GetMenuIconIndex("User");

                ToolStripMenuItem mnu_item3e = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewProfile"));
                mnu_item3e.Tag = "New_Profile";
                mnu_item3e.Click += new EventHandler(this.CallMenuEvent);
                mnu_item3e.ImageIndex = cJTIconLists.GetMenuIconIndex("Users");


                this.Items.Add(mnu_item3d);
                this.Items.Add(mnu_item3e);

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_item1.Tag = "Delete";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                this.Items.Add(mnu_item1);
            }

            // Both branches reach this separator. Example: a single user ("B") gets delete, a
            // separator, the privilege update, a separator, then properties.
            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            if (s_cat == "BRUKERE")
            {
                ToolStripMenuItem mnu_item1b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("ShowAllUsers"));
                mnu_item1b.Tag = "ShowList_T11BRUKER";
                mnu_item1b.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1b);
            }
            else
            {                
                ToolStripMenuItem mnu_item1b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("UpdateDBPriv"));
                mnu_item1b.Tag = "UpdateDBPriv";
                mnu_item1b.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1b);
            }

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_prop.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            mnu_prop.Tag = "Get";
            mnu_prop.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_prop);
            mnu_item1 = null;



        }


        /// <summary>
        /// s_var is the node's ObjectCatType2 as passed by PopupMenuItems, and only the value
        /// "DOKMAL" changes the layout. Every other value, including null, gets the regular
        /// document menu.
        /// </summary>
        private void DocumentItems(string s_var)
        {
            // Document templates ("DOKMAL") get "new from template" and a delete entry, but no
            // cut, copy or paste, no folder unlink and no show entry.
            if (s_var == "DOKMAL") //dokmal (telleregel) har egne handlinger
            {
                ToolStripMenuItem mnu_item1b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("NEWDOCFROMTEMPLATE"));
                mnu_item1b.Tag = "New_DocFromTemplate";
                mnu_item1b.Click += new EventHandler(this.CallMenuEvent);
                mnu_item1b.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                this.Items.Add(mnu_item1b);

                ToolStripSeparator mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
            }


            // Save to file is offered for templates and regular documents alike, and b_readonly
            // does not affect it.
            ToolStripMenuItem mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveToFile"));
            mnu_item1.Tag = "SaveToFile";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);

            if (s_var == "DOKMAL")
            {
                // For templates, the delete entry does not check b_readonly and is always added.
                ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromDB"));
                mnu_item2.Tag = "Delete";
                mnu_item2.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

                ToolStripSeparator mnu_separator2 = new ToolStripSeparator();
                this.Items.Add(mnu_separator2);
                this.Items.Add(mnu_item2);
            }
            else
            {
                // Documents listed as relations of equipment ("DOCREL_U") get no cut, copy or
                // paste. In read-only lists no delete entries are added.
                if (s_listtype != "DOCREL_U")
                {
                    // The third pattern character comes from spaste, so paste is enabled here only
                    // when the clipboard has held nodes.
                    CutCopyPaste("YY" + spaste + "N");
                }
                if (!b_readonly)
                {
                    ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromDB"));
                    mnu_item2.Tag = "Delete";
                    mnu_item2.Click += new EventHandler(this.CallMenuEvent);
                    mnu_item2.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

                    // The two removal entries carry different Tags, "Delete" and "DeleteLink",
                    // which is how the owner tells them apart.
                    ToolStripMenuItem mnu_item2b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromFolder"));
                    mnu_item2b.Tag = "DeleteLink";
                    mnu_item2b.Click += new EventHandler(this.CallMenuEvent);
                    ToolStripSeparator mnu_separator2 = new ToolStripSeparator();
                    this.Items.Add(mnu_separator2);
                    this.Items.Add(mnu_item2);
                    this.Items.Add(mnu_item2b);
                }
            }

            // Properties and its separator are added after the delete block. In read-only lists
            // this separator therefore follows save, or cut/copy/paste, directly.
            ToolStripMenuItem mnu_item5 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_item5.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            mnu_item5.Tag = "Get";
            mnu_item5.Click += new EventHandler(this.CallMenuEvent);

            ToolStripSeparator mnu_separator3 = new ToolStripSeparator();
            this.Items.Add(mnu_separator3);
            this.Items.Add(mnu_item5);

            if (s_var != "DOKMAL")
            {
                // The show entry is added last, and only for regular documents.
                ToolStripMenuItem mnu_item4 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMShowDoc"));
                mnu_item4.Tag = "ShowObject";
                mnu_item4.Click += new EventHandler(this.CallMenuEvent);

                ToolStripSeparator mnu_separator4 = new ToolStripSeparator();
                this.Items.Add(mnu_separator4);
                this.Items.Add(mnu_item4);
            }



        }


        /// <summary>
        /// Reads ObjectCatType2 and NodeType from the popupnode field, plus the list fields. An
        /// image series loses the clipboard and save entries; a document variant keeps only delete.
        /// </summary>
        private void ImageItems()
        {
            // Image series cannot be copied to the clipboard or saved as one file.
            if (popupnode.ObjectCatType2 != "BILDESERIE")
            {
                ToolStripMenuItem mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopyPicToClipboard"));
                mnu_item1.Tag = "CopyToClipBoard";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);

                ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveToFile"));
                mnu_item2.Tag = "SaveToFile";
                mnu_item2.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                this.Items.Add(mnu_item2);
            }

            // Created before the branch, so both the full menu and the variant menu can add this
            // delete item. In the full menu it is added only when the list is not read-only.
            ToolStripMenuItem mnu_item4 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeletePicFromDB"));
            mnu_item4.Tag = "Delete";
            mnu_item4.Click += new EventHandler(this.CallMenuEvent);
            mnu_item4.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

            // Document variants get only the delete entry.
            if (popupnode.NodeType != "DOC_VARIANT")
            {
                // Images listed as relations of equipment ("IMGREL_U") get no cut/copy/paste, just
                // as DOCREL_U does for documents.
                if (s_listtype != "IMGREL_U")
                {
                    CutCopyPaste("YY" + spaste + "N");
                }

                if (!b_readonly)
                {
                    ToolStripMenuItem mnu_item4b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeletePicFromFolder"));
                    mnu_item4b.Tag = "DeleteLink";
                    mnu_item4b.Click += new EventHandler(this.CallMenuEvent);
                    // Unlinking from a folder is disabled in the DQ and IQ lists.
                    if (s_listtype == "DQ" || s_listtype == "IQ")
                    {
                        mnu_item4b.Enabled = false;
                    }
                    ToolStripSeparator mnu_separator2 = new ToolStripSeparator();
                    this.Items.Add(mnu_separator2);
                    this.Items.Add(mnu_item4);
                    this.Items.Add(mnu_item4b);
                }

                ToolStripMenuItem mnu_item7 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_item7.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                mnu_item7.Tag = "Get";
                mnu_item7.Click += new EventHandler(this.CallMenuEvent);

                ToolStripSeparator mnu_separator3 = new ToolStripSeparator();
                this.Items.Add(mnu_separator3);
                this.Items.Add(mnu_item7);

                ToolStripMenuItem mnu_item3b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMShowImage"));
                mnu_item3b.Tag = "ShowObject";
                mnu_item3b.Click += new EventHandler(this.CallMenuEvent);

                ToolStripSeparator mnu_separator4 = new ToolStripSeparator();
                this.Items.Add(mnu_separator4);
                this.Items.Add(mnu_item3b);
            }
            else
            {
                // A document variant always gets delete, even in read-only lists, and nothing else
                // from this builder.
                ToolStripSeparator mnu_separator4 = new ToolStripSeparator();
                this.Items.Add(mnu_separator4);
                this.Items.Add(mnu_item4);
            }
        }

        /// <summary>
        /// s_cat is the folder category and isRoot is the node's IsRoot flag. "M" and "AVDM" build
        /// image folder and image entries, "MD" and "AVDMD" document ones, and "MDM" template ones.
        /// The two AVD categories are also subject to the owner and root rules below.
        /// </summary>
        private void ImageFolderItems(string s_cat, bool isRoot)
        {
            ToolStripMenuItem mnu_newitem = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem mnu_picfolder = null;
            ToolStripMenuItem mnu_picfolder_dep = null;
            ToolStripMenuItem mnu_newpic = null;

            if (s_cat == "M" || s_cat == "AVDM")
            {
                mnu_picfolder = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolder"));
                mnu_picfolder.Tag = "NewFolder_Image";
                mnu_picfolder.Click += new EventHandler(this.CallMenuEvent);
                mnu_newpic = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPic"));
                mnu_newpic.Tag = "NewRel_Image";
                mnu_newpic.Click += new EventHandler(this.CallMenuEvent);
            }
            else if (s_cat == "MD" || s_cat == "AVDMD")
            {
                mnu_picfolder = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocFolder"));
                mnu_picfolder.Tag = "NewFolder_Doc";
                mnu_picfolder.Click += new EventHandler(this.CallMenuEvent);
                mnu_newpic = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDoc"));
                mnu_newpic.Tag = "NewRel_Doc";
                mnu_newpic.Click += new EventHandler(this.CallMenuEvent);
            }
            else if (s_cat == "MDM")
            {
                mnu_picfolder = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocTemplateFolder"));
                mnu_picfolder.Tag = "NewFolder_DocTemplate";
                mnu_picfolder.Click += new EventHandler(this.CallMenuEvent);
                mnu_newpic = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocTemplate"));
                mnu_newpic.Tag = "NewRel_DocTemplate";
                mnu_newpic.Click += new EventHandler(this.CallMenuEvent);
            }

            // Only the database owner can create department folders. At the department root the
            // owner is offered folders but no files.
            if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper() && s_cat == "AVDM")
            {
                mnu_picfolder_dep = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolderDep"));
                mnu_picfolder_dep.Tag = "NewFolder_DepI";
                mnu_picfolder_dep.Click += new EventHandler(this.CallMenuEvent);
                mnu_newitem.DropDownItems.Add(mnu_picfolder_dep);
                // For the owner, a non-root folder in these categories gets the department folder
                // entry and the new-file entry, but never the plain folder entry built above.
                if (!isRoot)
                    mnu_newitem.DropDownItems.Add(mnu_newpic);
            }
            else if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper() && s_cat == "AVDMD")
            {
                mnu_picfolder_dep = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolderDep"));
                mnu_picfolder_dep.Tag = "NewFolder_DepD";
                mnu_picfolder_dep.Click += new EventHandler(this.CallMenuEvent);
                mnu_newitem.DropDownItems.Add(mnu_picfolder_dep);
                if (!isRoot) 
                    mnu_newitem.DropDownItems.Add(mnu_newpic);
            }
            else
            {
                // Non-owners, and every category outside the two owner cases, land here. Plain
                // folders get folder and file entries, a non-root AVD folder only the file entry,
                // and an AVD root a disabled New.
                if (s_cat == "M" || s_cat == "MD" || s_cat == "MDM")
                {
                    mnu_newitem.DropDownItems.Add(mnu_picfolder);
                    mnu_newitem.DropDownItems.Add(mnu_newpic);
                }
                else if ((s_cat == "AVDM" || s_cat == "AVDMD") && !isRoot)
                {
                    mnu_newitem.DropDownItems.Add(mnu_newpic);
                }
                else if ((s_cat == "AVDM" || s_cat == "AVDMD") && isRoot)
                {
                    mnu_newitem.Enabled = false;
                }
            }


            this.Items.Add(mnu_newitem);
            // Cut and copy are always disabled for folders, and paste follows spaste. This runs
            // after New is added, so the separator that CutCopyPaste adds sits between them.
            CutCopyPaste("NN" + spaste + "N");

            if (!b_readonly)
            {
                ToolStripMenuItem mnu_rename = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRename"));
                mnu_rename.Tag = "Rename";
                mnu_rename.Click += new EventHandler(this.CallMenuEvent);

                ToolStripMenuItem mnu_delete = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_delete.Tag = "Delete";
                mnu_delete.Click += new EventHandler(this.CallMenuEvent);
                mnu_delete.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

                // Department roots cannot be renamed or deleted. AVDM image folders can be renamed
                // or deleted only by the database owner.
                if ((s_cat == "AVDM" || s_cat == "AVDMD") && isRoot)
                {
                    mnu_delete.Enabled = false;
                    mnu_rename.Enabled = false;
                }
                // Only AVDM is named in this owner check, so non-owners keep rename and delete on
                // AVDMD folders that are not roots.
                if (cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper() && s_cat == "AVDM")
                {
                    mnu_delete.Enabled = false;
                    mnu_rename.Enabled = false;
                }

                // Delete is placed before rename here, the reverse of the order in
                // JobTemplateFolderItems.
                this.Items.Add(mnu_delete);
                this.Items.Add(mnu_rename);
            }

            ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_prop.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            mnu_prop.Tag = "Get";
            mnu_prop.Click += new EventHandler(this.CallMenuEvent);
            // Folders never offer properties, so the item is always disabled.
            mnu_prop.Enabled = false;

            this.Items.Add(mnu_prop);
        }

        /// <summary>
        /// Menu for job template folders ("M_JMAL"): New with an image folder and a job template,
        /// cut and copy disabled with paste from spaste, then rename and delete. Unlike
        /// ImageFolderItems, it has no read-only, owner or root checks.
        /// </summary>
        private void JobTemplateFolderItems()
        {
            ToolStripMenuItem mnu_newitem = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem mnu_picfolder = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolder"));
            mnu_picfolder.Tag = "NewFolder_Image";
            mnu_picfolder.Click += new EventHandler(this.CallMenuEvent);
            ToolStripMenuItem mnu_JobTemplate = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewTemp"));
            mnu_JobTemplate.Tag = "New_JobTemp";
            mnu_JobTemplate.Click += new EventHandler(this.CallMenuEvent);
            mnu_newitem.DropDownItems.Add(mnu_picfolder);
            mnu_newitem.DropDownItems.Add(mnu_JobTemplate);

            this.Items.Add(mnu_newitem);

            CutCopyPaste("NN" + spaste + "N");

            ToolStripMenuItem mnu_rename = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRename"));
            mnu_rename.Tag = "Rename";
            mnu_rename.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_rename);

            ToolStripMenuItem mnu_delete = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
            mnu_delete.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            mnu_delete.Tag = "Delete";
            mnu_delete.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_delete);

        }

        /// <summary>
        /// Menu for a FOLDER node in category JPFORM: a job plan search entry and properties, with
        /// no separator between them.
        /// </summary>
        private void JobPlanFolderItems()
        {
            ToolStripMenuItem mnu_newitem = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSearchJP"));
            mnu_newitem.Tag = "Search_JobPlan";
            mnu_newitem.Click += new EventHandler(this.CallMenuEvent);

            ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_prop.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            mnu_prop.Tag = "Get";
            mnu_prop.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_newitem);
            this.Items.Add(mnu_prop);

        }


        /// <summary>
        /// Adds only the built-in defect entries. PopupMenuItems then appends the table rows for
        /// the same node after them.
        /// </summary>
        private void DefectItems()
        {

            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            // The e-mail entry is visible whenever Outlook is licensed, but it is enabled only
            // when a manual e-mail is defined for the type and node type.
            if (cStartData.CheckModule("OUTLOOK"))
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailDefect"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                mnu_item1.Tag = "SendDefectEMail";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);

                // ManualEmailIsDefined is given the node's ObjectCatType2 and NodeType, and
                // NonConfItems makes the same call for non-conformities.
                if (WELDEBEX.cDefect.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.NodeType))
                {
                    mnu_item1.Enabled = true;
                }
                else
                {
                    mnu_item1.Enabled = false;
                }
                mnu_item1 = null;
            }

            // The equipment entry is left out when TEKOK is present. The same module also removes
            // the job plan, specification and tree location entries in WorkOrderItems.
            if (!cStartData.CheckModule("TEKOK"))
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                mnu_item1.Tag = "ShowEquip";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;
            }
        }

        /// <summary>
        /// Adds only the e-mail entry, and only when the OUTLOOK module is present. Without it this
        /// section adds nothing, and the table rows follow directly.
        /// </summary>
        private void NonConfItems()
        {
            if (cStartData.CheckModule("OUTLOOK"))
            {
                ToolStripMenuItem mnu_item1 = null;
                ToolStripSeparator mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailNonConf"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                mnu_item1.Tag = "SendNonConfEMail";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);

                if (WELDEBEX.cDefect.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.NodeType))
                {
                    mnu_item1.Enabled = true;
                }
                else
                {
                    mnu_item1.Enabled = false;
                }
                mnu_item1 = null;
            }
        }

        /// <summary>
        /// Builds the job menu from the node's SystemStatus, ObjectCatType2 and NodeType, together
        /// with several modules and parameters. Templates and schedules get properties only. Other
        /// jobs get planning and execution entries (left out for job specifications), then delete,
        /// relation entries, lookup entries and, last, properties.
        /// </summary>
        private void WorkOrderItems()
        {
           
            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            // Job templates ("T") and job specification schedules show only properties.
            if (popupnode.ObjectCatType2 == "T" || popupnode.ObjectCatType == "JSPRKSKJU") //jobb mal eller jobb spesifikasjon
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                mnu_item1.Tag = "Get";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;
            }
            else
            {
                // Job specifications skip the whole planning and execution block and go straight
                // to the delete and relation entries further down.
                if (popupnode.NodeType != "JOBBSPES") 
                {
                    // Quick plan is added only when AllowQuickPlan is set, but plan-and-edit below
                    // is always added, with the same enabling rule.
                    if (cStartData.AllowQuickPlan)
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPlan"));
                        mnu_item1.Tag = "JobEvent_Plan";
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        // Planning is possible only in planning status "B", or for reported jobs
                        // ("C").
                        if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C") // planlegging st. eller innmelding
                        {
                            mnu_item1.Enabled = true;
                        }
                        else
                        {
                            mnu_item1.Enabled = false;
                        }
                        mnu_item1 = null;
                    }

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPlanEdit"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PlanAndEdit");
                    mnu_item1.Tag = "JobEvent_PlanAndEdit";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C") // planlegging st. eller innmelding
                    {
                        mnu_item1.Enabled = true;
                    }
                    else
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    if (cStartData.AllowQuickExecution)
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecute"));
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                        mnu_item1.Tag = "JobEvent_Execute";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        // Quick execution needs status "P" on a job that is not history, unless
                        // the AllowExecutionOfNotPlannedJobs parameter allows unplanned jobs.
                        // Execute-and-edit below has no such override.
                        if ((popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") 
                            || cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs"))
                        {
                            mnu_item1.Enabled = true;
                        }
                        else
                        {
                            mnu_item1.Enabled = false;
                        }
                        mnu_item1 = null;
                    }

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecuteEdit"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("ExecuteAndEdit");
                    mnu_item1.Tag = "JobEvent_ExecuteAndEdit";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    // When quick execution is not allowed, this is the only execute entry. It
                    // stays disabled for unplanned jobs even when the parameter checked above
                    // would allow them.
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                    {
                        mnu_item1.Enabled = true;
                    }
                    else
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;

                    // Partial execution uses the same rule as execute-and-edit: status "P" on a
                    // node that is not history.
                    if (cStartData.AllowPartialExecution)
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecutePartly"));
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                        mnu_item1.Tag = "JobEvent_ExecutePartly";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);

                        if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                        {
                            mnu_item1.Enabled = true;
                        }
                        else
                        {
                            mnu_item1.Enabled = false;
                        }
                        mnu_item1 = null;
                    }

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMNotExecuted"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                    mnu_item1.Tag = "JobEvent_NotExecutedAndEdit";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    // Not-executed is enabled for every status and is disabled only for type "J"
                    // or history nodes.
                    if (popupnode.ObjectCatType2 == "J" || popupnode.NodeType == "HISTORY")
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;


                    // In-progress needs the parameter set to "J", UserCreateJob, status "P" and
                    // type "A" or "R". When any of these is missing, neither the item nor its
                    // separator is added.
                    if (cStartData.GetJTParameter("UseInProgressStatus") == "J" && cStartData.UserCreateJob)
                    {
                        if (popupnode.SystemStatus == "P" && (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R"))
                        {
                            mnu_separator = new ToolStripSeparator();
                            this.Items.Add(mnu_separator);
                            mnu_separator = null;


                            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SetStatusInProgress"));
                            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                            mnu_item1.Tag = "JobEvent_SetInProgress";
                            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                            this.Items.Add(mnu_item1);
                            mnu_item1 = null;

                        }
                    }

                    if (cStartData.CheckModule("PARAM_JOBAPPROV"))
                    {
                        // Finish is offered for status "P" with types "U", "I", "D" or "H", and
                        // ready-for-execution for status "O" with types "A" or "R". Both need
                        // PARAM_JOBAPPROV and UserCloseJob.
                        if (cStartData.UserCloseJob)
                        {
                            if (popupnode.SystemStatus == "P" && (popupnode.ObjectCatType2 == "U" ||
                                popupnode.ObjectCatType2 == "I" || popupnode.ObjectCatType2 == "D" ||
                                popupnode.ObjectCatType2 == "H"))
                            {
                                bool bok = false;

                                // When the TEKOK module is present, jobs with approval status "L"
                                // cannot be finished from here.
                                if (cStartData.CheckModule("TEKOK"))
                                {
                                    // The approval lookup uses the active connection and runs only
                                    // when TEKOK is present, so without that module no database
                                    // call is made here.
                                    if (cCommonSQL.GetJobApprovalStatus(cActiveConn.ActiveConn, popupnode.NodeCode) == "L")
                                    {
                                        bok = true;
                                    }
                                }

                                if (!bok)
                                {

                                    mnu_separator = new ToolStripSeparator();
                                    this.Items.Add(mnu_separator);
                                    mnu_separator = null;

                                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("FINWORKORDER"));
                                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                                    mnu_item1.Tag = "JobEvent_Finish";
                                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                    this.Items.Add(mnu_item1);
                                    mnu_item1 = null;
                                }
                            }

                            if (popupnode.SystemStatus == "O" && (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R"))
                            {
                                mnu_separator = new ToolStripSeparator();
                                this.Items.Add(mnu_separator);
                                mnu_separator = null;

                                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("PLANWORKORDER"));
                                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                                mnu_item1.Tag = "JobEvent_ReadyForExec";
                                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                this.Items.Add(mnu_item1);
                                mnu_item1 = null;
                            }
                        }
                    }

                    // bok is a new local inside this block, so the approval lookup is done again
                    // here rather than reusing the result from the finish check above.
                    if (cStartData.CheckModule("RESSURS"))
                    {
                        bool bok = false;

                        if (cStartData.CheckModule("TEKOK"))
                        {
                            if (cCommonSQL.GetJobApprovalStatus(cActiveConn.ActiveConn, popupnode.NodeCode) == "L")
                            {
                                bok = true;
                            }
                        }

                        if (!bok)
                        {
                            if (popupnode.SystemStatus == "O" || popupnode.SystemStatus == "P")
                            {
                                mnu_separator = new ToolStripSeparator();
                                this.Items.Add(mnu_separator);
                                mnu_separator = null;

                                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("AddPersons"));
                                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                                mnu_item1.Tag = "AddPersons";
                                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                this.Items.Add(mnu_item1);
                                mnu_item1 = null;
                            }

                            if (cStartData.CustomerID == "20162" || cStartData.JTDebug == "J")
                            {
                                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("AddArticleSpecial"));
                                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                                mnu_item1.Tag = "AddArticleSpecial";
                                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                this.Items.Add(mnu_item1);
                                mnu_item1 = null;
                            }
                        }
                    }

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;


                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPrintWO"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PrintSmall");
                    mnu_item1.Tag = "Print_SelectedWorkOrder";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    // Jobs of type "B" or "F" cannot be printed or deleted.
                    if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F")
                    {
                        mnu_item1.Enabled = false;
                    }
                    else
                    {
                        mnu_item1.Enabled = true;
                    }
                    mnu_item1 = null;

                      
                    if (cStartData.CheckModule("OUTLOOK"))
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailWO"));
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                        mnu_item1.Tag = "SendWorkOrderEMail";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);

                        // The work order e-mail check is given ObjectCatType2 and SystemStatus,
                        // while the defect check is given ObjectCatType2 and NodeType.
                        if (cJob.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.SystemStatus))
                        {
                            mnu_item1.Enabled = true;
                        }
                        else
                        {
                            mnu_item1.Enabled = false;
                        }
                        mnu_item1 = null;

                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCalReq"));
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                        mnu_item1.Tag = "SendCalendarRequest";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;
                    }

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;
                }

                //Slett
                if (cStartData.NORLALIXAgresso && popupnode.ObjectCategory == "J" && popupnode.ObjectCatType2 != "C" 
                    && popupnode.ObjectCatType2 != "H" || popupnode.FromListType == "FEILJOBB")
                {
                    //Ikke lov til å slette JA-jobber
                    //Historikk vil slettes sammen med jobbe i tabellen FEILAVVJOBB
                }
                else
                {
                    // && binds tighter than ||, so the empty branch above is taken either when all
                    // four of its first conditions hold, or whenever FromListType is "FEILJOBB" on
                    // its own. Delete is built only in every other case.
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMDelete"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                    mnu_item1.Tag = "Delete";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);

                    // Delete is also disabled without the delete privilege on JOBORDRE.
                    if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F" || !cStartData.CheckDeletePriv("JOBORDRE"))
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;
                }


                



                // With IDAINT, the IDA entry always appears and the three ordinary document
                // entries appear only when IDAINTAdvanced is set. Without IDAINT the three
                // ordinary entries always appear.
                if (cStartData.CheckModule("IDAINT"))
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                    mnu_item1.Tag = "NewRel_DocFromIDA";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    if (cStartData.IDAINTAdvanced)
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                        mnu_item1.Tag = "NewRel_Doc";
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;


                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                        mnu_item1.Tag = "NewRel_DocFromDB";
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;

                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelLink"));
                        mnu_item1.Tag = "NewRel_DocLink";
                        mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;
                    }
                }
                else
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                    mnu_item1.Tag = "NewRel_Doc";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                    mnu_item1.Tag = "NewRel_DocFromDB";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelLink"));
                    mnu_item1.Tag = "NewRel_DocLink";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;
                }

                // The image relation entries are added for every job that reaches this branch,
                // whatever modules are present.
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRel"));
                mnu_item1.Tag = "NewRel_Image";
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
                mnu_item1.Tag = "NewRel_ImageFromDB";
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                if (!cStartData.CheckModule("TEKOK"))
                {
                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("Planlagt");
                    mnu_item1.Tag = "ShowList_JS";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobSpec"));
                    mnu_item1.Tag = "ShowJobSpes";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                }

                // Job specifications, and planned jobs that are not reported ("C"), can generate a
                // job plan.
                if (popupnode.NodeType == "JOBBSPES" || ( popupnode.SystemStatus == "B" && popupnode.ObjectCatType2 != "C"))
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMGenJobPlan"));
                    mnu_item1.Tag = "GenJobPlanJS";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);

                    mnu_item1 = null;
                    
                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    //Jobber som ikke genereres, registreres direkte
                    if(popupnode.NodeRow != null)
                        if (popupnode.NodeRow.Table.Columns.Contains("ikke_gen_jobber"))
                        {
                            // The column is checked first because NodeRow may come from a table
                            // without it. Only the value "J" adds the two direct registration
                            // entries, which reuse the ExecuteAndEdit and NotExecutedAndEdit Tags
                            // without any status check.
                            if(popupnode.NodeRow["ikke_gen_jobber"].ToString() == "J")
                            {
                                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MOB_REGARB2"));
                                mnu_item1.Tag = "JobEvent_ExecuteAndEdit";
                                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                this.Items.Add(mnu_item1);
                                mnu_item1 = null;

                                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MOB_IKKEREGARB2"));
                                mnu_item1.Tag = "JobEvent_NotExecutedAndEdit";
                                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                                this.Items.Add(mnu_item1);
                                mnu_item1 = null;

                                mnu_separator = new ToolStripSeparator();
                                this.Items.Add(mnu_separator);
                                mnu_separator = null;
                            }
                        }
                }

                bool bhaveparent = false;
                // A job whose parent code is a positive number can be located in the tree. An
                // empty, zero or non-numeric code falls back to showing the equipment.
                if (popupnode.ParentNodeCode != null && popupnode.ParentNodeCode.Length > 0)
                {
                    try
                    {
                        // Example: "42" sets the flag, while "abc" makes Convert.ToInt32 throw and
                        // the empty catch leaves the flag false.
                        if (Convert.ToInt32(popupnode.ParentNodeCode) > 0)
                        {
                            bhaveparent = true;
                        }
                    }
                    catch
                    {}
                }

                if (bhaveparent)
                {
                    // With TEKOK present and a parent code set, neither the tree location entry
                    // nor the equipment entry is added.
                    if (!cStartData.CheckModule("TEKOK"))
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SHOWNETLOC"));
                        mnu_item1.Tag = "FindTreeNode";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;
                    }
                }
                else
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                    mnu_item1.Tag = "ShowEquip";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;
                }

                if (cStartData.CheckModule("FEIL"))
                {
                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDDEFECT"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("ZoomIn");
                    mnu_item1.Tag = "JobEvent_ShowDefect";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    // Links to defects are enabled only when the type code contains "FJ" or "KF".
                    if (popupnode.ObjectCatType != null &&
                        (popupnode.ObjectCatType.IndexOf("FJ") > -1 || popupnode.ObjectCatType.IndexOf("KF") > -1))
                    {
                        mnu_item1.Enabled = true;
                    }
                    else
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;
                }

                if (cStartData.CheckModule("AVVIK"))
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDNONCONF"));
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("ZoomIn");
                    mnu_item1.Tag = "JobEvent_ShowNonConf";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    // The first test compares the whole type with "KA" joined to ObjectCatType2.
                    // The other two also accept "KA" or "AJ" anywhere in ObjectCatType.
                    if (popupnode.ObjectCatType == "KA" + popupnode.ObjectCatType2 || popupnode.ObjectCatType.IndexOf("KA") > -1 || popupnode.ObjectCatType.IndexOf("AJ") > -1)
                    {
                        mnu_item1.Enabled = true;
                    }
                    else
                    {
                        mnu_item1.Enabled = false;
                    }
                    mnu_item1 = null;
                }

                if (cStartData.CheckModule("RESERVEDEL"))
                {
                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    mnu_item1 = new ToolStripMenuItem();
                    // Job specifications and planned jobs use the specification parts list. All
                    // other jobs use the job parts list.
                    if (popupnode.NodeType == "JOBBSPES" || (popupnode.SystemStatus == "B" && popupnode.ObjectCatType2 != "C"))
                    {
                        mnu_item1.Text = cJTApplicationText.GetUserMessage("BOMJOB") ;
                        mnu_item1.Tag = "ShowList_VIEW_JSART_BOM";
                    }
                    else
                    {
                        mnu_item1.Text = cJTApplicationText.GetUserMessage("BOMJOB");
                        mnu_item1.Tag = "ShowList_VIEW_JOBART_BOM";
                    }
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;
                }

                // Only job specifications get cut/copy/paste, statistics and the revision entry.
                // Other jobs go straight on to properties.
                if (popupnode.NodeType == "JOBBSPES")
                {
                    CutCopyPaste("YY" + spaste + "N");

                    mnu_separator = new ToolStripSeparator();
                    this.Items.Add(mnu_separator);
                    mnu_separator = null;

                    //Statistikk
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SHOWSTAT"));
                    mnu_item1.Tag = "ShowStatisticsJS";
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    // The revision entry needs the USEREVISIONFORJOBS parameter to be exactly "J".
                    if (cStartData.GetJTParameter("USEREVISIONFORJOBS") == "J")
                    {
                        mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("NEWRCMREV"));
                        mnu_item1.Tag = "CreateJSRevision";
                        mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                        this.Items.Add(mnu_item1);
                        mnu_item1 = null;
                    }
                }

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;


                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                mnu_item1.Tag = "Get";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;
            }
        }


        /// <summary>
        /// Picks the item builder by node type. With no node, the list type is used as the type
        /// instead. Hand-built menus and table menus are chosen per type, and some types get both:
        /// defects and non-conformities put their fixed entries before the table entries.
        /// </summary>
        private void PopupMenuItems(cDBConn conn)
        {
            string s_nodetype;
            // The null-node cases for IMG_VAR and BILDESERIE are handled in UpdatePUMenu and never
            // reach this method, so a null node arrives here only with other list types, which
            // then pick a branch by their list type name.
            if (popupnode == null)
            {
                s_nodetype = s_listtype;
            }
            else
            {
                s_nodetype = popupnode.NodeType;
            }

            // spaste is only ever set to "Y" here and nothing shown sets it back, so once the
            // clipboard has held nodes, paste stays enabled for the rest of this menu's life.
            if (cClipBoard.ClipBoardNodes != null && cClipBoard.ClipBoardNodes.Count > 0)
            {
                spaste = "Y";
            }

            // OBJEKTER nodes are routed by ObjectCategory: folder categories go to
            // ImageFolderItems, some fixed categories to small built-in menus, and any category
            // not listed to the menu table with the node's category, type and level.
            if (s_nodetype == "OBJEKTER")
            {
                // Categories "U" and "Q" deliberately get no items from this branch.
                if (popupnode.ObjectCategory == "U")
                {
                }
                else if (popupnode.ObjectCategory == "MDM")
                {
                    ImageFolderItems("MDM", popupnode.IsRoot);
                }
                else if (popupnode.ObjectCategory == "M")
                {
                    ImageFolderItems("M", popupnode.IsRoot);
                }
                else if (popupnode.ObjectCategory == "MD")
                {
                    ImageFolderItems("MD", popupnode.IsRoot);
                }
                else if (popupnode.ObjectCategory == "AVDM")
                {
                    ImageFolderItems("AVDM", popupnode.IsRoot);
                }
                else if (popupnode.ObjectCategory == "AVDMD")
                {
                    ImageFolderItems("AVDMD", popupnode.IsRoot);
                }
                else if (popupnode.ObjectCategory == "M_JMAL")
                {
                    JobTemplateFolderItems();
                }
                else if (popupnode.ObjectCategory == "Q")
                {
                }
                else if (popupnode.ObjectCategory == "LEVROT")
                {
                    SupplierItems("ROTNODE");
                }
                else if (popupnode.ObjectCategory == "PROSJROT")
                {
                    ProjectItems("ROTNODE");
                }
                else if (popupnode.ObjectCategory != null && popupnode.ObjectCategory.Length > 3 && popupnode.ObjectCategory.Substring(0, 4) == "COST")
                {
                    // Only COST_J and COST_JR get the cost transfer entry. Other categories
                    // starting with "COST" get nothing here, and they do not reach the table
                    // either.
                    if (popupnode.ObjectCategory == "COST_J" || popupnode.ObjectCategory == "COST_JR")
                    {
                        ToolStripMenuItem mnu_item = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewCost"));
                        mnu_item.Tag = "New_CostTransfer";
                        mnu_item.Click += new EventHandler(this.CallMenuEvent);
                        Items.Add(mnu_item);
                    }
                }
                else if (popupnode.ObjectCategory == "HOME")
                {
                    ToolStripMenuItem mnu_addimage = new ToolStripMenuItem(cJTApplicationText.GetMenuText("LabelAddUserImage"));
                    mnu_addimage.Tag = "AddPersonalImage";
                    mnu_addimage.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_addimage);
                }
                else
                {
                    ItemsFromDB(conn, popupnode, popupnode.ObjectCategory, popupnode.ObjectCatType, popupnode.NodeLevel);
                }
            }
            else if (s_nodetype == "JPFORM")
            {
                ToolStripMenuItem mnu_JobTemplate = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewTemp"));
                mnu_JobTemplate.Tag = "New_JobTemp";
                mnu_JobTemplate.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_JobTemplate);
            }
            else if (s_nodetype == "UTSTYR")
            {
                // UTSTYR, INDIVID, KOMP_LAG and LINDIVID nodes take their menus entirely from the
                // table, keyed by the node's own category, type and level.
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "FOLDER")
            {
                // FOLDER nodes outside JPFORM get no items from this branch.
                if (popupnode.ObjectCategory == "JPFORM")
                {
                    JobPlanFolderItems();

                }
            }

            else if (s_nodetype == "INDIVID")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "KOMP_LAG")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "LINDIVID")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "LEV")
            {
                // Suppliers pass "DUMMY", which matters only because it is not "ROTNODE".
                // ProjectItems is given an empty string for the same reason.
                SupplierItems("DUMMY");
            }
            else if (s_nodetype == "PROSJ")
            {
                ProjectItems("");
            }
            else if (s_nodetype == "DOC" || s_nodetype == "DOC_VARIANT")
            {
                // ObjectCatType2 decides between the image and document menus for both DOC and
                // DOC_VARIANT. ImageItems then checks NodeType again to cut a variant down to
                // delete.
                if (popupnode.ObjectCatType2 == "BILDE" || popupnode.ObjectCatType2 == "BILDESERIE")
                {
                    ImageItems();
                }
                else
                {
                    DocumentItems(popupnode.ObjectCatType2);
                }
            }
            else if (s_nodetype == "DEFECT")
            {
                // The built-in entries are added first and the table rows after them. ItemsFromDB
                // adds a separator only for a row whose startgruppe is "J".
                DefectItems();
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "NONCONF")
            {
                NonConfItems();
                ItemsFromDB(conn, popupnode);
            }
            else if (s_nodetype == "ESTIMATEDJOB" || s_nodetype == "WORKORDER" || s_nodetype == "ORDER" ||
                     s_nodetype == "JOBBSPES" || s_nodetype == "HISTORY")
            {
                // Jobs in category M_A get the template menu whatever their node type.
                if (popupnode.ObjectCategory == "M_A")
                {
                    JobTemplateItems();

                }
                else
                {
                    // PRKSKJ work orders take their menu from the table instead of the fixed work
                    // order menu.
                    if (popupnode.ObjectCatType != "PRKSKJ")
                    {
                        WorkOrderItems();
                    }
                    else
                    {
                        ItemsFromDB(conn, popupnode);
                    }
                }
            }
            else if (s_nodetype == "USERQUERY")
            {
                // User queries listed under the query list get the query actions. Everything else
                // uses a throwaway node with category "KODE" and the list type as its variant, so
                // the table entries are chosen per list.
                if (popupnode.ParentNodeCode != "10" &&
                    popupnode.FromListType == "BRUKERSPORRINGER")
                {
                    UserQueryItems();
                }
                else
                {
                    cNodeType randomnode = new cNodeType();
                    randomnode.ObjectCategory = "KODE";
                    randomnode.ObjectCatType = popupnode.FromListType;
                    // randomnode has only its category and type set. ItemsFromDB uses whatever
                    // NodeLevel a new cNodeType holds as the level, and the list type as the
                    // variant.
                    ItemsFromDB(conn, randomnode);

                }
            }
            else if (s_nodetype == "BRUKERE")
            {
                // For BRUKERE nodes, the ObjectCategory, such as "B" or "BRUKERE", chooses between
                // the single-user menu and the container menu.
                UserItems(popupnode.ObjectCategory);
            }
            else
            {
                // Any node type not handled above falls back to the table menu for the node's own
                // category, type and level.
                ItemsFromDB(conn, popupnode);
            }

            // In debug mode the setup entry is appended, with a separator only when other items
            // exist.
            if (cStartData.JTDebug == "J")
            {
                if (this.Items.Count > 0)
                {
                    ToolStripSeparator mnu_separator = new ToolStripSeparator();
                    Items.Add(mnu_separator); 
                }
                ToolStripMenuItem mnu_isysetup = new ToolStripMenuItem(cJTApplicationText.GetMenuText("ISYShowSetup"));
                mnu_isysetup.Tag = "ISYShowSetup";
                mnu_isysetup.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_isysetup);
            }
        }

        /// <summary>
        /// Menu for a user query: show on home and remove from home, edit, and delete. The texts
        /// come from GetUserMessage rather than GetMenuText.
        /// </summary>
        private void UserQueryItems()
        {
            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowOnHome"));
            mnu_item1.Tag = "ShowAsShortcut";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRemFromHome"));
            mnu_item1.Tag = "RemoveFromShortcut";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MEditQuery"));
            mnu_item1.Tag = "EditQuery";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteUserQuery"));
            mnu_item1.Tag = "Delete";
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
        }

        /// <summary>
        /// s_mode "ROTNODE" marks the project root. Any other value builds the full project menu.
        /// </summary>
        private void ProjectItems(string s_mode)
        {
            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

            ToolStripMenuItem mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewProject"));
            mnu_item3.Tag = "New_Project";
            mnu_item3.Click += new EventHandler(this.CallMenuEvent);
            mnu_item2.DropDownItems.Add(mnu_item3);

            this.Items.Add(mnu_item2);

            // The root node offers only New. Delete and properties need a real project.
            if (s_mode != "ROTNODE")
            {
                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                mnu_item1.Tag = "Delete";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_prop.Tag = "Get";
                mnu_prop.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_prop);

                mnu_item1 = null;
            }
        }

        private void SupplierItems(string s_mode)
        {
            ToolStripMenuItem mnu_item1 = null;
            ToolStripSeparator mnu_separator = null;

            ToolStripMenuItem mnu_item2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

            ToolStripMenuItem mnu_item3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewSupplier"));
            mnu_item3.Tag = "New_Supplier";
            mnu_item3.Click += new EventHandler(this.CallMenuEvent);
            mnu_item2.DropDownItems.Add(mnu_item3);

            this.Items.Add(mnu_item2);

            // The supplier root offers only "new supplier". Real suppliers also get
            // non-conformity, delete and properties.
            if (s_mode != "ROTNODE")
            {
                ToolStripMenuItem mnu_item3b = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNonConf"));
                mnu_item3b.Tag = "New_NonConf";
                mnu_item3b.Click += new EventHandler(this.CallMenuEvent);
                mnu_item2.DropDownItems.Add(mnu_item3b);

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                mnu_item1.Tag = "Delete";
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_separator = new ToolStripSeparator();
                this.Items.Add(mnu_separator);
                mnu_separator = null;

                ToolStripMenuItem mnu_prop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                mnu_prop.Tag = "Get";
                mnu_prop.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_prop);

                mnu_item1 = null;
            }

        }

        /// <summary>
        /// Menu for jobs in category M_A: delete, the document and image relation entries, then
        /// properties. There are no status checks, and delete has no privilege check.
        /// </summary>
        private void JobTemplateItems()
        {
            ToolStripMenuItem mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMDelete"));
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            mnu_item1.Tag = "Delete";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            ToolStripSeparator mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            if (cStartData.CheckModule("IDAINT"))
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                mnu_item1.Tag = "NewRel_DocFromIDA";
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                if (cStartData.IDAINTAdvanced)
                {
                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                    mnu_item1.Tag = "NewRel_Doc";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;

                    mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                    mnu_item1.Tag = "NewRel_DocFromDB";
                    mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                    this.Items.Add(mnu_item1);
                    mnu_item1 = null;
                }
            }
            else
            {
                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                mnu_item1.Tag = "NewRel_Doc";
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;

                mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                mnu_item1.Tag = "NewRel_DocFromDB";
                mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                mnu_item1.Click += new EventHandler(this.CallMenuEvent);
                this.Items.Add(mnu_item1);
                mnu_item1 = null;
            }

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRel"));
            mnu_item1.Tag = "NewRel_Image";
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
            mnu_item1.Tag = "NewRel_ImageFromDB";
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;

            mnu_separator = new ToolStripSeparator();
            this.Items.Add(mnu_separator);
            mnu_separator = null;

            mnu_item1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            mnu_item1.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            mnu_item1.Tag = "Get";
            mnu_item1.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnu_item1);
            mnu_item1 = null;
        }


        /// <summary>
        /// stype is read one character per position: cut, copy, paste. It needs at least three
        /// characters, and the fourth is not read. Example: "NNYN" disables cut and copy and
        /// enables paste. Paste is also enabled whenever spaste is "Y". The items are kept in
        /// fields so SetPaste can change the last paste item built.
        /// </summary>
        private void CutCopyPaste(string stype)
        {
            // Each call starts its group with a separator unless the menu is empty, so callers do
            // not add one of their own before it.
            if (this.Items.Count > 0)
            {
                ToolStripSeparator mnu_separator1 = new ToolStripSeparator();
                Items.Add(mnu_separator1); 
            }

            // New items are made on each call and the fields are overwritten, so SetPaste affects
            // only the group built last.
            mnu_cut = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCut"));
            mnu_cut.ImageIndex = cJTIconLists.GetMenuIconIndex("Cut");
            mnu_cut.Tag = "Cut";
            mnu_cut.Click += new EventHandler(this.CallMenuEvent);

            mnu_copy = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopy"));
            mnu_copy.ImageIndex = cJTIconLists.GetMenuIconIndex("Copy");
            mnu_copy.Tag = "Copy";
            mnu_copy.Click += new EventHandler(this.CallMenuEvent);

            mnu_paste = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPaste"));
            mnu_paste.ImageIndex = cJTIconLists.GetMenuIconIndex("Paste");
            mnu_paste.Tag = "Paste";
            mnu_paste.Click += new EventHandler(this.CallMenuEvent);

            // The paste shortcut item always starts disabled and carries the same "Paste" tag as
            // plain paste.
            mnu_paste_shortcut = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPasteShortcut"));
            mnu_paste_shortcut.Tag = "Paste";
            mnu_paste_shortcut.Enabled = false;
            mnu_paste_shortcut.Click += new EventHandler(this.CallMenuEvent);


            if (stype.Substring(0, 1) == "Y")
            {
                mnu_cut.Enabled = true;
            }
            else
            {
                mnu_cut.Enabled = false;
            }

            if (stype.Substring(1, 1) == "Y")
            {
                mnu_copy.Enabled = true;
            }
            else
            {
                mnu_copy.Enabled = false;
            }

            // Example: "NN" + spaste + "N" gives "NNNN" when spaste is "N", leaving all three
            // disabled. When spaste is "Y" it gives "NNYN", and both tests here enable paste.
            if (stype.Substring(2, 1) == "Y" || spaste == "Y")
            {
                mnu_paste.Enabled = true;
            }
            else
            {
                mnu_paste.Enabled = false;
            }

            // The order is fixed: cut, copy, paste, then paste shortcut.
            this.Items.Add(mnu_cut);
            this.Items.Add(mnu_copy);
            this.Items.Add(mnu_paste);
            this.Items.Add(mnu_paste_shortcut);
        }

        /// <summary>
        /// Appends one entry that sends "AddGroupFooter" to the owner, with a separator first when
        /// the menu already has items. It reads no node and no table rows.
        /// </summary>
        public void AddGroupFooterStart()
        {
            if (this.Items.Count > 0)
            {
                ToolStripSeparator mnu_separator1 = new ToolStripSeparator();
                Items.Add(mnu_separator1); 
            }

            ToolStripMenuItem mnuEventItem = new ToolStripMenuItem(cJTApplicationText.GetMenuText("AddGroupFooter"));
            mnuEventItem.Tag = "AddGroupFooter";
            mnuEventItem.Click += new EventHandler(this.CallMenuEvent);
            this.Items.Add(mnuEventItem);
        }

        /// <summary>
        /// Passes the clicked item's Tag, as a string, to the owner. The owner must implement
        /// IJTHasPopUp. If it does not, or if it was never set, the failure is shown as a message
        /// rather than thrown. For table items the Tag is a cJTMenuEvent, and its ToString result
        /// is what gets passed.
        /// </summary>
        private void CallMenuEvent(object sender, EventArgs e)
        {
            try
            {
                ((IJTHasPopUp)ownerobj).ViewJTItem(((ToolStripMenuItem)sender).Tag.ToString());
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// The paste item exists only after CutCopyPaste has run for this menu. Before that,
        /// mnu_paste is null.
        /// </summary>
        public void SetPaste(bool s_prop)
        {
            this.mnu_paste.Enabled = s_prop;
        }

        /// <summary>
        /// Each drag-and-drop handler passes a fixed action word and the active connection to
        /// cDragDrop. None of them uses ownerobj, so these items work in menus built without an
        /// owner.
        /// </summary>
        private void DragAndDrop_Copy(object sender, EventArgs e)
        {
            cDragDrop.DragAndDrop(cActiveConn.ActiveConn, "Copy");
        }
        private void DragAndDrop_Move(object sender, EventArgs e)
        {
            cDragDrop.DragAndDrop(cActiveConn.ActiveConn, "Move");
        }
        private void DragAndDrop_Link(object sender, EventArgs e)
        {
            cDragDrop.DragAndDrop(cActiveConn.ActiveConn, "Link");
        }
        private void DragAndDrop_Cancel(object sender, EventArgs e)
        {
            cDragDrop.DragAndDrop(cActiveConn.ActiveConn, "Cancel");
        }

        /// <summary>
        /// Drops the owner reference and (not on the finalizer's thread, where Mono's menus can't be
        /// cleared) the items before the base dispose, so a disposed menu no longer calls its owner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ownerobj = null;
            if (disposing)
                this.Items.Clear();
            base.Dispose(disposing);
        }
    }


}
