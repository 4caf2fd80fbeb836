/*
 * Builds a search panel that runs free-text and advanced searches over database search modules and
 * hands each result set to its owner through the jtperformsearch event. The constructor fills
 * ht_simpsearches and then calls SimpleSearch. Depending on the panel type string, SimpleSearch
 * creates the text box, the search button, one checkbox or label per module read from
 * jtsokemoduler and, for "ShortcutsList", a grid of saved queries from brukersporringer. The
 * chosen modules live in ali_simplesearchmodules as fritekstindeks strings; GetData, or the
 * BackgroundWorker pair, passes them with the typed text to cDBSearch, or passes qry_list and
 * s_searchcategory when b_advsearch is set. Advanced searches start through cJTEvent, whose
 * finished event stores the fields in last_query, sets b_advsearch and calls PerformSearch. The
 * nested EditSearchModules dialog lets the user pick modules, which are saved as a comma-separated
 * list in t11bruker.sokemoduler and read back on the next build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Printing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraTreeList;
using JTDBConn;
using LanviZo;
using JTLib;
using JTReports;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;
namespace SeldaNex
{
    /// <summary>
    /// The parameterless constructor builds no controls and leaves activeconn unset, so searches
    /// and the saved-query grid work only after one of the constructors taking a connection has run
    /// SimpleSearch.
    /// </summary>
    public class cSearch : cJTPanelControl
    {
        #region Definitions
        /// <summary>
        /// Its Text is the free text handed to JTSimpleSearch; it exists only when SimpleSearch
        /// built the simple panel, so members that touch it need that panel type.
        /// </summary>
        private cJTTextEdit txb_search1;
        private cJTLabel lab_search1;
        private cJTLabel lab_header;
        private DevExpress.XtraEditors.MemoEdit lis_search;
        /// <summary>
        /// Holds every simple-search control; AddSimpleSearchLinks removes and re-adds the named
        /// module labels inside it.
        /// </summary>
        private cJTPanelControl pan_simplesearch;
        /// <summary>
        /// Created only for "ShortcutsList" with module type "Jobbplan" or "RCMJP", and for panel
        /// types starting with "LOVSearch"; otherwise it stays null.
        /// </summary>
        private cJTSplitContainerControl ctl_simplesearch;

        private cJTButton btn_search;

        /// <summary>
        /// fritekstindeks strings of the modules a simple search covers, kept in step with the
        /// checkboxes or with the user's saved module list. It stays null when neither selector is
        /// built, and searches then use ali_simplesearchmodules_start.
        /// </summary>
        private ArrayList ali_simplesearchmodules;
        /// <summary>
        /// The caller's list of simple searches, kept as a fallback for when
        /// ali_simplesearchmodules is null or empty.
        /// </summary>
        private ArrayList ali_simplesearchmodules_start;

        /// <summary>
        /// Saved-query grid; created only for panel type "ShortcutsList", and UpdateShortcutsList
        /// checks it for null.
        /// </summary>
        private cJTListGrid usr_queries;
        private cDBConn activeconn;
        /// <summary>
        /// Category returned by the last simple search or given by the finished advanced event. The
        /// advanced search reads it, and it is sent with each result.
        /// </summary>
        private string s_searchcategory;
        /// <summary>
        /// Filled only through the out parameter of the background advanced search.
        /// </summary>
        private string s_searchlistcategory;

        /// <summary>
        /// Receives every result ("ShowSearchResult", "ShowSearchResultAndEdit", "ShowUserQuery")
        /// and forwarded grid hyperlink clicks. PerformSearch does nothing while this has no
        /// subscriber.
        /// </summary>
        public event EventHandler jtperformsearch;
        /// <summary>
        /// Raised when an advanced-search or edit event finishes with type "NodeUpdated".
        /// </summary>
        public event EventHandler jtsavedsearchadded;

        /// <summary>
        /// Selects JTAdvancedSearch instead of JTSimpleSearch in GetData and bgr_DoWork.
        /// </summary>
        private bool b_advsearch = false;
        /// <summary>
        /// When true, a search runs on bgw_search behind a modal wait screen instead of on the
        /// calling thread.
        /// </summary>
        private bool b_usebgr = false;
        /// <summary>
        /// Set to true at the start of GetData and back to false once the result has been raised;
        /// while true, the result is stored into last_query.
        /// </summary>
        private bool b_savelastsearch;

        /// <summary>
        /// Any value whose first 13 characters are "PerformSearch" makes a button click run a
        /// search, so this default qualifies.
        /// </summary>
        private string s_searchevent = "PerformSearch_GoToSearch";
        private string s_searchapptype;
        /// <summary>
        /// Field list of the last advanced search, taken from the finished event and passed to
        /// JTAdvancedSearch.
        /// </summary>
        private ArrayList qry_list;
        private string s_moduletype;
        /// <summary>
        /// Search module that AdvancedSearch uses in place of the tag "Default".
        /// </summary>
        private string s_defsearchmodule;
        /// <summary>
        /// Keys are the caller's simple searches as strings. When empty, SimpleSearch shows every
        /// permitted module; otherwise only rows whose fritekstindeks is a key.
        /// </summary>
        private Hashtable ht_simpsearches;
        /// <summary>
        /// Holds the fields and the result set of the most recent search, for "ShowLastSearch",
        /// "EditSearchData", "JobPlanRefreshLastQuery" and for prefilling the advanced window.
        /// </summary>
        cUserQuery last_query = null;

        /// <summary>
        /// Carries an error from bgr_DoWork to bgr_RunWorkerCompleted. Result cannot be read once
        /// DoWork has set Cancel, so the message has to travel through this field.
        /// </summary>
        private string s_errormessage = "";
        private cJTWaitScreen frm_wait = null;
        private BackgroundWorker bgw_search = null;
        #endregion

        #region Interfaces
        /// <summary>
        /// PerformSearch receives this from btn_search_Click. A value starting with "PerformSearch"
        /// runs a search; "EditSearchData" and "JobPlanRefreshLastQuery" only re-raise last_query.
        /// </summary>
        public string SearchEvent
        {
            get { return this.s_searchevent; }
            set { s_searchevent = value; }
        }

        public void SetActiveControl()
        {
            // The box exists only for the panel types that build the simple panel, and focusing it
            // is skipped while the panel is in advanced mode.
            if (this.txb_search1 != null && this.b_advsearch == false) 
                this.txb_search1.Focus();
        }

        /// <summary>
        /// Non-null only when SimpleSearch created the split container. For "LOVSearch…" types,
        /// Panel2 is left empty here and the owner fills it.
        /// </summary>
        public DevExpress.XtraEditors.SplitGroupPanel SearchRightPanel
        {
            get
            {
                if (this.ctl_simplesearch != null)
                    return this.ctl_simplesearch.Panel2;
                return null;
            }
        }

        public string SearchHeader
        {
            // lab_header is created only with the simple panel, so this needs a panel type that
            // builds it.
            get { return lab_header.Text; }
            set { lab_header.Text = value; }
        }

        /// <summary>
        /// Hides the header above the simple search fields, for a panel that shows its own title.
        /// </summary>
        public void TurnOffSearchHeader()
        {
            if (lab_header != null)
                lab_header.Visible = false;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Sets only docking and border; the other constructors chain here before building
        /// controls.
        /// </summary>
        public cSearch()
        {
            s_searchevent = "PerformSearch_GoToSearch";
            this.Dock = DockStyle.Fill;
            this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }
        #endregion

        #region cSearch
        /// <summary>
        /// Passes no simple-search list, so ht_simpsearches stays empty and SimpleSearch shows
        /// every permitted module with checkboxes.
        /// </summary>
        public cSearch(cDBConn conn, string s_apptype, string s_searcht, string s_modul)
            : this(conn, s_apptype, s_searcht, s_modul, null, null)
        { }

        /// <param name="al_simp">Simple searches supported by this search</param>
        public cSearch(cDBConn conn, string s_apptype, string s_searcht, string s_modul, ArrayList al_simp, string s_searchmodule)
            : this(conn, s_apptype, s_searcht, s_modul, al_simp, s_searchmodule, true)
        { }

        /// <summary>
        /// The order matters: ht_simpsearches must be filled before SimpleSearch, which reads its
        /// count and keys to decide which checkboxes and links to build.
        /// </summary>
        public cSearch(cDBConn conn, string s_apptype, string s_searcht, string s_modul, ArrayList al_simp, string s_searchmodule, bool b_checkboxes)
            : this()
        {
            
            s_moduletype = s_modul;
            s_searchapptype = s_apptype;

            // If no module is given, "JTMediaS" falls back to "Search_Image"; other app types
            // leave s_defsearchmodule null, and AdvancedSearch then passes "Default" through
            // unchanged.
            if (s_searchmodule != null)
            {
                s_defsearchmodule = s_searchmodule;
            }
            else if (s_apptype == "JTMediaS")
            {
                s_defsearchmodule = "Search_Image";
            }

            activeconn = conn;

            this.ht_simpsearches = new Hashtable();
            if (al_simp != null && al_simp.Count > 0)
            {
                // Keys are the ToString of each entry and must be distinct, since Hashtable.Add
                // throws on a repeated key.
                for (int t = 0; t < al_simp.Count; t++)
                {
                    this.ht_simpsearches.Add(al_simp[t].ToString(), al_simp[t].ToString());
                }
            }
            
            SimpleSearch(s_searcht, b_checkboxes);
            // The list is kept by reference for use as a fallback. For example, panel type
            // "SimpSearch" with one entry builds no checkboxes, so ali_simplesearchmodules stays
            // null and searches use this list.
            ali_simplesearchmodules_start = al_simp;
        }

        /// <summary>
        /// Moves focus back into the first panel of the split container that raised the event.
        /// </summary>
        private void ctl_simplesearch_SplitterMoved(object sender, SplitterEventArgs e)
        {
            ((cJTSplitContainer)sender).Panel1.Select();
        }

        /// <summary>
        /// Goes through the same path as a click, so it resets advanced mode and needs a non-empty
        /// module list; it also needs txb_search1 to exist.
        /// </summary>
        public void PerformSimpleSearchFormCode(string s_val)
        {
            this.txb_search1.EditValue = s_val;
            this.btn_search_Click(this.btn_search, new EventArgs());
        }

        #endregion      
        
        #region Private Events

        private void tba_tool_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            ToolBarButton tb = e.Button;

            switch (tb.Tag.ToString())
            {
                case "SaveQuery":
                    break;
                case "Search_PerformSearch":
                    break;
            }
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s; null gives an empty string.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        private void AdvancedSearch(string s_inevent)
        {
            string s_event = s_inevent;

            // The tag "Default" comes from the single link built for "SimpSearch"; it is replaced
            // only when a default module is known.
            if (s_event == "Default")
            {
                if (s_defsearchmodule != null)
                    s_event = s_defsearchmodule;
            }
            cJTEvent newevent = new cJTEvent();
            // The handler is attached before PerformEvent so that a search finished inside that
            // call still reaches this panel.
            newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
            newevent.PerformEvent(s_event);

            // The window is read from cJTEvent.FormWindow after PerformEvent. When the
            // "UsePreviousSearch" parameter is "J", it is prefilled with the fields of the
            // previous search.
            if (last_query != null && cJTEvent.FormWindow != null && cStartData.GetJTParameter("UsePreviousSearch") == "J")
                ((cObjectWindow)cJTEvent.FormWindow).SetQuery(last_query.QryList);

            if (cJTEvent.FormWindow != null)
            {
                // "ShowAllWindowsAsDialog" set to "J" makes the window modal; otherwise it opens
                // beside the panel.
                if (cStartData.ShowAllWindowsAsDialog == "J")
                    ((Form)cJTEvent.FormWindow).ShowDialog();
                else
                    ((Form)cJTEvent.FormWindow).Show();
            }
        }

        /// <summary>
        /// Any finished advanced-search or edit event switches the panel to advanced mode, even a
        /// "NodeUpdated" event. The flag goes back to false only on a simple search click, on Enter
        /// in the search box, or when the panel is built.
        /// </summary>
        private void newevent_jteventfinished(object sender, EventArgs e)
        {
                b_advsearch = true;
                // The arguments must be a cJTSearchEventArgs, or the cast throws.
                cJTSearchEventArgs jtea = (cJTSearchEventArgs)e;
                if (jtea.EventType == "Search")
                {
                    // A new last_query is built so the next AdvancedSearch can prefill these
                    // fields. PerformSearch then runs with b_advsearch already true, so GetData
                    // takes the advanced branch and stores the result set into this object.
                    qry_list = jtea.Qry.QryList;
                    s_searchcategory = jtea.SearchCat;
                    last_query = new cUserQuery(activeconn);
                    last_query.QryList = qry_list;
                    last_query.ObjectCategory = this.s_searchcategory;
                    last_query.ObjectVariant = "SEARCH";
                    PerformSearch();
                }
                else if (jtea.EventType == "NodeUpdated")
                {
                    // Forwards the original sender and arguments, so the owner can refresh its
                    // saved searches.
                    if (jtsavedsearchadded != null)
                        jtsavedsearchadded(sender, e);
                }
        }


        void ctl_form_jtwindowupdated(object sender, EventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns "OK" without touching the database when no grid was built.
        /// </summary>
        public string UpdateShortcutsList()
        {
            if (this.usr_queries != null)
                return UpdateShortcutsListGrid();
            else
                return "OK";
        }

        public string UpdateShortcutsListGrid()
        {
            // Returns "OK" or an error text and never throws; a failed query leaves the grid as it
            // was.
            string s_message = "OK";
            try
            {
                DataSet ds = new DataSet();
                string kategori = "";
                // Default rows have objvariant 'SEARCH' with no kategori filter. "Jobbplan" adds
                // kategori 'JP'. "RCMJP" uses kategori 'RCMJP' and objvariant 'RCMJP' instead.
                string objvariant = " and objvariant = 'SEARCH'";
                if (s_moduletype == "Jobbplan")
                {
                    kategori = " and kategori = 'JP' ";
                }
                else if (s_moduletype == "RCMJP")
                {
                    kategori = " and kategori = 'RCMJP' ";
                    objvariant = " and objvariant = 'RCMJP'";
                }
                // Selects rows whose brukerid matches the upper-cased user or is '%', rows whose
                // avdeling matches one of the user's jobbkat_k values in t122bruk_a or a '%'
                // there, and rows with avdeling '%'. Results are kept to indeks below 0 or above
                // 100000, no kategori 'RAPPARAM', and the panel's app type. The name column in the
                // current language is aliased navn_lang.
                s_message = this.activeconn.GetDataSet(ref ds, "brukersporringer", "select brukerid, indeks, kategori, navn, navn_" + cStartData.LangSuffix + " as navn_lang, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where ((upper(brukerid) = '" + SqlText(cStartData.JTUser.ToUpper()) + "' or brukerid = '%') or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + SqlText(cStartData.JTUser.ToUpper()) + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + SqlText(cStartData.JTUser.ToUpper()) + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and (indeks < 0 or indeks > 100000) and kategori <> 'RAPPARAM' and apptype = '" + SqlText(this.s_searchapptype) + "'" + objvariant + kategori + " order by navn");

                if (s_message != "OK")
                    throw new cDBException(s_message);

                // The grid shows only its rows: no group panel, indicator, footer or column
                // headers, with columns sized to the width.
                this.usr_queries.PopulateList("BRUKERSPORRINGER", ds);
                ((GridView)this.usr_queries.MainView).OptionsView.ShowGroupPanel = false;
                ((GridView)this.usr_queries.MainView).OptionsView.ShowIndicator = false;
                ((GridView)this.usr_queries.MainView).OptionsView.ShowFooter = false;
                ((GridView)this.usr_queries.MainView).OptionsView.ShowColumnHeaders = false;
                ((GridView)this.usr_queries.MainView).OptionsView.ColumnAutoWidth = true;
                ((GridView)this.usr_queries.MainView).OptionsBehavior.Editable = true;
            }
            catch (cDBException ex)
            {
                s_message = ex.JTMessage;
            }
            catch (Exception eex)
            {
                s_message = eex.Message;
            }
            return s_message;
        }

        private void SimpleSearch(string s_pantype, bool b_checkboxes)
        {
            string s_message = "OK";
            // Y position of the first module checkbox, below the header (10), label (50), text box
            // (80), button (110) and the row at 140.
            int i_coord = 170;
            try
            {
                this.SuspendLayout();
                // && binds tighter than ||, so "ShortcutsList" builds the simple fields only for
                // "Jobbplan" or "RCMJP"; for any other module type it gets just the grid.
                if (s_pantype == "ShortcutsList" && (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP") || s_pantype == "SimpSearch" || s_pantype == "Search" || s_pantype.StartsWith("LOVSearch"))
                {
                    pan_simplesearch = new cJTPanelControl();
                    pan_simplesearch.Controls.Add(this.txb_search1);
                    pan_simplesearch.Dock = DockStyle.Fill;
                    pan_simplesearch.AutoScroll = true;
                    pan_simplesearch.TabIndex = 0;

                    lab_header = new cJTLabel();
                    lab_header .Location = new Point(10, 10);
                    lab_header.Size = new Size(290, 50);
                    // The header text depends on the module type: "SearchHeaderJP" for "Jobbplan",
                    // "SearchHeaderRCM" for "RCMJP", and "SearchHeader" otherwise.
                    if (s_moduletype == "Jobbplan")
                    {
                        lab_header.Text = cJTApplicationText.GetUserMessage("SearchHeaderJP");
                    }
                    else if (s_moduletype == "RCMJP")
                    {
                        lab_header.Text = cJTApplicationText.GetUserMessage("SearchHeaderRCM");
                    }
                    else
                    {
                        lab_header.Text = cJTApplicationText.GetUserMessage("SearchHeader");
                    }
                    lab_header.Font = cJTFonts.Bold(cJTFonts.JTFont);
                    pan_simplesearch.Controls.Add(lab_header);
                           
                    txb_search1 = new cJTTextEdit();
                    txb_search1.Location = new Point(10, 80);
                    txb_search1.Size = new Size(250, 23);
                    txb_search1.TabIndex = 1;
                    txb_search1.Text = "";
                    // Enter in this box runs a search through txb_search1_KeyDown.
                    txb_search1.KeyDown += new KeyEventHandler(txb_search1_KeyDown);
                    pan_simplesearch.Controls.Add(txb_search1);

                    lab_search1 = new cJTLabel();
                    lab_search1.Location = new Point(10, 50);
                    lab_search1.Size = new Size(250, 30);
                    lab_search1.Text = cJTApplicationText.GetUserMessage("SearchText1");
                    pan_simplesearch.Controls.Add(lab_search1);

                    btn_search = new cJTButton();
                    btn_search.Location = new Point(10, 110);
                    btn_search.Width = 100;
                    btn_search.Text = cJTApplicationText.GetUserMessage("SearchButton");
                    btn_search.Click +=new EventHandler(btn_search_Click);
                    pan_simplesearch.Controls.Add(btn_search);

                    // Without checkboxes, the modules come from the user's saved list in
                    // t11bruker.sokemoduler and are shown as labels, with a button that opens
                    // EditSearchModules.
                    if (!b_checkboxes)
                    {
                        this.ali_simplesearchmodules = new ArrayList();

                        cJTLabel lab_search2;
                        lab_search2 = new cJTLabel();
                        lab_search2.Location = new Point(10, 140);
                        lab_search2.Width = 150;
                        lab_search2.Text = cJTApplicationText.GetUserMessage("SOKMODULES");
                        this.pan_simplesearch.Controls.Add(lab_search2);

                        cJTButton btn_search2;
                        btn_search2 = new cJTButton();
                        btn_search2.Location = new Point(160, 140);
                        btn_search2.Width = 100;
                        btn_search2.Click += new EventHandler(btn_select_Click);
                        btn_search2.Text = cJTApplicationText.GetUserMessage("CHOOSESEARCH");
                        this.pan_simplesearch.Controls.Add(btn_search2);

                        // The stored value is the comma-separated tag list that btn_select_Click
                        // writes; an "Adv" prefix marks a module with an advanced-search link.
                        string moduler = HelpClasses.GetDBText("select sokemoduler from t11bruker where brukerid = '" + SqlText(cStartData.JTUser) + "'").ToString();
                        if (moduler.Length > 0)
                        {
                            ArrayList ali_list = new ArrayList();
                            cObject.DecodeCommaSeparatedValues(ref ali_list, moduler);
                            // binit is true so that each module's fritekstindeks is added to the
                            // new ali_simplesearchmodules.
                            AddSimpleSearchLinks(ali_list, true);
                        }
                    }

                    // Checkboxes appear when more than one simple search was given, or for panel
                    // types other than "SimpSearch" and "LOVSearch…". For example, "Search" always
                    // gets them, while "SimpSearch" with one entry does not.
                    if (b_checkboxes && (ht_simpsearches.Count > 1 || (s_pantype != "SimpSearch" && !s_pantype.StartsWith("LOVSearch"))))
                    {
                        cJTLinkLabel lla_last;
                        lla_last = new cJTLinkLabel();
                        lla_last.Location = new Point(10, 140);
                        lla_last.Size = new Size(150, 30);
                        lla_last.Text = cJTApplicationText.GetUserMessage("SHOWLASTSEARCH");
                        // The link shows last_query's stored result set again without querying.
                        lla_last.Tag = "ShowLastSearch";
                        lla_last.Click += new EventHandler(lla_lastsearch_Click);
                        this.pan_simplesearch.Controls.Add(lla_last);


                        DataSet ds_simps = new DataSet();
                        string kategori = "";
                        if (s_moduletype == "Jobbplan")
                        {
                            kategori = " and sokemodul = 'Search_JobPlan' ";
                        }
                        else if (s_moduletype == "RCMJP")
                        {
                            kategori = " and sokemodul = 'Search_RCMJP' ";
                        }
                        // Only modules with fritekstsok 'J' for this app type are read, in indeks
                        // order; "Jobbplan" and "RCMJP" narrow this to their own search module.
                        s_message = this.activeconn.GetDataSet(ref ds_simps, "jtsokemoduler", "select sokemodul, modul, sokemodulnavn_no, sokemodulnavn_en, sokemodulnavn_se, sokemodulnavn_de, sokemodulnavn_es, sokemodulnavn_fr, fritekstnavn, fritekstindeks, avansertsok, ikonnavn, fritekston, modulrettighet from jtsokemoduler where apptype = '" + SqlText(this.s_searchapptype) + "' and fritekstsok = 'J'" + kategori + " order by indeks");

                        if (s_message != "OK")
                            throw new cDBException(s_message);

                        this.ali_simplesearchmodules = new ArrayList();
                        if (ds_simps.Tables["jtsokemoduler"].Rows.Count > 0)
                        {
                            foreach (DataRow dr_current in ds_simps.Tables["jtsokemoduler"].Rows)
                            {
                                // A row is skipped unless both its module and its module right
                                // pass the start-data checks.
                                if (cStartData.CheckModule(dr_current["modul"].ToString()) && cStartData.CheckShowModule(dr_current["modulrettighet"].ToString()))
                                {                                 
  
                                    if (ht_simpsearches.Count == 0 || ht_simpsearches.ContainsKey(dr_current["fritekstindeks"].ToString()))
                                    {
                                        cJTCheckEdit chb_search1;
                                        chb_search1 = new cJTCheckEdit();
                                        chb_search1.Location = new Point(10, i_coord);
                                        chb_search1.Size = new Size(250, 30);
                                        chb_search1.Text = dr_current["sokemodulnavn_" + cStartData.LangSuffix].ToString();
                                        // The tag is the fritekstindeks value that JTSimpleSearch
                                        // receives through ali_simplesearchmodules.
                                        chb_search1.Tag = dr_current["fritekstindeks"].ToString();
                                        // The initial state is set before CheckedChanged is
                                        // attached, so the handler does not see it; this is why a
                                        // "J" row adds its tag here.
                                        if (dr_current["fritekston"].ToString() == "J")
                                        {
                                            chb_search1.Checked = true;
                                            this.ali_simplesearchmodules.Add(dr_current["fritekstindeks"].ToString());
                                        }
                                        else
                                        {
                                            chb_search1.Checked = false;
                                        }
                                        // Attached only now, after the initial state, so later
                                        // user clicks keep ali_simplesearchmodules in step with
                                        // the boxes.
                                        chb_search1.CheckedChanged += new EventHandler(chb_search_CheckedChanged);
                                        this.pan_simplesearch.Controls.Add(chb_search1);

                                        if (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP")  // Vise avansert s¯k bak alle
                                        {
                                            // For these module types every module is searched and
                                            // the box is hidden. The handler is already attached,
                                            // so a change from unchecked reaches it and adds the
                                            // tag, while a box already checked was added above;
                                            // either way the tag is listed once.
                                            chb_search1.Checked = true;
                                            chb_search1.Visible = false;
                                        }

                                        // avansertsok is compared case-insensitively with "j"; the
                                        // link passes the row's sokemodul to AdvancedSearch.
                                        if (dr_current["avansertsok"].ToString().ToLower() == "j")
                                        {
                                            cJTLinkLabel lla_ad;
                                            lla_ad = new cJTLinkLabel();
                                            lla_ad.Location = new Point(260, i_coord);
                                            lla_ad.Size = new Size(100, 30);
                                            lla_ad.Text = cJTApplicationText.GetUserMessage("ADVSEARCH");
                                            lla_ad.Tag = dr_current["sokemodul"].ToString();
                                            lla_ad.Click += new EventHandler(StartAdvancedSearch);
                                            if (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP")  // Vise avansert s¯k oppe til h¯yre i pen slik at det ikke kommer rett bak lagrede s¯k
                                            {
                                                // Every link for these module types is set to y 140,
                                                // the row of the "Show last search" link.
                                                lla_ad.Top = 140;
                                            }
                                            this.pan_simplesearch.Controls.Add(lla_ad);
                                        }
                                        // Only shown rows move the position, so three shown
                                        // modules sit at 170, 200 and 230.
                                        i_coord += 30;  // 30 pixels between lines
                                    }
                                }
                            }
                        }
                    }
                }

                if (s_pantype == "ShortcutsList")
                {
                    usr_queries = new cJTListGrid(activeconn);
                    
                    usr_queries.Dock = DockStyle.Fill;
                    // Fills the grid before the event handlers are attached; its returned message
                    // is not shown here.
                    UpdateShortcutsListGrid();
                    usr_queries.jthyperlinkclicked += new EventHandler(usr_queries_jthyperlinkclicked);
                    usr_queries.jtlistgridperformevent += new EventHandler(usr_queries_jtlistgridperformevent);

                    if (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP")
                    {
                        ctl_simplesearch = new cJTSplitContainerControl();
                        // false stacks the two panels top and bottom, with the simple fields above
                        // the saved list.
                        ctl_simplesearch.Horizontal = false;
                        ctl_simplesearch.Dock = DockStyle.Fill;
                        this.Controls.Add(ctl_simplesearch);


                        cJTLabel lab_saved = new cJTLabel();
                        lab_saved.Padding = new Padding(5);
                        lab_saved.Text = cJTApplicationText.GetUserMessage("SavedSearches");
                        lab_saved.Dock = DockStyle.Top;
                        
                        ctl_simplesearch.Panel1.Controls.Add(this.pan_simplesearch);
                        ctl_simplesearch.Panel2.Controls.Add(this.usr_queries);
                        // The label is added after the Fill-docked grid. WinForms docks the
                        // control added last first, so the label takes the top strip and the grid
                        // fills the rest.
                        ctl_simplesearch.Panel2.Controls.Add(lab_saved);
                        ctl_simplesearch.SplitterPosition = 250;
                    }
                    else
                    {
                        this.Controls.Add(this.usr_queries);
                    }
                }
                else if (s_pantype == "SimpSearch")
                {
                    // The compact layout moves the fields up, with the button at y 90.
                    lab_header.Location = new Point(10, 10);
                    txb_search1.Location = new Point(10, 60);
                    lab_search1.Location = new Point(10, 40);
                    btn_search.Location = new Point(10, 90);
                    // With fewer than two simple searches there are no checkbox links, so one link
                    // tagged "Default" opens the default advanced search.
                    if (this.ht_simpsearches.Count < 2)
                    {
                        cJTLinkLabel lla_ad;
                        lla_ad = new cJTLinkLabel();
                        lla_ad.Location = new Point(200, 90);
                        lla_ad.Size = new Size(100, 30);
                        lla_ad.Text = cJTApplicationText.GetUserMessage("ADVSEARCH");
                        lla_ad.Tag = "Default";
                        lla_ad.Click += new EventHandler(StartAdvancedSearch);
                        this.pan_simplesearch.Controls.Add(lla_ad);
                    }
                   
                    this.Controls.Add(this.pan_simplesearch);
                }
                else if (s_pantype.StartsWith("LOVSearch"))
                {
                    // Panel2 is left empty and is reached through SearchRightPanel.
                    ctl_simplesearch = new cJTSplitContainerControl();
                    ctl_simplesearch.Dock = DockStyle.Fill;
                    
                    this.Controls.Add(ctl_simplesearch);
                    ctl_simplesearch.Panel1.Controls.Add(this.pan_simplesearch);
                    ctl_simplesearch.SplitterPosition = 300;

                    if (s_pantype.StartsWith("LOVSearchAdv") && ht_simpsearches.Count < 2)
                    {
                        cJTLinkLabel lla_search;
                        lla_search = new cJTLinkLabel();
                        lla_search.Location = new Point(150, 110);
                        lla_search.Size = new Size(100, 30);
                        lla_search.Text = cJTApplicationText.GetUserMessage("ADVSEARCH");
                        // Substring(13) skips "LOVSearchAdv" plus one more character, so
                        // "LOVSearchAdv_Xyz" gives the tag "Search_XYZ". A type name shorter than
                        // 14 characters makes this throw, and the catch below shows the message.
                        lla_search.Tag = "Search_" + s_pantype.Substring(13).ToUpper();
                        lla_search.Click += new EventHandler(StartAdvancedSearch);
                        this.pan_simplesearch.Controls.Add(lla_search);
                    }
                }
                else if (s_pantype == "Search")
                {
                    this.Controls.Add(this.pan_simplesearch);
                }

                // A newly built panel always starts in simple-search mode.
                b_advsearch = false;     
                this.ResumeLayout();
            }
            catch (cDBException ex)
            {
                // Errors are shown to the user and not rethrown, so the constructor still
                // completes.
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Labels are laid out from y 200 down, each named after its y, so the next call can find
        /// and remove them.
        /// </summary>
        private void AddSimpleSearchLinks(ArrayList al_modules, bool binit)
        {
            int i_coord = 200;
            List<Control> ctlList = new List<Control>();
            // Controls are collected first and removed afterwards, since removing them inside the
            // foreach would change the collection being enumerated. The header and field labels
            // have no Name set here, so they do not match "lab" and stay.
            foreach (Control ctll in this.pan_simplesearch.Controls)
            {
                if (ctll.Name.StartsWith("lab") || ctll.Name.StartsWith("advlink") || ctll.Name == "     ")
                {
                    ctlList.Add(ctll);
                }
            }
            foreach (Control ctll in ctlList)
            {
                this.pan_simplesearch.Controls.Remove(ctll);
            }

            for (int i = 0; i < al_modules.Count; i++)
            {
                cJTLabel lab_search;
                lab_search = new cJTLabel();
                lab_search.Name = "lab" + i_coord.ToString();
                lab_search.Location = new Point(40, i_coord);
                lab_search.Width = 240;
                string s_modul = al_modules[i].ToString();
                bool b_adv = false;
                // An "Adv" tag marks a module with an advanced-search link; Replace removes every
                // "Adv" from the name.
                if (s_modul.StartsWith("Adv"))
                {
                    s_modul = s_modul.Replace("Adv", "");
                    b_adv = true;
                }

                // The lookup uses cStartData.JTAppType, not the panel's s_searchapptype.
                string s_fritxt_ind = HelpClasses.GetDBText("select fritekstindeks from jtsokemoduler where apptype = '" + SqlText(cStartData.JTAppType) + "' and sokemodul = '" + SqlText(s_modul) + "'").ToString();
                // Only the first build adds indexes here; btn_select_Click has already rebuilt the
                // list before calling with false.
                if (binit)
                {
                    ali_simplesearchmodules.Add(s_fritxt_ind);
                }
                lab_search.Text = HelpClasses.GetDBText("select sokemodulnavn_" + cStartData.LangSuffix + " from jtsokemoduler where apptype = '" + SqlText(cStartData.JTAppType) + "' and sokemodul = '" + SqlText(s_modul) + "'").ToString();
                this.pan_simplesearch.Controls.Add(lab_search);

                // For example, a list "Search_A,AdvSearch_B" gives a label at 200 for Search_A,
                // and a label at 230 for Search_B with a link whose tag is "Search_B".
                if (b_adv)
                {
                    cJTLinkLabel lla_ad;
                    lla_ad = new cJTLinkLabel();
                    lla_ad.Name = "advlink" + i_coord.ToString();
                    lla_ad.Location = new Point(300, i_coord);
                    lla_ad.Size = new Size(100, 30);
                    lla_ad.Text = cJTApplicationText.GetUserMessage("ADVSEARCH");
                    lla_ad.Tag = s_modul;
                    lla_ad.Click += new EventHandler(StartAdvancedSearch);
                    this.pan_simplesearch.Controls.Add(lla_ad);
                }

                i_coord += 30;
            }
        }

        private void btn_select_Click(object sender, EventArgs e)
        {
            bool bb = true;
            // The dialog receives the current fritekstindeks list so that it can tick the modules
            // already chosen.
            cSearch.EditSearchModules fr = new cSearch.EditSearchModules(this.s_moduletype, this.s_searchapptype, this.ali_simplesearchmodules);
            // An advanced link clicked in the dialog closes it and starts the advanced search here
            // through frm_jtadvsearch.
            fr.jtadvsearch += new EventHandler(frm_jtadvsearch);
            bb = (fr.ShowDialog() == DialogResult.OK);
            if (bb)
            {
                string s_list = "";
                ArrayList ali_newlist = new ArrayList();
                // The list is rebuilt from the dialog's tags. A tag starting with "Adv" loses
                // those three characters before its fritekstindeks is looked up.
                this.ali_simplesearchmodules.Clear();
                foreach (string s in fr.edited_list)
                {
                    // The saved string keeps the "Adv" prefixes, because SimpleSearch and
                    // AddSimpleSearchLinks read them back to decide on links.
                    s_list += s + ",";
                    ali_newlist.Add(s);
                    string s_modu = s;
  
                    if (s_modu.StartsWith("Adv"))
                    {
                        s_modu = s.Substring(3);
                    }
                    ali_simplesearchmodules.Add(HelpClasses.GetDBText("select fritekstindeks from jtsokemoduler where apptype = '" + SqlText(cStartData.JTAppType) + "' and sokemodul = '" + SqlText(s_modu) + "'").ToString());
                }
                // Drops the trailing comma. An empty selection saves an empty string, and searches
                // then fall back to ali_simplesearchmodules_start or show "NOSEARCHCHOSEN".
                if (s_list.Length > 0)
                    s_list = s_list.Substring(0, s_list.Length - 1);
                HelpClasses.RunUpdateCommand("update t11bruker set sokemoduler = '" + SqlText(s_list) + "' where brukerid = '" + SqlText(cStartData.JTUser) + "'");
                // false, because ali_simplesearchmodules is already filled above.
                AddSimpleSearchLinks(ali_newlist, false);
            }
        }

        private void frm_jtadvsearch(object sender, EventArgs e)
        {
            StartAdvancedSearch(sender, e);
        }

        private void usr_queries_jtlistgridperformevent(object sender, EventArgs e)
        {
            // Each action works on the first selected row, whose NodeCode identifies the saved
            // query; without a selection, the user is asked to choose one.
            if (this.usr_queries.SelectedRowsCount > 0)
            {
                cJTEventArgs ea = (cJTEventArgs)e;
                string s_theevent = ea.EventType as string;
                switch (s_theevent)
                {
                    case "ShowAsShortcut":

                        cUserQuery qry_shortcut = new cUserQuery(this.activeconn, ((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode);
                        // "FENRIVIO" places the shortcut under "SHORTCUT"; any other app type uses
                        // its own name as the toolbar key.
                        if (cStartData.JTAppType == "FENRIVIO")
                        {
                            qry_shortcut.ViewInToolbar("SHORTCUT");
                        }
                        else
                        {
                            qry_shortcut.ViewInToolbar(cStartData.JTAppType);
                        }
                        
                        break;
                    case "RemoveFromShortcut":

                        cUserQuery qry_unshortcut = new cUserQuery(this.activeconn, ((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode);
                        qry_unshortcut.RemoveFromToolbar();
                        break;
                    case "EditQuery":
                        // Node codes that convert to more than 1000000000 open in the cJTRunSQL
                        // dialog. Lower codes are loaded as a cUserQuery and reopened in the
                        // search window.
                        if (cFunctions.ObjectIdToInt(((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode) > 1000000000)
                        {
                            cJTRunSQL sqlwin = new cJTRunSQL((cNodeType)(FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]);

                            sqlwin.ShowDialog();
                            sqlwin.Dispose();
                            sqlwin = null;
                        }
                        else
                        {
                            cUserQuery qry_edit = new cUserQuery(this.activeconn, ((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode);
                            cNodeType option_node = new cNodeType();
                            option_node.ObjectCategory = qry_edit.ObjectCategory;
                            option_node.NodeCode = ((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode;
                            option_node.NodeType = "USERQUERY";
                            // Categories U, R, EIENDOM, K, BOK and ADM get node level 3, and all
                            // others get level 1.
                            if (option_node.ObjectCategory == "U" || option_node.ObjectCategory == "R" || option_node.ObjectCategory == "EIENDOM" || option_node.ObjectCategory == "K" || option_node.ObjectCategory == "BOK" || option_node.ObjectCategory == "ADM")
                            {
                                option_node.NodeLevel = 3;
                            }
                            else
                            {
                                option_node.NodeLevel = 1;
                            }
                            
                            cJTEvent edit_qry = new cJTEvent();
                            // Uses the same finished handler as AdvancedSearch, so a run from the
                            // edited query shows results, and "NodeUpdated" raises
                            // jtsavedsearchadded.
                            edit_qry.jteventfinished += new EventHandler(newevent_jteventfinished);
                            ArrayList ali_temp = new ArrayList();
                            ali_temp.Add(option_node);
                            edit_qry.PerformEvent("Search", ali_temp);
                            
                        }
                        break;
                    case "Delete":
                        cUserQuery qry_delete = new cUserQuery(this.activeconn, ((FDVSQL.cNodeType)this.usr_queries.SelectedRowNodes[0]).NodeCode);
                        qry_delete.DeleteFromDatabase();
                        // Reloads the grid so the deleted query disappears.
                        UpdateShortcutsList();
                        break;
                }
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CHOOSEQUERY"));
            }
        }

        private void usr_queries_jthyperlinkclicked(object sender, EventArgs e)
        {
            if (jtperformsearch != null)
            {
                // Passes the grid's sender and arguments unchanged to the owner.
                jtperformsearch(sender, e);
            }
        }

        private void ctl_shortcuttree_jttreeupdated(object sender, EventArgs e)
        {
            if (jtperformsearch != null)
            {
                jtperformsearch(sender, e);
            }
        }

        private void lla_lastsearch_Click(object sender, EventArgs e)
        {
            // Shows nothing until a search has stored a result set. btn_search_Click creates
            // last_query so that simple searches also fill it.
            if (last_query != null && last_query.DSObject != null)
            {
                s_searchcategory = last_query.ObjectCategory;
                // s_searchcategory is restored first, so later advanced searches use the category
                // of the result shown.
                jtperformsearch(this, new cJTSearchEventArgs("ShowSearchResult", last_query.DSObject, s_searchcategory));
            }
        }

        private void chb_search_CheckedChanged(object sender, EventArgs e)
        {
            int i_del = -1;
            // The tag is the module's fritekstindeks string.
            string s_tagg = ((cJTCheckEdit)sender).Tag.ToString();

            if (((cJTCheckEdit)sender).CheckState == CheckState.Checked)
            {
                // Added without a duplicate check; SimpleSearch adds a tag only for a box it
                // builds checked.
                this.ali_simplesearchmodules.Add(s_tagg);
            }
            else
            {
                if (this.ali_simplesearchmodules != null && this.ali_simplesearchmodules.Count > 0)
                {
                    // The loop keeps the last matching index, so only one occurrence is removed;
                    // ["3","5","3"] unchecking "3" leaves ["3","5"].
                    for (int i = 0; i < this.ali_simplesearchmodules.Count; i++)
                    {
                        if (this.ali_simplesearchmodules[i].ToString() == s_tagg)
                            i_del = i;
                    }

                    if (i_del > -1)
                    {
                        this.ali_simplesearchmodules.RemoveAt(i_del);
                    }
                }
            }

        }

        private void txb_search1_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike the button, Enter always passes "PerformSearch" instead of SearchEvent, does
            // not check that a module is chosen, and does not create last_query.
            if (e.KeyCode == Keys.Return)
            {
                b_advsearch = false;
                PerformSearch();
            }
        }

        private void StartAdvancedSearch(object sender, EventArgs e)
        {
            // The link's Tag holds a sokemodul name, "Default", or a "Search_…" name built for
            // "LOVSearchAdv…".
            AdvancedSearch(((cJTLinkLabel)sender).Tag.ToString());
        }

        public void AddShortcutToTree(cNodeType sel_node)
        {
            if (this.usr_queries != null)
            {
                // Clears the grid's focused selection so the saved query shown does not stay
                // highlighted.
                if (((GridView)this.usr_queries.MainView).FocusedRowHandle > -1)
                    ((GridView)this.usr_queries.MainView).UnselectRow(((GridView)this.usr_queries.MainView).FocusedRowHandle);
            }
            if (jtperformsearch != null)
                jtperformsearch(this, new cJTEventArgs("ShowUserQuery", sel_node));
        }
        public void Save()
        {

        }

        public void PerformSearch()
        {
            // "PerformSearch" passes the 13-character prefix test in the overload below.
            PerformSearch("PerformSearch");
        }

        public void PerformSearch(string s_param)
        {
            if (jtperformsearch != null)
            {
                DateTime jtstart = DateTime.Now;

                // The length test guards Substring(0, 13). "PerformSearch_GoToSearch" has 24
                // characters and begins with "PerformSearch", so it runs a search.
                if (s_param.Length > 12 && s_param.Substring(0, 13) == "PerformSearch")
                {
                    Cursor = Cursors.WaitCursor;
                    if (b_usebgr == true)
                    {
                        // The wait screen exists before GetData starts the worker, so the
                        // completed handler can set its DialogResult.
                        frm_wait = new cJTWaitScreen(cJTApplicationText.GetUserMessage("DATASEARCH"));
                        frm_wait.jtcancel += new EventHandler(frm_wait_jtcancel);
                        frm_wait.ShowCancelButton(cJTApplicationText.GetUserMessage("MCancel"));
                        frm_wait.RefreshText();
                    }
                    // In background mode this returns as soon as the worker starts; otherwise it
                    // runs the query and raises the result before returning.
                    GetData();
                    if (b_usebgr == true)
                    {
                        // Blocks until bgr_RunWorkerCompleted or the cancel handler sets a
                        // DialogResult. The completion handler is queued to this UI thread, so it
                        // runs inside this modal loop and closes it.
                        frm_wait.ShowDialog();
                        ((Control)frm_wait).Hide();
                        frm_wait.Close();
                        frm_wait.Dispose();
                        frm_wait = null;
                    }
                    Cursor = Cursors.Default;
                }
                else if (s_param == "EditSearchData")
                {
                    if (last_query != null)
                    {
                        DateTime jtslutt = DateTime.Now;
                        // Re-raises the stored result set with the request to edit, without
                        // querying; the elapsed time covers only this method.
                        jtperformsearch(this, new cJTSearchEventArgs("ShowSearchResultAndEdit", last_query.DSObject, last_query.ObjectCategory, null, (jtslutt - jtstart).TotalMilliseconds));
                    }
                }
                else if (s_param == "JobPlanRefreshLastQuery")
                {
                    if (last_query != null)
                    {
                        DateTime jtslutt = DateTime.Now;
                        // Shows the stored result set again without querying.
                        jtperformsearch(this, new cJTSearchEventArgs("ShowSearchResult", last_query.DSObject, last_query.ObjectCategory, null, (jtslutt - jtstart).TotalMilliseconds));
                    }
                }
            }
        }
     
        void frm_wait_jtcancel(object sender, EventArgs e)
        {
            if (bgw_search != null)
            {
                // Requests cancellation, drops the worker and cancels the command running on the
                // connection.
                bgw_search.CancelAsync();
                bgw_search.Dispose();
                bgw_search = null;
                activeconn.Cancel();
            }
            if (this.frm_wait != null)
            {
                ((Form)frm_wait).DialogResult = DialogResult.Cancel;
            }
        }
        private void GetData()
        {
            string s_message = "OK";
            try
            {
                DateTime jtstart = DateTime.Now;
                // Each search may update last_query until its result has been raised.
                b_savelastsearch = true;
                if (this.b_usebgr == true)
                {

                    #region bw
                    // A previous worker is disposed before a new one is created for this search.
                    if (bgw_search != null)
                    {
                        bgw_search.Dispose();
                        bgw_search = null;
                    }

                    bgw_search = new BackgroundWorker();
                    // Lets frm_wait_jtcancel request a stop through CancelAsync.
                    bgw_search.WorkerSupportsCancellation = true; // Allow cancellation
                    bgw_search.DoWork += new DoWorkEventHandler(bgr_DoWork);
                    bgw_search.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgr_RunWorkerCompleted);
                    bgw_search.RunWorkerAsync();
                    #endregion
                   
                }
                else
                {
                    DataSet ds_search = new DataSet();
                    #region normal
                    cDBSearch dbs;
                    if (b_advsearch == false) // Simple search
                    {
                        dbs = new cDBSearch();
                        // The modules chosen in the panel are used first, with the caller's list
                        // only as a fallback; the search returns the category of its results.
                        if (this.ali_simplesearchmodules != null)
                            s_searchcategory = dbs.JTSimpleSearch(this.activeconn, ref ds_search, this.ali_simplesearchmodules, txb_search1.Text);
                        else
                            s_searchcategory = dbs.JTSimpleSearch(this.activeconn, ref ds_search, this.ali_simplesearchmodules_start, txb_search1.Text);
                    }
                    else                // Advanced search
                    {
                        dbs = new cDBSearch();
                        // Uses the category and field list taken from the finished advanced event;
                        // a non-"OK" reply is shown as a message.
                        s_message = dbs.JTAdvancedSearch(activeconn, ref ds_search, s_searchcategory, qry_list);
                        if (s_message != "OK")
                            throw new cDBException(s_message);
                    }

                    if (ds_search != null)
                    {
                        if (b_savelastsearch == true)
                        {                        
                            // Only an existing last_query receives the result. It exists after a
                            // button click or a finished advanced event.
                            if (last_query != null)
                            {
                                last_query.DSObject = ds_search;
                                last_query.ObjectVariant = "SEARCH";
                                last_query.ObjectCategory = s_searchcategory;
                            }
                        }
                        DateTime jtslutt = DateTime.Now;
                        // An advanced search's fields go with its result, so the list can save it (Lagre søk).
                        jtperformsearch(this, new cJTSearchEventArgs("ShowSearchResult", ds_search, s_searchcategory, b_advsearch ? qry_list : null, (jtslutt - jtstart).TotalMilliseconds));
                        b_savelastsearch = false;
                    }
                    #endregion
                }
            }
            catch (cDBException ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }
        }
        private void bgr_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in bgr_DoWork arrives here as e.Error.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                if (this.frm_wait != null)
                {
                    ((Form)frm_wait).DialogResult = DialogResult.Cancel;
                }
            }
            else if (e.Cancelled == true)
            {
                if (this.frm_wait != null)
                {
                    ((Form)frm_wait).DialogResult = DialogResult.Cancel;
                }
                if (s_errormessage.Length > 0)
                    cUserMessage.ShowMessage(s_errormessage);
            }
            else
            {
                if (!bgw_search.CancellationPending)
                {
                    // The worker builds a new cUserQuery each time, and it replaces last_query
                    // only while b_savelastsearch is still set.
                    cUserQuery cu = (cUserQuery)e.Result;
                    DataSet ds_search = cu.DSObject;
                    if (ds_search != null)
                    {
                        if (b_savelastsearch == true)
                            last_query = cu;

                        string sk = s_searchcategory;
                        // Unlike the synchronous path, qry_list is sent with simple-search results
                        // as well, and no elapsed time is passed.
                        jtperformsearch(this, new cJTSearchEventArgs("ShowSearchResult", ds_search, sk, qry_list));
                        b_savelastsearch = false;
                        ds_search.Dispose();
                        ds_search = null;
                    }
                    if (this.frm_wait != null)
                    {
                        ((Form)frm_wait).DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    if (this.frm_wait != null)
                    {
                        ((Form)frm_wait).DialogResult = DialogResult.Cancel;
                    }
                }
            }

            
            
        }
        private void bgr_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared at the start so the completed handler shows only this run's error.
            s_errormessage = "";
            
            DataSet ds_search = new DataSet();
            #region bs
            cDBSearch dbs;
            // Runs on the worker thread and reads the same fields that GetData uses for the
            // synchronous search.
            if (b_advsearch == false) // Simple search
            {
                dbs = new cDBSearch();
                if (this.ali_simplesearchmodules != null)
                    s_searchcategory = dbs.JTSimpleSearch(this.activeconn, ref ds_search, this.ali_simplesearchmodules, txb_search1.Text);
                else
                    s_searchcategory = dbs.JTSimpleSearch(this.activeconn, ref ds_search, this.ali_simplesearchmodules_start, txb_search1.Text);
            }
            else                // Advanced search
            {
                dbs = new cDBSearch();
                string s_message = "OK";
                try
                {
                    // This overload also returns a list category into s_searchlistcategory.
                    s_message = dbs.JTAdvancedSearch(this.activeconn, ref ds_search, s_searchcategory, qry_list, out this.s_searchlistcategory);
                    if (s_message != "OK")
                        throw new cDBException(s_message);
                }
                catch (cDBException ex)
                {
                    this.s_errormessage = ex.JTMessage;
                    // Failures are caught only on the advanced path and end as a cancelled run,
                    // with the text in s_errormessage.
                    e.Cancel = true;
                }
                catch (Exception ex)
                {
                    this.s_errormessage = ex.Message;
                    e.Cancel = true;
                }
            }
            if (sender as BackgroundWorker != null)
            {
                // A cancel requested while the query ran still marks the run cancelled, so no
                // result is shown.
                if ((sender as BackgroundWorker).CancellationPending == true)
                {
                    e.Cancel = true;
                }
            }

            // The result is wrapped with variant "SEARCH" and the category, ready to become
            // last_query.
            cUserQuery cu = new cUserQuery(activeconn);
            cu.DSObject = ds_search;
            cu.ObjectVariant = "SEARCH";
            cu.ObjectCategory = s_searchcategory;
            e.Result = cu;
            #endregion
        }
        #endregion
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The controls built in SimpleSearch are children in Controls and are released with
            // the panel by the base Dispose.
            base.Dispose(disposing);
        }
        #endregion

        #region Unused
        private void lla_advanced_Click(object sender, EventArgs e)
        {
            AdvancedSearch("SearchImage");
        }
        #endregion

        private void btn_search_Click(object sender, EventArgs e)
        {
            b_advsearch = false;
            // Creates an empty query object so GetData can store this result in it for "Show last
            // search".
            if (last_query == null)
            {
                last_query = new cUserQuery(activeconn);
            }
            // A search needs at least one module, either in the panel's selection or in the
            // caller's list. For example, "SimpSearch" with the list {"5"} searches with ["5"],
            // and two empty lists show "NOSEARCHCHOSEN".
            if (ali_simplesearchmodules != null && ali_simplesearchmodules.Count > 0)
            {
                PerformSearch(s_searchevent);
            }
            else 
            {
                if (ali_simplesearchmodules_start != null && ali_simplesearchmodules_start.Count > 0)
                {
                    PerformSearch(s_searchevent);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOSEARCHCHOSEN"));
                }
            }

        }

        /// <summary>
        /// Modal dialog listing every permitted module as grouped checkboxes. btn_select_Click
        /// reads edited_list after OK; an advanced link closes the dialog with Cancel and raises
        /// jtadvsearch.
        /// </summary>
        private class EditSearchModules : DevExpress.XtraEditors.XtraForm
        {
            #region Definitions

            public event EventHandler jtadvsearch;

            /// <summary>
            /// Every checkbox created, so the select-all and unselect-all buttons can reach them.
            /// </summary>
            private List<cJTCheckEdit> allmodules;
            /// <summary>
            /// Tags of the checked modules, each "Adv" plus sokemodul for modules with an advanced
            /// search and plain sokemodul otherwise, listed once in the order they were checked.
            /// </summary>
            public List<string> edited_list = null;

            private string s_moduletype;
            private string s_searchapptype;

            #endregion

            #region Constructor
            public EditSearchModules(string s_modtype, string s_searchtyp, ArrayList a_simpsearches)
            {
                s_moduletype = s_modtype;
                s_searchapptype = s_searchtyp;
                edited_list = new List<string>();
                // Holds the fritekstindeks values already chosen, which are compared with each row
                // below.
                List<string> sok_modul = new List<string>();
                if (a_simpsearches != null && a_simpsearches.Count > 0)
                {
                    for (int i = 0; i < a_simpsearches.Count; i++)
                    {
                        sok_modul.Add(a_simpsearches[i].ToString());
                    }
                }
                

                string s_message = "OK";
                try
                {
                    int i_coord = 40;
                    cJTPanelControl pan_sm = new cJTPanelControl();
                    pan_sm.Dock = DockStyle.Fill;

                    DataSet ds_sm = new DataSet();
                    string kategori = "";
                    if (s_moduletype == "Jobbplan")
                    {
                        kategori = " and sokemodul = 'Search_JobPlan' ";
                    }
                    else if (s_moduletype == "RCMJP")
                    {
                        kategori = " and sokemodul = 'Search_RCMJP' ";
                    }
                    // The outer joins (+) also keep modules without a group; nvl sorts these after
                    // the grouped ones, which are ordered by group indeks and then by module
                    // indeks.
                    string s_sql = "select s.sokemodul, s.modul, s.sokemodulnavn_no, s.sokemodulnavn_en, s.sokemodulnavn_se, s.sokemodulnavn_de, s.sokemodulnavn_es, s.sokemodulnavn_fr, s.fritekstnavn, s.fritekstindeks, s.avansertsok, s.ikonnavn, s.fritekston, s.modulrettighet, s.modulgruppe, g.modulgruppenavn_" + cStartData.LangSuffix + " as modulgruppenavn  from jtsokemoduler s, jtmodulgrupper g where s.apptype = '" + SqlText(this.s_searchapptype) + "' and s.fritekstsok = 'J'and s.modulgruppe = g.modulgruppe(+) and s.apptype = g.apptype(+) " + kategori + " order by nvl(g.indeks, 99), s.indeks";
                    // Queries through cActiveConn.ActiveConn rather than a connection from the
                    // panel.
                    s_message = cActiveConn.ActiveConn.GetDataSet(ref ds_sm, "jtsokemoduler", s_sql);

                    if (s_message != "OK")
                        throw new cDBException(s_message);

                    if (ds_sm.Tables["jtsokemoduler"].Rows.Count > 0)
                    {
                        cJTGroupControl pan_grp = null;
                        int i_grpwidth = 390;
                        int i_grptop = i_coord;
                        int i_grpmaxheight = 0;
                        int i_grpleft = 10;
                        allmodules = new List<cJTCheckEdit>();
                        // Relies on the ORDER BY keeping each group's rows together; a change of
                        // modulgruppe closes the current box and starts a new one.
                        foreach (DataRow dr_current in ds_sm.Tables["jtsokemoduler"].Rows)
                        {
                            if (cStartData.CheckModule(dr_current["modul"].ToString()) && cStartData.CheckShowModule(dr_current["modulrettighet"].ToString()))
                            {
                                if (pan_grp == null)
                                {
                                    // i_grpwidth is the next checkbox's y inside the current box,
                                    // starting at 25 below the caption.
                                    i_grpwidth = 25;
                                    pan_grp = new cJTGroupControl();
                                    pan_grp.Name = dr_current["modulgruppe"].ToString();
                                    pan_grp.Text = dr_current["modulgruppenavn"].ToString();
                                    pan_grp.Location = new Point(i_grpleft, i_grptop);
                                    pan_grp.Size = new Size(390, 90);
                                    pan_sm.Controls.Add(pan_grp);
                                }
                                else
                                {
                                    if (pan_grp.Name != dr_current["modulgruppe"].ToString())
                                    {
                                        // The closed box is sized to its rows: three rows move
                                        // i_grpwidth from 25 to 115.
                                        pan_grp.Height = i_grpwidth;
                                        // A box whose bottom passes 600 ends its column. The next
                                        // box starts at the top of a new column 400 pixels to the
                                        // right, and the column height is recorded for the button
                                        // row.
                                        if (i_grptop + pan_grp.Height > 600)
                                        {
                                            i_grptop = 10;
                                            i_grpleft = i_grpleft + 400;
                                            if (i_grpmaxheight < pan_grp.Top + pan_grp.Height)
                                            {
                                                i_grpmaxheight = pan_grp.Top + pan_grp.Height;
                                            }
                                        }
                                        else
                                        {
                                            // In the same column the next box goes 10 pixels
                                            // below: a 115-high box at 40 puts the next one at
                                            // 165.
                                            i_grptop = i_grptop + i_grpwidth + 10;
                                        }

                                        pan_grp = null;
                                        i_grpwidth = 25;
                                        pan_grp = new cJTGroupControl();
                                        pan_grp.Name = dr_current["modulgruppe"].ToString();
                                        pan_grp.Text = dr_current["modulgruppenavn"].ToString();
                                        pan_grp.Location = new Point(i_grpleft, i_grptop);
                                        pan_grp.Size = new Size(390, 90);
                                        pan_sm.Controls.Add(pan_grp);                                    
                                    }
                                }

                                cJTCheckEdit chb_sm;
                                chb_sm = new cJTCheckEdit();
                                chb_sm.Location = new Point(10, i_grpwidth);
                                chb_sm.Size = new Size(250, 30);
                                chb_sm.Text = dr_current["sokemodulnavn_" + cStartData.LangSuffix].ToString();
                                // The tag marks advanced modules with "Adv", the same format
                                // btn_select_Click stores in t11bruker.
                                chb_sm.Tag = (dr_current["avansertsok"].ToString().ToLower() == "j" ? "Adv" : "") + dr_current["sokemodul"].ToString();

                                // The initial state is set before the handler is attached, so a
                                // preselected tag is added to edited_list here.
                                if (sok_modul.Contains(dr_current["fritekstindeks"].ToString()))
                                {
                                    chb_sm.Checked = true;
                                    this.edited_list.Add(chb_sm.Tag.ToString());
                                }
                                else
                                {
                                    chb_sm.Checked = false;
                                }

                                chb_sm.CheckedChanged += new EventHandler(chb_searchedit_CheckedChanged);
                                pan_grp.Controls.Add(chb_sm);
                                allmodules.Add(chb_sm);

                                if (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP")  // Vise avansert s¯k bak alle
                                {
                                    // For these module types each box is forced checked and
                                    // hidden, with the handler already attached to record the
                                    // change.
                                    chb_sm.Checked = true;
                                    chb_sm.Visible = false;
                                }

                                if (dr_current["avansertsok"].ToString().ToLower() == "j")
                                {
                                    cJTLinkLabel lla_ad;
                                    lla_ad = new cJTLinkLabel();
                                    lla_ad.Location = new Point(260, i_grpwidth);
                                    lla_ad.Size = new Size(100, 30);
                                    lla_ad.Text = cJTApplicationText.GetUserMessage("ADVSEARCH");
                                    lla_ad.Tag = dr_current["sokemodul"].ToString();
                                    lla_ad.Click += new EventHandler(lla_search_Click);
                                    if (s_moduletype == "Jobbplan" || s_moduletype == "RCMJP")  // Vise avansert s¯k oppe til h¯yre i pen slik at det ikke kommer rett bak lagrede s¯k
                                    {
                                        lla_ad.Top = 140;
                                    }
                                    pan_grp.Controls.Add(lla_ad);
                                }
                                i_grpwidth += 30;  // 30 pixels between lines

                            }
                        }
                        // The last box is sized here, and its bottom counts toward the height of
                        // the button row.
                        if (pan_grp != null)
                        {
                            pan_grp.Height = i_grpwidth;
                            if (i_grpmaxheight < pan_grp.Top + pan_grp.Height)
                            {
                                i_grpmaxheight = pan_grp.Top + pan_grp.Height;
                            }
                        }
                        //Create buttons

                        cJTButton btn_reset;
                        btn_reset = new cJTButton();
                        btn_reset.Location = new Point(10, 10);
                        btn_reset.Text = cJTApplicationText.GetUserMessage("MUnSelectAll");
                        btn_reset.Size = new Size(80, 25);
                        btn_reset.Click += new EventHandler(btn_reset_Click);
                        pan_sm.Controls.Add(btn_reset);

                        cJTButton btn_all;
                        btn_all = new cJTButton();
                        btn_all.Location = new Point(120, 10);
                        btn_all.Text = cJTApplicationText.GetUserMessage("MSelectAll");
                        btn_all.Size = new Size(80, 25);
                        btn_all.Click += new EventHandler(btn_all_Click);
                        pan_sm.Controls.Add(btn_all);

                       

                        cJTButton btn_ok;
                        btn_ok = new cJTButton();
                        // OK and Cancel go 10 pixels below the tallest column.
                        btn_ok.Location = new Point(10, i_grpmaxheight + 10);
                        btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
                        btn_ok.Size = new Size(80, 25);
                        btn_ok.Click += new EventHandler(btn_ok_Click);
                        pan_sm.Controls.Add(btn_ok);

                        cJTButton btn_cancel;
                        btn_cancel = new cJTButton();
                        btn_cancel.Location = new Point(120, i_grpmaxheight + 10);
                        btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                        btn_cancel.Size = new Size(80, 25);
                        btn_cancel.Click += new EventHandler(btn_cancel_Click);
                        pan_sm.Controls.Add(btn_cancel);

                        // The width covers every column, e.g. a single column at left 10 gives
                        // 410.
                        this.Size = new System.Drawing.Size(i_grpleft + 400, i_grpmaxheight + 150);
                        
                    }
                    this.Controls.Add(pan_sm);
                }
                catch (cDBException)
                {
                }
                catch (Exception)
                {
                }
            }

            private void btn_all_Click(object sender, EventArgs e)
            {
                foreach (cJTCheckEdit chb_allm in allmodules)
                {
                    chb_allm.Checked = true;
                    string s_tagg = ((cJTCheckEdit)chb_allm).Tag.ToString();
                    // The Contains check keeps one entry per tag whether or not CheckedChanged has
                    // already added it.
                    if (!this.edited_list.Contains(s_tagg))
                        this.edited_list.Add(s_tagg);
                }


            }

            private void btn_reset_Click(object sender, EventArgs e)
            {
                foreach (cJTCheckEdit chb_allm in allmodules)
                {
                    chb_allm.Checked = false;
                    string s_tagg = ((cJTCheckEdit)chb_allm).Tag.ToString();
                    // Removes the tag if the change handler has not already done so, covering
                    // hidden boxes as well.
                    if (this.edited_list.Contains(s_tagg))
                        this.edited_list.Remove(s_tagg);
                }
            }

            private void btn_cancel_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
            }

            private void btn_ok_Click(object sender, EventArgs e)
            {
                // Setting DialogResult closes the modal dialog and is the value returned by
                // ShowDialog in btn_select_Click.
                this.DialogResult = DialogResult.OK;
            }

            private void lla_search_Click(object sender, EventArgs e)
            {
                // Cancel is set first so the caller does not save the module list. The handler
                // runs inside this click, before the modal loop closes the dialog.
                this.DialogResult = DialogResult.Cancel;
                if (jtadvsearch != null)
                {
                    jtadvsearch(sender, e);
                }
            }

            private void chb_searchedit_CheckedChanged(object sender, EventArgs e)
            {
                
                string s_tagg = ((cJTCheckEdit)sender).Tag.ToString();

                // Keeps edited_list in step with each box, adding or removing its tag without
                // duplicates.
                if (((cJTCheckEdit)sender).CheckState == CheckState.Checked)
                {
                    if (!this.edited_list.Contains(s_tagg))
                        this.edited_list.Add(s_tagg);
                }
                else
                {
                    if (this.edited_list.Contains(s_tagg))
                        this.edited_list.Remove(s_tagg);
                }
            }
            #endregion

        }
    }
}
