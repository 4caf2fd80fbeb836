using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;

using FDVSQL;
using FDVLib;
using GalbeLor;
using CommonLibraries.DatabaseManager;
using CommonLibraries.NorbeVo;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// A panel for input and editing of an object
    /// 
    /// This panel is dynamically built based on configuration entries 
    /// in the table OBJEKTLEDETEKSTER
    /// 
    /// It can contain miltiple layers of panels
    ///
    /// Remember to se b_searchform=true in search forms
    /// </summary>
    public partial class cDetPanel : cJTPanelControl
    {
        #region CLASSMETHODS

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        private string GetFields(ref DataSet ds, string s_field, string s_us, string s_ca, string s_va)
        {
            string s_result = "OK";
            try
            {
                if (s_ca.StartsWith("ISYE"))
                {
                    s_result = cISYEReadConfig.GetFieldsISYE(activeconn, ref ds, s_field, s_ca, s_va, ds_object, b_isygroup, s_isyeconf);
                    if (s_result != "OK")
                        throw new DatabaseException();

                    // The ISYE group flag is consumed by the first read, so later reads on this
                    // panel are treated as non-group.
                    b_isygroup = false;
                }
                else
                {
                    string s_selectsql = GetSelectSQL();

                    string s_wheresql = GetWhereSQL(s_field, s_us, s_ca, s_va);

                    string s_ordersql = " order by sortering";

                    s_result = activeconn.GetConfigDataSet(ds, "felter", s_selectsql, s_wheresql, s_ordersql);
                    if (s_result != "OK")
                        throw new DatabaseException();

                    // Fall back to the database owner's configuration when the user has no rows of
                    // their own. Both queries fill the same dataset.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        s_wheresql = GetWhereSQL(s_field, cStartData.DBOwner.ToUpper(), s_ca, s_va);
                        s_result = activeconn.GetConfigDataSet(ds, "felter", s_selectsql, s_wheresql, s_ordersql);
                        if (s_result != "OK")
                            throw new DatabaseException();
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_result = ex.DatabaseMessage;
            }
            catch (Exception dex)
            {
                s_result = dex.Message;
            }
            return s_result;
        }

        private int CreateDetailFields(Control det_contr, bool grp_contr, string sfelttype, string s_userid, string scategory, string svariant, bool b_readonly)
        {
            return CreateDetailFields(det_contr, grp_contr, sfelttype, s_userid, scategory, svariant, b_readonly, null);
        }
        /// <summary>
        /// To create fields within a panel. This method is called to create MainPanels and 
        /// TabPages - and DetailControls for TabPanels
        /// </summary>
        /// <param name="det_contr"></param>
        /// <param name="grp_contr"></param>
        /// <param name="sfelttype"></param>
        /// <param name="s_userid"></param>
        /// <param name="scategory"></param>
        /// <param name="svariant"></param>
        /// <param name="b_readonly"></param>
        /// <returns></returns>
        private int CreateDetailFields(Control det_contr, bool grp_contr, string sfelttype, string s_userid, string scategory, string svariant, bool b_readonly, 
                                       string s_originalVariant)
        {
            int i_retheight = 0;
            int i_retwidth = 0;
            try
            {
                DataSet ds = new DataSet();
                
                // Extra-tab and search panels are built unbound; all others bind fields to data as
                // they are created.
                if (b_extratabs || b_searchform)
                    b_databind = false;
                else
                {
                    b_databind = true;
                }
                det_contr.SuspendLayout();

                if (GetFields(ref ds, sfelttype, s_userid, scategory, svariant) != "OK")
                    throw new DatabaseException();

                foreach (DataRow dr_field in ds.Tables[0].Rows)
                {
                    if (cStartData.CheckModule(dr_field["modul"].ToString()))
                    {
                        // If the field belongs to a module that is run - create it

                        cJTFormObjectProperties ctfo = new cJTFormObjectProperties(activeconn, dr_field, grp_contr, sfelttype);

                        // In search mode no field is mandatory, so empty criteria pass validation.
                        if (s_formmode == "Search")
                            ctfo.MandatoryField = "N";
                        // CODEGEN rows are never given a control.
                        if (ctfo.FieldType == ("CODEGEN"))
                        {
                            continue;
                        }
                        else
                        {
                            CreateOneField(ctfo, det_contr, ref i_retheight, ref i_retwidth, b_readonly,
                                s_originalVariant
                                    );
                        }
                    }
                }
                det_contr.ResumeLayout();
                ds.Dispose();
                // The widest field row is recorded in iworkwidth, and iworkwidth only grows.
                if (i_retwidth > iworkwidth)
                    iworkwidth = i_retwidth;
            }
            catch (DatabaseException ex)
            {
                // On any failure the partly built panel is emptied and a height of 0 is returned,
                // which callers treat as "nothing built".
                det_contr.Controls.Clear();
                i_retheight = 0;
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                det_contr.Controls.Clear();
                i_retheight = 0;
                cUserMessage.ExceptionHandling(ex);
            }
            return i_retheight;
        }

        /// <summary>
        ///  Function for adding fields to a tabpage directly from a grouplayout (= used in GroupLayout)
        /// </summary>
        /// <param name="det_contr"></param>
        /// <param name="ds_fields"></param>
        public void AddFieldsForGroup(Control det_contr, ref DataSet ds_fields)
        {
            AddFieldsForGroup(det_contr, ref ds_fields, false);
        }

        //! Function for adding fields to a tabpage directly from a grouplayout
        //! (= used in GroupLayout)
        /*!
            \param det_contr Contains the field sets
            \param ds_fields Contains the dataset of fields
            \param b_bind Indicates if fields shall be data bound after creation

            \return void
        */
        public void AddFieldsForGroup(Control det_contr, ref DataSet ds_fields, bool b_bind)
        {
            // b_databind stays set for later builds on this panel until it is set again.
            b_databind = b_bind;
            int i_height = 0;
            int i_width = 0;

            foreach (DataRow dr_field in ds_fields.Tables[0].Rows)
            {
                if (FDVLib.cStartData.CheckModule(dr_field["modul"].ToString()))
                {
                    // If the field belongs to a module that is run - create it
                    cJTFormObjectProperties ctfo = new cJTFormObjectProperties(activeconn, dr_field, false, "");
                    CreateOneField(ctfo, det_contr, ref i_height, ref i_width, false, "");
                }
            }
        }

        /// <summary>
        /// Retrieves a dataset with tab-pages for the detailpanel
        /// </summary>
        /// <param name="ds">A dataset with tabpages - returned to the caller</param>
        /// <param name="s_sr">The client screen resolution</param>
        /// <param name="s_us">The user for which the panel is built - ususally COLLECT</param>
        /// <param name="sca">The category for the details panel</param>
        /// <param name="sva">The variation for the details panel - ususally not identified</param>
        /// <returns>OK if execution was OK</returns>
        private string GetTabs(ref DataSet ds, string s_us, string s_sr, string sca, string sva)
        {
            // If this is call from an ISYE - retrieve configuration from InfraCompose installation

            if (sca.StartsWith("ISYE"))
                return cISYEReadConfig.GetTabsISYE(activeconn, ref ds, sca, sva, s_isyeconf);

            string s_selectsql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster" + cStartData.KonfTableSuffix;
            // Only visible tab-page rows of the four tab types are read, matching user, category,
            // variant and screen resolution, and they are sorted by "sortering".
            string s_wheresql = " brukerid = '" + EscapeSqlValue(s_us) + "' and (felttype = 'TABPAGE' or felttype = 'STDTABPAGE' or felttype = 'STDTABPAGE_J' or felttype = 'STDTABPAGE_RO') and vis <> 'N' and kategori = '"
                        + EscapeSqlValue(sca) + "' and variant = '" + EscapeSqlValue(sva) + "' and skjermopplosning = '" + EscapeSqlValue(s_sr) + "'"
                        ;
            string s_ordersql = " order by sortering";

            return activeconn.GetConfigDataSet(ds, "objektledetekster", s_selectsql, s_wheresql, s_ordersql);
        }

        /// <summary>
        /// Retrieves a dataset with panelfields for the detailpanel when the detailpanel is without tabpages
        /// </summary>
        /// <param name="ds">A dataset with fields - returned to the caller</param>
        /// <param name="s_us">The user for which the panel is built - ususally COLLECT</param>
        /// <param name="s_sr">The client screen resolution</param>
        /// <param name="sca">The category for the details panel</param>
        /// <param name="sva">The variation for the details panel - ususally not identified</param>
        /// <returns>OK if execution was OK</returns>
        private string GetNonTabs(ref DataSet ds, string s_us, string s_sr, string sca, string sva)
        {
            // If this is call from an ISYE - retrieve configuration from InfraCompose installation

            if (sca.StartsWith("ISYE"))
                return cISYEReadConfig.GetNonTabsISYE(activeconn, ref ds, sca, sva, s_isyeconf);

            string s_selectsql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster" + cStartData.KonfTableSuffix;
            // Unlike the tab query, this one does not filter on "vis".
            string s_wheresql = " brukerid = '" + EscapeSqlValue(s_us) + "' and (felttype = 'OBJECTDETAIL' or felttype = 'STDOBJECTDETAIL' or felttype = 'STDOBJECTDETAIL_RO') " +
                                "and kategori = '" + EscapeSqlValue(sca) + "' and variant = '" + EscapeSqlValue(sva) + "' and skjermopplosning = '" + EscapeSqlValue(s_sr) + "'";
            string s_ordersql = " order by sortering";

            return activeconn.GetConfigDataSet(ds, "objektledetekster", s_selectsql, s_wheresql, s_ordersql);
        }

        //! A TabPage was changed, build necessary controls in the new selected tab
        /// <summary>
        /// A TabPage was changed, build necessary controls in the new selected tab
        /// </summary>
        /// <param name="sender">The standard sender for an event</param>
        /// <param name="e">The standard event arguments for an event</param>
        private void tac_dettab_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            cJTXtraTabPage tab_dettab = (cJTXtraTabPage)e.Page;
            this.PopulateTab(tab_dettab);
        }

        /// <summary>
        /// Populate a tabpage if it is not already populated
        /// </summary>
        /// <param name="s_tab"></param>
        public void PopulateTab(string s_tab)
        {
            // Find the correct tab page
            foreach (cJTXtraTabPage tab in tac_dettab.TabPages)
            {
                if (tab.Name == s_tab)
                {
                    this.PopulateTab(tab);
                }
            }
        }
        //! Populate a tabpage if it is not already populated
        /*!
            \param tab_dettab the actual tab

            \return
        */
        public void PopulateTab(cJTXtraTabPage tab_dettab)
        {
            if (tab_dettab != null)
            {
                int i_numberofrtfs = a_rtfeditribbonfields.Count;
                if (tab_dettab.Tag != null)
                {
                    // Retrieve information about the tabpage contents from Tag
                    TabPageInfo info = (TabPageInfo)tab_dettab.Tag;
                    if (info.b_fetched == false)
                    {
                        // Retrieve the container for the fields from the panel control within the tabpage (the tab may contain multiple panel controls)
                        cJTPanelControl dummy_pan_dettab = (cJTPanelControl)tab_dettab.Controls[0];

                        // A panel tagged "ShowList_..." holds a list grid rather than fields. It
                        // is only built when a calling node exists, and that node's codes are
                        // copied into a new node whose event is the tag.
                        if (dummy_pan_dettab.Tag != null && dummy_pan_dettab.Tag.ToString().StartsWith("ShowList_") && this.DBValObject.CallingNode != null)
                        {
                            // This is a list form shall be created and updated based on callingnode information
                            cJTListGrid lst_grid = new cJTListGrid(activeconn);
                            lst_grid.ShownInDetPanel = true;
                            lst_grid.Dock = DockStyle.Fill;
                            dummy_pan_dettab.Controls.Add(lst_grid);
                            cNodeType cnt_node = new cNodeType();
                            cnt_node.NodeCode = DBValObject.CallingNode.NodeCode;
                            cnt_node.ObjectCategory = DBValObject.CallingNode.ObjectCategory;
                            cnt_node.ObjectCatType = DBValObject.CallingNode.ObjectCatType;
                            cnt_node.ObjectCatType2 = DBValObject.CallingNode.ObjectCatType2;
                            cnt_node.NodeType = DBValObject.CallingNode.NodeType;
                            cnt_node.NodeEvent = dummy_pan_dettab.Tag.ToString();
                            lst_grid.UpdateFromNode(cnt_node);
                        }
                        else
                        {
                            dummy_pan_dettab.SuspendLayout();
                            b_binddataonbuild = true;
                            CreateOneTabPageContent(info, dummy_pan_dettab, "all");
                            AdjustTagPageContents(tab_dettab.TabControl, tab_dettab);
                            dummy_pan_dettab.ResumeLayout();

                            info.b_fetched = true;
                            tab_dettab.Tag = info;
                            
                            // Changing the width by one pixel forces a resize pass so the newly
                            // built page lays itself out.
                            this.Width = this.Width + 1;
                        }

                    }
                }
                // Any rich-text fields added while building this page are reported, with the count
                // before building as the parameter so listeners know which entries are new.
                if (a_rtfeditribbonfields.Count > i_numberofrtfs && jtrtfeditadded != null)
                    jtrtfeditadded(this, new cJTEventArgs("RTFAdded", i_numberofrtfs.ToString()));
            }
        }

        private int CreateOneTabPageContent(cDetPanel.TabPageInfo tab_info, cJTPanelControl pan_dettab, string delayparam)
        {
            int iheight = -1;

            // Tabs whose field name ends in TEKST are skipped only when delayparam is "rtf"; their
            // height then stays -1, which the caller reads as "not fetched" and falls back to the
            // configured height.
            if (!tab_info.feltnavn.EndsWith("TEKST") || delayparam != "rtf")
            {
                iheight = 0;
                iheight = CreateDetailFields(pan_dettab, false, tab_info.feltnavn, tab_info.brukerid, tab_info.kategori, tab_info.variant, tab_info.b_readonly);
            }
            return iheight;
        }

        /// <summary>
        /// Builds the content of a detailpanel
        /// </summary>
        /// <param name="scategory">Object catetory</param>
        /// <param name="s_invariant">Variation</param>
        private void CreateDetPanelContent(string scategory, string s_invariant, string stabpage)
        {
            try
            {
                string invariant = s_invariant; // May be updated by config

                s_screenresolution = cJTWinLayout.ScreenResolution;

                string s_panelkey = scategory + "§" + s_invariant + "§" + cJTWinLayout.ScreenResolution +
                                    "§" + cStartData.JTUser;
                if (stabpage != null)
                {
                    // When an explicit tab page is requested, the layout is always read for the
                    // DEFAULT resolution and the database owner, and this panel itself becomes the
                    // field container.
                    s_screenresolution = "DEFAULT";
                    /* Forcert til standard opløsning */
                    /* Function for retrieving a list of controls that make up a TabPage - or a group of (complex) controls that make up a window or control */
                    this.iworkheight = CreateDetailFields(this, false, stabpage, cStartData.DBOwner.ToUpper(), scategory,
                        invariant, false);
                    if (this.Controls.Count > 0)
                        this.ctl_main = this;
                }
                else
                {
                    // An empty variant is treated as "STD" for the setup lookup.
                    if (invariant == null || invariant.Length < 1)
                        invariant = "STD";
                    DataSet ds;
                    int i_panelheight = 0;
                    iworkheight = 0;
                    int j = 0;
                    bool b_first;
                    // Get the list for panels
                    ds = new DataSet();
                    string s_detailuser = cStartData.DBOwner.ToUpper();
                    // GetMainSetup may replace the variant through its out parameter; s_invariant
                    // keeps the caller's value, and the panel key built above always uses the
                    // caller's value while s_pantype uses the configured one.
                    string s_panelowner = cCommonSQL.GetMainSetup(activeconn, false, ref ds, cStartData.JTUser, ref s_screenresolution, scategory, s_invariant, out invariant);
                    // A failed setup lookup clears the panel but does not stop the build; later
                    // steps read the dataset as it stands.
                    if (s_panelowner != "OK")
                        this.Controls.Clear();

                    // No rows for the current user: retry the lookup as the database owner, and
                    // from then on fetch every field and tab page as the owner rather than the
                    // user.
                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        invariant = s_invariant; //When there were no settings for the 'new variation', %use original variation
                        s_panelowner = cCommonSQL.GetMainSetup(activeconn, false, ref ds, cStartData.DBOwner.ToUpper(), ref s_screenresolution, scategory, s_invariant, out invariant);
                        if (s_panelowner != "OK")
                            this.Controls.Clear();
                        s_detailuser = cStartData.DBOwner.ToUpper();
                    }
                    else
                        s_detailuser = cStartData.JTUser;

                    if (ds.Tables["objektledetekster"].Rows.Count > 0)
                    {
                        if (cStartData.UseCache)
                        {
                            s_pantype = scategory + "§" + invariant + "§" + s_screenresolution + "§" + cStartData.JTUser;
                            if (!ht_detpaneltypes.ContainsKey(s_panelkey))
                                ht_detpaneltypes.Add(s_panelkey, s_pantype);
                        }
                        j = 0;
                        // The first setup row names the form and decides the main panel type.
                        // STDMAIN and STDMAIN_RO use the row's list type as the variant, and only
                        // VARMAIN passes the caller's variant on as the original variant.
                        this.s_formname = ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
                        pan_main = new cJTPanelControl();

                        // Only the VARMAIN branch and the default branch set ctl_main here. Any
                        // other main panel needs a tab or detail panel to give the form a main
                        // control.
                        if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDMAIN")
                            j = CreateDetailFields(pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                        else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDMAIN_RO")
                            j = CreateDetailFields(pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                        else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "VARMAIN")
                        {
                            j = CreateDetailFields(pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false, s_invariant);
                            if (j != 0)
                                ctl_main = pan_main;
                        }
                        else
                        {
                            j = CreateDetailFields(pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, invariant, false);
                            if (j != 0)
                                ctl_main = pan_main;
                        }
                        // A main panel with no height built nothing and is discarded, so later
                        // layout skips it.
                        if (j == 0)
                        {
                            pan_main.Dispose();
                            pan_main = null;
                        }
                    }

                    ds.Dispose();

                    ds = new DataSet();

                    string s_pagesql = GetTabs(ref ds, s_detailuser, s_screenresolution, scategory, invariant);

                    if (s_pagesql != "OK")
                        throw new DatabaseException(s_pagesql);

                    if (ds.Tables["objektledetekster"].Rows.Count > 0)
                    {
                        this.tac_dettab = new cJTXtraTabControl();
                        tac_dettab.Name = "TabControl";
                        // The tab control sits 15 pixels below the main fields, matching the main
                        // panel height set further down.
                        tac_dettab.Top = j + 15;
                        tac_dettab.Left = 0;		// Denne skal være 0 - ellers giver det skrald i formen
                        tac_dettab.Padding = new Padding(0);
                        tac_dettab.Dock = DockStyle.Fill;
                        tac_dettab.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        // Tab order puts the main panel at 0 and the tabs or detail panel at 1.
                        if (pan_main != null)
                            tac_dettab.TabIndex = 1;

                        tac_dettab.SelectedPageChanged += new TabPageChangedEventHandler(tac_dettab_SelectedPageChanged);

                        this.Controls.Add(tac_dettab);
                        b_first = true;

                        foreach (DataRowView drv_tabpage in ds.Tables["objektledetekster"].DefaultView)
                        {
                            DataRow dr_tabpage = drv_tabpage.Row;
                            string smodul = "";
                            smodul = dr_tabpage["modul"].ToString();
                            // A tab with no module is always shown; otherwise the module must be
                            // running.
                            if (smodul.Length == 0 || FDVLib.cStartData.CheckModule(smodul))
                            {
                                pan_dettab = new cJTPanelControl();
                                pan_dettab.Name = "pan_dettab";

                                cJTXtraTabPage tab_dettab = new cJTXtraTabPage();
                                tab_dettab.Text = dr_tabpage["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString();
                                tab_dettab.Name = dr_tabpage["feltnavn"].ToString();
                                pan_dettab.Dock = DockStyle.Fill;
                                tac_dettab.TabPages.Add(tab_dettab);

                                TabPageInfo info = new TabPageInfo();
                                info.b_fetched = false;

                                if (dr_tabpage["felttype"].ToString().ToUpper() == "STDTABPAGE")
                                {
                                    info.feltnavn = dr_tabpage["feltnavn"].ToString();
                                    info.felttype = dr_tabpage["felttype"].ToString();
                                    info.brukerid = s_detailuser;
                                    info.kategori = scategory;
                                    info.variant = dr_tabpage["listtype"].ToString();
                                    info.b_readonly = false;
                                }
                                else if (dr_tabpage["felttype"].ToString().ToUpper() == "STDTABPAGE_RO")
                                {
                                    info.feltnavn = dr_tabpage["feltnavn"].ToString();
                                    info.felttype = dr_tabpage["felttype"].ToString();
                                    info.brukerid = s_detailuser;
                                    info.kategori = scategory;
                                    info.variant = dr_tabpage["listtype"].ToString();
                                    info.b_readonly = true;
                                }
                                else if (dr_tabpage["felttype"].ToString().ToUpper() == "STDTABPAGE_J")
                                {
                                    string s_listtype = dr_tabpage["listtype"].ToString();
                                    if (s_invariant == null)
                                        s_invariant = "";
                                    if (s_listtype == "UTF" || s_listtype == "PLAN")
                                    {
                                        // The variant text picks a suffix for the list type, e.g.
                                        // variant "xJS" with list type "UTF" gives "UTF_JS". The
                                        // checks run in order, so the first match wins.
                                        if (s_invariant.IndexOf("JS") > -1)
                                            s_listtype += "_JS";
                                        else if (s_invariant.StartsWith("B", StringComparison.Ordinal))
                                            s_listtype += "_BESTA";
                                        else if (s_invariant.IndexOf("FJ") > -1)       // Hack - need a better way to handle E-handel variations
                                            s_listtype += "_FJ";
                                        else if (s_invariant.IndexOf("KF") > -1)
                                            s_listtype += "_FJ";
                                        else if (s_invariant.IndexOf("KA") > -1)
                                            s_listtype += "_FJ";
                                    }
                                    else if (s_listtype == "KVITT")
                                    {
                                        // The last character of the variant picks the receipt list
                                        // type: "D" gives "_DELV", or "_DFJ" when "FJ" also
                                        // occurs; "I" gives "_IKKE".
                                        if (s_invariant.EndsWith("D", StringComparison.Ordinal))
                                        {
                                            if (s_invariant.IndexOf("FJ") > -1)
                                                s_listtype += "_DFJ";
                                            else
                                                s_listtype += "_DELV";
                                        }
                                        else if (s_invariant.EndsWith("I", StringComparison.Ordinal))
                                            s_listtype += "_IKKE";
                                        else if (s_invariant.IndexOf("FJ") > -1)
                                            s_listtype += "_FJ";
                                        else if (s_invariant.IndexOf("KF") > -1)
                                            s_listtype += "_FJ";
                                        else if (s_invariant.IndexOf("KA") > -1)
                                            s_listtype += "_FJ";
                                    }
                                    info.feltnavn = dr_tabpage["feltnavn"].ToString();
                                    info.felttype = dr_tabpage["felttype"].ToString();
                                    info.brukerid = s_detailuser;
                                    info.kategori = scategory;
                                    info.variant = s_listtype;
                                    info.b_readonly = false;
                                }
                                else
                                {
                                    info.feltnavn = dr_tabpage["feltnavn"].ToString();
                                    info.felttype = dr_tabpage["felttype"].ToString();
                                    info.brukerid = s_detailuser;
                                    info.kategori = scategory;
                                    info.variant = invariant;
                                    info.b_readonly = false;
                                }
                                string s_delaytabfetch = cStartData.GetJTParameter("DelayTabPageFetch");
                                // "true" is treated as an alias for "all".
                                if (s_delaytabfetch == "true")
                                    s_delaytabfetch = "all";
                                // Only the first page is always built at once; when
                                // DelayTabPageFetch is "true" or "all", the other pages are filled
                                // later by PopulateTab when they are selected.
                                if (b_first || s_delaytabfetch != "all")
                                {
                                    pan_dettab.SuspendLayout();
                                    int k = CreateOneTabPageContent(info, pan_dettab, s_delaytabfetch);
                                    pan_dettab.ResumeLayout();

                                    // A non-negative height means the page content was built, so
                                    // it is marked fetched and PopulateTab will not build it
                                    // again.
                                    if (k > -1)
                                    {
                                        i_panelheight = k;
                                        info.b_fetched = true;
                                    }
                                    else if (dr_tabpage["hoyde"].ToString().Length > 0)
                                        i_panelheight = Convert.ToInt32(dr_tabpage["hoyde"]);
                                    // List pages are built by PopulateTab from the calling node,
                                    // so they stay unfetched even after content creation.
                                    if (pan_dettab.Tag != null && pan_dettab.Tag.ToString().StartsWith("ShowList_"))
                                        info.b_fetched = false;
                                }
                                else if (dr_tabpage["hoyde"].ToString().Length > 0)
                                    i_panelheight = Convert.ToInt32(dr_tabpage["hoyde"]);

                                // Info om efterafarbejde gemmes som tag i trepanel
                                tab_dettab.Tag = info;

                                // autoscroll skal alt efter situationen være true eller false
                                pan_dettab.AutoScroll = true;

                                // In search mode, pages without fields are hidden instead of shown
                                // empty.
                                if (s_formmode == "Search")
                                {
                                    if (pan_dettab.Controls.Count > 0)
                                        tab_dettab.Controls.Add(pan_dettab);
                                    else
                                        tab_dettab.PageVisible = false;
                                }
                                else
                                {
                                    tab_dettab.Controls.Add(pan_dettab);
                                }
                                // The working height is the tallest page plus the main panel
                                // height.
                                if (i_panelheight + j > iworkheight)
                                    iworkheight = i_panelheight + j;

                                if (pan_dettab.Width > iworkwidth)
                                    iworkwidth = pan_dettab.Width;

                                // The first created page becomes the main control.
                                if (b_first)
                                {
                                    ctl_main = tab_dettab;
                                    b_first = false;
                                }
                            }
                        }
                        // Add the tab header space, which is the control height minus the page
                        // display height, so the reported working height includes the tab strip.
                        iworkheight = iworkheight + tac_dettab.Height - tac_dettab.DisplayRectangle.Height;

                        // Shift the page contents left by the display rectangle's X offset so the
                        // fields line up with the page edge; controls left of that offset are left
                        // where they are.
                        int i_headerposition = tac_dettab.DisplayRectangle.X;
                        foreach (cJTXtraTabPage page in tac_dettab.TabPages) 
                        {
                            foreach (Control conti in page.Controls) 
                            {
                                if (conti.Name == "pan_dettab") 
                                {
                                    foreach (Control contj in conti.Controls) 
                                    {
                                        if (contj.Left >= i_headerposition)
                                            contj.Left = contj.Left - i_headerposition;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        string s_detailwithoutlittersql = GetNonTabs(ref ds, s_detailuser, s_screenresolution, scategory, invariant);

                        if (s_detailwithoutlittersql != "OK")
                            throw new DatabaseException(s_detailwithoutlittersql);

                        if (ds.Tables["objektledetekster"].Rows.Count > 0)
                        {
                            pan_dettab = new cJTPanelControl();
                            pan_dettab.Name = "DetailControl";
                            pan_dettab.Top = j;
                            pan_dettab.AutoSize = true;

                            if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL")
                                i_panelheight = CreateDetailFields(pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                            else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL_RO")
                                i_panelheight = CreateDetailFields(pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                            else
                                i_panelheight = CreateDetailFields(pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_detailuser, scategory, invariant, false);

                            // The detail panel is only added when it holds controls, so a
                            // configuration without fields leaves ctl_main unset.
                            if (pan_dettab.Controls.Count > 0)
                            {
                                if (i_panelheight + j > iworkheight)
                                    iworkheight = i_panelheight + j;
                                pan_dettab.Dock = DockStyle.Fill;

                                if (pan_main != null)
                                    pan_dettab.TabIndex = 1;

                                if (pan_dettab.Width > iworkwidth)
                                    iworkwidth = pan_dettab.Width;

                                this.Controls.Add(pan_dettab);
                                ctl_main = pan_dettab;
                            }
                        }
                    }

                    if (pan_main != null)
                    {
                        pan_main.Dock = DockStyle.Top;
                        pan_main.Name = "MainControl";
                        // Both the main panel height and the tab offset are derived from j, the
                        // field height, e.g. j = 200 gives 215.
                        pan_main.Height = j + 15;
                        if (pan_main.Width > iworkwidth)
                            iworkwidth = pan_main.Width;
                        if (pan_main.Height > iworkheight)
                            iworkheight = pan_main.Height;

                        this.Controls.Add(pan_main);
                        pan_main.TabIndex = 0;
                    }


                    if (tac_dettab != null)
                        i_tab = tac_dettab.TabPages.Count;
                    // With no main control the whole panel is emptied. Data is only loaded when an
                    // object id other than "0" is set.
                    if (ctl_main == null)
                    {
                        this.Controls.Clear();
                    }
                    else if (s_panobjid != "0" && s_panobjid != null)
                    {
                        UpdatePanelData(s_panobjid, scategory, s_objproptype);
                    }
                }

                // Reached even after a build that emptied the panel. Each call adds another
                // handler.
                this.SizeChanged += new EventHandler(cDetPanel_SizeChanged);
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
                this.Controls.Clear();
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
                this.Controls.Clear();
            }
        }

        /// <summary>
        /// Function for moving tabcontrol
        /// used to move the tabcontrol after the size of the main panel has been determined
        /// </summary>
        public void MoveTabControl(int i_delta)
        {
            // Throws if no tab control was built.
            tac_dettab.Top = tac_dettab.Top + i_delta;
        }
        #endregion

        #region EVENTS

        /// <summary>
        /// Event handler for action when a button is pressed
        /// </summary>
        /// <param name="sender">The sender from the event</param>
        /// <param name="e">The event argument from the event</param>
        private void txb_url_jtbuttoneditclick(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e2 = (DevExpress.XtraEditors.Controls.ButtonPressedEventArgs)e;
            if (e2.Button.Tag != null)
            {
                // Only the "ShowURL" button action is handled here; the field's current value is
                // opened in the map browser dialog.
                String s_action = e2.Button.Tag.ToString();
                if (s_action != null && s_action.Length > 0)
                {
                    if (s_action == "ShowURL")
                    {
                        if (((DevExpress.XtraEditors.BaseEdit)sender).EditValue != null)
                        {
                            cJTMapBrowser fm_browse = new cJTMapBrowser(null, "");
                            fm_browse.NavigateToMap(((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString());
                            fm_browse.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for validation of datefield
        /// </summary>
        /// <param name="sender">The sender from the event</param>
        /// <param name="e">The event argument from the event</param>
        private void dtp_detfield_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps focus in the field until the date is accepted.
            if (((cJTDateEdit)sender).Validate() != "OK")
                e.Cancel = true;
        }

        /// <summary>
        /// Action when a rtfeditor shall be shown in a dialog
        /// </summary>
        /// <param name="sender">The sender from the event</param>
        /// <param name="e">The event argument from the event</param>
        private void cDetPanel_jtshowrtfeditor(object sender, EventArgs e)
        {
            cJTEventArgs evt2 = (cJTEventArgs)e;

            // Listeners are notified before the dialog opens, and again with event type "Get" only
            // when the dialog closes with OK, so they can read the edited text back.
            if (jtrtfeditorchanged != null)
                jtrtfeditorchanged(sender, evt2);
            cJTRTFEditor fm_rtf = new cJTRTFEditor(sender, activeconn, pan_dataobject, evt2.EventParameter, evt2.EventParameter2, null);
            if (fm_rtf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (jtrtfeditorchanged != null)
                {
                    evt2.EventType = "Get";
                    jtrtfeditorchanged(sender, evt2);
                }
            }
            fm_rtf.Dispose();
        }

        /// <summary>
        /// Action before a given field in the detailpanel shall be updated
        /// </summary>
        /// <param name="sender">The sender from the event</param>
        /// <param name="e">The event argument from the event</param>
        private void txb_detfield_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Validation runs in "New" mode against the current object id.
            if (((cJTTextEdit)sender).Validate(activeconn, "New", this.s_panobjid) != "OK")
                e.Cancel = true;
        }

        /// <summary>
        /// Remove the click handler from the event txb_detfield 
        /// </summary>
        /// <param name="txb_detfield">The control from which the eventhandler should be removed</param>
        public void RemoveButtonClickHandler_txb_detfield(cJTCodeTextEdit txb_detfield)
        {
            // A new delegate with the same target and method removes the handler added earlier.
            if ((txb_detfield) != null)
                txb_detfield.jtbuttoneditclick -= new EventHandler(txb_detfield_jtbuttoneditclick);
        }

        /// <summary>
        /// Action when button is clicked on a textfield
        /// </summary>
        /// <param name="sender">The sender from the event</param>
        /// <param name="e">The event argument from the event</param>
        private void txb_detfield_jtbuttoneditclick(object sender, EventArgs e)
        {
            // If the codetextbox is 'ReadOnly' then no LOV or Event handling
            if (((DevExpress.XtraEditors.BaseEdit)sender).Properties.ReadOnly == true)
                return;
            // A field in the read-only state never opens a list of values. When a list of values
            // handles the click, no update event is raised.
            if (cForm.UseLOV(activeconn, ds_object, this.pan_dataobject.ObjectTableName, (Control)sender, s_formmode))
                return;
            if (jtdetpaneldataupdated != null)
            {
                // Only fields whose Tag names an event type raise the update event.
                string constring = ((cControl)((Control)sender).Tag).EventType;
                if (constring != null && constring.Length > 0)
                {
                    cJTEventArgs evt2 = new cJTEventArgs(constring);
                    jtdetpaneldataupdated(sender, evt2);
                }
            }
        }
        #endregion
    }
}
