/*
 * Builds the right-click menus for tree and list nodes, and the small menus shown after a
 * drag-and-drop. The drop constructor and InitMenu create the drag menus. UpdatePUMenu stores the
 * node, list type and read-only flag, clears the items and calls PopupMenuItems. PopupMenuItems
 * picks either a hard-coded builder or ItemsFromDB, which turns jtmenyelementer rows (fetched by
 * GetMenuFromDB, with variant and level fallback) into items. The builders share the stored fields
 * and spaste, so those must be set before building. Each click sends the item's Tag through
 * CallMenuEvent to the owner, and drag entries call cDragDrop.
 */
using System;
using System.Windows.Forms;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Context menu whose entries depend on the selected node, the list type, user rights, licensed
    /// modules and menu rows in jtmenyelementer. Clicks on normal entries go to the owner through
    /// IJTHasPopUp.ViewJTItem. Drag-and-drop entries go to cDragDrop.
    /// </summary>
    public class cJTPopupMenu : ContextMenuStrip, IDisposable
    {
        private object ownerobj;
        /// <summary>
        /// These four fields are replaced each time CutCopyPaste runs. If one menu gets two
        /// clipboard blocks, they refer to the last one. Clearing Items removes the entries from
        /// the menu, but these fields still hold them until the next CutCopyPaste call.
        /// </summary>
        private ToolStripMenuItem mnu_cut;
        private ToolStripMenuItem mnu_copy;
        private ToolStripMenuItem mnu_paste;
        private ToolStripMenuItem mnu_paste_shortcut;
        /// <summary>
        /// Holds the node the menu was last built for, or null when UpdatePUMenu got none.
        /// ImageItems, IndividItems, DefectItems, NonConfItems and WorkOrderItems read it directly,
        /// without a null check, so they depend on PopupMenuItems reaching them with a node
        /// present.
        /// </summary>
        private cNodeType popupnode = null;
        /// <summary>
        /// Set by UpdatePUMenu. PopupMenuItems uses it as the routing key when no node is selected.
        /// DocumentItems and ImageItems compare it with list names such as DOCREL_U, IMGREL_U, DQ,
        /// IQ and IMG_UALL to leave out or disable entries.
        /// </summary>
        private string s_listtype;
        /// <summary>
        /// When true, DocumentItems, ImageItems and ImageFolderItems skip their delete,
        /// remove-from-folder and rename entries. Other builders do not read this flag, so their
        /// delete entries are not affected by it.
        /// </summary>
        private bool b_readonly;
        public event EventHandler jtpopupmenuclicked;
        /// <summary>
        /// Set to "Y" by PopupMenuItems when the clipboard holds nodes. Every CutCopyPaste call
        /// then enables Paste, whatever its own paste flag says.
        /// </summary>
        private string spaste = "N";
        /// <summary>
        /// Unlike the other constructors, this one does not run InitMenu. ImageList stays unset, so
        /// ImageIndex values set on items added later have no image list to draw from, and no owner
        /// is stored for CallMenuEvent.
        /// </summary>
        public cJTPopupMenu()
        {

        }
        /// <summary>
        /// Menu shown after a drop. Dropping a job template ("JOBBSPES" node of category M_A or
        /// PTASK) on equipment (category U) offers to create a work order. Dropping a folder source
        /// gives the folder variant. Any other drop gets the plain copy/move/shortcut choices.
        /// </summary>
        public cJTPopupMenu(cNodeType putonode, cNodeType pufromnode, string s_event)
        {
            // The NewJob menu is chosen only when all three tests hold: target category U, source
            // category M_A or PTASK, and source NodeType JOBBSPES. For example, a JOBBSPES node of
            // category PTASK dropped on category U gets NewJob. The same node dropped on category
            // M falls through to the generic checks below and gets the plain drag menu.
            if (putonode.ObjectCategory == "U")
            {
                if (pufromnode.ObjectCategory == "M_A" ||
                    pufromnode.ObjectCategory == "PTASK")
                {
                    if (pufromnode.NodeType == "JOBBSPES")
                    {
                        // The return keeps the folder test and the generic fallback below from
                        // adding a second set of items to the same menu. Each drop menu is built
                        // by exactly one InitMenu call.
                        InitMenu("NewJob");
                        return;
                    }
                }
            }

            // Folder sources only allow a move, so InitMenu disables Copy and Shortcut for
            // "DragDropFolder".
            if (pufromnode.ObjectCategory == "M" ||
                pufromnode.ObjectCategory == "MD" ||
                pufromnode.ObjectCategory == "MDM" ||
                pufromnode.ObjectCategory == "AVDM" ||
                pufromnode.ObjectCategory == "AVDMD")
            {
                InitMenu("DragDropFolder");
                return;
            }

            // Every source category not listed above reaches this line, including U and the
            // job-template categories whose drop target is not U. All three drag actions stay
            // enabled in that case.
            InitMenu("DragDrop");
        }
        /// <summary>
        /// The owner receives every CallMenuEvent click, so it has to implement IJTHasPopUp. A menu
        /// built without an owner reports a failure message when an entry is clicked.
        /// </summary>
        public cJTPopupMenu(string stype, object owner) : this(stype)
        {
            // The chained constructor builds the items first. The owner is only read when a click
            // arrives, so assigning it after InitMenu is enough for every CallMenuEvent item in
            // the menu.
            this.ownerobj = owner;
        }
        public cJTPopupMenu(string stype)
        {
            // Any stype other than DragDrop, DragDropFolder or NewJob leaves a single separator in
            // the menu. Items.Count therefore starts at 1, and the Add...Menu methods will put
            // another separator before their rows unless ShowEditMenu or UpdatePUMenu clears the
            // menu first.
            InitMenu(stype);
        }
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }
        private void InitMenu(string stype)
        {
            // The image list is attached before any item is built, so every ImageIndex from
            // cJTIconLists.GetMenuIconIndex refers to cJTIconLists.MenuIcons for this menu.
            this.ImageList = cJTIconLists.MenuIcons;

            // Both drag variants share one layout: Copy, Move, Shortcut, a separator, then Cancel.
            // The folder variant differs only in the two entries it disables afterwards, so the
            // positions of the entries are the same in both.
            if (stype == "DragDrop" || stype == "DragDropFolder")
            {
                // Only the copy entry gets an icon. Move, Shortcut and Cancel are text-only.
                ToolStripMenuItem mnu_dragncopy = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopy"));
                mnu_dragncopy.ImageIndex = cJTIconLists.GetMenuIconIndex("Copy");
                // The drag handlers bypass CallMenuEvent and the owner. Each one calls
                // cDragDrop.DragAndDrop directly with its action name, so these entries work on a
                // menu built without an owner.
                mnu_dragncopy.Click += new EventHandler(DragAndDrop_Copy);

                ToolStripMenuItem mnu_dragnmove = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MMove"));
                mnu_dragnmove.Click += new EventHandler(DragAndDrop_Move);

                ToolStripMenuItem mnu_draglink = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MShortcut"));
                mnu_draglink.Click += new EventHandler(DragAndDrop_Link);

                // Cancel goes through cDragDrop like the other three actions, with the action name
                // "Cancel", instead of simply closing the menu.
                ToolStripMenuItem mnu_cancel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCancel"));
                mnu_cancel.Click += new EventHandler(DragAndDrop_Cancel);

                if (stype == "DragDropFolder")
                {
                    mnu_dragncopy.Enabled = false;
                    mnu_draglink.Enabled = false;
                }

                this.Items.Add(mnu_dragncopy);
                this.Items.Add(mnu_dragnmove);
                this.Items.Add(mnu_draglink);
                this.Items.Add(new ToolStripSeparator());
                this.Items.Add(mnu_cancel);

                // Returning here keeps the separator at the end of InitMenu from being added after
                // Cancel.
                return;
            }

            // The NewJob menu mixes the two click routes. Its two create entries send their Tag
            // strings, DragDropNewJob and DragDropNewJobEdit, to the owner through CallMenuEvent,
            // while its Cancel entry goes to cDragDrop.
            if (stype == "NewJob")
            {
                ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMNewWorkOrder"));
                ppnew.Tag = "DragDropNewJob";
                ppnew.Click += new EventHandler(CallMenuEvent);

                ToolStripMenuItem ppnewedit = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCreateAndEdit"));
                ppnewedit.Tag = "DragDropNewJobEdit";
                ppnewedit.Click += new EventHandler(CallMenuEvent);

                // This is a menu item with the text "-", not a ToolStripSeparator.
                ToolStripMenuItem line = new ToolStripMenuItem("-");

                ToolStripMenuItem ppcancel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCancel"));
                ppcancel.Click += new EventHandler(DragAndDrop_Cancel);

                this.Items.Add(ppnew);
                this.Items.Add(ppnewedit);
                this.Items.Add(line);

                this.Items.Add(ppcancel);

                return;
            }

            ToolStripSeparator mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
        }

        /// <summary>
        /// Always empties the menu first. Only the "EDIT" list mode adds rows. Any other mode
        /// leaves the menu empty.
        /// </summary>
        public void ShowEditMenu(DatabaseHandler conn, string s_listmode)
        {
            // Clearing first removes the items of every earlier build, including any clipboard
            // block. A list mode other than EDIT therefore ends with an empty menu.
            this.Items.Clear();

            if (s_listmode == "EDIT")
            {
                // No node is passed, so ItemsFromDB leaves the node category as "" and the
                // physical flag as "N", and any rows reached through OTHERMENU see no node either.
                // Starting at level 1 means the fallback can only retry the STD variant, never a
                // lower level.
                ItemsFromDB(conn, null, "LISTEDIT", "EDIT", 1);
            }
        }
        /// <summary>
        /// The separator is added only when entries already exist, so a menu never starts with a
        /// separator. The same rule holds for the window and home menus below.
        /// </summary>
        public void AddPrintMenu(DatabaseHandler conn, string s_listmode)
        {
            if (this.Items.Count > 0)
            {
                ToolStripSeparator emnu2 = new ToolStripSeparator();
                this.Items.Add(emnu2);
            }

            // The PRINT rows use the same LISTEDIT category as the edit menu. If no PRINT rows
            // exist, the fallback in GetMenuFromDB loads LISTEDIT STD at level 1, so those
            // standard rows are appended in place of nothing.
            ItemsFromDB(conn, null, "LISTEDIT", "PRINT", 1);
        }
        public void AddWindowMenu(DatabaseHandler conn, string s_listmode)
        {
            if (this.Items.Count > 0)
            {
                ToolStripSeparator emnu2 = new ToolStripSeparator();
                this.Items.Add(emnu2);
            }

            // Same pattern as the print menu, with variant WINDOW. The separator test above looks
            // at the whole menu, so it also separates these rows from edit or print rows added
            // earlier.
            ItemsFromDB(conn, null, "LISTEDIT", "WINDOW", 1);
        }
        public void AddHomeMenu(DatabaseHandler conn, string s_listmode, string s_listtype)
        {
            if (this.Items.Count > 0)
            {
                ToolStripSeparator emnu2 = new ToolStripSeparator();
                this.Items.Add(emnu2);
            }

            // Standard HOME rows are appended first. Like the other LISTEDIT variants, a missing
            // HOME setup falls back to LISTEDIT STD at level 1.
            ItemsFromDB(conn, null, "LISTEDIT", "HOME", 1);

            // User-defined home lists get the extra "HOMEUSERDEF" rows after the standard "HOME"
            // rows.
            if (s_listtype == "HomeUserDefined")
            {
                // No separator is put between the HOME and HOMEUSERDEF rows. A row with
                // startgruppe "J" at the start of HOMEUSERDEF is what adds one.
                ItemsFromDB(conn, null, "LISTEDIT", "HOMEUSERDEF", 1);
            }
        }
        /// <summary>
        /// Rebuilds the whole menu for a node.
        /// </summary>
        public void UpdatePUMenu(DatabaseHandler conn, cNodeType punode, bool breadonly, string listtype)
        {
            // An image-variant list with nothing selected only offers to save a new variant.
            if (listtype == "IMG_VAR" && punode == null)
            {
                // This branch returns before the common Items.Clear further down, so it has to
                // clear the menu itself.
                this.Items.Clear();

                // On this path popupnode, s_listtype and b_readonly are not updated, so they keep
                // the values of the previous build. The single entry sends the plain string
                // AddNewImageVar to the owner.
                ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveImageVariant"));
                ppnew.Tag = "AddNewImageVar";
                ppnew.Click += new EventHandler(CallMenuEvent);

                this.Items.Add(ppnew);

                return;
            }

            // An image series with nothing selected gets an empty menu.
            if (listtype == "BILDESERIE" && punode == null)
            {
                this.Items.Clear();
                return;
            }

            // Read-only mode and list type must be stored before PopupMenuItems runs, because the
            // document and image builders read these fields to decide on delete and cut/copy/paste
            // entries.
            this.b_readonly = breadonly;
            this.s_listtype = listtype;

            // popupnode may be null here for any list type other than IMG_VAR and BILDESERIE.
            // PopupMenuItems then routes on s_listtype instead of NodeType.
            this.popupnode = punode;

            // The menu is cleared after the fields are stored and before building starts. Each
            // call therefore rebuilds from nothing and never appends to the menu of an earlier
            // node.
            this.Items.Clear();

            PopupMenuItems(conn);
        }
        /// <summary>
        /// Loads the popup menu rows for a category, variant and level into ds, ordered by
        /// sortering. Database errors are shown to the user and not rethrown, so callers may get ds
        /// with no rows.
        /// </summary>
        private void GetMenuFromDB(DatabaseHandler conn, ref DataSet ds, string s_c, string s_var, int i_lev)
        {
            // sok holds the status text returned by the database handler. Any value other than
            // "OK" is turned into a DatabaseException and reported by the catch below.
            string sok = "OK";
            try
            {
                // These are working copies. s_varint takes the STD default, while s_var keeps the
                // caller's value, which the fallback test later compares with PROGROUP.
                string s_varint = s_var;
                string s_catint = s_c;

                // A null or empty variant means "STD".
                if (s_var == null || s_var.Length == 0) { s_varint = "STD"; }

                string s_p_var = s_varint;

                // This is the category filter. The project variant below puts its or-clause in
                // parentheses, so it still combines correctly with the and-conditions around it in
                // the where clause.
                string s_cat = "kategori = '" + SqlQuote(s_catint) + "'";

                // Project categories also pick up the shared "PROFELLES" rows.
                if (s_catint == "PRO"
                    || s_catint == "PROBLD"
                    || s_catint == "PROBLDFLOOR"
                    || s_catint == "PROBLDFLAT"
                    || s_catint == "PROBLDZONE"
                    || s_catint == "PROBLDROM")
                {
                    // Rows of the requested project category and shared PROFELLES rows come back
                    // in one result set and are sorted together by sortering. That interleaves
                    // them, so neither group is guaranteed to come first.
                    s_cat = "(kategori = '" + SqlQuote(s_catint) + "' or kategori = 'PROFELLES')";
                }

                // The prompt column is picked by language suffix. brukerid '%' rows apply to every
                // user, and rows with the user's own id are added to them.
                sok = conn.GetDataSet(ds, "jtmenyelementer", "select kategori, variant, nivaa, ledetekst_" + cStartData.LangSuffix
                    + ", hendelse, ikon, navn, tilhorer, type, startgruppe, modul, kommando from jtmenyelementer " +
                    "where (menytype = 'POPUP' or menytype = 'POPUPANDTOOLBAR') " +
                    "and brukerid in ('%','" + SqlQuote(cStartData.JTUser) + "') " +
                    "and " + s_cat +
                    " and variant = '" + SqlQuote(s_p_var) + "' " +
                    "and nivaa = " + i_lev.ToString() + " " +
                    "order by sortering");

                // A non-OK status jumps to the catch before the row count is checked, so no
                // fallback is tried after a query error.
                if (sok != "OK") { throw new DatabaseException(sok); }

                // Fallback order when nothing matches. A specific variant is retried as "STD" at
                // the same level. "STD" (or "PROGROUP", which skips the STD retry) steps down one
                // level at a time, stopping at level 1. For example, variant AREA at level 3 tries
                // AREA/3, then STD/3, STD/2 and STD/1.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    // PROGROUP is tested against the original s_var. A PROGROUP request with no
                    // rows therefore goes straight to the level step-down and keeps its own
                    // variant: PROGROUP/3 tries PROGROUP/2 and then PROGROUP/1, never STD. A null
                    // variant becomes STD and steps down the same way.
                    if (s_p_var != "STD" && s_var != "PROGROUP")
                    {
                        GetMenuFromDB(conn, ref ds, s_catint, "STD", i_lev);
                    }
                    else
                    {
                        // Level 1 is the floor. A request at level 0 or below runs a single query
                        // and stops, even when it finds nothing.
                        if (i_lev > 1)
                        {
                            GetMenuFromDB(conn, ref ds, s_catint, s_p_var, i_lev - 1);
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// Uses the node's own category, variant (ObjectCatType) and level. popupnode must not be
        /// null here.
        /// </summary>
        private void ItemsFromDB(DatabaseHandler conn, cNodeType popupnode)
        {
            ItemsFromDB(conn, popupnode, popupnode.ObjectCategory, popupnode.ObjectCatType, popupnode.NodeLevel);
        }
        /// <summary>
        /// Turns menu rows into items. Row types are: MENYELEMENT (a clickable item), MENY (a
        /// submenu header), CCP (the cut/copy/paste block) and OTHERMENU (include rows from another
        /// category/variant/level).
        /// </summary>
        private void ItemsFromDB(DatabaseHandler conn, cNodeType popupnode, string s_cat_in, string s_var, int i_lev)
        {
            // s_cat is a copy of s_cat_in. The PRO prefix tests below read s_cat, and OTHERMENU
            // parsing starts again from s_cat_in.
            string s_cat = s_cat_in;

            string s_nodecat = "";
            string s_physeq = "N";

            try
            {
                // Node category and physical-equipment flag feed the level rules below. With no
                // node they stay "" and "N".
                if (popupnode != null) { s_nodecat = popupnode.ObjectCategory; s_physeq = popupnode.IsPhysicalEquipment.ToUpper(); }

                // Each call gets its own DataSet. A nested OTHERMENU call reads its own rows and
                // leaves the table this loop is walking untouched.
                DataSet ds = new DataSet();
                GetMenuFromDB(conn, ref ds, s_cat, s_var, i_lev);

                // When no rows remain after all fallbacks, nothing is added, and the menu keeps
                // whatever earlier builders or calls put into it.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // s_tilhorer and ppmenu track the latest MENY header, and only within this
                    // call. A nested OTHERMENU call starts with its own empty pair, so included
                    // rows cannot attach to headers of the menu that includes them.
                    string s_tilhorer = "";
                    ToolStripMenuItem ppmenu = null;

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Two independent filters, the licence check and the accounting-setup
                        // check, can each set b_skip. A skipped MENY header is not added and does
                        // not become the current parent, so its children are dropped too, because
                        // s_tilhorer still names the previous header.
                        bool b_skip = false;

                        // Rows tied to a module are shown only when that module is licensed.
                        if (dr["modul"].ToString().Length > 0)
                        {
                            if (!cStartData.CheckModule(dr["modul"].ToString())) { b_skip = true; }
                        }

                        if (!b_skip)
                        {
                            // With this accounting setup, rows that create defects, history, job
                            // specs, non-conformances, orders or work orders, and rows named
                            // "adv", are hidden on AREA and EQUIPGROUP nodes.
                            if (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK")
                            {
                                // The test uses the variant passed in, not the node's own type. A
                                // menu included through OTHERMENU with variant AREA or EQUIPGROUP
                                // is therefore filtered in the same way.
                                if (s_var == "AREA" || s_var == "EQUIPGROUP")
                                {
                                    string s_event_temp = dr["hendelse"].ToString();
                                    string s_navn_temp = dr["navn"].ToString();
                                    // New_JobSpec is matched as a substring, so any event that
                                    // contains it is hidden. The other events must match exactly,
                                    // and "adv" is compared with the row's navn, not with its
                                    // event.
                                    if (s_event_temp == "New_Defect"
                                        || s_event_temp == "New_History"
                                        || s_event_temp.IndexOf("New_JobSpec") > -1
                                        || s_event_temp == "New_NonConf"
                                        || s_event_temp == "New_Order"
                                        || s_event_temp == "New_WorkOrder"
                                        || s_navn_temp == "adv")
                                    {
                                        b_skip = true;
                                    }
                                }
                            }
                        }

                        if (!b_skip)
                        {
                            // The prompt column name uses the same language suffix as the select
                            // list in GetMenuFromDB, so the row always has this column.
                            string s_ledetekst = dr["ledetekst_" + cStartData.LangSuffix].ToString();
                            // s_event is a working copy of hendelse. The New_Equip rule may
                            // rewrite it, and the following rule tests read this copy.
                            string s_event = dr["hendelse"].ToString();
                            // The event is created from the row here, but s_event may be rewritten
                            // below. The rewrite is copied into the event only if the item is
                            // actually shown.
                            cJTMenuEvent oMenuEvent = new cJTMenuEvent(dr["hendelse"].ToString(), dr["kommando"].ToString());

                            // Only MENYELEMENT rows go through the level and rights rules. MENY,
                            // CCP and OTHERMENU rows are used without them, and a row with any
                            // other type value adds nothing.
                            if (dr["type"].ToString() == "MENYELEMENT")
                            {
                                // b_spec_i_lev decides whether the item is shown. It starts true,
                                // and each event-specific rule can only turn it off.
                                bool b_spec_i_lev = true;
                                // Read once for each clickable row. The EBA and TFM rules and the
                                // New_Equip rewrite compare it with "E".
                                string s_spec_Jtext = cStartData.GetJTParameter("ISYParentColumns");

                                // New area is offered only when the next level is not already an
                                // area, and only under the code plan's level rules. The next level
                                // is i_lev + 1, with a minimum of 1.
                                if (s_event == "New_EquipArea")
                                {
                                    string s_new_i_lev = (i_lev + 1).ToString();
                                    if (i_lev < 1) { s_new_i_lev = "1"; }
                                    // EquipLevelObjType gets the node's category and the next
                                    // level as text. If it reports AREA, the item is hidden at
                                    // once and no code-plan rule is looked at.
                                    if (cCommonSQL.EquipLevelObjType(conn, s_nodecat, s_new_i_lev) == "AREA")
                                    {
                                        b_spec_i_lev = false;
                                    }
                                    else
                                    {
                                        // Code plans are matched by exact name. MIBEDEX hides the
                                        // item on physical equipment ("J") and on the deepest
                                        // level, EBL on the last six levels, EBA below level 0 and
                                        // TFM below level 2. Any plan not listed hides it
                                        // completely.
                                        if (cStartData.CodePlanName == "MIBEDEX")
                                        {
                                            if (s_physeq == "J") { b_spec_i_lev = false; }

                                            // No new child on the deepest level. For example, with
                                            // 8 levels, level 8 and above is hidden.
                                            if (i_lev > cStartData.NoOfEquipLevels - 1) { b_spec_i_lev = false; }
                                        }
                                        else if (cStartData.CodePlanName == "EBL")
                                        {
                                            // Hidden when 6 or fewer levels remain below the node.
                                            // For example, with 10 levels, level 4 leaves 6 and is
                                            // hidden, while level 3 leaves 7 and is shown.
                                            if (cStartData.NoOfEquipLevels - i_lev <= 6) { b_spec_i_lev = false; }
                                        }
                                        else if (cStartData.CodePlanName == "EBA")
                                        {
                                            // EBA allows a new area only at level 0 or below.
                                            // Level 1 and deeper are hidden whatever the parameter
                                            // says.
                                            if (i_lev > 0)
                                            {
                                                b_spec_i_lev = false;
                                            }
                                            else
                                            {
                                                // At the top level the item is shown unless
                                                // parameter ISYParentColumns is "E". The TFM branch
                                                // applies the same rule up to level 2.
                                                b_spec_i_lev = (s_spec_Jtext != "E");
                                            }
                                        }
                                        else if (cStartData.CodePlanName == "TFM")
                                        {
                                            // Under TFM, levels 0, 1 and 2 follow the
                                            // ISYParentColumns rule. Level 3 and deeper hide the
                                            // entry.
                                            if (i_lev > 2)
                                            {
                                                b_spec_i_lev = false;
                                            }
                                            else
                                            {
                                                b_spec_i_lev = (s_spec_Jtext != "E");
                                            }
                                        }
                                        else
                                        {
                                            // An unknown code plan name, including an empty one,
                                            // hides the new-area entry.
                                            b_spec_i_lev = false;
                                        }
                                    }
                                }
                                else if (s_event == "New_EquipGroup" && !s_cat.StartsWith("PRO"))
                                {
                                    // This branch is reached only outside PRO categories. On a PRO
                                    // category, New_EquipGroup matches none of these branches and
                                    // stays visible. Here only MIBEDEX can show it, with the same
                                    // physical-equipment and depth limits as new area, and every
                                    // other plan hides it.
                                    if (cStartData.CodePlanName == "MIBEDEX")
                                    {
                                        if (s_physeq == "J") { b_spec_i_lev = false; }

                                        if (i_lev > cStartData.NoOfEquipLevels - 1) { b_spec_i_lev = false; }
                                    }
                                    else
                                    {
                                        b_spec_i_lev = false;
                                    }
                                }
                                else if (s_event == "ImportCadEquip")
                                {
                                    // CAD import is only allowed on the configured area level.
                                    if (i_lev != cStartData.AreaLevel) { b_spec_i_lev = false; }
                                }
                                else if (s_event == "New_DamPart")
                                {
                                    // Damage parts need the user to have maledata set (not
                                    // 'Ingen') or to be the database owner, and the node must be
                                    // physical equipment ("J").
                                    string stest = string.Empty;
                                    // stest starts empty. Any value other than ALLOW, for example
                                    // when no user row matches, counts as no rights, and only the
                                    // owner comparison can still allow the entry.
                                    conn.GetText("select 'ALLOW' from t11bruker where maledata <> 'Ingen' and maledata is not null and brukerid = '" + SqlQuote(cStartData.JTUser) + "'", ref stest);
                                    // User and owner are compared in upper case, so the owner test
                                    // ignores letter case, the same as in the other owner checks
                                    // in this class.
                                    if (stest != "ALLOW" && cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper())
                                    {
                                        b_spec_i_lev = false;
                                    }
                            
                                    // This test runs whatever the rights are, so even the database
                                    // owner gets no damage-part entry on a node that is not
                                    // physical equipment.
                                    if (s_physeq != "J") { b_spec_i_lev = false; }
                                }
                                else if (s_event == "ShowInMap")
                                {
                                    // Physical equipment only. With no node, s_physeq stays "N",
                                    // so the map entry is hidden on menus built without a node.
                                    if (s_physeq != "J") { b_spec_i_lev = false; }
                                }
                                else if (s_event == "New_Equip")
                                {
                                    // For non-project categories the prompt and the event come
                                    // from the object type of the next level. For example, a level
                                    // 0 node looks at level "1" and a level 3 node looks at level
                                    // "4".
                                    if(!s_cat.StartsWith("PRO"))
                                    {
                                        // The depth limit is applied first. The later branches can
                                        // only turn b_spec_i_lev off, so a node at the deepest
                                        // level stays hidden even though its prompt and event are
                                        // still worked out below.
                                        if (i_lev > cStartData.NoOfEquipLevels - 1) { b_spec_i_lev = false; }

                                        string s_new_i_lev = (i_lev + 1).ToString();
                                        if (i_lev < 1) { s_new_i_lev = "1"; }

                                        // The prompt from the menu row is replaced by the prompt
                                        // set up for the next equipment level, so the item text
                                        // comes from the level setup and not from ledetekst.
                                        s_ledetekst = cCommonSQL.EquipLevelPrompt(conn, s_nodecat, s_new_i_lev);
                                        // The object type of the next level chooses the event.
                                        // EQUIPGROUP, AREA and GROUP each map to their own event,
                                        // and any other type keeps New_Equip.
                                        string s_new_cat = cCommonSQL.EquipLevelObjType(conn, s_nodecat, s_new_i_lev);

                                        // The project test below uses the node's ObjectCatType,
                                        // not the menu category s_cat. With no node it is empty,
                                        // and that test is skipped.
                                        string s_cat_temp = popupnode != null ? popupnode.ObjectCatType : "";

                                        if (s_new_cat == "EQUIPGROUP")
                                        {
                                            // With ISYParentColumns set to "E", the
                                            // equipment-group and area variants are hidden, while
                                            // the GROUP variant and plain New_Equip stay visible.
                                            s_event = "New_EquipEquipGroup";
                                            if (s_spec_Jtext == "E") { b_spec_i_lev = false; }
                                        }
                                        else if (s_new_cat == "AREA")
                                        {
                                            s_event = "New_EquipArea";
                                            if (s_spec_Jtext == "E") { b_spec_i_lev = false; }

                                        }
                                        else if (s_new_cat == "GROUP")
                                        {                                            
                                            s_event = "New_EquipGroup";
                                        }
                                        // On project nodes only PROBLD keeps a "new equipment"
                                        // item, and it is turned into a new group. Other project
                                        // types hide it.
                                        if (s_cat_temp.StartsWith("PRO"))
                                        {
                                            // Every event still in play here starts with New_Equip
                                            // (New_Equip, New_EquipEquipGroup, New_EquipArea or
                                            // New_EquipGroup), so on a PROBLD node each one
                                            // becomes New_EquipGroup. Other PRO types hide the
                                            // item.
                                            if (s_cat_temp == "PROBLD" && s_event.StartsWith("New_Equip"))
                                            {
                                                s_event = "New_EquipGroup";
                                            }
                                            else
                                            {
                                                b_spec_i_lev = false;
                                            }
                                        }
                                    }
                                }
                                else if (s_event == "AddNewSystem")
                                {
                                    // This limit applies only when the row's own event starts with
                                    // "U". The item is then shown only between the area level and
                                    // the second-deepest level.
                                    if (oMenuEvent.s_event.StartsWith("U"))
                                    {
                                        // For example, with AreaLevel 2 and 8 equipment levels,
                                        // levels 2 to 7 show the entry, while level 1 and level 8
                                        // hide it.
                                        if (i_lev > cStartData.NoOfEquipLevels - 1 || i_lev < cStartData.AreaLevel)
                                        {
                                            b_spec_i_lev = false;
                                        }
                                    }
                                }

                                if (b_spec_i_lev)
                                {
                                    // The item is created only after every rule has passed, so a
                                    // blocked entry is left out of the menu instead of being shown
                                    // disabled.
                                    ToolStripMenuItem pp = new ToolStripMenuItem(s_ledetekst);
                                    if (oMenuEvent.s_event != s_event) { oMenuEvent.s_event = s_event; }
                                    // The Tag holds the cJTMenuEvent object itself. CallMenuEvent
                                    // sends Tag.ToString(), so that object's ToString decides
                                    // which text the owner receives.
                                    pp.Tag = oMenuEvent;
                                    pp.Click += new EventHandler(CallMenuEvent);
                                    // A row without an icon name keeps the default ImageIndex and
                                    // is shown without an icon.
                                    if (dr["ikon"].ToString().Length > 0)
                                    {
                                        pp.ImageIndex = cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString());
                                    }

                                    // Rows without a parent go on the top menu. A child row is
                                    // attached only when its parent equals the navn of the most
                                    // recent MENY row. Children that come before their parent, or
                                    // after another MENY row, are dropped, so sortering must put
                                    // children directly after their header.
                                    if (dr["tilhorer"].ToString().Length == 0)
                                    {
                                        // startgruppe "J" starts a new group with a separator.
                                        if (dr["startgruppe"].ToString() == "J")
                                        {
                                            // The separator is added even when this is the first
                                            // top-level item, so a first row with startgruppe "J"
                                            // opens the menu with a separator.
                                            ToolStripSeparator piline1 = new ToolStripSeparator();
                                            this.Items.Add(piline1);
                                        }
                                        this.Items.Add(pp);
                                    }
                                    else if (dr["tilhorer"].ToString() == s_tilhorer && ppmenu != null)
                                    {
                                        // Inside a submenu the separator goes into
                                        // ppmenu.DropDownItems, so startgruppe splits groups
                                        // inside a submenu as well as on the top level.
                                        if (dr["startgruppe"].ToString() == "J")
                                        {
                                            ToolStripSeparator piline2 = new ToolStripSeparator();
                                            ppmenu.DropDownItems.Add(piline2);
                                        }
                                        ppmenu.DropDownItems.Add(pp);
                                    }
                                }
                            }
                            else if (dr["type"].ToString() == "MENY")
                            {
                                // Headers are not checked by the level or rights rules and have no
                                // Click handler. They only hold the DropDownItems that later rows
                                // add.
                                ToolStripMenuItem pp = new ToolStripMenuItem(dr["ledetekst_" + cStartData.LangSuffix].ToString());
                                if (dr["ikon"].ToString().Length > 0)
                                {
                                    pp.ImageIndex = cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString());
                                }

                                if (dr["tilhorer"].ToString().Length == 0)
                                {
                                    if (dr["startgruppe"].ToString() == "J")
                                    {
                                        ToolStripSeparator piline1 = new ToolStripSeparator();
                                        this.Items.Add(piline1);
                                    }
                                    this.Items.Add(pp);
                                }
                                else if (dr["tilhorer"].ToString() == s_tilhorer && ppmenu != null)
                                {
                                    if (dr["startgruppe"].ToString() == "J")
                                    {
                                        ToolStripSeparator piline2 = new ToolStripSeparator();
                                        ppmenu.DropDownItems.Add(piline2);
                                    }
                                    // A MENY row with a parent is nested under the current header
                                    // and then, below, takes its place as ppmenu. Later children
                                    // of the outer header no longer match s_tilhorer and are
                                    // dropped.
                                    ppmenu.DropDownItems.Add(pp);
                                }

                                // This MENY becomes the parent for the rows that follow.
                                s_tilhorer = dr["navn"].ToString();
                                // A header that was not added, because its parent was not the
                                // current header, still becomes ppmenu. Its children are then
                                // collected into an item that does not appear in the menu.
                                ppmenu = pp;
                            }
                            else if (dr["type"].ToString() == "CCP")
                            {
                                // Cut and Copy are on. Paste depends on the clipboard.
                                CutCopyPaste("YY" + spaste + "N");
                            }
                            else if (dr["type"].ToString() == "OTHERMENU")
                            {
                                // hendelse has the form CATEGORY_VARIANT_LEVEL. Missing leading
                                // parts keep the current category and variant. A level that is not
                                // a number becomes 1. For example, "U_STD_2" gives U/STD/2, and
                                // "U_STD" gives U with the current variant and level 1.
                                string s_other_event = dr["hendelse"].ToString();
                                string s_cat_local = s_cat_in;
                                string s_var_local = s_var;
                                Int32 i_lev_local = i_lev;

                                // IndexOf finds the first underscore, so a category containing an
                                // underscore cannot be named here. For example, "COST_J_STD_1"
                                // reads category COST, variant J, and then "STD_1" fails to
                                // convert, so the level becomes 1.
                                if (s_other_event.IndexOf("_") > -1)
                                {
                                    s_cat_local = s_other_event.Substring(0, s_other_event.IndexOf("_"));
                                    s_other_event = s_other_event.Substring(s_other_event.IndexOf("_") + 1);
                                }

                                // When hendelse has no underscore at all, category and variant
                                // stay as they are and only the level changes. For example, "3"
                                // includes the current category and variant at level 3.
                                if (s_other_event.IndexOf("_") > -1)
                                {
                                    s_var_local = s_other_event.Substring(0, s_other_event.IndexOf("_"));
                                    s_other_event = s_other_event.Substring(s_other_event.IndexOf("_") + 1);
                                }

                                try
                                {
                                    // Convert.ToInt32 throws on empty or non-numeric text, so a
                                    // trailing underscore such as "U_STD_", or a hendelse read
                                    // from a null column, falls back to level 1.
                                    i_lev_local = Convert.ToInt32(s_other_event);
                                }
                                catch
                                {
                                    i_lev_local = 1;
                                }

                                // The included rows are appended to this same menu, under the same
                                // node.
                                ItemsFromDB(conn, popupnode, s_cat_local, s_var_local, i_lev_local);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                // An error on any row stops the remaining rows of this call. Items added before
                // the failure stay in the menu.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// Hard-coded equipment menu. Nodes below level 1 (the root) only get lists and "new"
        /// entries. The delete, property and cut/copy/paste entries are added only for deeper
        /// nodes.
        /// </summary>
        private void EquipItems(cNodeType popupnode)
        {
            ToolStripMenuItem ppmnu = null;


            // Level 0 and below get only two lists and a New submenu. None of those entries is
            // limited by level or physical equipment.
            if (popupnode.NodeLevel < 1)
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                ppmnu.Tag = "ShowList_JOBPLAN";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MHistory"));
                ppmnu.Tag = "ShowList_HISTORY";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ToolStripSeparator mnusep1 = new ToolStripSeparator();
                this.Items.Add(mnusep1);
                mnusep1 = null;

                ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

                ToolStripMenuItem sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MArea"));
                sppArea.Tag = "New_EquipArea";
                sppArea.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppArea);
                sppArea = null;

                sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MGrouping"));
                sppArea.Tag = "New_EquipGroup";
                sppArea.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppArea);
                sppArea = null;

                sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                sppArea.Tag = "New_Equip";
                sppArea.Click += new EventHandler(CallMenuEvent);
                // On this shallow branch no New entry is disabled, unlike the deeper branch, which
                // limits area, grouping and equipment by level.
                ppNew.DropDownItems.Add(sppArea);

                this.Items.Add(ppNew);
            }
            else
            {
                ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

                // The New submenu lists work entries first (history, work order, order), then job
                // spec, then document and image relations, then the equipment structure entries,
                // with separators between the groups.
                ToolStripMenuItem sppHist = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRegWork"));
                sppHist.Tag = "New_History";
                sppHist.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppHist);

                ToolStripMenuItem sppWO = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MWorkOrder"));
                sppWO.Tag = "New_WorkOrder";
                sppWO.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppWO);

                ToolStripMenuItem sppNewOrder = new ToolStripMenuItem(cJTApplicationText.GetMenuText("GetOrder"));
                sppNewOrder.Tag = "New_Order";
                sppNewOrder.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppNewOrder);

                ToolStripSeparator sppline1 = new ToolStripSeparator();
                ppNew.DropDownItems.Add(sppline1);
                sppline1 = null;
                ToolStripMenuItem sppJobspec = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobSpec"));
                sppJobspec.Tag = "New_JobSpec";
                sppJobspec.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppJobspec);

                sppline1 = new ToolStripSeparator();
                ppNew.DropDownItems.Add(sppline1);
                sppline1 = null;

                // The customer-specific SharePoint entry is shown only for customer id "1000".
                if (cStartData.CustomerID == "1000")
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewFromSharePoint"));
                    ppmnu.Tag = "NewRel_DocFromSharePoint";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    ppNew.DropDownItems.Add(ppmnu);
                    ppmnu = null;
                }

                // With IDAINT, the plain document relations are added only in advanced mode, and
                // the IDA entry goes on the main menu. Without IDAINT, both plain document entries
                // are added to New.
                if (cStartData.CheckModule("IDAINT"))
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                    ppmnu.Tag = "NewRel_DocFromIDA";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    // This IDA entry goes on the main menu, not under New.
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    if (cStartData.IDAINTAdvanced)
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDoc"));
                        ppmnu.Tag = "NewRel_Doc";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        ppNew.DropDownItems.Add(ppmnu);
                        ppmnu = null;


                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDocDB"));
                        ppmnu.Tag = "NewRel_DocFromDB";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        ppNew.DropDownItems.Add(ppmnu);
                        ppmnu = null;
                    }
                }
                else
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDoc"));
                    ppmnu.Tag = "NewRel_Doc";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    ppNew.DropDownItems.Add(ppmnu);
                    ppmnu = null;


                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewDocDB"));
                    ppmnu.Tag = "NewRel_DocFromDB";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    ppNew.DropDownItems.Add(ppmnu);
                    ppmnu = null;

                    
                }

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewImg"));
                ppmnu.Tag = "NewRel_Image";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(ppmnu);
                ppmnu = null;


                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRelNewImgDB"));
                ppmnu.Tag = "NewRel_ImageFromDB";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(ppmnu);
                ppmnu = null;


                sppline1 = new ToolStripSeparator();
                ppNew.DropDownItems.Add(sppline1);
                sppline1 = null;

                ToolStripMenuItem sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MArea"));
                sppArea.Tag = "New_EquipArea";
                sppArea.Click += new EventHandler(CallMenuEvent);

                // Area and grouping are disabled below level 9 and on physical equipment.
                // Equipment itself is disabled only by the level limit.
                if (popupnode.NodeLevel > 9 || popupnode.IsPhysicalEquipment == "J")
                {
                    sppArea.Enabled = false;
                }

                ppNew.DropDownItems.Add(sppArea);
                sppArea = null;

                sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MGrouping"));
                sppArea.Tag = "New_EquipGroup";
                sppArea.Click += new EventHandler(CallMenuEvent);

                // Same rule as for area: a level 10 node, or physical equipment, gets grouping
                // disabled. Level 9 is still allowed.
                if (popupnode.NodeLevel > 9 || popupnode.IsPhysicalEquipment == "J")
                {
                    sppArea.Enabled = false;
                }

                ppNew.DropDownItems.Add(sppArea);
                sppArea = null;

                sppArea = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                sppArea.Tag = "New_Equip";
                sppArea.Click += new EventHandler(CallMenuEvent);

                // New equipment stays enabled on physical equipment. Only a level above 9 disables
                // it.
                if (popupnode.NodeLevel > 9)
                {
                    sppArea.Enabled = false;
                }

                ppNew.DropDownItems.Add(sppArea);


                this.Items.Add(ppNew);

                ToolStripSeparator mnusep1 = new ToolStripSeparator();
                this.Items.Add(mnusep1);
                mnusep1 = null;

                // These list entries send ShowList_ tags with _ACC and _U list names to the owner.
                // The shallow branch above sends ShowList_JOBPLAN and ShowList_HISTORY.
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                ppmnu.Tag = "ShowList_JOBPLAN";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;


                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMWO"));
                ppmnu.Tag = "ShowList_WORKO_ACC";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;


                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MHistory"));
                ppmnu.Tag = "ShowList_HIST_ACC";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSpecification"));
                ppmnu.Tag = "ShowList_JOBSPE_ACC";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MImages"));
                ppmnu.Tag = "ShowList_IMG_U";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocs"));
                ppmnu.Tag = "ShowList_DOC_U";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                mnusep1 = new ToolStripSeparator();
                this.Items.Add(mnusep1);
                mnusep1 = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                ppmnu.Tag = "ShowList_U";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                if (cStartData.CustomerID == "1000")
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEditEquip"));
                    ppmnu.Tag = "ShowEditList_EQUIP";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;
                }

                // Only the database owner may cut or copy equipment. Other users still get Paste
                // when the clipboard is filled.
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    CutCopyPaste("YY" + spaste + "N");
                }
                else
                {
                    CutCopyPaste("NNNN");
                }

                mnusep1 = new ToolStripSeparator();
                this.Items.Add(mnusep1);
                mnusep1 = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                ppmnu.Tag = "Delete";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                mnusep1 = new ToolStripSeparator();
                this.Items.Add(mnusep1);
                mnusep1 = null;


                ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                ppnew.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                ppnew.Tag = "Get";
                ppnew.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppnew);
            }

            ppmnu = null;
        }
        /// <summary>
        /// Menu for an item node. SUBIND types cannot register work or show history. Status "K"
        /// disables the whole New submenu. Move-to-dump is enabled only for status "L".
        /// </summary>
        private void IndividItems()
        {
            ToolStripMenuItem ppmnu = null;
            ToolStripSeparator mnusep = null;

            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

            ToolStripMenuItem ppHist = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRegWork"));
            ppHist.Tag = "New_History";
            ppHist.Click += new EventHandler(CallMenuEvent);
            // SUBIND disables both register-work and the item-history list below. The entries stay
            // visible.
            if (popupnode.ObjectCatType == "SUBIND")
            {
                ppHist.Enabled = false;
            }
            ppNew.DropDownItems.Add(ppHist);
            mnusep = new ToolStripSeparator();
            ppNew.DropDownItems.Add(mnusep);
            mnusep = null;

            ToolStripMenuItem ppInd = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MInd"));
            ppInd.Tag = "New_Individ";
            ppInd.Click += new EventHandler(CallMenuEvent);
            ppNew.DropDownItems.Add(ppInd);

            if (popupnode.IndividualStatus == "K")
            {
                ppNew.Enabled = false;
            }

            this.Items.Add(ppNew);
            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MIndHist"));
            ppmnu.Tag = "ShowList_IND_HIST";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            if (popupnode.ObjectCatType == "SUBIND")
            {
                ppmnu.Enabled = false;
            }
            this.Items.Add(ppmnu);
            ppmnu = null;

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            // Any status other than "L", an empty one included, leaves move-to-dump disabled.
            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MMoveIndToDump"));
            ppmnu.Tag = "MoveIndivid_MoveToDump";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            if (popupnode.IndividualStatus == "L")
            {
                ppmnu.Enabled = true;
            }
            else
            {
                ppmnu.Enabled = false;
            }
            this.Items.Add(ppmnu);
            ppmnu = null;

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            ppmnu.Tag = "Delete";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            // The item Properties entry has no icon, unlike the equipment and user menus.
            ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppnew.Tag = "Get";
            ppnew.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppnew);
            ppmnu = null;
        }
        private void IndividStoreItems()
        {
            // Only a New submenu holding New_Individ. No delete, properties or clipboard entries
            // are added.
            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem ppInd = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewInd"));
            ppInd.Tag = "New_Individ";
            ppInd.Click += new EventHandler(CallMenuEvent);
            ppNew.DropDownItems.Add(ppInd);

            this.Items.Add(ppNew);
        }
        /// <summary>
        /// Category "B" only gets Delete. Other categories get new user, new profile and delete.
        /// The "BRUKERE" category lists all users, and the rest get the privilege update.
        /// </summary>
        private void UserItems(string s_cat)
        {
            ToolStripSeparator mnusep;
            ToolStripMenuItem ppmnu;

            // For example, category B ends with Delete, UpdateDBPriv and Properties, split by two
            // separators. Category BRUKERE gets new user, new profile, Delete, ShowAllUsers and
            // Properties. Any other category gets the same first block as BRUKERE, followed by
            // UpdateDBPriv.
            if (s_cat == "B")
            {
                ToolStripMenuItem ppnew1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                ppnew1.Tag = "Delete";
                ppnew1.Click += new EventHandler(CallMenuEvent);
                ppnew1.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                this.Items.Add(ppnew1);
            }
            else
            {
                ToolStripMenuItem ppnew1 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewUser"));
                ppnew1.Tag = "New_User";
                ppnew1.Click += new EventHandler(CallMenuEvent);
                ppnew1.ImageIndex = cJTIconLists.GetMenuIconIndex("User");
                // The parameter DoNotAllowCreateUser leaves the entry visible but disabled.
                if (cStartData.GetJTParameterBool("DoNotAllowCreateUser")) { ppnew1.Enabled = false; }

                // New profile has no parameter check and stays enabled even when creating users is
                // blocked.
                ToolStripMenuItem ppnew2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewProfile"));
                ppnew2.Tag = "New_Profile";
                ppnew2.Click += new EventHandler(CallMenuEvent);
                ppnew2.ImageIndex = cJTIconLists.GetMenuIconIndex("Users");

                this.Items.Add(ppnew1);
                this.Items.Add(ppnew2);

                mnusep = new ToolStripSeparator();
                this.Items.Add(mnusep);
                mnusep = null;

                ToolStripMenuItem ppnew3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                ppnew3.Tag = "Delete";
                ppnew3.Click += new EventHandler(CallMenuEvent);
                ppnew3.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                this.Items.Add(ppnew3);
            }

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            if (s_cat == "BRUKERE")
            {
                ToolStripMenuItem ppAll = new ToolStripMenuItem(cJTApplicationText.GetMenuText("ShowAllUsers"));
                ppAll.Tag = "ShowList_T11BRUKER";
                ppAll.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppAll);
            }
            else
            {
                ToolStripMenuItem ppmnuprop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("UpdateDBPriv"));
                ppmnuprop.Tag = "UpdateDBPriv";
                ppmnuprop.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnuprop);

            }

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppmnu.Tag = "Get";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
        }
        /// <summary>
        /// "DOKMAL" is a document template. It gets "new from template" and a plain delete, but no
        /// cut/copy/paste, remove-from-folder or show entries.
        /// </summary>
        private void DocumentItems(string s_var)
        {
            ToolStripMenuItem ppmnu;

            // Template documents get the new-from-template entry at the top, ahead of Save to
            // file.
            if (s_var == "DOKMAL")
            {
                ToolStripMenuItem ppNewMal = new ToolStripMenuItem(cJTApplicationText.GetMenuText("NEWDOCFROMTEMPLATE"));
                ppNewMal.Tag = "New_DocFromTemplate";
                ppNewMal.Click += new EventHandler(CallMenuEvent);
                ppNewMal.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                this.Items.Add(ppNewMal);

                ToolStripSeparator malpiline = new ToolStripSeparator();
                this.Items.Add(malpiline);
            }

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveToFile"));
            ppmnu.Tag = "SaveToFile";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);

            // The template branch does not read b_readonly, so its delete entry is added in every
            // mode.
            if (s_var == "DOKMAL")
            {
                ToolStripMenuItem ppDel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromDB"));
                ppDel.Tag = "Delete";
                ppDel.Click += new EventHandler(CallMenuEvent);
                ppDel.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                ToolStripSeparator piline = new ToolStripSeparator();
                this.Items.Add(piline);
                this.Items.Add(ppDel);
            }
            else
            {
                // Documents shown as relations of equipment (DOCREL_U) get no cut/copy/paste
                // block.
                if (s_listtype != "DOCREL_U")
                {
                    CutCopyPaste("YY" + spaste + "N");
                }
                // Read-only mode leaves out both delete entries and their separator. Save to file,
                // Properties, Show and the e-mail entry remain.
                if (!b_readonly)
                {
                    ToolStripMenuItem ppDel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromDB"));
                    ppDel.Tag = "Delete";
                    ppDel.Click += new EventHandler(CallMenuEvent);
                    ppDel.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

                    ToolStripMenuItem ppDelLink = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeleteDocFromFolder"));
                    ppDelLink.Tag = "DeleteLink";
                    ppDelLink.Click += new EventHandler(CallMenuEvent);

                    ToolStripSeparator piline = new ToolStripSeparator();

                    this.Items.Add(piline);
                    this.Items.Add(ppDel);
                    this.Items.Add(ppDelLink);

                    // In DOCS_ACC lists the document is not in a folder, so remove-from-folder is
                    // disabled. A null list type skips this check.
                    if (s_listtype?.IndexOf("DOCS_ACC") > -1)
                    {
                        ppDelLink.Enabled = false;
                    }
                }
            }

            // Properties comes after the delete block for every document, templates included. Only
            // the Show entry below is left out for templates.
            ToolStripMenuItem ppmnu3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppmnu3.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppmnu3.Tag = "Get";
            ppmnu3.Click += new EventHandler(CallMenuEvent);

            ToolStripSeparator piline2 = new ToolStripSeparator();
            this.Items.Add(piline2);
            this.Items.Add(ppmnu3);

            if (s_var != "DOKMAL")
            {
                ToolStripMenuItem ppmnudok = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMShowDoc"));
                ppmnudok.Tag = ("ShowObject");
                ppmnudok.Click += new EventHandler(CallMenuEvent);
                ToolStripSeparator pilineDok = new ToolStripSeparator();

                this.Items.Add(pilineDok);
                this.Items.Add(ppmnudok);
            }

            // The e-mail entry is added only when module OUTLOOK is licensed and, unlike the
            // defect and work-order e-mail entries, is not disabled by any condition.
            if (cStartData.CheckModule("OUTLOOK"))
            {
                ToolStripSeparator mnusep8 = new ToolStripSeparator();
                this.Items.Add(mnusep8);

                ToolStripMenuItem ppEmailMail = new ToolStripMenuItem();
                ppEmailMail.Text = cJTApplicationText.GetMenuText("SendDocumentAsEMail");
                ppEmailMail.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                ppEmailMail.Tag = "SendDocumentAsEMail";
                ppEmailMail.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppEmailMail);
            }
        }
        /// <summary>
        /// Image series cannot be copied to the clipboard or saved to a file. Variants
        /// (DOC_VARIANT) only get delete.
        /// </summary>
        private void ImageItems()
        {
            ToolStripMenuItem ppmnu;

            // ObjectCatType2 marks a series here, while the variant check further down uses
            // NodeType, so a variant that is not a series also gets the copy and save entries.
            if (popupnode.ObjectCatType2 != "BILDESERIE")
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopyPicToClipboard"));
                ppmnu.Tag = "CopyToClipBoard";
                ppmnu.Click += new EventHandler(CallMenuEvent);

                ToolStripMenuItem ppmnu2 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSaveToFile"));
                ppmnu2.Tag = "SaveToFile";
                ppmnu2.Click += new EventHandler(CallMenuEvent);

                this.Items.Add(ppmnu);
                this.Items.Add(ppmnu2);
            }
            // The delete item is created on both branches but added in different places. In normal
            // mode it follows the clipboard block, and only when not read-only. For variants it
            // comes alone after a separator.
            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeletePicFromDB"));
            ppmnu.Tag = "Delete";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

            ToolStripSeparator ppline;

            if (popupnode.NodeType != "DOC_VARIANT")
            {

                // IMGREL_U lists get no clipboard block. With a null s_listtype this test is true
                // and the block is added.
                if (s_listtype != "IMGREL_U")
                {
                    CutCopyPaste("YY" + spaste + "N");
                }

                if (!b_readonly)
                {
                    ToolStripMenuItem ppmnu3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDeletePicFromFolder"));
                    ppmnu3.Tag = "DeleteLink";
                    ppmnu3.Click += new EventHandler(CallMenuEvent);
                    // These lists do not show images from a folder, so remove-from-folder is
                    // disabled.
                    if (s_listtype == "DQ" || s_listtype == "IQ" || s_listtype == "IMG_UALL")
                    {
                        ppmnu3.Enabled = false;
                    }

                    ToolStripSeparator piline = new ToolStripSeparator();

                    this.Items.Add(piline);
                    this.Items.Add(ppmnu);
                    this.Items.Add(ppmnu3);
                }



                ToolStripMenuItem ppnew4 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                ppnew4.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                ppnew4.Tag = "Get";
                ppnew4.Click += new EventHandler(CallMenuEvent);

                ppline = new ToolStripSeparator();

                this.Items.Add(ppline);

                this.Items.Add(ppnew4);

                ToolStripMenuItem ppmnu5 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMShowImage"));
                ppmnu5.Tag = ("ShowObject");
                ppmnu5.Click += new EventHandler(CallMenuEvent);

                ToolStripSeparator pilineBilde = new ToolStripSeparator();

                this.Items.Add(pilineBilde);
                this.Items.Add(ppmnu5);
            }
            else
            {
                // Variants ignore b_readonly and s_listtype. A variant that is not a series ends
                // with copy, save, a separator and delete.
                ppline = new ToolStripSeparator();

                this.Items.Add(ppline);
                this.Items.Add(ppmnu);
            }
        }
        /// <summary>
        /// Folder menu. M, MD and MDM are plain image, document and template folders. AVDM and
        /// AVDMD are department folders. Only the database owner can create department folders. On
        /// a department root, New, Delete and Rename are disabled.
        /// </summary>
        private void ImageFolderItems(string s_cat, bool isRoot)
        {
            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem ppsubmenu = null;
            ToolStripMenuItem ppsubmenuI = null;
            ToolStripMenuItem ppsubmenuD = null;

            // ppsubmenu is the new-folder entry and ppsubmenuD the new-content entry for this
            // folder kind. For a category not listed here, both stay null.
            if (s_cat == "M" || s_cat == "AVDM")
            {
                ppsubmenu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolder"));
                ppsubmenu.Tag = "NewFolder_Image";
                ppsubmenu.Click += new EventHandler(CallMenuEvent);

                ppsubmenuD = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPic"));
                ppsubmenuD.Tag = "NewRel_Image";
                ppsubmenuD.Click += new EventHandler(CallMenuEvent);
            }
            else if (s_cat == "MD" || s_cat == "AVDMD")
            {
                ppsubmenu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocFolder"));
                ppsubmenu.Tag = "NewFolder_Doc";
                ppsubmenu.Click += new EventHandler(CallMenuEvent);

                ppsubmenuD = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDoc"));
                ppsubmenuD.Tag = "NewRel_Doc";
                ppsubmenuD.Click += new EventHandler(CallMenuEvent);

            }
            else if (s_cat == "MDM")
            {
                ppsubmenu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocTemplateFolder"));
                ppsubmenu.Tag = "NewFolder_DocTemplate";
                ppsubmenu.Click += new EventHandler(CallMenuEvent);

                ppsubmenuD = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDocTemplate"));
                ppsubmenuD.Tag = "NewRel_DocTemplate";
                ppsubmenuD.Click += new EventHandler(CallMenuEvent);
            }

            // The owner on AVDM gets the department-folder entry, and new image only below the
            // root. The plain image-folder entry in ppsubmenu is not added on this path.
            if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper() && s_cat == "AVDM")
            {
                ppsubmenuI = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolderDep"));
                ppsubmenuI.Tag = "NewFolder_DepI";
                ppsubmenuI.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(ppsubmenuI);

                if (!isRoot)
                {
                    ppNew.DropDownItems.Add(ppsubmenuD);
                }
            }
            else if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper() && s_cat == "AVDMD")
            {
                // AVDMD reuses the MPicFolderDep text but sends NewFolder_DepD, so the owner can
                // tell the document department folder apart from the image one.
                ppsubmenuI = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolderDep"));
                ppsubmenuI.Tag = "NewFolder_DepD";
                ppsubmenuI.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(ppsubmenuI);

                if (!isRoot)
                {
                    ppNew.DropDownItems.Add(ppsubmenuD);
                }
            }
            else if (s_cat == "M" || s_cat == "MD" || s_cat == "MDM")
            {
                // Plain folders get both entries, whoever the user is and whether or not the
                // folder is a root.
                ppNew.DropDownItems.Add(ppsubmenu);
                ppNew.DropDownItems.Add(ppsubmenuD);
            }
            else
            {
                // Non-owners on department folders arrive here and get only new content, and only
                // below the root. At a department root, New is left empty and disabled. Any other
                // category also arrives here and leaves New empty but enabled.
                if (s_cat == "AVDM" || s_cat == "AVDMD")
                {
                    if (!isRoot)
                    {
                        ppNew.DropDownItems.Add(ppsubmenuD);
                    }
                }

                if ((s_cat == "AVDM" || s_cat == "AVDMD") && isRoot)
                {
                    ppNew.Enabled = false;
                }
            }

            this.Items.Add(ppNew);

            // Folders offer no cut or copy. Paste follows only the clipboard flag, because the
            // third flag is taken from spaste.
            CutCopyPaste("NN" + spaste + "N");

            if (!b_readonly)
            {

                ToolStripMenuItem ppEdit = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRename"));
                ppEdit.Tag = "Rename";
                ppEdit.Click += new EventHandler(CallMenuEvent);

                ToolStripMenuItem ppDel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));

                ppDel.Tag = "Delete";
                ppDel.Click += new EventHandler(CallMenuEvent);
                ppDel.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");

                // && binds tighter than ||. The rule reads: a department root, or an image
                // department folder for a user who is not the owner.
                if ((s_cat == "AVDM" || s_cat == "AVDMD") && isRoot
                    || cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper() && s_cat == "AVDM")
                {
                    // For example, a non-owner on a non-root AVDMD folder keeps rename and delete,
                    // while on a non-root AVDM folder both are disabled.
                    ppDel.Enabled = false;
                    ppEdit.Enabled = false;
                }

                this.Items.Add(ppDel);
                this.Items.Add(ppEdit);
            }

            ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppnew.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppnew.Tag = "Get";
            ppnew.Click += new EventHandler(CallMenuEvent);
            // Properties is always disabled for folders.
            ppnew.Enabled = false;
            this.Items.Add(ppnew);

        }
        private void JobTemplateFolderItems()
        {
            // Job-template folders offer a new image folder and a new template. Rename and delete
            // here do not check b_readonly or ownership.
            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));
            ToolStripMenuItem ppPicFold = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPicFolder"));
            ppPicFold.Tag = "NewFolder_Image";
            ppPicFold.Click += new EventHandler(CallMenuEvent);

            ToolStripMenuItem ppTemp = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewTemp"));
            ppTemp.Tag = "New_JobTemp";
            ppTemp.Click += new EventHandler(CallMenuEvent);

            ppNew.DropDownItems.Add(ppPicFold);
            ppNew.DropDownItems.Add(ppTemp);

            this.Items.Add(ppNew);

            // No cut or copy here either. Paste is enabled only when spaste is "Y".
            CutCopyPaste("NN" + spaste + "N");
            ToolStripMenuItem ppEdit = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MRename"));
            ppEdit.Tag = "Rename";
            ppEdit.Click += new EventHandler(CallMenuEvent);

            ToolStripMenuItem ppDel = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
            ppDel.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            ppDel.Tag = "Delete";
            ppDel.Click += new EventHandler(CallMenuEvent);

            this.Items.Add(ppEdit);
            this.Items.Add(ppDel);

        }
        private void JobPlanFolderItems()
        {
            // Job-plan folders get only search and properties, with no clipboard, delete or new
            // entries.
            ToolStripMenuItem ppnewSearch = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MSearchJP"));
            ppnewSearch.Tag = "Search_JobPlan";
            ppnewSearch.Click += new EventHandler(CallMenuEvent);

            ToolStripMenuItem ppnew4 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppnew4.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppnew4.Tag = "Get";
            ppnew4.Click += new EventHandler(CallMenuEvent);

            this.Items.Add(ppnewSearch);
            this.Items.Add(ppnew4);

        }
        /// <summary>
        /// The defect e-mail entry is enabled only when a manual e-mail is defined for the defect
        /// type and node type.
        /// </summary>
        private void DefectItems()
        {
            ToolStripMenuItem ppmnu = null;

            // The e-mail entry requires module OUTLOOK. Its enabled state comes from
            // cDefect.ManualEmailIsDefined, called with the node's ObjectCatType2 and NodeType.
            if (cStartData.CheckModule("OUTLOOK"))
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailDefect"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                ppmnu.Tag = "SendDefectEMail";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);

                if (cDefect.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.NodeType))
                {
                    ppmnu.Enabled = true;
                }
                else
                {
                    ppmnu.Enabled = false;
                }

                ppmnu = null;
            }

            // Licence TEKOK hides the link to equipment.
            if (!cStartData.CheckModule("TEKOK"))
            {
                // Without OUTLOOK and with TEKOK, this builder adds nothing, and the rows that
                // PopupMenuItems appends afterwards make up the whole defect menu.
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                ppmnu.Tag = "ShowEquip";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;
            }
        }
        private void NonConfItems()
        {
            // Uses cDefect.ManualEmailIsDefined in the same way as the defect menu. Without
            // OUTLOOK this builder adds nothing, and the menu comes only from the database rows
            // appended afterwards.
            if (cStartData.CheckModule("OUTLOOK"))
            {
                ToolStripMenuItem ppmnu = null;
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailNonConf"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                ppmnu.Tag = "SendNonConfEMail";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);

                if (cDefect.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.NodeType))
                {
                    ppmnu.Enabled = true;
                }
                else
                {
                    ppmnu.Enabled = false;
                }

                ppmnu = null;
            }
        }
        /// <summary>
        /// Work order, job spec and history menu. Type "T" and "JSPRKSKJU" only get Properties. Job
        /// specs ("JOBBSPES") skip the plan/execute block.
        /// </summary>
        private void WorkOrderItems()
        {
            ToolStripMenuItem ppmnu = null;
            ToolStripSeparator mnusep = null;

            // Either test on its own returns early. Because that skips the shared Properties block
            // at the end of the method, this branch adds its own Properties entry.
            if (popupnode.ObjectCatType2 == "T" || popupnode.ObjectCatType == "JSPRKSKJU")
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
                ppmnu.Tag = "Get";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;
                return;
            }
            else
            {
                // Job specs skip everything down to the delete block. They still get delete,
                // document and image relations, job-plan generation, and the clipboard and
                // statistics block further down.
                if (popupnode.NodeType != "JOBBSPES")
                {

                    // Quick plan depends on a start-up flag, while plan-and-edit below is always
                    // added. Both use the same enable rule.
                    if (cStartData.AllowQuickPlan)
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPlan"));
                        ppmnu.Tag = "JobEvent_Plan";
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);

                        // Planning is allowed for status "B" and for type "C".
                        if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C")
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            // For example, status P with type A leaves both plan entries disabled,
                            // while status B of any type, or type C in any status, enables them.
                            ppmnu.Enabled = false;
                        }
                        ppmnu = null;
                    }

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPlanEdit"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PlanAndEdit");
                    ppmnu.Tag = "JobEvent_PlanAndEdit";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C")
                    {
                        ppmnu.Enabled = true;
                    }
                    else
                    {
                        ppmnu.Enabled = false;
                    }

                    ppmnu = null;

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    // Execute and execute-and-edit share one rule: status P on a node that is not
                    // history, or status B when the parameter is set. Quick execute is added only
                    // when AllowQuickExecution is set.
                    if (cStartData.AllowQuickExecution)
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecute"));
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                        ppmnu.Tag = "JobEvent_Execute";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);

                        // Execution is allowed for status "P" (not history). Status "B" is also
                        // allowed when AllowExecutionOfNotPlannedJobs is set. Partial execution
                        // only allows the first case.
                        if ((popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") ||
                            (popupnode.SystemStatus == "B" && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            ppmnu.Enabled = false;
                        }
                        ppmnu = null;
                    }

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecuteEdit"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("ExecuteAndEdit");
                    ppmnu.Tag = "JobEvent_ExecuteAndEdit";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    if ((popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") ||
                            (popupnode.SystemStatus == "B" && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
                    {
                        ppmnu.Enabled = true;
                    }
                    else
                    {
                        ppmnu.Enabled = false;
                    }

                    ppmnu = null;

                    if (cStartData.AllowPartialExecution)
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMExecutePartly"));
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                        ppmnu.Tag = "JobEvent_ExecutePartly";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);

                        // For example, status B with AllowExecutionOfNotPlannedJobs set enables
                        // execute and execute-and-edit but leaves partial execution disabled.
                        if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            ppmnu.Enabled = false;
                        }

                        ppmnu = null;
                    }

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMNotExecuted"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                    ppmnu.Tag = "JobEvent_NotExecuted";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    // Not-executed is left enabled for every status. Only type J or a history node
                    // disables it.
                    if (popupnode.ObjectCatType2 == "J" || popupnode.NodeType == "HISTORY")
                    {
                        ppmnu.Enabled = false;
                    }

                    ppmnu = null;


                    // In-progress status requires the parameter, the create-job right, status "P",
                    // and type A or R.
                    if (cStartData.GetJTParameter("UseInProgressStatus") == "J" 
                        && cStartData.UserCreateJob 
                        && popupnode.SystemStatus == "P") 
                    {
                        if (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R")
                        {
                            mnusep = new ToolStripSeparator();
                            this.Items.Add(mnusep);
                            mnusep = null;

                            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SetStatusInProgress"));
                            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                            ppmnu.Tag = "JobEvent_SetInProgress";
                            ppmnu.Click += new EventHandler(CallMenuEvent);
                            this.Items.Add(ppmnu);
                            ppmnu = null;
                        }
                    }

                    // Approval entries need module PARAM_JOBAPPROV and the close-job right. Status
                    // P with type U, I, D or H then gets Finish, unless locked, and status O with
                    // type A or R gets ready-for-execution.
                    if (cStartData.CheckModule("PARAM_JOBAPPROV"))
                    {
                        if (cStartData.UserCloseJob)
                        {
                            if (popupnode.SystemStatus == "P")
                            {
                                if (popupnode.ObjectCatType2 == "U"
                                    || popupnode.ObjectCatType2 == "I"
                                    || popupnode.ObjectCatType2 == "D"
                                    || popupnode.ObjectCatType2 == "H")
                                {
                                    bool b_wo_locked = false;

                                    // With TEKOK, an approval status "L" locks the work order and
                                    // hides finishing. The RESSURS block below uses the same lock.
                                    if (cStartData.CheckModule("TEKOK"))
                                    {
                                        // The approval lookup uses ActiveDatabase.DatabaseHandler
                                        // because this builder is given no connection. It runs on
                                        // every build in which the conditions above hold.
                                        if (cCommonSQL.GetJobApprovalStatus(ActiveDatabase.DatabaseHandler, popupnode.NodeCode) == "L")
                                        {
                                            b_wo_locked = true;
                                        }
                                    }

                                    if (!b_wo_locked)
                                    {
                                        mnusep = new ToolStripSeparator();
                                        this.Items.Add(mnusep);
                                        mnusep = null;

                                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("FINWORKORDER"));
                                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                                        ppmnu.Tag = "JobEvent_Finish";
                                        ppmnu.Click += new EventHandler(CallMenuEvent);
                                        this.Items.Add(ppmnu);
                                        ppmnu = null;
                                    }
                                }
                            }

                            if (popupnode.SystemStatus == "O")
                            {
                                if (popupnode.ObjectCatType2 == "A" || popupnode.ObjectCatType2 == "R")
                                {
                                    mnusep = new ToolStripSeparator();
                                    this.Items.Add(mnusep);
                                    mnusep = null;

                                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("PLANWORKORDER"));
                                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                                    ppmnu.Tag = "JobEvent_ReadyForExec";
                                    ppmnu.Click += new EventHandler(CallMenuEvent);
                                    this.Items.Add(ppmnu);
                                    ppmnu = null;
                                }
                            }
                        }
                    }

                    // The TEKOK lock is checked again here with a second lookup, because this
                    // block can run without the approval block above having run.
                    if (cStartData.CheckModule("RESSURS"))
                    {
                        bool b_wo_locked = false;
                        if (cStartData.CheckModule("TEKOK"))
                        {
                            if (cCommonSQL.GetJobApprovalStatus(ActiveDatabase.DatabaseHandler, popupnode.NodeCode) == "L")
                            {
                                b_wo_locked = true;
                            }
                        }

                        if (!b_wo_locked)
                        {
                            // These customer-specific entries also appear in debug mode.
                            if (cStartData.CustomerID == "20162" || cStartData.JTDebug == "J")
                            {
                                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("AddArticleSpecial"));
                                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Plan");
                                ppmnu.Tag = "AddArticleSpecial";
                                ppmnu.Click += new EventHandler(CallMenuEvent);
                                this.Items.Add(ppmnu);
                                ppmnu = null;
                            }

                            // In debug mode ("J") both customer blocks are shown together,
                            // whatever the customer id.
                            if (cStartData.CustomerID == "5337" || cStartData.JTDebug == "J")
                            {
                                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("REGESTCOST"));
                                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                                ppmnu.Tag = "RegPlannedCost";
                                ppmnu.Click += new EventHandler(CallMenuEvent);
                                this.Items.Add(ppmnu);
                                ppmnu = null;

                                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("REGINVOICE"));
                                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                                ppmnu.Tag = "RegInvoice";
                                ppmnu.Click += new EventHandler(CallMenuEvent);
                                this.Items.Add(ppmnu);
                                ppmnu = null;

                                mnusep = new ToolStripSeparator();
                                this.Items.Add(mnusep);
                                mnusep = null;


                                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("LabelCreateO"));
                                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Execute");
                                ppmnu.Tag = "New_OrderFromWO_Tillegg";
                                ppmnu.Click += new EventHandler(CallMenuEvent);
                                this.Items.Add(ppmnu);
                                ppmnu = null;

                                mnusep = new ToolStripSeparator();
                                this.Items.Add(mnusep);
                                mnusep = null;


                                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SKRIVEBYBEST"));
                                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Print");
                                ppmnu.Tag = "VALVIZABest";
                                ppmnu.Click += new EventHandler(CallMenuEvent);
                                this.Items.Add(ppmnu);
                                ppmnu = null;
                            }
                        }
                    }

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMPrintWO"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PrintSmall");
                    ppmnu.Tag = "Print_SelectedWorkOrder";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    if (popupnode.ObjectCatType2 != "B" && popupnode.ObjectCatType2 != "F")
                    {
                        ppmnu.Enabled = true;
                    }
                    ppmnu = null;

                    if (cStartData.CheckModule("OUTLOOK"))
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMSendEMailWO"));
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("EMail");
                        ppmnu.Tag = "SendWorkOrderEMail";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);

                        // Unlike the defect check, this one also passes NodeCode and SystemStatus,
                        // so two work orders of the same type can differ in whether the e-mail
                        // entry is enabled.
                        if (cJob.ManualEmailIsDefined(popupnode.NodeCode, popupnode.ObjectCatType2, popupnode.SystemStatus))
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            ppmnu.Enabled = false;
                        }

                        ppmnu = null;
                    }

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;
                }

                // With the NORLALIX/Agresso setup, Delete is offered only for non-"J" categories or
                // types C and H. It is never offered from the FEILJOBB list.
                if (!cStartData.NORLALIXAgresso || (popupnode.ObjectCategory != "J" || popupnode.ObjectCatType2 == "C" || popupnode.ObjectCatType2 == "H"))
                {
                    if (!(popupnode.FromListType == "FEILJOBB"))
                    {
                        // For example, with NORLALIXAgresso set, a category J job of type A gets
                        // no Delete, while one of type H does, subject to the rights check below.
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMDelete"));
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                        ppmnu.Tag = "Delete";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);

                        // Types B and F, and users without delete rights on JOBORDRE, see Delete
                        // disabled.
                        if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F" || !cStartData.CheckDeletePriv("JOBORDRE"))
                        {
                            ppmnu.Enabled = false;
                        }
                        else
                        {
                            ppmnu.Enabled = true;
                        }
                        ppmnu = null;

                        mnusep = new ToolStripSeparator();
                        this.Items.Add(mnusep);
                        mnusep = null;
                    }
                }

                // The same document-relation pattern as in the equipment menu, but here every
                // entry goes on the main menu. In IDAINT mode without advanced, only the IDA entry
                // is added.
                if (cStartData.CheckModule("IDAINT"))
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                    ppmnu.Tag = "NewRel_DocFromIDA";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;


                    if (cStartData.IDAINTAdvanced)
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                        ppmnu.Tag = "NewRel_Doc";
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                        ppmnu = null;

                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                        ppmnu.Tag = "NewRel_DocFromDB";
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                        ppmnu = null;

                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelLink"));
                        ppmnu.Tag = "NewRel_DocLink";
                        ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                        ppmnu = null;
                    }
                }
                else
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                    ppmnu.Tag = "NewRel_Doc";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                    ppmnu.Tag = "NewRel_DocFromDB";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelLink"));
                    ppmnu.Tag = "NewRel_DocLink";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;
                }

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRel"));
                ppmnu.Tag = "NewRel_Image";
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
                ppmnu.Tag = "NewRel_ImageFromDB";
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                // TEKOK hides the job-plan and job-spec list entries, in the same way it hides the
                // equipment links elsewhere in this menu.
                if (!cStartData.CheckModule("TEKOK"))
                {
                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobPlan"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("Planlagt");
                    ppmnu.Tag = "ShowList_JS";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MJobSpec"));
                    ppmnu.Tag = "ShowJobSpes";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;
                }

                // Job plan generation is offered for job specs and for not-yet-planned jobs
                // (status "B") that are not type "C".
                if (popupnode.NodeType == "JOBBSPES" || (popupnode.SystemStatus == "B" && popupnode.ObjectCatType2 != "C"))
                {
                    // For example, a work order with status B and type A gets this entry, type C
                    // with status B does not, and a job spec gets it in any status.
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMGenJobPlan"));
                    ppmnu.Tag = "GenJobPlanJS";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;
                    
                    // The column may be missing from the node's row, so the check avoids an
                    // indexer exception.
                    if(popupnode.NodeRow != null && popupnode.NodeRow.Table.Columns.Contains("ikke_gen_jobber"))
                    {
                        // ikke_gen_jobber "J" adds another pair of execute entries. The first
                        // reuses the JobEvent_ExecuteAndEdit tag, so the owner receives the same
                        // text as from the earlier execute-and-edit entry.
                        if(popupnode.NodeRow["ikke_gen_jobber"].ToString() == "J")
                        { 
                            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MOB_REGARB2"));
                            ppmnu.Tag = "JobEvent_ExecuteAndEdit";
                            ppmnu.Click += new EventHandler(CallMenuEvent);
                            this.Items.Add(ppmnu);
                            ppmnu = null;

                            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MOB_IKKEREGARB2"));
                            ppmnu.Tag = "JobEvent_NotExecutedAndEdit";
                            ppmnu.Click += new EventHandler(CallMenuEvent);
                            this.Items.Add(ppmnu);
                            ppmnu = null;

                            mnusep = new ToolStripSeparator();
                            this.Items.Add(mnusep);
                            mnusep = null;
                        }
                    }
                }

                // The work order belongs to equipment when the parent code parses to a positive
                // integer. Codes that are empty or not numeric fall through to the plain equipment
                // entry.
                bool b_equip = false;
                // Convert.ToInt32 throws on non-numeric text and on values outside Int32, and the
                // empty catch leaves b_equip false. For example, "125" gives true, "0" and "-4"
                // give false, and "A12" throws and gives false.
                if (popupnode.ParentNodeCode != null && popupnode.ParentNodeCode.Length > 0)
                {
                    try
                    {
                        if (Convert.ToInt32(popupnode.ParentNodeCode) > 0)
                        {
                            b_equip = true;
                        }
                    }
                    catch
                    {

                    }
                }

                if (b_equip)
                {
                    // With a numeric parent, the tree-location entry is offered unless TEKOK is
                    // licensed. There is no equipment entry instead, so TEKOK leaves neither.
                    if (!cStartData.CheckModule("TEKOK"))
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SHOWNETLOC"));
                        ppmnu.Tag = "FindTreeNode";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                        ppmnu = null;
                    }
                }
                else
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MEquipment"));
                    ppmnu.Tag = "ShowEquip";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;
                }

                if (cStartData.CheckModule("FEIL"))
                {
                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    // The text comes from GetUserMessage rather than GetMenuText, as it does for
                    // the non-conformance entry below.
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDDEFECT"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("ZoomIn");
                    ppmnu.Tag = "JobEvent_ShowDefect";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    if (popupnode.ObjectCatType != null)
                    {
                        // Related defect is enabled when the object type contains FJ or KF. A null
                        // type disables it.
                        if ((popupnode.ObjectCatType.IndexOf("FJ") > -1) ||
                            (popupnode.ObjectCatType.IndexOf("KF") > -1))
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            ppmnu.Enabled = false;
                        }
                    }
                    else
                    {
                        ppmnu.Enabled = false;
                    }
                    ppmnu = null;
                }

                if (cStartData.CheckModule("AVVIK"))
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SHOWRELATEDNONCONF"));
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("ZoomIn");
                    ppmnu.Tag = "JobEvent_ShowNonConf";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);

                    if (popupnode.ObjectCatType != null && popupnode.ObjectCatType2 != null)
                    {
                        // For example, an ObjectCatType of KAR or XAJ enables the entry, while FJ
                        // leaves it disabled. ObjectCatType and ObjectCatType2 must both be
                        // non-null, or the entry is disabled.
                        if ((popupnode.ObjectCatType == "KA" + popupnode.ObjectCatType2) || (popupnode.ObjectCatType.IndexOf("KA") > -1) ||
                            (popupnode.ObjectCatType.IndexOf("AJ") > -1))
                        {
                            ppmnu.Enabled = true;
                        }
                        else
                        {
                            ppmnu.Enabled = false;
                        }
                    }
                    else
                    {
                        ppmnu.Enabled = false;
                    }
                    ppmnu = null;

                }

                // Job specs get their clipboard block and statistics here, after the relation and
                // lookup entries, so Cut and Copy sit near the end of their menu.
                if (popupnode.NodeType == "JOBBSPES")
                {
                    CutCopyPaste("YY" + spaste + "N");

                    mnusep = new ToolStripSeparator();
                    this.Items.Add(mnusep);
                    mnusep = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("SHOWSTAT"));
                    ppmnu.Tag = "ShowStatisticsJS";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    if (cStartData.GetJTParameter("USEREVISIONFORJOBS") == "J")
                    {
                        ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("NEWRCMREV"));
                        ppmnu.Tag = "CreateJSRevision";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                        ppmnu = null;
                    }
                }
            }

            // Every path except the early return for type T and JSPRKSKJU ends with this
            // Properties entry.
            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppmnu.Tag = "Get";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;
        }
        /// <summary>
        /// Chooses the builder from the node type, or from the list type when no node is selected.
        /// Most node types are built from database rows, and some have hard-coded menus.
        /// </summary>
        private void PopupMenuItems(DatabaseHandler conn)
        {
            string s_osopnodetype;

            // With no node, the list type becomes the routing key, so a list type such as JPFORM
            // selects its branch directly without reading popupnode.
            if (this.popupnode == null)
            {
                s_osopnodetype = this.s_listtype;
            }
            else
            {
                s_osopnodetype = this.popupnode.NodeType;
            }

            // Recomputed on every build. Once set to "Y", later builds of this instance keep it.
            if (cClipBoard.ClipBoardNodes != null && cClipBoard.ClipBoardNodes.Count > 0) { spaste = "Y"; }


            // OBJEKTER is routed further by ObjectCategory. Categories U and Q add nothing, so
            // their menu is empty apart from the debug entry.
            if (s_osopnodetype == "OBJEKTER")
            {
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
                    // The Length > 3 test protects Substring(0, 4). Only COST_J and COST_JR get an
                    // entry, and other COST categories get an empty menu.
                    if (popupnode.ObjectCategory == "COST_J" || popupnode.ObjectCategory == "COST_JR")
                    {
                        ToolStripMenuItem ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewCost"));
                        ppmnu.Tag = "New_CostTransfer";
                        ppmnu.Click += new EventHandler(CallMenuEvent);
                        this.Items.Add(ppmnu);
                    }
                }
                else if (popupnode.ObjectCategory == "HOME")
                {
                    ToolStripMenuItem ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("LabelAddUserImage"));
                    ppmnu.Tag = "AddPersonalImage";
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                }
                else
                {
                    ItemsFromDB(conn, popupnode,
                        popupnode.ObjectCategory, popupnode.ObjectCatType, popupnode.NodeLevel);
                }
            }
            else if (s_osopnodetype == "JPFORM")
            {


                ToolStripMenuItem ppmnu3 = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewTemp"));
                ppmnu3.Tag = "New_JobTemp";
                ppmnu3.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu3);

            }

            else if (s_osopnodetype == "UTSTYR")
            {
                ItemsFromDB(conn, popupnode);
            }

            else if (s_osopnodetype == "FOLDER")
            {
                // A FOLDER node of any category other than JPFORM gets an empty menu.
                if (popupnode.ObjectCategory == "JPFORM")
                {
                    JobPlanFolderItems();
                }
            }
            else if (s_osopnodetype == "INDIVID")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_osopnodetype == "KOMP_LAG")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_osopnodetype == "LINDIVID")
            {
                ItemsFromDB(conn, popupnode);
            }
            else if (s_osopnodetype == "LEV")
            {
                SupplierItems("DUMMY");
            }
            else if (s_osopnodetype == "PROSJ")
            {
                // Project nodes pass an empty mode, so delete and properties are added. Only the
                // PROSJROT root passes ROTNODE, which limits it to New.
                ProjectItems("");
            }
            else if (s_osopnodetype == "DOC" || s_osopnodetype == "DOC_VARIANT")
            {
                // DOC and DOC_VARIANT share this routing. ImageItems separates them again by
                // NodeType, and ObjectCatType2 decides between the image and document builders.
                if (popupnode.ObjectCatType2 == "BILDE" || popupnode.ObjectCatType2 == "BILDESERIE")
                {
                    ImageItems();
                }
                else
                {
                    DocumentItems(popupnode.ObjectCatType2);
                }
            }
            else if (s_osopnodetype == "DEFECT")
            {
                // The hard-coded defect entries come first, and the jtmenyelementer rows for the
                // node are appended after them.
                DefectItems();
                ItemsFromDB(conn, popupnode);
            }
            else if (s_osopnodetype == "NONCONF")
            {
                NonConfItems();
                ItemsFromDB(conn, popupnode);
            }
            else if (s_osopnodetype == "ESTIMATEDJOB" || s_osopnodetype == "WORKORDER" || s_osopnodetype == "ORDER" || s_osopnodetype == "JOBBSPES" || s_osopnodetype == "HISTORY")
            {
                // Job templates (M_A, PTASK) get their own menu. The PRKSKJ type uses database
                // rows.
                if (popupnode.ObjectCategory == "M_A" || popupnode.ObjectCategory == "PTASK")
                {
                    JobTemplateItems();
                }
                else
                {
                    // PRKSKJ is compared exactly, so JSPRKSKJU still goes to WorkOrderItems and
                    // gets only Properties there.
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
            else if (s_osopnodetype == "USERQUERY")
            {
                // Queries under parent "10" get no menu.
                if (popupnode.ParentNodeCode != "10")
                {
                    UserQueryItems();
                }
            }
            else if (s_osopnodetype == "BRUKERE")
            {
                // The node's ObjectCategory is passed on, and UserItems splits it into B, BRUKERE
                // and all other categories.
                UserItems(popupnode.ObjectCategory);
            }
            else
            {
                ItemsFromDB(conn, popupnode);
            }

            // Debug mode adds a setup viewer entry at the end of every node menu.
            if (cStartData.JTDebug == "J")
            {
                // The separator is skipped on an empty menu, so a node with no other entries shows
                // the setup viewer on its own.
                if (this.Items.Count > 0)
                {
                    ToolStripSeparator emnu2 = new ToolStripSeparator();
                    this.Items.Add(emnu2);
                    emnu2 = null;
                }

                ToolStripMenuItem ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("ISYShowSetup"));
                ppmnu.Tag = "ISYShowSetup";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;
            }
        }
        private void UserQueryItems()
        {
            ToolStripMenuItem ppmnu = null;
            ToolStripSeparator mnusep = null;

            // These texts come from GetUserMessage, not GetMenuText. Query menus have no
            // properties entry.
            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowOnHome"));
            ppmnu.Tag = "ShowAsShortcut";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRemFromHome"));
            ppmnu.Tag = "RemoveFromShortcut";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);
            mnusep = null;


            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MEditQuery"));
            ppmnu.Tag = ("EditQuery");
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);

            mnusep = new ToolStripSeparator();
            this.Items.Add(mnusep);

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteUserQuery"));
            ppmnu.Tag = ("Delete");
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);

        }
        private void ProjectItems(string s_mode)
        {
            ToolStripMenuItem ppmnu = null;
            ToolStripSeparator mnusep = null;

            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

            ToolStripMenuItem sppProj = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewProject"));
            sppProj.Tag = "New_Project";
            sppProj.Click += new EventHandler(CallMenuEvent);

            ppNew.DropDownItems.Add(sppProj);

            this.Items.Add(ppNew);

            // ROTNODE gives only the New project entry. Any other mode adds delete and properties.
            if (s_mode != "ROTNODE")
            {
                mnusep = new ToolStripSeparator();
                this.Items.Add(mnusep);
                mnusep = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                ppmnu.Tag = "Delete";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                mnusep = new ToolStripSeparator();
                this.Items.Add(mnusep);
                mnusep = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                ppmnu.Tag = "Get";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;
            }
        }
        private void SupplierItems(string s_mode)
        {
            ToolStripMenuItem ppmnu = null;
            ToolStripSeparator mnusep = null;

            ToolStripMenuItem ppNew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNew"));

            ToolStripMenuItem sppLev = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewSupplier"));
            sppLev.Tag = "New_Supplier";
            sppLev.Click += new EventHandler(CallMenuEvent);

            ppNew.DropDownItems.Add(sppLev);

            this.Items.Add(ppNew);

            // ppNew is already on the menu, but adding to its DropDownItems still puts
            // non-conformance into the submenu. The root node gets only new supplier.
            if (s_mode != "ROTNODE")
            {
                ToolStripMenuItem sppAvvik = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNonConf"));
                sppAvvik.Tag = "New_NonConf";
                sppAvvik.Click += new EventHandler(CallMenuEvent);
                ppNew.DropDownItems.Add(sppAvvik);

                mnusep = new ToolStripSeparator();
                this.Items.Add(mnusep);
                mnusep = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MDelete"));
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
                ppmnu.Tag = "Delete";
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                mnusep = new ToolStripSeparator();
                this.Items.Add(mnusep);
                mnusep = null;

                ToolStripMenuItem ppmnuprop = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
                ppmnuprop.Tag ="Get";
                ppmnuprop.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnuprop);
                ppmnu = null;
            }
        }
        private void JobTemplateItems()
        {
            // Delete here has no rights or read-only check. Relations and properties follow it.
            ToolStripMenuItem ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("TBMDelete"));
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DeleteSmall");
            ppmnu.Tag = "Delete";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            ToolStripSeparator mnusep1 = new ToolStripSeparator();
            this.Items.Add(mnusep1);
            mnusep1 = null;

            if (cStartData.CheckModule("IDAINT"))
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelIDA"));
                ppmnu.Tag = "NewRel_DocFromIDA";
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                if (cStartData.IDAINTAdvanced)
                {
                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                    ppmnu.Tag = "NewRel_Doc";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;

                    ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                    ppmnu.Tag = "NewRel_DocFromDB";
                    ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                    ppmnu.Click += new EventHandler(CallMenuEvent);
                    this.Items.Add(ppmnu);
                    ppmnu = null;
                }
            }
            else
            {
                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRel"));
                ppmnu.Tag = "NewRel_Doc";
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;

                ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewDocRelFromDB"));
                ppmnu.Tag = "NewRel_DocFromDB";
                ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("DocSmall");
                ppmnu.Click += new EventHandler(CallMenuEvent);
                this.Items.Add(ppmnu);
                ppmnu = null;
            }

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRel"));
            ppmnu.Tag = "NewRel_Image";
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MNewImageRelFromDB"));
            ppmnu.Tag = "NewRel_ImageFromDB";
            ppmnu.ImageIndex = cJTIconLists.GetMenuIconIndex("PhotoSmall");
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
            ppmnu = null;

            mnusep1 = new ToolStripSeparator();
            this.Items.Add(mnusep1);
            mnusep1 = null;

            ToolStripMenuItem ppnew = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MProperties"));
            ppnew.ImageIndex = cJTIconLists.GetMenuIconIndex("PropSmall");
            ppnew.Tag = "Get";
            ppnew.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppnew);
            ppmnu = null;
        }
        /// <summary>
        /// stype flags are read by position: 1 = cut, 2 = copy, 3 = paste ("Y" enables). The string
        /// needs at least 3 characters or Substring throws. The fourth character is not read, and
        /// paste-as-shortcut is always disabled.
        /// </summary>
        private void CutCopyPaste(string stype)
        {
            // A separator is added only when something comes before the block, so a menu that
            // starts with the clipboard block does not open with a separator.
            if (this.Items.Count > 0)
            {
                ToolStripSeparator emnu2 = new ToolStripSeparator();

                this.Items.Add(emnu2);
            }

            this.mnu_cut = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCut"));
            this.mnu_cut.ImageIndex = cJTIconLists.GetMenuIconIndex("Cut");
            this.mnu_cut.Tag = "Cut";
            this.mnu_cut.Click += new EventHandler(CallMenuEvent);

            this.mnu_copy = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MCopy"));
            this.mnu_copy.ImageIndex = cJTIconLists.GetMenuIconIndex("Copy");
            this.mnu_copy.Tag = "Copy";
            this.mnu_copy.Click += new EventHandler(CallMenuEvent);

            this.mnu_paste = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPaste"));
            this.mnu_paste.ImageIndex = cJTIconLists.GetMenuIconIndex("Paste");
            this.mnu_paste.Tag = "Paste";
            this.mnu_paste.Click += new EventHandler(CallMenuEvent);

            this.mnu_paste_shortcut = new ToolStripMenuItem(cJTApplicationText.GetMenuText("MPasteShortcut"));
            // Paste-as-shortcut sends the same Paste tag as Paste, and it is created disabled.
            this.mnu_paste_shortcut.Tag = "Paste";
            this.mnu_paste_shortcut.Enabled = false;
            this.mnu_paste_shortcut.Click += new EventHandler(CallMenuEvent);

            if (stype.Substring(0, 1) == "Y")
            {
                this.mnu_cut.Enabled = true;
            }
            else
            {
                this.mnu_cut.Enabled = false;
            }

            if (stype.Substring(1, 1) == "Y")
            {
                this.mnu_copy.Enabled = true;
            }
            else
            {
                this.mnu_copy.Enabled = false;
            }

            // For example, "NNNN" with spaste "Y" gives Cut off, Copy off and Paste on, while
            // "YYNN" with spaste "N" gives Cut and Copy on and Paste off.
            if (stype.Substring(2, 1) == "Y" || spaste == "Y")
            {
                this.mnu_paste.Enabled = true;
            }
            else
            {
                this.mnu_paste.Enabled = false;
            }

            this.Items.Add(this.mnu_cut);
            this.Items.Add(this.mnu_copy);
            this.Items.Add(this.mnu_paste);
            this.Items.Add(this.mnu_paste_shortcut);
        }
        public void AddGroupFooterStart()
        {
            if (this.Items.Count > 0)
            {
                ToolStripSeparator emnu2 = new ToolStripSeparator();

                this.Items.Add(emnu2);
            }

            // Appended to the end of the current menu. Like the Add...Menu methods, it is preceded
            // by a separator only when items already exist.
            ToolStripMenuItem ppmnu = new ToolStripMenuItem(cJTApplicationText.GetMenuText("AddGroupFooter"));
            ppmnu.Tag = "AddGroupFooter";
            ppmnu.Click += new EventHandler(CallMenuEvent);
            this.Items.Add(ppmnu);
        }
        /// <summary>
        /// Forwards the sender's Tag as text to the owner. The Tag is either a plain string or a
        /// cJTMenuEvent. Errors are shown as a message, not thrown.
        /// </summary>
        private void CallMenuEvent(object sender, EventArgs e)
        {
            // An owner that does not implement IJTHasPopUp causes an InvalidCastException, and a
            // null owner or null Tag causes a NullReferenceException. Both end up as the message
            // below.
            try
            {
                ((IJTHasPopUp)ownerobj).ViewJTItem(((ToolStripMenuItem)sender).Tag.ToString());
            }
            catch (Exception ee)
            {
                cUserMessage.ShowMessage(ee.Message);
            }
        }
        /// <summary>
        /// Works only after a CutCopyPaste call has created mnu_paste. Before that the field is
        /// null.
        /// </summary>
        public void SetPaste(bool s_prop)
        {
            this.mnu_paste.Enabled = s_prop;
        }
        private void DragAndDrop_Copy(object sender, System.EventArgs e)
        {
           
            // The four drag handlers use ActiveDatabase.DatabaseHandler and pass only the action
            // name. No node data is passed from this menu.
            cDragDrop.DragAndDrop(ActiveDatabase.DatabaseHandler, "Copy");
        }
        private void DragAndDrop_Move(object sender, System.EventArgs e)
        {
            cDragDrop.DragAndDrop(ActiveDatabase.DatabaseHandler, "Move");
        }
        private void DragAndDrop_Link(object sender, System.EventArgs e)
        {
            cDragDrop.DragAndDrop(ActiveDatabase.DatabaseHandler, "Link");
        }
        private void DragAndDrop_Cancel(object sender, System.EventArgs e)
        {
            cDragDrop.DragAndDrop(ActiveDatabase.DatabaseHandler, "Cancel");
        }
        /// <summary>
        /// Drops the owner reference and (not on the finalizer's thread, where Mono's menus can't be
        /// cleared) the items before base disposal, so no click can reach the owner afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.ownerobj = null;
            if (disposing)
                this.Items.Clear();
            base.Dispose(disposing);
        }
    }
}
