/*
 * Builds a navigation-pane control whose groups come from the jtmoduler rows for one app type.
 * AddOneButton turns each permitted row into a group whose container stacks up to three controls,
 * such as a tree view, tree list, link panel, chart, image view or search. Two elements sit in one
 * vertical split container and three sit in two nested ones. A containertag struct stored in the
 * container's Tag records the stack position of each kind of control, so FindControlInContainer
 * can find the tree again for UpdateCurrentTree, ChangeExplorerConfig and the ActiveGroupChanged
 * handler. Events from child controls are passed on through the private ck event, which callers
 * subscribe to as jtnavtreechanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using JTDBConn;
using JTLib;
using JTUserMessage;
using WELDEBEX;
using LanviZo;
using JTCharts;
using System.Collections;
using System.Data.SqlClient;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// All groups are built once by the constructor through InitializeJTModules, so queries run
    /// while the control is being constructed. A SubModules start type nests a second instance of
    /// this class inside one group.
    /// </summary>
    public class cJTNavBarControl : NavBarControl
    {
        /// <summary>
        /// Connection used for every query here and handed to the child trees, searches and charts;
        /// it is set only by the constructor.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Holds the search control of the most recently built ShortcutsList group. While it is
        /// null, the AddShortcut event in UpdateCurrentTree does nothing.
        /// </summary>
        private cSearch ctl_shortcut;
        /// <summary>
        /// App type used to filter jtmoduler in InitializeJTModules and passed to every cSearch
        /// built here; the one-argument constructor leaves it null.
        /// </summary>
        private string s_apptype;

        /// <summary>
        /// activepanel and activechart hold controls that lla_search_Click saves before swapping in
        /// a search, so that btn_Click can put them back; btn_Click clears both after restoring.
        /// </summary>
        private cJTPanelControl activepanel;
        private cJTKPIChart activechart;
        /// <summary>
        /// Image view of the most recently built image group; ContextMenuStrip_ItemClicked always
        /// acts on this one, even when it was opened from an earlier image group.
        /// </summary>
        private cJTImageView userImageView;
        private cJTButton btn_sok;
        private cJTTextEdit txb_sok;

        private int no_of_modules = 0;
        /// <summary>
        /// Accumulates per-module build times in milliseconds, one line per module followed by that
        /// module's onebtnmessage; the constructor finally prepends the total.
        /// </summary>
        private string timemessage = "";
        /// <summary>
        /// Reset at the start of each AddOneButton call and filled with timings for the image, tree
        /// and search parts of that one group.
        /// </summary>
        private string onebtnmessage = "";
        /// <summary>
        /// Private relay event raised by the handlers of child-control events; each raise checks
        /// for null first, because nothing is subscribed until a caller uses jtnavtreechanged.
        /// </summary>
        private event EventHandler ck;
        /// <summary>
        /// Adds and removes handlers on ck, so subscribers receive the forwarded tree, list, search
        /// and setup events as well as NavGroupChanged.
        /// </summary>
        public event EventHandler jtnavtreechanged
        {
            add { ck += value; }
            remove { ck -= value; }
        }
        #region Public properties
        /// <summary>
        /// Prefixes the collected timings with a header, giving for example "NavbarControl \nTotal
        /// : 120\r\nModulA: 40\r\n..." once construction has finished.
        /// </summary>
        public string TimeMessage
        {
            get
            { return "NavbarControl \n" + timemessage; }
        }
        /// <summary>
        /// Returns the Name of the active group, which AddOneButton sets from the modul column, or
        /// the empty string when no group is active.
        /// </summary>
        public string ActiveModule
        {
            get
            {
                if (ActiveGroup != null)
                    return ActiveGroup.Name;
                else
                    return "";
            }
        }
        #endregion
        /// <summary>
        /// Prepares a value for use inside a quoted SQL literal by doubling every single quote, so
        /// a'b becomes a''b; null becomes the empty string, so the query compares against ''.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
                return "";
            return s_value.Replace("'", "''");
        }
        /// <summary>
        /// Lets only whole numbers into numeric SQL comparisons: " 007 " trims and parses to 7 and
        /// returns "7", while "12a", an empty string or null return the text NULL. Under standard
        /// null comparison, indeks = NULL matches no row.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            if (s_value != null && long.TryParse(s_value.Trim(), out l_value))
                return l_value.ToString();
            return "NULL";
        }
        /// <summary>
        /// Runs s_sql and appends one query node to the caller's list for each returned row. Every
        /// node gets category Q, icons 2 and 3 and can be expanded. A null s_sql adds nothing. On a
        /// failure the message is shown to the user, and rows added before the failure stay in the
        /// list.
        /// </summary>
        private void AddUserQueries(ref ArrayList nodes, string s_sql)
        {
            string s_message = "OK";
            try
            {
                if (s_sql != null)
                {
                    DataSet ds = new DataSet();
                    // GetDataSet returns "OK" on success and the error text otherwise; any other
                    // text is thrown as cDBException so that the first catch shows its JTMessage.
                    s_message = activeconn.GetDataSet(ref ds, "objekter", s_sql);
                    if (s_message != "OK") throw new cDBException(s_message);
                    cNodeType jtnode;
                    foreach (DataRow row in ds.Tables["objekter"].Rows)
                    {
                        jtnode = new cNodeType();
                        // The name column is chosen by the language suffix; a suffix of "en" reads
                        // navn_en, so the suffix must match a navn_ column returned by the query.
                        jtnode.NodeName = row["navn_" + cStartData.LangSuffix].ToString();
                        jtnode.DspName = row["navn_" + cStartData.LangSuffix].ToString();
                        jtnode.ObjectCategory = "Q";
                        jtnode.NodeCode = cFunctions.ObjectIdToString(row["objectid"]);
                        jtnode.NodeIcon = 2;
                        jtnode.NodeSelectedIcon = 3;
                        jtnode.CanExpand = true;
                        nodes.Add(jtnode);
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Reads the jtrotnoder rows for one module and variant, ordered by indeks; the callers
        /// here pass the variant "Node" or "Link". Only rows whose modulrettighet passes
        /// CheckModule become root nodes. The userqueryid of the first kept row is a
        /// comma-separated list of query ids, and each id adds its query objects after the roots.
        /// The returned list is never null: on an error it holds whatever was added before the
        /// message was shown.
        /// </summary>
        private ArrayList RootNodes(string s_newtype, string s_nodetype)
        {
            ArrayList jtlist = new ArrayList();
            string s_message = "OK";
            try
            {
                DataSet ds = new DataSet();
                // Both filter values go through SqlText before being placed between quotes in the
                // statement.
                activeconn.GetDataSet(ref ds, "jtrotnoder"
                    , "select modul, rotnodekategori, rotnodenivaa, rotnodetype, rotnodevariant, rotnodenavn_no, rotnodenavn_en, rotnodenavn_se, rotnodenavn_de, rotnodenavn_es, rotnodenavn_fr, rotnodekode, canexpand, userqueryid, icon1, icon2, modulrettighet, '' as select_stmt, '' as source_table from jtrotnoder where modul = '" + SqlText(s_newtype) + "'" +
                    " and rotnodevariant = '" + SqlText(s_nodetype) + "'" +
                    " order by indeks");
                if (s_message != "OK") throw new cDBException(s_message);
                // Only the first row that passes the permission check supplies userqueryid; rows
                // rejected by CheckModule neither add nodes nor count as first.
                bool b_first = true;
                string s_userquery = "";
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    cNodeType jtnode;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (JTLib.cStartData.CheckModule(row["modulrettighet"].ToString()))
                        {
                            if (b_first)
                                s_userquery = row["userqueryid"].ToString();
                            jtnode = new cNodeType();
                            jtnode.NodeName = row["rotnodenavn_" + cStartData.LangSuffix].ToString();
                            jtnode.ObjectCategory = row["rotnodekategori"].ToString();
                            jtnode.ObjectCatType = row["rotnodevariant"].ToString();
                            jtnode.NodeType = row["rotnodetype"].ToString();
                            // rotnodenivaa must parse as an integer; otherwise Convert throws, the
                            // general catch shows the message, and only the nodes already added
                            // are returned.
                            jtnode.NodeLevel = Convert.ToInt32(row["rotnodenivaa"].ToString());
                            jtnode.NodeCode = row["rotnodekode"].ToString();
                            jtnode.ShowList = true;
                            jtnode.DspName = row["rotnodenavn_" + cStartData.LangSuffix].ToString();
                            jtnode.NodeIconName = row["icon1"].ToString();
                            jtnode.SQLText = row["select_stmt"].ToString();
                            jtnode.ObjTable = row["source_table"].ToString();
                            jtnode.IsRoot = true;
                            if (row["source_table"].ToString().Length > 0)
                                jtnode.ObjectFieldName = row["source_table"].ToString() + "_code";
                            // Only the exact value "J" makes a root expandable; every other value,
                            // including an empty one, gives CanExpand false.
                            if (row["canexpand"].ToString() == "J")
                                jtnode.CanExpand = true;
                            else
                                jtnode.CanExpand = false;
                            b_first = false;
                            jtlist.Add(jtnode);
                        }
                    }
                    bool eol_q;
                    string this_q;
                    int comma_pos;
                    string q_sql;
                    // Splits the id list on commas. Example "12, 15,20": the first pass finds the
                    // comma at 2, takes "12" and leaves "15,20" after TrimStart; the second pass
                    // takes "15"; the third finds no comma, takes "20" and ends the loop. A
                    // leading comma sits at position 0, which fails comma_pos > 0, so the whole
                    // text is used as one id.
                    if (s_userquery.Length > 0)
                    {
                        eol_q = false;
                        while (!eol_q)
                        {
                            this_q = s_userquery;
                            comma_pos = s_userquery.IndexOf(",");
                            if (comma_pos > 0 && s_userquery.Length > comma_pos)
                            {
                                this_q = s_userquery.Substring(0, comma_pos);
                                s_userquery = s_userquery.Substring(comma_pos + 1).TrimStart();
                            }
                            else
                                eol_q = true;
                            // Each id is turned into a statement for its category Q children,
                            // visible to the current user, and AddUserQueries appends the
                            // resulting nodes straight into jtlist.
                            q_sql = cObject.ChildObjectsCategory(this_q, "Q", JTLib.cStartData.JTUser);
                            AddUserQueries(ref jtlist, q_sql);
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return jtlist;
        }
        // Finner JTTreeView/JTTreeList i valgt navbargroup container hvis noen
        private Control FindControlInContainer(NavBarGroupControlContainer cont, int i_index, int i_no_of_elements)
        {
            // Maps a 1-based stack position to the control built at that position by AddOneButton.
            // i_no_of_elements decides the nesting: one element sits directly in the container,
            // two sit in Panel1 and Panel2 of one split, and with three the outer split's Panel2
            // holds an inner split for the second and third. Index 0 means the kind is absent and
            // returns null, as does any index above 3.
            Control ctl_tree = null;
            containertag ctag = cont.Tag is containertag ? (containertag)cont.Tag : new containertag();
            if (i_index > 0)
            {
                if (i_index == 1)
                {
                    // Example: TreeIndex 1 with NoElements 2 reads Panel1 of the single split,
                    // while TreeIndex 1 with NoElements 1 reads the container's own first child.
                    if (i_no_of_elements > 1)
                        ctl_tree = ((cJTSplitContainerControl)cont.Controls[0]).Panel1.Controls[0];
                    else
                        ctl_tree = cont.Controls[0];
                }
                else if (i_index == 2)
                {
                    // With three elements, position 2 is Panel1 of the inner split held in the
                    // outer split's Panel2; with two elements it is simply the outer split's
                    // Panel2.
                    if (i_no_of_elements > 2)
                        ctl_tree = ((cJTSplitContainerControl)((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0]).Panel1.Controls[0];
                    else
                        ctl_tree = ((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0];
                }
                else if (i_index == 3)
                    ctl_tree = ((cJTSplitContainerControl)((cJTSplitContainerControl)cont.Controls[0]).Panel2.Controls[0]).Panel2.Controls[0];
            }
            return ctl_tree;
        }
        /// <summary>
        /// Handles panel and configuration requests. "PanelSetup" with "Search", or with "Home" and
        /// "Home", only expands a group by name. Every other event is applied to the tree view of
        /// each group that has a containertag. "ConfigChangeRequested" hides folder nodes or
        /// refreshes the tree, and the other PanelSetup values switch ExpandListData.
        /// </summary>
        public void ChangeExplorerConfig(string sevent, string sparam, string s_param2)
        {
            if (sevent == "PanelSetup" && sparam == "Search")
            {
                SetActiveModule("Search");
            }
            else if (sevent == "PanelSetup" && sparam == "Home" && s_param2 == "Home")
            {
                // The app type picks the home group: "MyPageSetup" for the page-setup application
                // and "Minemapper" otherwise; SetActiveModule ignores a name with no group.
                if (cStartData.JTAppType == "JTMyPageSetup")
                {
                    SetActiveModule("MyPageSetup");
                }
                else
                {
                    SetActiveModule("Minemapper");
                }
            }
            else
            {
                // Sjekker om siste kontroll i aktiv container er JTTreeView eller inneholder JTTreeView.
                // sparam er typisk aktive rotnoder for siste valgte modul (hvis brukeren forandret preferanser)
                containertag ctag;
                Control ctl_tree;
                cJTTreeView jttree;
                Control ctl;
                foreach (NavBarGroup grp in Groups)
                {
                    // Groups without a containertag are skipped, for example the ListModule group
                    // from AddListModule, whose container Tag is never set.
                    if (grp.ControlContainer.Controls.Count > 0 && grp.ControlContainer.Tag is containertag)
                    {
                        ctag = (containertag)grp.ControlContainer.Tag;
                        ctl_tree = null;
                        jttree = null;
                        ctl = FindControlInContainer(grp.ControlContainer, ctag.TreeIndex, ctag.NoElements);
                        if (ctl != null)
                        {
                            if (ctl.GetType() == typeof(cJTTreeView))
                            {
                                ctl_tree = ctl;
                                jttree = (cJTTreeView)ctl_tree;
                            }
                            else if  (ctl.GetType() == typeof(cJTPanelControl))
                            {
                                ctl_tree = ctl.Controls[0];
                                jttree = (cJTTreeView)ctl_tree;
                            }
                        }
                        if (jttree != null)
                        {
                            if (sevent == "ConfigChangeRequested")
                            {
                                // sparam must have at least four characters here; values starting
                                // with "Hide" are passed whole to RemoveFolderNodes, and any other
                                // value rebuilds the tree.
                                if (sparam.Substring(0, 4) == "Hide")
                                {
                                    jttree.RemoveFolderNodes(sparam);
                                }
                                else
                                {
                                    jttree.RefreshTree();
                                }
                            }
                            else if (sevent == "PanelSetup")
                            {
                                // ShowTreeDetail is the only value that turns ExpandListData on;
                                // the other three listed values turn it off, and any other value
                                // leaves it unchanged.
                                if (sparam == "ShowTreeListDetail")
                                {
                                    jttree.ExpandListData = false;
                                }
                                else if (sparam == "ShowTreeDetail")
                                {
                                    jttree.ExpandListData = true;
                                }
                                else if (sparam == "ShowTreeList")
                                {
                                    jttree.ExpandListData = false;
                                }
                                else if (sparam == "ShowEditList")
                                {
                                    jttree.ExpandListData = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passes a search request to a cSearch that is the first control of a group. The
        /// JobPlanRefreshLastQuery request goes only to the Jobbplan group and only when that group
        /// is active; everything else goes to the group named "Search". Any exception, for example
        /// a missing group or a first control of another type, is swallowed, so the call then does
        /// nothing.
        /// </summary>
        public void PerformSearch(string s_param)
        {
            try
            {
                if (s_param == "JobPlanRefreshLastQuery")
                {
                    if (ActiveGroup.Name == "Jobbplan")
                        ((cSearch)ActiveGroup.ControlContainer.Controls[0]).PerformSearch(s_param);
                }
                else
                    ((cSearch)Groups["Search"].ControlContainer.Controls[0]).PerformSearch(s_param);
            }
            catch
            { }
        }
        /// <summary>
        /// Wraps a tree in a fill panel with a 60-pixel search row above it. The buttons share one
        /// ArrayList Tag laid out as [0] tree, [1] text box, [2] next button, [3] result label, [4]
        /// previous button. Sok and the next and previous handlers read it by these positions, so
        /// the order in which items are added must not change.
        /// </summary>
        private Control AddSearchPanel(Control ctl_tree, string s_type)
        {
            cJTPanelControl ctl_panel = new cJTPanelControl();
            ctl_panel.Dock = DockStyle.Fill;
            cJTPanelControl searchpanel = new cJTPanelControl(); // Første del, søkespecifikasjon
            searchpanel.Dock = DockStyle.Top;
            searchpanel.Height = 60;
            // txb_sok and btn_sok are fields, so when several groups get a search panel only the
            // last one built is kept. Enter in a search box runs Sok with the tag list of the
            // buttons in its own search row.
            txb_sok = new cJTTextEdit();
            txb_sok.EnterMoveNextControl = true;
            txb_sok.Location = new Point(10, 10);
            txb_sok.Width = 150;
            txb_sok.Tag = s_type;
            txb_sok.KeyDown += new KeyEventHandler(txb_sok_KeyDown);
            searchpanel.Controls.Add(txb_sok);
            btn_sok = new cJTButton();
            btn_sok.Location = new Point(170, 10);
            btn_sok.Size = new Size(50, 20);
            btn_sok.Click += new EventHandler(btn_sok_Click);
            btn_sok.Text = JTLib.cJTApplicationText.GetUserMessage("SearchButton");
            // The previous and next buttons start hidden and are shown by Sok only when a search
            // reports more than one hit.
            cJTButton btn_forrige = new cJTButton();
            btn_forrige.Location = new Point(230, 10);
            btn_forrige.Size = new Size(70, 20);
            btn_forrige.Click += new EventHandler(btn_forrige_Click);
            btn_forrige.Text = JTLib.cJTApplicationText.GetUserMessage("SHOWPREVIOUS");
            btn_forrige.Visible = false;
            cJTButton btn_neste = new cJTButton();
            btn_neste.Location = new Point(230, 40);
            btn_neste.Size = new Size(70, 20);
            btn_neste.Click += new EventHandler(btn_neste_Click);
            btn_neste.Text = JTLib.cJTApplicationText.GetUserMessage("SHOWNEXT");
            btn_neste.Visible = false;
            // Shows the tree's FindText after a search or a move to the next or previous hit.
            cJTLabel lab_resultat = new cJTLabel();
            lab_resultat.Location = new Point(10, 40);
            lab_resultat.Width = 150;
            ArrayList al = new ArrayList();
            al.Add(ctl_tree); al.Add(txb_sok); al.Add(btn_neste); al.Add(lab_resultat); al.Add(btn_forrige);
            // All three buttons hold the same list instance, so any of them can serve as the
            // sender for Sok.
            btn_sok.Tag = al;
            btn_neste.Tag = al;
            btn_forrige.Tag = al;
            searchpanel.Controls.Add(btn_sok);
            searchpanel.Controls.Add(btn_forrige);
            searchpanel.Controls.Add(btn_neste);
            searchpanel.Controls.Add(lab_resultat);
            ctl_panel.Controls.Add(ctl_tree); // Siste i Dock, fyller resten
            ctl_panel.Controls.Add(searchpanel); // Først i docking
            return ctl_panel;
        }
        /// <summary>
        /// On Enter, looks through the text box's sibling controls for the first whose Tag is an
        /// ArrayList, which is one of the three buttons, and runs Sok with it as the sender. Every
        /// other key is ignored.
        /// </summary>
        void txb_sok_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                foreach (Control c in ((Control)sender).Parent.Controls)
                    if (c.Tag is ArrayList)
                    {
                        Sok(c, new EventArgs());
                        break;
                    }
        }
        /// <summary>
        /// Steps back to the previous hit. The control type is checked exactly with GetType, so a
        /// subclass of either tree type matches neither branch; for a tree view the result label is
        /// updated.
        /// </summary>
        void btn_forrige_Click(object sender, EventArgs e)
        {
            if (((Control)sender).Tag != null)
            {
                Control ctl_tree = (Control)((ArrayList)((Control)sender).Tag)[0];
                if (ctl_tree.GetType() == typeof(cJTTreeList))
                {
                    cJTTreeList jttree = (cJTTreeList)ctl_tree;
                }
                else if (ctl_tree.GetType() == typeof(cJTTreeView))
                {
                    cJTTreeView jttree = (cJTTreeView)ctl_tree;
                    jttree.FindPrevious();
                    cJTLabel lab_resultat = (cJTLabel)((ArrayList)((Control)sender).Tag)[3];
                    lab_resultat.Text = jttree.FindText;
                }
            }
        }
        /// <summary>
        /// Steps to the next hit; both tree types move on, and only the tree view branch updates
        /// the result label.
        /// </summary>
        void btn_neste_Click(object sender, EventArgs e)
        {
            if (((Control)sender).Tag != null)
            {
                Control ctl_tree = (Control)((ArrayList)((Control)sender).Tag)[0];
                if (ctl_tree.GetType() == typeof(cJTTreeList))
                {
                    cJTTreeList jttree = (cJTTreeList)ctl_tree;
                    jttree.FindNext();
                }
                else if (ctl_tree.GetType() == typeof(cJTTreeView))
                {
                    cJTTreeView jttree = (cJTTreeView)ctl_tree;
                    jttree.FindNext();
                    cJTLabel lab_resultat = (cJTLabel)((ArrayList)((Control)sender).Tag)[3];
                    lab_resultat.Text = jttree.FindText;
                }
            }
        }
        void btn_sok_Click(object sender, EventArgs e)
        {
            Sok(sender, e);
        }
        /// <summary>
        /// Searches the tree from position [0] for the text in [1], passing the module type only to
        /// the tree view. More than one hit shows the next button for a tree list, and shows both
        /// buttons and the label text for a tree view. With one hit or none the buttons are left as
        /// they were.
        /// </summary>
        void Sok(object sender, EventArgs e)
        {
            if (((Control)sender).Tag != null)
            {
                Control ctl_tree = (Control)((ArrayList)((Control)sender).Tag)[0];
                // The module type travels in the text box Tag set by AddSearchPanel. An empty
                // text box, whose EditValue is null, runs no search.
                string s_type = ((Control)((ArrayList)((Control)sender).Tag)[1]).Tag.ToString();
                if (((cJTTextEdit)((ArrayList)((Control)sender).Tag)[1]).EditValue == null)
                    return;
                if (ctl_tree.GetType() == typeof(cJTTreeList))
                {
                    cJTTreeList jttree = (cJTTreeList)ctl_tree;
                    if (jttree.Search(((cJTTextEdit)((ArrayList)((Control)sender).Tag)[1]).EditValue.ToString()) > 1)
                        ((cJTButton)((ArrayList)((Control)sender).Tag)[2]).Visible = true;
                }
                else if (ctl_tree.GetType() == typeof(cJTTreeView))
                {
                    cJTTreeView jttree = (cJTTreeView)ctl_tree;
                    if (jttree.Search(((cJTTextEdit)((ArrayList)((Control)sender).Tag)[1]).EditValue.ToString(), s_type) > 1)
                    {
                        ((cJTButton)((ArrayList)((Control)sender).Tag)[2]).Visible = true;
                        ((cJTButton)((ArrayList)((Control)sender).Tag)[4]).Visible = true;
                        cJTLabel lab_resultat = (cJTLabel)((ArrayList)((Control)sender).Tag)[3];
                        lab_resultat.Text = jttree.FindText;
                    }
                }
            }
        }
        /// <summary>
        /// Creates a tree view holding the given nodes in list order and passes its jttreeupdated
        /// event on through ck. A null or empty list returns null, so AddOneButton adds no element
        /// for it. Only the modules "Eiendommer" and "Leiekontrakter" get the search row from
        /// AddSearchPanel around the tree.
        /// </summary>
        private Control AddNodesToTreeView(ArrayList al_nodes, string s_type)
        {
            if (al_nodes != null && al_nodes.Count > 0)
            {
                cJTTreeView jttree = new cJTTreeView(false);
                jttree.Name = "ctl_tree";
                jttree.ShowLines = false;
                jttree.Dock = DockStyle.Fill;
                jttree.BorderStyle = System.Windows.Forms.BorderStyle.None;
                jttree.PathSeparator = ".";
                jttree.ISYModule = s_type;
                jttree.JTImageList = new cJTImageList();

                for (int i = 0; i < al_nodes.Count; i++)
                {
                    jttree.AddNodeToJTTreeView((cNodeType)al_nodes[i]);
                }
                jttree.jttreeupdated += new EventHandler(ctl_tree_jttreeupdated);
                if (s_type == "Eiendommer" || s_type == "Leiekontrakter")
                    return AddSearchPanel(jttree, s_type);
                else
                    return jttree;
            }
            else
                return null;
        }
        /// <summary>
        /// Creates a tree list typed by the NodeType of the first node and adds every node as a
        /// start node. A null or empty list returns null. Only type "TEKOKOBJ" gets a search row,
        /// and its updates are passed on through ck.
        /// </summary>
        private Control AddNodesToTreeList(ArrayList al_nodes)
        {
            if (al_nodes != null && al_nodes.Count > 0)
            {
                string s_type = ((cNodeType)al_nodes[0]).NodeType;
                cJTTreeList jttree = new cJTTreeList(s_type);
                jttree.Name = "ctl_tree";
                jttree.Dock = DockStyle.Fill;
                jttree.JTImageList = new cJTImageList();
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    jttree.AddStartNodeToJTTreeList((cNodeType)al_nodes[i], false, null);
                }
                jttree.jttreeupdated += new EventHandler(ctl_tree_jttreeupdated);
                if (s_type == "TEKOKOBJ")
                    return AddSearchPanel(jttree, s_type);
                else
                    return jttree;
            }
            else
                return null;
        }
        /// <summary>
        /// Passes tree and tree-list updates to jtnavtreechanged subscribers with the original
        /// sender.
        /// </summary>
        void ctl_tree_jttreeupdated(object sender, EventArgs e)
        {
            if (ck != null)
                ck(sender, e);
        }
        /// <summary>
        /// Only "ExternalModuleTEKOK" builds an external control, a TekOkForms holding the root
        /// nodes whose changes are passed on through ck; any other name returns null and adds no
        /// element.
        /// </summary>
        private Control FindExternalModule(string s_module, ArrayList al_nodes)
        {
            if (s_module == "ExternalModuleTEKOK")
            {
                TekOkForms tekok = new TekOkForms(al_nodes);
                tekok.jtextobjchanged+=new EventHandler(tekok_jtextobjchanged);
                return tekok;
            }
            return null;
        }
        private void tekok_jtextobjchanged(object sender, EventArgs e)
        {
            if (ck != null)
                ck(sender, e);
        }
        /// <summary>
        /// Finds the group named "ListModule", expands it and takes its list grid; if several
        /// groups match, the last one wins. When no group exists, one is created with a list grid
        /// and added to the control. The grid is then updated from jtnode, but an existing group
        /// with an empty container gets no update.
        /// </summary>
        private void AddListModule(cNodeType jtnode)
        {
            NavBarGroup jtnavgrp_List = null;
            cJTListGrid ctl_jtlistgrid = null;
            foreach (NavBarGroup grp in this.Groups)
            {
                if (grp.Name == "ListModule")
                {
                    grp.Expanded = true;
                    jtnavgrp_List = grp;
                    if (grp.ControlContainer.Controls.Count > 0)
                        ctl_jtlistgrid = (cJTListGrid)grp.ControlContainer.Controls[0];
                }
            }
            if (jtnavgrp_List == null)
            {
                // Ingen listmodul activ, opprett først.
                NavBarGroup jtnavgrp = new NavBarGroup();
                jtnavgrp.GroupClientHeight = 10;
                jtnavgrp.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
                NavBarGroupControlContainer jtnavgrp_container = new NavBarGroupControlContainer();
                jtnavgrp.Caption = "Valgte objekter";
                jtnavgrp.ControlContainer = jtnavgrp_container;
                jtnavgrp.Tag = "ListModule";
                jtnavgrp.Name = "ListModule";
                // The grid is given cActiveConn.ActiveConn rather than this control's activeconn
                // field.
                ctl_jtlistgrid = new cJTListGrid(cActiveConn.ActiveConn);
                ctl_jtlistgrid.Name = "ctl_list";
                ctl_jtlistgrid.Dock = DockStyle.Fill;
                ctl_jtlistgrid.jtlistgridupdated += new EventHandler(ctl_listgrid_jtlistgridupdated);
                jtnavgrp_container.Controls.Add(ctl_jtlistgrid);
                // The container must be in this control's Controls as well as set on the group,
                // the same pairing AddOneButton uses.
                this.Controls.Add(jtnavgrp_container);
                this.Groups.Add(jtnavgrp);
                jtnavgrp_List = jtnavgrp;
                jtnavgrp_List.Expanded = true;
            }
            if (ctl_jtlistgrid != null)
            {
                ctl_jtlistgrid.UpdateFromNode(jtnode);
            }
        }
        void ctl_listgrid_jtlistgridupdated(object sender, EventArgs e)
        {
            if (ck != null)
                ck(sender, e);
        }
        /// <summary>
        /// Passes the event only when the active group's first container control is a cJTTreeView
        /// named "ctl_tree", meaning a single-element group whose tree is not wrapped. Trees inside
        /// split containers or search panels are not reached. ActiveGroup must not be null.
        /// </summary>
        public void UpdateUserTree(string s_event, string s_param, string s_param2)
        {
            if (this.ActiveGroup.ControlContainer.Controls.Count > 0)
            {
                Control ctl_tree = this.ActiveGroup.ControlContainer.Controls[0];
                cJTTreeView jttree = null;
                if (ctl_tree.Name == "ctl_tree" && ctl_tree is cJTTreeView)
                    jttree = (cJTTreeView)ctl_tree;
                if (jttree != null)
                    jttree.UpdateUserTree(s_event, s_param, s_param2);
            }
        }
        /// <summary>
        /// Dispatches a tree event to the active group and shows a wait cursor until finally
        /// restores it. "AddShortcut" and "AddListModule" do not depend on the active group's
        /// contents. Other events go first to a tree view at TreeIndex, then to a tree list at
        /// TreeListIndex, and finally to cJTEvent. The result is false only when a Refresh finds
        /// nothing selected. Exceptions go to ExceptionHandling, and true is then returned.
        /// </summary>
        public bool UpdateCurrentTree(string s_inevent, cNodeType jtnode)
        {
            bool ret = true;
            string s_event = s_inevent;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (s_event == "AddShortcut")
                {
                    if (this.ctl_shortcut != null)
                    {
                        this.Groups["Shortcuts"].Expanded = true;
                        this.ctl_shortcut.AddShortcutToTree(jtnode);
                    }
                }
                else if (s_event == "AddListModule")
                {
                    AddListModule(jtnode);
                }
                else
                {
                    if (this.ActiveGroup != null && this.ActiveGroup.ControlContainer.Controls.Count > 0)
                    {
                        // Sjekker først om siste kontroll i aktiv container er JTTreeView eller inneholder JTTreeView
                        // de forskjellige mulige plasseringene til jttree-objektet er angitt i Tag feltet
                        containertag ctag = (containertag)this.ActiveGroup.ControlContainer.Tag;
                        Control ctl_tree = null;
                        cJTTreeView jttree = null;
                        Control ctl = FindControlInContainer(this.ActiveGroup.ControlContainer, ctag.TreeIndex, ctag.NoElements);
                        if (ctl != null)
                        {
                            if (ctl.GetType() == typeof(cJTTreeView))
                            {
                                ctl_tree = ctl;
                                jttree = (cJTTreeView)ctl_tree;
                            }
                            else if (ctl.GetType() == typeof(cJTPanelControl))
                            {
                                ctl_tree = ctl.Controls[0];
                                jttree = (cJTTreeView)ctl_tree;
                            }
                        }
                        if (jttree != null)
                        {
                            if (s_event == "SelectNode")
                            {
                                // Hvis det ikke er valgt et treenode, forsøk å velg det første
                                if (jttree.SelectedNode == null && jttree.Nodes.Count > 0)
                                {
                                    jttree.SelectedNode = jttree.Nodes[0];
                                    s_event = "Refresh";
                                }
                            }
                            if (s_event == "Refresh")
                            {
                                // Forsøk å velge første treenode hvis det eksisterer
                                if (jttree.SelectedNode != null)
                                    jttree.RefreshTree();
                                else
                                    ret = false;
                            }
                            else if (s_event == "DetailViewSaved")
                            {
                                jttree.UpdateCurrentNode(this.activeconn);
                            }
                            else if (s_event == "Rename")
                            {
                                jttree.RenameNode();
                            }
                            else if (s_event == "Cancel" && jtnode != null)
                                jttree.GoToNode(jttree.Nodes, jtnode.NodeCode);
                            else if (s_event == "GoToTreeNode" && jtnode != null)
                                jttree.GoToNode(jttree.Nodes, jtnode, "cListView");
                            else if (s_event == "FindTreeNode" && jtnode != null)
                                jttree.FindTreeNode(jtnode.ParentNodeCode);
                            else if (s_event == "Delete" && jtnode != null)
                                jttree.UpdateTreeFromList(new ArrayList(), jtnode, "Delete");
                            else if (s_event != "SelectNode")
                                jttree.ViewJTItem(s_event);
                        }
                        else
                        {
                            cJTTreeList jttreelist = null;
                            // TreeListIndex is set both for ListGridAsTree groups and for external
                            // modules. For a TekOkForms control, its first child is taken as the
                            // tree list.
                            Control ctl_trg = FindControlInContainer(this.ActiveGroup.ControlContainer, ctag.TreeListIndex, ctag.NoElements);
                            if (ctl_trg != null)
                            {
                                if (ctl_trg.GetType() == typeof(cJTTreeList)) // ListGridAsTreeSearch ListGridAsTreeLink
                                {
                                    jttreelist = (cJTTreeList)ctl_trg;
                                }
                                else if (ctl_trg.GetType() == typeof(cJTPanelControl))
                                {
                                    jttreelist = (cJTTreeList)ctl_trg.Controls[0];
                                }
                                else if (ctl_trg.GetType() == typeof(TekOkForms))
                                {
                                    jttreelist = (cJTTreeList)ctl_trg.Controls[0];
                                }
                            }
                            if (jttreelist != null)
                            {
                                if (s_event == "SelectNode")
                                {
                                    // Hvis det ikke er valgt et treenode, forsøk å velg det første
                                    if (jttreelist.Selection.Count == 0 && jttreelist.Nodes.Count > 0)
                                    {
                                        jttreelist.Nodes[0].Selected = true;
                                        s_event = "Refresh";
                                    }
                                }
                                if (s_event == "Refresh")
                                {
                                    // Forsøk å velge første treenode hvis det eksisterer
                                    if (jttreelist.Selection[0] != null)
                                        jttreelist.RefreshTree();
                                    else
                                        ret = false;
                                }
                                else if (s_event == "DetailViewSaved" || s_event == "Rename" || s_event == "Cancel" && jtnode != null || s_event == "GoToTreeNode" && jtnode != null || s_event == "Delete" && jtnode != null || s_event == "SelectNode")
                                { }
                                else
                                    jttreelist.ViewJTItem(s_event);
                            }
                            else
                            {
                                // triggerbar hendelse på navigasjonspanel
                                cJTEvent ev = new cJTEvent(this.activeconn);
                                ev.PerformEvent(s_event);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            return ret;
        }
        /// <summary>
        /// Expands the group with the given name. A missing name leaves the groups unchanged, and
        /// any exception from the collection is swallowed.
        /// </summary>
        public void SetActiveModule(string s_module)
        {
            try
            {
                if (Groups[s_module] != null)
                    this.Groups[s_module].Expanded = true;
            }
            catch { }
        }
        /// <summary>
        /// When the active group changes, raises ck with "NavGroupChanged", the group's Tag text
        /// and, when the group's tree view has a selected node, that node. Nothing is done while
        /// there are no subscribers, including during construction.
        /// </summary>
        void cJTNavBarControl_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
        {
            if (ck != null)
            {
                cNodeType ActiveNode = null;
                // The list module group created in AddListModule has no container Tag, so an
                // empty containertag is used for it.
                containertag ctag = e.Group.ControlContainer.Tag is containertag ? (containertag)e.Group.ControlContainer.Tag : new containertag();
                cJTTreeView jttree = null;
                Control ctl = FindControlInContainer(e.Group.ControlContainer, ctag.TreeIndex, ctag.NoElements);
                if (ctl != null)
                {
                    if (ctl.GetType() == typeof(cJTTreeView))
                    {
                        jttree = (cJTTreeView)ctl;
                    }
                    else if (ctl.GetType() == typeof(cJTPanelControl))
                    {
                        jttree = (cJTTreeView)ctl.Controls[0];
                    }
                }
                if (jttree != null)
                {
                    if (jttree.SelectedNode != null)
                    {
                        // Tree view nodes carry their cNodeType in Tag, and that object is what
                        // subscribers receive.
                        ActiveNode = (cNodeType)jttree.SelectedNode.Tag;
                    }
                }
                // The group Tag holds detaljvisning when the module row had one, and modul
                // otherwise; for the ListModule group it is "ListModule".
                string s_event = e.Group.Tag.ToString();
                if (ActiveNode != null)
                    ck(sender, new cJTEventArgs("NavGroupChanged", s_event, ActiveNode));
                else
                    ck(sender, new cJTEventArgs("NavGroupChanged", s_event));
            }
        }
        /// <summary>
        /// When a search saves a new query, both shortcut lists are reloaded so the new entry
        /// appears in them.
        /// </summary>
        void ctl_search_jtsavedsearchadded(object sender, EventArgs e)
        {
            UpdateSavedSearches();
        }
        /// <summary>
        /// Reloads the lists of the "Shortcuts" and "Jobbplan" groups when they exist. Each group's
        /// first control must be a cSearch; any exception is swallowed.
        /// </summary>
        public void UpdateSavedSearches()
        {
            try
            {
                if (this.Groups["Shortcuts"] != null)
                {
                    ((cSearch)this.Groups["Shortcuts"].ControlContainer.Controls[0]).UpdateShortcutsList();
                }
                if (this.Groups["Jobbplan"] != null)
                {
                    ((cSearch)this.Groups["Jobbplan"].ControlContainer.Controls[0]).UpdateShortcutsList();
                }
            }
            catch { }
        }
        /// <summary>
        /// Shows search results in place for the RCM and Grovanalyse groups; every other event goes
        /// to subscribers. When one of these groups is active and the event is ShowSearchResult but
        /// the container is not a ListGridAsTree layout, the result is neither shown nor passed on.
        /// </summary>
        void ctl_search_jtperformsearch(object sender, EventArgs e)
        {
            // Hvis aktiv modul er RCM og resultatet er treelist så vises søkeresultatet her
            if ((this.ActiveGroup.Name == "RCM" || this.ActiveGroup.Name == "Grovanalyse") && ((cJTEventArgs)e).EventType == "ShowSearchResult")
            {
                // AddOneButton stores a containertag in the container Tag, and its Name holds the
                // start type. lla_search_Click and btn_Click compare the Tag text with "LinkChart".
                if (this.ActiveGroup.ControlContainer.Tag is containertag
                    && (((containertag)this.ActiveGroup.ControlContainer.Tag).Name == "ListGridAsTreeSearch"
                    || ((containertag)this.ActiveGroup.ControlContainer.Tag).Name == "ListGridAsTreeLink"))
                {
                    // Expects the tree list in Panel1 of a split, meaning a group with two
                    // elements whose first element is the tree list.
                    cJTTreeList jttreelist = (cJTTreeList)((cJTSplitContainerControl)this.ActiveGroup.ControlContainer.Controls[0]).Panel1.Controls[0];
                    // The event args must be cJTSearchEventArgs here, because their SearchDS fills
                    // the list.
                    jttreelist.PopuLateList(((cJTSearchEventArgs)e).SearchDS, "RCM", true, false);
                }
            }
            else
            {
                if (ck != null)
                {
                    ck(sender, e); // Videresender til avgrener hvor hendelsen startet
                }
            }
        }
        /// <summary>
        /// Resolves a start parameter into the modules a simple search covers. If the user query
        /// with that indeks has category "SIMPLE", the field values of its query list are returned.
        /// Otherwise, including after a failed lookup, the list holds only the parameter itself.
        /// </summary>
        private ArrayList GetSimpleSearchModules(string s_startparam)
        {
            string s_message = "";
            string s_return;
            try
            {
                // As in the other GetText calls here, the ref argument receives the selected
                // value, so s_message holds the kategori text; a non-numeric parameter becomes
                // NULL and matches no row.
                s_return = activeconn.GetText("select kategori from brukersporringer where indeks = " + SqlNumber(s_startparam), ref s_message);
            }
            catch
            { }
            ArrayList al_modular = new ArrayList();
            if (s_message == "SIMPLE")
            {
                cUserQuery jtuq = new cUserQuery(activeconn, s_startparam);
                if (jtuq != null && jtuq.QryList != null && jtuq.QryList.Count > 0)
                {
                    for (int i = 0; i < jtuq.QryList.Count; i++)
                    {
                        cObject.PanQuery panitem = (cObject.PanQuery)jtuq.QryList[i];
                        al_modular.Add(panitem.fieldvalue);
                    }
                }
            }
            else
            {
                al_modular.Add(s_startparam);
            }
            return al_modular;
        }

        /// <summary>
        /// Records, for one group container, the start type in Name and the 1-based stack position
        /// of each kind of control, with 0 meaning absent. NoElements is the number of stacked
        /// controls, which tells FindControlInContainer how deeply the split containers are nested.
        /// </summary>
        private struct containertag
        {
            public string Name;
            public int TreeIndex;
            public int TreeListIndex;
            public int SearchIndex;
            public int LinkIndex;
            public int ImageIndex;
            public int NoElements;
        }

        /// <summary>
        /// Builds one group from a jtmoduler row. The start type is split at its first underscore
        /// into a type and an attribute. Because the type is tested with IndexOf, one name can add
        /// several elements, each at the next stack position, in this order: image, tree, tree
        /// list, external module, links, chart, shortcuts, search. For example, "TreeLinkSearch"
        /// gives a tree at 1, links at 2 and a search at 3. The controls are then placed in split
        /// containers, and the tag is stored on the container.
        /// </summary>
        private void AddOneButton(DataRow drow, string s_apptype)
        {
            onebtnmessage = "";
            containertag ctag;
            ctag.Name = "";
            ctag.ImageIndex = 0;
            ctag.LinkIndex = 0;
            ctag.NoElements = 0;
            ctag.SearchIndex = 0;
            ctag.TreeIndex = 0;
            ctag.TreeListIndex = 0;

            string modul_Navn = drow["modulnavn_" + JTLib.cStartData.LangSuffix].ToString();
            string modul = drow["modul"].ToString();
            string ikonnavn = drow["ikonnavn"].ToString();
            string starttype = drow["starttype"].ToString();
            string detaljvisning = drow["detaljvisning"].ToString();
            string startparam = drow["startparam"].ToString();
            string s_starttype = starttype;
            string s_startattr = "";    // Ekstraparametre for starttyper som trenger dette.
            // Example "Tree_Node_300_200_0": the first underscore is at 4, so s_starttype is
            // "Tree" and s_startattr is "Node_300_200_0". An underscore at position 0 fails pos_ >
            // 0, and the whole text stays the start type.
            int pos_ = starttype.IndexOf("_");
            if (pos_ > 0)
            {
                s_starttype = starttype.Substring(0, pos_);
                s_startattr = starttype.Substring(pos_ + 1);
            }
            NavBarGroup jtnavgrp_new = new NavBarGroup();
            if (ikonnavn.Length > 0)
            {
                jtnavgrp_new.SmallImageIndex = cJTIconLists.GetMenuIconIndex(ikonnavn);
            }
            jtnavgrp_new.GroupClientHeight = 10;
            jtnavgrp_new.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            NavBarGroupControlContainer jtnavgrp_container = new NavBarGroupControlContainer();
            jtnavgrp_container.Name = modul;
            ctag.Name = s_starttype;
            
            ArrayList al_modular = null; // Array for modul eller liste av moduler som skal settes opp i søk
            // A MinSide row takes its real start type from the ObjectCategory of user query 110.
            // IMG_SSEA and SIMPSEARCH also take the query's field values as the search module
            // list. Any other category leaves the type "MinSide", which matches none of the tests
            // below, so the group stays empty.
            if (s_starttype == "MinSide")
            {
                cUserQuery minside_query = new cUserQuery(activeconn, "110");
                ctag.Name = "MinSide";
                bool b_getmodules = false;
                if (minside_query.ObjectCategory == "IMAGE")
                    s_starttype = "Image";
                else if (minside_query.ObjectCategory == "IMG_SSEA")
                {
                    s_starttype = "ImageSearch";
                    b_getmodules = true;
                }
                else if (minside_query.ObjectCategory == "SIMPSEARCH")
                {
                    s_starttype = "Search";
                    b_getmodules = true;
                }
                else if (minside_query.ObjectCategory == "SHORTCUTS")
                    s_starttype = "ShortcutsList";
                if (b_getmodules)
                {
                    if (minside_query.QryList.Count > 0)
                    {
                        al_modular = new ArrayList();
                        for (int i = 0; i < minside_query.QryList.Count; i++)
                        {
                            cObject.PanQuery panitem = (cObject.PanQuery)minside_query.QryList[i];
                            al_modular.Add(panitem.fieldvalue);
                        }
                    }
                }
            }
            // Kontrollene i modulpanelet og høyden på hver del
            ArrayList arr_Control = new ArrayList();
            arr_Control.Add(null);
            arr_Control.Add(null);
            arr_Control.Add(null);
            int no_elements = 0;
            ArrayList arr_height = new ArrayList();
            arr_height.Add(0);
            arr_height.Add(0);
            arr_height.Add(0);
            string s_heights;
            // Heights follow the attribute's first underscore and are separated by underscores.
            // For "Node_300_200_0" this gives 300, 200 and 0. A part that does not parse is
            // skipped and leaves 0, and the slots are stack positions, not kinds of control.
            if (s_startattr.IndexOf("_") > -1)
            {
                s_heights = s_startattr.Substring(s_startattr.IndexOf("_") + 1);
                if (s_heights.IndexOf("_") > -1)
                {
                    try
                    {
                        arr_height[0] = Convert.ToInt32(s_heights.Substring(0, s_heights.IndexOf("_")));
                    }
                    catch
                    { }
                    s_heights = s_heights.Substring(s_heights.IndexOf("_") + 1);
                    if (s_heights.IndexOf("_") > -1)
                    {
                        try
                        {
                            arr_height[1] = Convert.ToInt32(s_heights.Substring(0, s_heights.IndexOf("_")));
                        }
                        catch
                        { }
                        s_heights = s_heights.Substring(s_heights.IndexOf("_") + 1);
                        if (s_heights.Length > 0)
                        {
                            try
                            {
                                arr_height[2] = Convert.ToInt32(s_heights);
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            // MinSideSetup and SubModules each fill the group alone. SubModules builds a nested
            // navigation control whose app type is the attribute text, so that control runs its
            // own jtmoduler query.
            if (s_starttype == "MinSideSetup")
            {
                MyPageSetup mypagesetup = new MyPageSetup(activeconn);
                mypagesetup.jtmypagesetupevent += new EventHandler(setup_jtmypagesetupevent);
                mypagesetup.Dock = DockStyle.Fill;
                no_elements++;
                arr_Control[no_elements - 1] = mypagesetup;
                // The ArrayList holds boxed ints, so the default check compares their text with
                // "0".
                if (arr_height[no_elements - 1].ToString() == "0")
                    arr_height[no_elements - 1] = 600;
            }
            else if (s_starttype == "SubModules")
            {
                cJTNavBarControl jtnavbarcont = new cJTNavBarControl(this.activeconn, s_startattr);
                jtnavbarcont.Dock = DockStyle.Fill;
                no_elements++;
                arr_Control[no_elements - 1] = jtnavbarcont;
                if (arr_height[no_elements - 1].ToString() == "0")
                    arr_height[no_elements - 1] = 600;
            }
            else
            {
                // Bildevisning i hele modulpanelet
                if (s_starttype.IndexOf("Image") > -1) // Image ImageSearch 
                {
                    DateTime strt = System.DateTime.Now;
                    userImageView = new cJTImageView("UserImage");
                    userImageView.Dock = DockStyle.Fill;
                    no_elements++;
                    arr_Control[no_elements - 1] = userImageView;
                    ctag.ImageIndex = no_elements;
                    // Legg på ContextMenu
                    jtnavgrp_container.ContextMenuStrip = new ContextMenuStrip();
                    ToolStripMenuItem toolstrip_item = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("LabelAddUserImage"));
                    toolstrip_item.Tag = "AddPersonalImage";
                    jtnavgrp_container.ContextMenuStrip.Items.Add(toolstrip_item);
                    jtnavgrp_container.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                    DateTime bildtid = System.DateTime.Now;
                    onebtnmessage += "Personlig bilde : " + (bildtid - strt).TotalMilliseconds.ToString() + "\r\n";
                }
                // Treevisning i mindre del av modulpanelet 1 2 eller 3 noder
                if (s_starttype.IndexOf("Tree") > -1 && s_starttype.IndexOf("ListGridAsTree") == -1)
                {
                    DateTime strt = System.DateTime.Now;
                    ArrayList al_nodes = RootNodes(modul, "Node");
                    Control ctl_driver = AddNodesToTreeView(al_nodes, modul);
                    if (ctl_driver != null)
                    {
                        ctl_driver.Padding = new Padding(5);
                        // The fixed height is overridden by Dock Fill; the actual size comes from
                        // the splitter position set from arr_height.
                        ctl_driver.Height = 400;
                        ctl_driver.Dock = DockStyle.Fill;
                        no_elements++;
                        arr_Control[no_elements - 1] = ctl_driver;
                        if (arr_height[no_elements - 1].ToString() == "0")
                            arr_height[no_elements - 1] = 400;
                        ctag.TreeIndex = no_elements;
                    }
                    DateTime tretid = System.DateTime.Now;
                    onebtnmessage += s_starttype + ": " + (tretid - strt).TotalMilliseconds.ToString() + "\r\n";
                }

                // Hybriditem, viser treelist når det velges rotnode
                if (s_starttype.IndexOf("ListGridAsTree") > -1)
                {
                    ArrayList al_nodes = RootNodes(modul, "Node");
                    Control ctl_driver = AddNodesToTreeList(al_nodes);
                    if (ctl_driver != null)
                    {
                        ctl_driver.Padding = new Padding(5);
                        ctl_driver.Height = 400;
                        ctl_driver.Dock = DockStyle.Fill;
                        no_elements++;
                        arr_Control[no_elements - 1] = ctl_driver;
                        if (arr_height[no_elements - 1].ToString() == "0")
                            arr_height[no_elements - 1] = 400;
                        ctag.TreeListIndex = no_elements;
                    }
                }

                // External modules are recorded at TreeListIndex, so the tree-list fallback in
                // UpdateCurrentTree finds their first child.
                if (s_starttype.IndexOf("ExternalModule") > -1)
                {
                    ArrayList al_nodes = RootNodes(modul, "Node");
                    Control ctl_driver = FindExternalModule(s_starttype, al_nodes);
                    if (ctl_driver != null)
                    {
                        ctl_driver.Padding = new Padding(5);
                        ctl_driver.Height = 400;
                        ctl_driver.Dock = DockStyle.Fill;
                        no_elements++;
                        arr_Control[no_elements - 1] = ctl_driver;
                        if (arr_height[no_elements - 1].ToString() == "0")
                            arr_height[no_elements - 1] = 400;
                        ctag.TreeListIndex = no_elements;
                    }
                }
                // Linkvisning til rotnoder av typen Link
                if (s_starttype.IndexOf("Link") > -1)
                {
                    cJTPanelControl linkpanel = new cJTPanelControl();
                    linkpanel.Dock = DockStyle.Fill;
                    string s_rootnodetype = modul;
                    if (s_starttype == "TreeLinkSearch")
                        s_rootnodetype = modul + "_Link";
                    ArrayList al_nodes = RootNodes(modul, "Link");
                    int y = 20;
                    for (int i = 0; i < al_nodes.Count; i++)
                    {
                        cJTLinkLabel lla_search = new cJTLinkLabel();
                        lla_search.Properties.ImageAlignment = DevExpress.Utils.HorzAlignment.Near;
                        lla_search.Properties.Image = LanviZo.cLanviZo.GetJTImage(((cNodeType)al_nodes[i]).NodeIconName);
                        lla_search.AutoSize = true;
                        lla_search.Width = 250;
                        lla_search.Top = y;
                        lla_search.Left = 10;
                        lla_search.Text = ((cNodeType)al_nodes[i]).NodeName;
                        // The node in Tag is what lla_search_Click reads to decide what a click
                        // does.
                        lla_search.Tag = al_nodes[i];
                        lla_search.Click += new EventHandler(lla_search_Click);

                        linkpanel.Controls.Add(lla_search);
                        y += 30;
                    }
                    no_elements++;
                    arr_Control[no_elements - 1] = linkpanel;
                    if (arr_height[no_elements - 1].ToString() == "0")
                        arr_height[no_elements - 1] = y + 50;
                    ctag.LinkIndex = no_elements;
                }
                // Vis nytt visningsvindu for måltall
                if (s_starttype.IndexOf("Chart") > -1)
                {
                    // The start parameter splits at its first underscore into a type and a view
                    // type, so "X_pie" gives type "X" and view "pie". Without an underscore the
                    // view is "kpichart". The description from jtmaltallstyper stays empty if the
                    // lookup fails, and a chart that is disposed during construction is not added.
                    string s_message = "";
                    string s_viewtype = "kpichart";
                    string s_opstype = startparam;
                    pos_ = -1;
                    pos_ = startparam.IndexOf("_");
                    if (pos_ > 0)
                    {
                        s_opstype = startparam.Substring(0, pos_);
                        s_viewtype = startparam.Substring(pos_ + 1);
                    }
                    s_message = "OK";
                    string s_result = "";
                    try
                    {
                        s_message = activeconn.GetText("select beskrivelse_" + JTLib.cStartData.LangSuffix + " from jtmaltallstyper where type = '" + SqlText(s_opstype) + "'", ref s_result);
                    }
                    catch
                    { }
                    cJTKPIChart ctl_kpi = new cJTKPIChart(activeconn, s_opstype, s_viewtype, s_result);
                    ctl_kpi.Name = "kpichart";
                    if (!ctl_kpi.IsDisposed)
                    {
                        ctl_kpi.Dock = DockStyle.Fill;
                        no_elements++;
                        arr_Control[no_elements - 1] = ctl_kpi;
                        if (arr_height[no_elements - 1].ToString() == "0")
                            arr_height[no_elements - 1] = 400;
                    }
                }
                // Lenking til db med forhåndsdefinert uttrykk
                if (s_starttype.IndexOf("ShortcutsList") > -1)
                {
                    jtnavgrp_container.Name = "ShortcutsList";
                    ctl_shortcut = new cSearch(activeconn, s_apptype, "ShortcutsList", modul);
                    ctl_shortcut.Name = "ctl_shortcut";
                    if (ctl_shortcut != null)
                    {
                        ctl_shortcut.jtperformsearch += new EventHandler(ctl_shortcut_jtperformsearch);
                        ctl_shortcut.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);
                        no_elements++;
                        arr_Control[no_elements - 1] = ctl_shortcut;
                        arr_height[no_elements - 1] = 400;
                    }
                }
                // Vis søk
                if (s_starttype.IndexOf("Search") > -1)
                {
                    DateTime strt = System.DateTime.Now;
                    string s_message = "";
                    string s_serstart = null;
                    string module = s_startattr;
                    string s_drvpanel = "";
                    if (s_startattr.Length > 0)
                    {
                        pos_ = s_startattr.IndexOf("_");
                        if (pos_ > 0)
                        {
                            module = s_startattr.Substring(0, pos_);
                            s_drvpanel = s_startattr.Substring(pos_ + 1);
                        }
                        s_serstart = "Search_" + module;
                    }
                    // A module list already taken from the MinSide query wins; otherwise the start
                    // parameter is resolved through GetSimpleSearchModules.
                    if (al_modular == null && startparam.Length > 0)
                        al_modular = GetSimpleSearchModules(startparam);
                    string s_type = "SimpSearch";
                    bool btaborder = true;
                    // SearchAll switches to the full "Search" type, and the tab-order flag is true
                    // in both cases.
                    if (s_starttype == "SearchAll")
                    {
                        s_type = "Search";
                        btaborder =  true;
                    }
                    cSearch jtsearch = new cSearch(activeconn, s_apptype, s_type, modul, al_modular, s_serstart, btaborder);
                    if (jtsearch != null)
                    {
                        jtsearch.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);
                        jtsearch.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);
                        jtsearch.SearchEvent = "PerformSearch_InModule";
                        int newheight = 0;
                        if (s_drvpanel.Length > 0 && !s_drvpanel.Contains("_"))
                        {
                            try
                            {
                                newheight = Convert.ToInt32(s_drvpanel);
                            }
                            catch
                            { }
                        }
                        if (newheight > 0)
                            jtsearch.Height = newheight;
                        else
                        {
                            jtsearch.Height = 200;
                            newheight = 200;
                        }
                        if (startparam.Length > 0)
                        {
                            // Brukerspørring for visning i panelbannerrad
                            string s_tekst = "";
                            try
                            {
                                s_message = activeconn.GetText("select navn_" + JTLib.cStartData.LangSuffix + " from brukersporringer where indeks = " + SqlNumber(startparam), ref s_tekst);
                            }
                            catch
                            { }
                            jtsearch.SearchHeader = s_tekst;
                        }
                        jtsearch.Dock = DockStyle.Fill;
                        no_elements++;
                        arr_Control[no_elements - 1] = jtsearch;
                        // The search slot's splitter height always equals the search height,
                        // replacing any height parsed from the attribute.
                        arr_height[no_elements - 1] = newheight;
                        ctag.SearchIndex = no_elements;

                    }
                    DateTime oslutt = System.DateTime.Now;
                    onebtnmessage += s_starttype + ": " + (oslutt - strt).TotalMilliseconds.ToString() + "\r\n";
                }
                // The "Fakt" chart is added straight to the container and not to the slots, so it
                // is not counted in NoElements.
                if (s_starttype.StartsWith("Special"))
                {
                    // Spesialitem for faktisk historikk
                    if (s_startattr == "Fakt")
                    {
                        jtnavgrp_container.Controls.Add(new JTCharts.FaktHistChart());
                    }
                }
            }
            jtnavgrp_new.Caption = modul_Navn;
            jtnavgrp_new.ControlContainer = jtnavgrp_container;
            if (detaljvisning.Length > 0)
                jtnavgrp_new.Tag = detaljvisning; // Settes på for å kunne åpne med detaljvisning direkte på den aktiverte gruppen
            else
                jtnavgrp_new.Tag = modul; // Settes på for å kunne åpne med detaljvisning direkte på den aktiverte gruppen
            // Two elements share one vertical split with the splitter at the first height. With
            // three, the outer split holds the first element above an inner split at the second
            // height. Example heights 300 and 200: the first element gets 300 pixels, and the
            // second gets 200 of the rest. The third height is not used for the layout.
            if (no_elements > 1)
            {
                cJTSplitContainerControl ctl_splitcont1 = new cJTSplitContainerControl();
                // Horizontal false stacks the two panels vertically, which matches the order in
                // which FindControlInContainer looks them up.
                ctl_splitcont1.Horizontal = false;
                ctl_splitcont1.Dock = DockStyle.Fill;

                if (no_elements > 2)
                {
                    cJTSplitContainerControl ctl_splitcont2 = new cJTSplitContainerControl();
                    ctl_splitcont2.Horizontal = false;
                    ctl_splitcont2.Dock = DockStyle.Fill;
                    ctl_splitcont2.SplitterPosition = Convert.ToInt32(arr_height[0]); ;
                    ctl_splitcont1.SplitterPosition = Convert.ToInt32(arr_height[1]);
                    if (arr_Control[0] != null)
                        ctl_splitcont2.Panel1.Controls.Add((Control)arr_Control[0]);
                    ctl_splitcont2.Panel2.Controls.Add(ctl_splitcont1);
                    if (arr_Control[1] != null)
                        ctl_splitcont1.Panel1.Controls.Add((Control)arr_Control[1]);
                    if (arr_Control[2] != null)
                        ctl_splitcont1.Panel2.Controls.Add((Control)arr_Control[2]);
                    jtnavgrp_container.Controls.Add(ctl_splitcont2);
                }
                else
                {
                    ctl_splitcont1.SplitterPosition = Convert.ToInt32(arr_height[0]);
                    if (arr_Control[0] != null)
                        ctl_splitcont1.Panel1.Controls.Add((Control)arr_Control[0]);
                    if (arr_Control[1] != null)
                        ctl_splitcont1.Panel2.Controls.Add((Control)arr_Control[1]);
                    jtnavgrp_container.Controls.Add(ctl_splitcont1);
                }
            }
            else
            {
                if (arr_Control[0] != null)
                    jtnavgrp_container.Controls.Add((Control)arr_Control[0]);
            }
            // NoElements must be stored with the positions, because FindControlInContainer uses it
            // to choose between the one-split and two-split lookups.
            ctag.NoElements = no_elements;
            jtnavgrp_container.Tag = ctag; // Container er tag for vilken kontroll som er aktiv
            jtnavgrp_new.Name = modul;
            this.Controls.Add(jtnavgrp_container); //add the NavBarGroupControlContainer into the NavBarControl Controls!
            this.Groups.Add(jtnavgrp_new);
        }

        void ctl_shortcut_jtperformsearch(object sender, EventArgs e)
        {
            // A shortcut that carries a node opens that node's NodeCode as a user query; events
            // without a node are passed on to subscribers unchanged.
            cJTEventArgs evargs = (cJTEventArgs)e;
            if (evargs != null && evargs.EventNode != null)
            {
                ShowUserQuery(sender, evargs.EventNode.NodeCode);
            }
            else
            {
                if (ck != null)
                {
                    ck(sender, e); // Videresender til avgrener hvor hendelsen startet
                }
            }
        }

        // Her tar vi i mot alle hendelser på linklabels
        void lla_search_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing while there are no subscribers. "USERQUERY" nodes open their query,
                // node types starting with "Search" swap the active group's contents for a search,
                // and other node types are forwarded as cJTEventArgs named by the node type.
                if (ck != null)
                {
                    cNodeType jtnode = (cNodeType)((Control)sender).Tag;
                    if (jtnode.NodeType.IndexOf("UpdateListGrid") > -1)
                    {
                        string s_type = jtnode.NodeType;
                        string s_option = null;
                        int pos_ = jtnode.NodeType.IndexOf("_");
                        if (pos_ > 0)
                        {
                            s_type = jtnode.NodeType.Substring(0, pos_);
                            s_option = jtnode.NodeType.Substring(pos_ + 1);
                        }
                        else
                        { }

                    }
                    else if (jtnode.NodeType != "USERQUERY")
                    {
                        // This replaces the active group's content with a search and a cancel row.
                        // btn_Click restores the controls that were shown before.
                        if (jtnode.NodeType.Length > 5 && jtnode.NodeType.Substring(0, 6) == "Search")
                        {

                            NavBarGroupControlContainer jtgrpcont = this.ActiveGroup.ControlContainer;

                            // Lagre og fjern aktive kontroller ved link til KPI 
                            if (jtgrpcont.Tag.ToString() == "LinkChart")
                            {
                                foreach (Control c in jtgrpcont.Controls)
                                {
                                    if (c.Name == "kpichart")
                                        activechart = (cJTKPIChart)c;
                                    else if (c.Name == "LinksPanel")
                                        activepanel = (cJTPanelControl)c;
                                }
                            }
                            else
                            {
                                activepanel = null;
                                activechart = null;
                            }

                            // Ta bort igjen alle kontroller
                            Control[] savedcontrols = new Control[jtgrpcont.Controls.Count];
                            jtgrpcont.Controls.CopyTo(savedcontrols, 0);
                            jtgrpcont.Controls.Clear();


                            ArrayList panmodules = new ArrayList();
                            panmodules.Add(jtnode.NodeCode);
                            // The search covers only the clicked node's code, and the node type is
                            // passed as its start value.
                            cSearch jtsearch = new cSearch(activeconn, this.s_apptype, "SimpSearch", null, panmodules, jtnode.NodeType);
                            if (jtsearch != null)
                            {
                                jtsearch.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);
                                jtsearch.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);
                                jtsearch.SearchEvent = "PerformSearch_InModule";
                                jtsearch.SearchHeader = jtnode.NodeName;
                                jtgrpcont.Controls.Add(jtsearch);

                                // The cancel row is docked at the top and added after the search.
                                cJTPanelControl cpanel = new cJTPanelControl();
                                cpanel.Dock = DockStyle.Top;
                                cpanel.Height = 50;

                                cJTButton cbut = new cJTButton();
                                cbut.Text = JTLib.cJTApplicationText.GetUserMessage("MCancel");
                                cbut.Click += new EventHandler(btn_Click);
                                cbut.Location = new Point(10, 10);
                                cbut.Width = 100;
                                cbut.Tag = savedcontrols;
                                cpanel.Controls.Add(cbut);
                                jtgrpcont.Controls.Add(cpanel);
                            }
                        }
                    
                        else
                        {
                            cJTEventArgs jtevargs = new cJTEventArgs(jtnode.NodeType, jtnode);
                            ck(sender, jtevargs); // Videresender til avgrener hvor hendelsen startet
                        }
                
                    }
                    else
                    {
                        ShowUserQuery(sender, jtnode.NodeCode);
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Loads the user query whose indeks is s_id, with non-numeric ids becoming NULL and
        /// matching nothing. Each row is raised through ck as "TreeNodeSelectedFromTree" when the
        /// node allows showing. Errors are shown to the user.
        /// </summary>
        private void ShowUserQuery(object sender, string s_id)
        {
            try
            {
                DataSet ds = new DataSet();
                string sql_txt = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where indeks = " + SqlNumber(s_id);
                string s_message = activeconn.GetDataSet(ref ds, "brukersporringer", sql_txt);
                if (s_message != "OK") throw new cDBException(s_message);
                if (ds.Tables[0] != null)
                {
                    cNodeType jtnode;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        jtnode = new cNodeType(activeconn, row, "brukersporringer");
                        if (jtnode.AllowShow)
                            ck(sender, new cJTEventArgs("TreeNodeSelectedFromTree", jtnode));
                    }
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Puts back the group contents saved by lla_search_Click. It clears the container, re-adds
        /// the saved chart and panel in the LinkChart case, and then adds the array from the
        /// button's Tag. Both saved fields are reset afterwards.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            NavBarGroupControlContainer jtcont = this.ActiveGroup.ControlContainer;
            jtcont.Controls.Clear();
            if (jtcont.Tag.ToString() == "LinkChart")
            {

                if (activechart != null)
                {
                    jtcont.Controls.Add(activechart);
                }
                if (activepanel != null)
                {
                    jtcont.Controls.Add(activepanel);
                }
            }
            else
            { 
            }
            jtcont.Controls.AddRange((Control[])((Control)sender).Tag);
            activepanel = null;
            activechart = null;


        }




        /// <summary>
        /// Any item click, whichever image group it came from, adds the image through the most
        /// recently built image view.
        /// </summary>
        void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            userImageView.AddPersonelImage();
        }
        /// <summary>
        /// Reads the jtmoduler rows for the app type in indeks order. It sets the number of visible
        /// group buttons and builds a group for each row that passes CheckModule on jt6modul and
        /// CheckShowModule on modulrettighet, timing each one. Finally it expands the first group
        /// built. Errors are shown to the user and stop the remaining setup.
        /// </summary>
        private void InitializeJTModules()
        {
            string s_message = "OK";
            try
            {
                DataSet ds = new DataSet();
                activeconn.GetDataSet(ref ds, "jtmoduler", "select apptype, indeks, modul, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, modulnavn_es, modulnavn_fr, ikonnavn, starttype, detaljvisning, startparam, startsql, jt6modul, modulrettighet from jtmoduler where apptype = '" + SqlText(s_apptype) + "' order by indeks");

                if (s_message != "OK") throw new cDBException(s_message);
                int no_of_visiblemods = 0;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    no_of_modules = ds.Tables[0].Rows.Count;
                    int check_modules = -1;
                    // When MaxVisibleGroupButtons is set, it must be an integer. A non-numeric
                    // value throws before any group is built, and the general catch shows the
                    // message.
                    string gpbtn = cStartData.GetJTParameter("MaxVisibleGroupButtons");
                    if (gpbtn != null && gpbtn.Length > 0)
                        check_modules = Convert.ToInt32(gpbtn);
                    if (check_modules > -1)
                        no_of_visiblemods = check_modules;
                    else
                    {
                        // Without the parameter, visible buttons are the rows with indeks below
                        // 100. For example, indekses 10, 20, 30 and 110 give 3.
                        foreach (DataRow dtrow in ds.Tables[0].Rows) // Antall vanlig moduler, Fagmodulene er på 100 og oppover
                        {
                            if (Convert.ToInt32(dtrow["indeks"]) < 100)
                                no_of_visiblemods++;
                        }
                    }
                    no_of_modules = 850 - no_of_visiblemods * 26;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (JTLib.cStartData.CheckModule(row["jt6modul"].ToString()))
                        {
                            if (JTLib.cStartData.CheckShowModule(row["modulrettighet"].ToString()))
                            {
                                DateTime start = System.DateTime.Now;
                                AddOneButton(row, s_apptype);
                                DateTime slutt = System.DateTime.Now;
                                // Adds a line "modul: milliseconds" followed by the part timings
                                // AddOneButton left in onebtnmessage.
                                timemessage += row["modul"].ToString() + ": " + (slutt - start).TotalMilliseconds.ToString() + "\r\n" + onebtnmessage;
                            }

                        }
                    }
                    if (this.Groups.Count > 0)
                    {
                        // The height handler is attached only to the first group. It changes the
                        // height only when that group's Name is "Minemapper", which then gets 80
                        // pixels.
                        this.Groups[0].Expanded = true;
                        this.Groups[0].CalcGroupClientHeight += new NavBarCalcGroupClientHeightEventHandler(cJTNavBarControl_CalcGroupClientHeight);
                    }
                    this.NavigationPaneMaxVisibleGroups = no_of_visiblemods;
                    
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        void cJTNavBarControl_CalcGroupClientHeight(object sender, NavBarCalcGroupClientHeightEventArgs e)
        {
            if (e.Group.Name == "Minemapper")
                e.Height = 80;
        }
        private void setup_jtmypagesetupevent(object sender, EventArgs e)
        {
            if (ck != null)
                ck(sender, e);
        }
        /// <summary>
        /// Passes a null app type; SqlText turns it into an empty string, so the module query
        /// matches rows whose apptype is ''.
        /// </summary>
        public cJTNavBarControl(cDBConn conn) : this(conn, null) 
        {
        }
        public cJTNavBarControl(cDBConn conn, string s_apptype): base()
        {
            DateTime starttid = System.DateTime.Now;
            // Layout stays suspended while the pane style is set and every group is built, and
            // resumes once InitializeJTModules has finished.
            this.SuspendLayout();
            activeconn = conn;
            this.s_apptype = s_apptype;

            this.Dock = DockStyle.Fill;
            this.OptionsNavPane.ExpandedWidth = 140;
            this.OptionsNavPane.ShowExpandButton = false;
            this.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            this.Size = new System.Drawing.Size(140, 435);
            this.SkinExplorerBarViewScrollStyle = DevExpress.XtraNavBar.SkinExplorerBarViewScrollStyle.ScrollButtons;
            this.TabIndex = 0;
            this.Text = "navBarControl1";
            this.View = new DevExpress.XtraNavBar.ViewInfo.SkinNavigationPaneViewInfoRegistrator();
            // The handler is attached before the groups are built, but no one can have subscribed
            // to ck yet, so it raises nothing during construction.
            this.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(cJTNavBarControl_ActiveGroupChanged);
            // AddOneButton sets SmallImageIndex on each group, and that index picks from this
            // list.
            this.SmallImages = cJTIconLists.MenuIcons;
            InitializeJTModules();
            this.ResumeLayout();
            DateTime slutttid = System.DateTime.Now;
            // The total construction time is placed in front of the per-module lines already
            // collected.
            timemessage = "Total : " + (slutttid - starttid).TotalMilliseconds.ToString() + "\r\n" + timemessage;
        }
    }
}
