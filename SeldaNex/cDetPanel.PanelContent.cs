/*
 * Builds the detail panel's layout of fields, tab pages and list grids from configuration rows,
 * then wires the resulting controls to the panel's own events. CreateDetPanelContent is the entry
 * point. It reads the main setup for the current user, falling back to the database owner's setup
 * when the user has none. It builds an optional main panel from the first setup row, then either a
 * tab control whose pages can be filled lazily through PopulateTab, or a single detail panel from
 * a non-tab row. Every field group is filled by CreateDetailFields, which fetches rows through
 * GetFields (or the ISYE readers for categories starting with "ISYE") and hands each row to
 * CreateOneField, while iworkheight and iworkwidth collect the largest size seen. The handlers at
 * the end forward control clicks, validation and editor results to subscribers of the panel's
 * events.
 */
namespace SeldaNex
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraTab;
    using JTDBConn;
    using JTLib;
    using QuadaNix;
    using WELDEBEX;
    using JTUserMessage;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    public partial class cDetPanel : cJTPanelControl
    {
        /// <summary>
        /// Fills ds with the field rows for field group s_field and returns "OK" or an error text;
        /// it never throws. For ISYE categories it delegates to cISYEReadConfig. Otherwise it first
        /// asks for the rows stored under user s_us, and if none exist it repeats the same query
        /// under the upper-cased database owner. For example, a user with no personal rows for a
        /// group gets the owner's layout instead of an empty panel.
        /// </summary>
        private string GetFields(ref DataSet ds, string s_field, string s_us, string s_ca, string s_va)
        {
            string s_result = "OK";
            try
            {
                if (s_ca.StartsWith("ISYE"))
                {
                    // The current b_isygroup and s_isyeconf values are passed with the request, so
                    // they must be set before this call.
                    s_result = cISYEReadConfig.GetFieldsISYE(this.activeconn, ref ds, s_field, s_ca, s_va, this.ds_object, this.b_isygroup, this.s_isyeconf);
                    if (s_result != "OK")
                    {
                        // Throwing jumps to the catch below, so the returned text comes from the
                        // exception's JTMessage, not from s_result.
                        throw new cDBException();
                    }
                    // The group flag is cleared only after a successful ISYE read, so it applies
                    // to the next successful request only.
                    this.b_isygroup = false;
                }
                else
                {
                    string s_selectsql = this.GetSelectSQL();
                    string s_wheresql = this.GetWhereSQL(s_field, s_us, s_ca, s_va);
                    s_result = this.activeconn.GetConfigDataSet(ref ds, "felter", "objektledetekster", s_selectsql, s_wheresql, " order by sortering", cStartData.ConfigType);
                    if (s_result != "OK")
                    {
                        throw new cDBException();
                    }
                    // The second query fills the same ds through ref, so callers always read the
                    // owner's rows when the user had none.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        s_wheresql = this.GetWhereSQL(s_field, cStartData.DBOwner.ToUpper(), s_ca, s_va);
                        s_result = this.activeconn.GetConfigDataSet(ref ds, "felter", "objektledetekster", s_selectsql, s_wheresql, " order by sortering", cStartData.ConfigType);
                        if (s_result != "OK")
                        {
                            throw new cDBException();
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                s_result = ex.JTMessage;
            }
            catch (Exception exception)
            {
                s_result = exception.Message;
            }
            return s_result;
        }

        /// <summary>
        /// Convenience overload with no original variant; the field builder receives null for it.
        /// </summary>
        private int CreateDetailFields(Control det_contr, bool grp_contr, string sfelttype, string s_userid, string scategory, string svariant, bool b_readonly)
        {
            return this.CreateDetailFields(det_contr, grp_contr, sfelttype, s_userid, scategory, svariant, b_readonly, null);
        }

        /// <summary>
        /// Builds one field control per configuration row into det_contr and returns the height
        /// that CreateOneField accumulates through i_retheight. The width it accumulates can only
        /// raise iworkwidth, never lower it. On any failure the container's controls are cleared
        /// and 0 is returned, and callers such as CreateDetPanelContent treat 0 as "nothing was
        /// built".
        /// </summary>
        private int CreateDetailFields(Control det_contr, bool grp_contr, string sfelttype, string s_userid, string scategory, string svariant, bool b_readonly, string s_originalVariant)
        {
            int i_retheight = 0;
            int i_width = 0;
            try
            {
                DataSet ds = new DataSet();
                string s_result = "OK";
                // b_databind is set before any field is created, so every field of this call sees
                // the same value; it is false for extra tabs and search forms.
                if (this.b_extratabs || this.b_searchform)
                {
                    this.b_databind = false;
                }
                else
                {
                    this.b_databind = true;
                }
                // Layout stays suspended while fields are added, so the container is not laid out
                // again after each new control.
                det_contr.SuspendLayout();
                s_result = this.GetFields(ref ds, sfelttype, s_userid, scategory, svariant);
                if (s_result != "OK")
                {
                    throw new cDBException();
                }
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows whose modul fails CheckModule are skipped. Unlike the tab loop in
                    // CreateDetPanelContent, an empty modul is not accepted here without the
                    // check.
                    if (cStartData.CheckModule(row["modul"].ToString()))
                    {
                        cJTFormObjectProperties cntr = new cJTFormObjectProperties(this.activeconn, row, grp_contr, sfelttype);
                        // In search mode no field is mandatory, so a user can search with any
                        // subset of fields filled.
                        if (this.s_formmode == "Search")
                        {
                            cntr.MandatoryField = "N";
                        }
                        // Rows of field type CODEGEN produce no control in this panel.
                        if (cntr.FieldType == "CODEGEN")
                        {
                        }
                        else
                        {
                            // i_retheight and i_width are passed by ref, so each CreateOneField
                            // call sees the height and width left by the rows before it.
                            this.CreateOneField(cntr, det_contr, ref i_retheight, ref i_width, b_readonly, s_originalVariant);
                        }
                    }
                }
                det_contr.ResumeLayout();
                ds.Dispose();
                if (i_width > this.iworkwidth)
                {
                    this.iworkwidth = i_width;
                }
            }
            catch (cDBException ex)
            {
                // Partial content is removed, so a group that failed halfway never shows only some
                // of its fields.
                det_contr.Controls.Clear();
                i_retheight = 0;
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception exception)
            {
                det_contr.Controls.Clear();
                i_retheight = 0;
                cUserMessage.ExceptionHandling(exception);
            }
            return i_retheight;
        }

        /// <summary>
        /// Adds fields for rows the caller has already fetched, bypassing GetFields. Every row is
        /// built editable, with no group flag and an empty original variant. The running height and
        /// width stay in locals, so this method changes neither the panel's work size nor
        /// iworkwidth.
        /// </summary>
        public void AddFieldsForGroup(Control det_contr, ref DataSet ds_fields)
        {
            int yrp = 0;
            int zrp = 0;
            foreach (DataRow row in ds_fields.Tables[0].Rows)
            {
                if (cStartData.CheckModule(row["modul"].ToString()))
                {
                    cJTFormObjectProperties objectProperties = new cJTFormObjectProperties(this.activeconn, row, false, "");
                    this.CreateOneField(objectProperties, det_contr, ref yrp, ref zrp, false, "");
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside the quoted literals that GetTabs
        /// and GetNonTabs build, e.g. O'Neil becomes O''Neil. A null value stays null, and C#
        /// string concatenation turns it into an empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string s_value)
        {
            if (s_value == null)
            {
                return null;
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Fetches the tab page rows for user, screen resolution, category and variant: rows of the
        /// four tab page field types with vis not equal to 'N', ordered by sortering. It returns
        /// the status text from GetConfigDataSet, and "OK" means success.
        /// </summary>
        private string GetTabs(ref DataSet ds, string s_us, string s_sr, string sca, string sva)
        {
            if (sca.StartsWith("ISYE"))
            {
                return cISYEReadConfig.GetTabsISYE(this.activeconn, ref ds, sca, sva, this.s_isyeconf);
            }
            string s_selsql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster";
            // Every caller-supplied value goes through EscapeSqlValue before it is placed between
            // quotes.
            string s_wsql = " brukerid = '" + EscapeSqlValue(s_us) + "' and (felttype = 'TABPAGE' or felttype = 'STDTABPAGE' or felttype = 'STDTABPAGE_J' or felttype = 'STDTABPAGE_RO') and vis <> 'N' and kategori = '" + EscapeSqlValue(sca) + "' and variant = '" + EscapeSqlValue(sva) + "' and skjermopplosning = '" + EscapeSqlValue(s_sr) + "'";
            string s_osql = " order by sortering";
            return this.activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", s_selsql, s_wsql, s_osql, cStartData.ConfigType);
        }

        /// <summary>
        /// Fetches the object detail rows used when no tab pages exist. Unlike GetTabs, it has no
        /// vis filter, so hidden rows are returned as well.
        /// </summary>
        private string GetNonTabs(ref DataSet ds, string s_us, string s_sr, string sca, string sva)
        {
            if (sca.StartsWith("ISYE"))
            {
                return cISYEReadConfig.GetNonTabsISYE(this.activeconn, ref ds, sca, sva, this.s_isyeconf);
            }
            string s_selsql = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering, modul, bredde, hoyde from objektledetekster";
            string s_wsql = " brukerid = '" + EscapeSqlValue(s_us) + "' and (felttype = 'OBJECTDETAIL' or felttype = 'STDOBJECTDETAIL' or felttype = 'STDOBJECTDETAIL_RO') and kategori = '" + EscapeSqlValue(sca) + "' and variant = '" + EscapeSqlValue(sva) + "' and skjermopplosning = '" + EscapeSqlValue(s_sr) + "'";
            string s_osql = " order by sortering";
            return this.activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", s_selsql, s_wsql, s_osql, cStartData.ConfigType);
        }

        /// <summary>
        /// Selecting a page is the trigger for lazy building; PopulateTab returns at once for pages
        /// already fetched.
        /// </summary>
        private void tac_dettab_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            cJTXtraTabPage page = (cJTXtraTabPage) e.Page;
            this.PopulateTab(page);
        }

        /// <summary>
        /// Finds pages by Name, which CreateDetPanelContent sets from the row's feltnavn, and
        /// populates every page whose name matches.
        /// </summary>
        public void PopulateTab(string s_tab)
        {
            // A layout without tab pages has no tab control.
            if (this.tac_dettab == null)
                return;
            foreach (cJTXtraTabPage tab in this.tac_dettab.TabPages)
            {
                if (tab.Name == s_tab)
                {
                    this.PopulateTab(tab);
                }
            }
        }

        /// <summary>
        /// Builds a tab page's content the first time it is needed, guarded by the TabPageInfo in
        /// the page's Tag. Pages without a Tag are left alone. Afterwards it raises jtrtfeditadded
        /// when the build added RTF editor ribbon fields.
        /// </summary>
        public void PopulateTab(cJTXtraTabPage tab_dettab)
        {
            if (tab_dettab != null)
            {
                // The count is taken before building, so the event can report where the new
                // entries start. For example, 2 fields before and 4 after raises the event with
                // parameter "2".
                int count = this.a_rtfeditribbonfields.Count;
                if (tab_dettab.Tag != null)
                {
                    TabPageInfo tag = (TabPageInfo) tab_dettab.Tag;
                    if (!tag.b_fetched)
                    {
                        // The page's first control is the panel CreateDetPanelContent put on it.
                        cJTPanelControl pan_dettab = (cJTPanelControl) tab_dettab.Controls[0];
                        // A panel tagged "ShowList_…" gets a list grid instead of fields, but only
                        // when the data object has a calling node to copy from.
                        if (((pan_dettab.Tag != null) && pan_dettab.Tag.ToString().StartsWith("ShowList_")) && (this.DBValObject.CallingNode != null))
                        {
                            cJTListGrid grid = new cJTListGrid(this.activeconn);
                            grid.Dock = DockStyle.Fill;
                            pan_dettab.Controls.Add(grid);
                            // The grid receives a copy of the calling node whose NodeEvent is the
                            // panel's tag text, so the grid knows which list to show.
                            cNodeType node = new cNodeType();
                            node.NodeCode = this.DBValObject.CallingNode.NodeCode;
                            node.ObjectCategory = this.DBValObject.CallingNode.ObjectCategory;
                            node.ObjectCatType = this.DBValObject.CallingNode.ObjectCatType;
                            node.ObjectCatType2 = this.DBValObject.CallingNode.ObjectCatType2;
                            node.NodeType = this.DBValObject.CallingNode.NodeType;
                            node.NodeEvent = pan_dettab.Tag.ToString();
                            grid.UpdateFromNode(node);
                        }
                        else
                        {
                            pan_dettab.SuspendLayout();
                            // b_binddataonbuild is set to true before the lazy build and is not
                            // reset here.
                            this.b_binddataonbuild = true;
                            // "all" is passed as the delay mode, so CreateOneTabPageContent always
                            // builds here and never returns -1.
                            this.CreateOneTabPageContent(tag, pan_dettab, "all");
                            this.AdjustTagPageContents(tab_dettab.TabControl, tab_dettab);
                            pan_dettab.ResumeLayout();
                            tag.b_fetched = true;
                            // Writing tag back to Tag keeps the fetched flag on the page even if
                            // TabPageInfo is a value type, since the cast above would then work on
                            // a copy.
                            tab_dettab.Tag = tag;
                            // Changing the width by one pixel sets off the panel's size-change
                            // handling once the new content exists.
                            base.Width++;
                        }
                    }
                }
                if ((this.a_rtfeditribbonfields.Count > count) && (this.jtrtfeditadded != null))
                {
                    this.jtrtfeditadded(this, new cJTEventArgs("RTFAdded", count.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns -1 without building anything when the group name ends with "TEKST" and the delay
        /// mode is "rtf". Otherwise it returns the height from CreateDetailFields, which is 0 when
        /// nothing was built. CreateDetPanelContent reads -1 as "not fetched" and falls back to the
        /// row's hoyde value.
        /// </summary>
        private int CreateOneTabPageContent(TabPageInfo tab_info, cJTPanelControl pan_dettab, string delayparam)
        {
            int iheight = -1;
            if (tab_info.feltnavn.EndsWith("TEKST") && (delayparam == "rtf"))
            {
            }
            else
            {
                iheight = 0;
                iheight = this.CreateDetailFields(pan_dettab, false, tab_info.feltnavn, tab_info.brukerid, tab_info.kategori, tab_info.variant, tab_info.b_readonly);
            }
            return iheight;
        }

        /// <summary>
        /// Builds the whole panel for a category and variant. When stabpage is given, only that
        /// field group is built directly onto the panel. Otherwise it builds the main panel, then
        /// tab pages or a single detail panel, sizes iworkheight and iworkwidth, and loads the
        /// current object's data. Any error shows a message and leaves the panel empty.
        /// </summary>
        private void CreateDetPanelContent(string scategory, string s_invariant, string stabpage)
        {
            try
            {
                string s_variant = s_invariant;
                this.s_screenresolution = cJTWinLayout.ScreenResolution;
                // The cache key uses the variant as passed in; the value stored under it at 309
                // uses the resolved variant and resolution.
                string key = scategory + "§" + s_invariant + "§" + cJTWinLayout.ScreenResolution + "§" + cStartData.JTUser;
                // With a given tab page, the database owner's rows under resolution "DEFAULT" are
                // used, and no main panel or tab control is created.
                if (stabpage != null)
                {
                    this.s_screenresolution = "DEFAULT";
                    this.iworkheight = this.CreateDetailFields(this, false, stabpage, cStartData.DBOwner.ToUpper(), scategory, s_variant, false);
                    // ctl_main is set only when at least one field was built.
                    if (base.Controls.Count > 0)
                    {
                        this.ctl_main = this;
                    }
                }
                else
                {
                    string s_brukerid;
                    if ((s_variant == null) || (s_variant.Length < 1))
                    {
                        s_variant = "STD";
                    }
                    int i_detheight = 0;
                    this.iworkheight = 0;
                    int i_mainheight = 0;
                    bool b_first = true;
                    DataSet ds = new DataSet();
                    s_brukerid = cStartData.DBOwner.ToUpper();
                    // The user's own setup is tried first. s_screenresolution is passed by ref, so
                    // later queries use the resolution this call settles on.
                    string sql = cCommonSQL.GetMainSetup(this.activeconn, false, ref ds, cStartData.JTUser, ref this.s_screenresolution, scategory, s_invariant, out s_variant);
                    if (sql != "OK")
                    {
                        base.Controls.Clear();
                    }
                    // When the user has no rows, the owner's setup is read instead. s_brukerid
                    // records whose configuration was found, so the main, tab and detail rows all
                    // come from the same owner.
                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        s_variant = s_invariant;
                        sql = cCommonSQL.GetMainSetup(this.activeconn, false, ref ds, cStartData.DBOwner.ToUpper(), ref this.s_screenresolution, scategory, s_invariant, out s_variant);
                        if (sql != "OK")
                        {
                            base.Controls.Clear();
                        }
                        s_brukerid = cStartData.DBOwner.ToUpper();
                    }
                    else
                    {
                        s_brukerid = cStartData.JTUser;
                    }
                    if (ds.Tables["objektledetekster"].Rows.Count > 0)
                    {
                        // Only the first mapping for a key is kept; later builds of the same key
                        // leave the stored panel type unchanged.
                        if (cStartData.UseCache)
                        {
                            this.s_pantype = scategory + "§" + s_variant + "§" + this.s_screenresolution + "§" + cStartData.JTUser;
                            if (!ht_detpaneltypes.ContainsKey(key))
                            {
                                ht_detpaneltypes.Add(key, this.s_pantype);
                            }
                        }
                        i_mainheight = 0;
                        // The form name comes from the first row's label column for the current
                        // language, e.g. LangSuffix "en" reads ledetekst_en.
                        this.s_formname = ds.Tables["objektledetekster"].Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
                        this.pan_main = new cJTPanelControl();
                        // The first row's felttype decides how the main group is built. STDMAIN
                        // and STDMAIN_RO use the row's listtype as variant, editable or read-only.
                        // VARMAIN uses listtype and also passes the incoming variant, and any
                        // other type uses the resolved variant. ctl_main is set here only for the
                        // last two branches.
                        if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDMAIN")
                        {
                            i_mainheight = this.CreateDetailFields(this.pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                        }
                        else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDMAIN_RO")
                        {
                            i_mainheight = this.CreateDetailFields(this.pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                        }
                        else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "VARMAIN")
                        {
                            i_mainheight = this.CreateDetailFields(this.pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false, s_invariant);
                            if (i_mainheight != 0)
                            {
                                this.ctl_main = this.pan_main;
                            }
                        }
                        else
                        {
                            i_mainheight = this.CreateDetailFields(this.pan_main, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, s_variant, false);
                            if (i_mainheight != 0)
                            {
                                this.ctl_main = this.pan_main;
                            }
                        }
                        // An empty main panel is dropped, so the null checks further down skip
                        // docking and sizing it.
                        if (i_mainheight == 0)
                        {
                            this.pan_main.Dispose();
                            this.pan_main = null;
                        }
                    }
                    ds.Dispose();
                    // A fresh DataSet keeps the tab rows apart from the setup rows read above.
                    ds = new DataSet();
                    sql = this.GetTabs(ref ds, s_brukerid, this.s_screenresolution, scategory, s_variant);
                    if (sql != "OK")
                    {
                        throw new cDBException(sql);
                    }
                    if (ds.Tables["objektledetekster"].Rows.Count > 0)
                    {
                        // The tab control exists only when tab rows were found, which is why
                        // PopulateTab(string) and MoveTabControl depend on it.
                        this.tac_dettab = new cJTXtraTabControl();
                        this.tac_dettab.Name = "TabControl";
                        this.tac_dettab.Top = i_mainheight + 15;
                        this.tac_dettab.Left = 0;
                        this.tac_dettab.Padding = new Padding(0);
                        this.tac_dettab.Dock = DockStyle.Fill;
                        this.tac_dettab.BorderStyle = BorderStyles.NoBorder;
                        // With a main panel above, the tab control comes second in tab order.
                        if (this.pan_main != null)
                        {
                            this.tac_dettab.TabIndex = 1;
                        }
                        this.tac_dettab.SelectedPageChanged += new TabPageChangedEventHandler(this.tac_dettab_SelectedPageChanged);
                        base.Controls.Add(this.tac_dettab);
                        // Rows are read through DefaultView, in the order it presents them.
                        foreach (DataRowView view in ds.Tables["objektledetekster"].DefaultView)
                        {
                            DataRow row = view.Row;
                            string s_modulename = "";
                            s_modulename = row["modul"].ToString();
                            // An empty modul is accepted without asking CheckModule, so unassigned
                            // pages always appear.
                            if ((s_modulename.Length == 0) || cStartData.CheckModule(s_modulename))
                            {
                                TabPageInfo info;
                                // pan_dettab is replaced for every page, so after the loop it
                                // refers to the last page's panel.
                                this.pan_dettab = new cJTPanelControl();
                                this.pan_dettab.Name = "pan_dettab";
                                cJTXtraTabPage page = new cJTXtraTabPage();
                                page.Text = row["ledetekst_" + cStartData.LangSuffix].ToString();
                                page.Name = row["feltnavn"].ToString();
                                this.pan_dettab.Dock = DockStyle.Fill;
                                this.tac_dettab.TabPages.Add(page);
                                info = new TabPageInfo();
                                info.b_fetched = false;
                                // STDTABPAGE and STDTABPAGE_RO take their variant from listtype
                                // and differ only in read-only mode. STDTABPAGE_J derives a
                                // variant from listtype and the incoming variant, and any other
                                // type uses the resolved variant.
                                if (row["felttype"].ToString().ToUpper() == "STDTABPAGE")
                                {
                                    info.feltnavn = row["feltnavn"].ToString();
                                    info.felttype = row["felttype"].ToString();
                                    info.brukerid = s_brukerid;
                                    info.kategori = scategory;
                                    info.variant = row["listtype"].ToString();
                                    info.b_readonly = false;
                                }
                                else if (row["felttype"].ToString().ToUpper() == "STDTABPAGE_RO")
                                {
                                    info.feltnavn = row["feltnavn"].ToString();
                                    info.felttype = row["felttype"].ToString();
                                    info.brukerid = s_brukerid;
                                    info.kategori = scategory;
                                    info.variant = row["listtype"].ToString();
                                    info.b_readonly = true;
                                }
                                else if (row["felttype"].ToString().ToUpper() == "STDTABPAGE_J")
                                {
                                    // For UTF or PLAN, the tests are tried in order: "JS"
                                    // anywhere, then a leading "B", then "FJ", "KF" or "KA"
                                    // anywhere. For example, invariant "XJS" gives "UTF_JS", "BJS"
                                    // also gives "UTF_JS" because JS is tested first, "B1" gives
                                    // "UTF_BESTA", and "KA2" gives "UTF_FJ".
                                    string s_listvariant = row["listtype"].ToString();
                                    if (s_invariant == null)
                                    {
                                        s_invariant = "";
                                    }
                                    if ((s_listvariant == "UTF") || (s_listvariant == "PLAN"))
                                    {
                                        if (s_invariant.IndexOf("JS") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_JS";
                                        }
                                        else if (s_invariant.StartsWith("B", StringComparison.Ordinal))
                                        {
                                            s_listvariant = s_listvariant + "_BESTA";
                                        }
                                        else if (s_invariant.IndexOf("FJ") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                        else if (s_invariant.IndexOf("KF") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                        else if (s_invariant.IndexOf("KA") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                    }
                                    else if (s_listvariant == "KVITT")
                                    {
                                        // For KVITT, a variant ending in "D" gives "_DFJ" when it
                                        // contains "FJ", otherwise "_DELV". One ending in "I"
                                        // gives "_IKKE", and "FJ", "KF" or "KA" elsewhere gives
                                        // "_FJ". For example, "KFD" ends in D without "FJ", so it
                                        // becomes "KVITT_DELV"; a variant matching none of these
                                        // keeps plain "KVITT".
                                        if (s_invariant.EndsWith("D", StringComparison.Ordinal))
                                        {
                                            if (s_invariant.IndexOf("FJ") > -1)
                                            {
                                                s_listvariant = s_listvariant + "_DFJ";
                                            }
                                            else
                                            {
                                                s_listvariant = s_listvariant + "_DELV";
                                            }
                                        }
                                        else if (s_invariant.EndsWith("I", StringComparison.Ordinal))
                                        {
                                            s_listvariant = s_listvariant + "_IKKE";
                                        }
                                        else if (s_invariant.IndexOf("FJ") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                        else if (s_invariant.IndexOf("KF") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                        else if (s_invariant.IndexOf("KA") > -1)
                                        {
                                            s_listvariant = s_listvariant + "_FJ";
                                        }
                                    }
                                    info.feltnavn = row["feltnavn"].ToString();
                                    info.felttype = row["felttype"].ToString();
                                    info.brukerid = s_brukerid;
                                    info.kategori = scategory;
                                    info.variant = s_listvariant;
                                    info.b_readonly = false;
                                }
                                else
                                {
                                    info.feltnavn = row["feltnavn"].ToString();
                                    info.felttype = row["felttype"].ToString();
                                    info.brukerid = s_brukerid;
                                    info.kategori = scategory;
                                    info.variant = s_variant;
                                    info.b_readonly = false;
                                }
                                // A parameter value of "true" is treated the same as "all".
                                string s_delay = cStartData.GetJTParameter("DelayTabPageFetch");
                                if (s_delay == "true")
                                {
                                    s_delay = "all";
                                }
                                // The first tab page (b_first still true) is always built at once, so
                                // the form has visible content and a height to size from. Later
                                // pages are built now only when delayed fetching is not "all".
                                // Otherwise they wait for PopulateTab when first selected.
                                if (b_first || (s_delay != "all"))
                                {
                                    this.pan_dettab.SuspendLayout();
                                    int i_height = this.CreateOneTabPageContent(info, this.pan_dettab, s_delay);
                                    this.pan_dettab.ResumeLayout();
                                    // -1 means the page was deferred in "rtf" mode; the height
                                    // then comes from the row's hoyde column, and the page stays
                                    // unfetched for PopulateTab.
                                    if (i_height > -1)
                                    {
                                        i_detheight = i_height;
                                        info.b_fetched = true;
                                    }
                                    else if (row["hoyde"].ToString().Length > 0)
                                    {
                                        i_detheight = Convert.ToInt32(row["hoyde"]);
                                    }
                                    // A panel tagged "ShowList_…" stays unfetched so that
                                    // PopulateTab adds its list grid when the page is selected.
                                    if ((this.pan_dettab.Tag != null) && this.pan_dettab.Tag.ToString().StartsWith("ShowList_"))
                                    {
                                        info.b_fetched = false;
                                    }
                                }
                                else if (row["hoyde"].ToString().Length > 0)
                                {
                                    i_detheight = Convert.ToInt32(row["hoyde"]);
                                }
                                page.Tag = info;
                                this.pan_dettab.AutoScroll = true;
                                // In search mode, pages that built no controls are hidden instead
                                // of shown empty.
                                if (this.s_formmode == "Search")
                                {
                                    if (this.pan_dettab.Controls.Count > 0)
                                    {
                                        page.Controls.Add(this.pan_dettab);
                                    }
                                    else
                                    {
                                        page.PageVisible = false;
                                    }
                                }
                                else
                                {
                                    page.Controls.Add(this.pan_dettab);
                                }
                                // The work height is the main height plus the tallest page. For
                                // example, main 120 with pages of 300 and 450 gives 570.
                                if ((i_detheight + i_mainheight) > this.iworkheight)
                                {
                                    this.iworkheight = i_detheight + i_mainheight;
                                }
                                if (this.pan_dettab.Width > this.iworkwidth)
                                {
                                    this.iworkwidth = this.pan_dettab.Width;
                                }
                                // The first page accepted becomes ctl_main, so the later
                                // empty-panel check passes once any page exists.
                                if (b_first)
                                {
                                    this.ctl_main = page;
                                    b_first = false;
                                }
                            }
                        }
                        // Adds the tab control's own overhead, meaning its height minus its
                        // display area's height, on top of the content height.
                        this.iworkheight += this.tac_dettab.Height - this.tac_dettab.DisplayRectangle.Height;
                        // Children of every page panel at or beyond the display area's left offset
                        // are moved left by that offset. For example, with offset 2 a child at
                        // Left 10 moves to 8, while one at Left 1 stays.
                        int i_offset = this.tac_dettab.DisplayRectangle.X;
                        foreach (cJTXtraTabPage tabpage in this.tac_dettab.TabPages)
                        {
                            foreach (Control control in tabpage.Controls)
                            {
                                if (control.Name == "pan_dettab")
                                {
                                    foreach (Control child in control.Controls)
                                    {
                                        if (child.Left >= i_offset)
                                        {
                                            child.Left -= i_offset;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without tab rows, only the first detail row is used to build one panel,
                        // with the same STD, RO and other variant rules as the main panel.
                        sql = this.GetNonTabs(ref ds, s_brukerid, this.s_screenresolution, scategory, s_variant);
                        if (sql != "OK")
                        {
                            throw new cDBException(sql);
                        }
                        if (ds.Tables["objektledetekster"].Rows.Count > 0)
                        {
                            this.pan_dettab = new cJTPanelControl();
                            this.pan_dettab.Name = "DetailControl";
                            this.pan_dettab.Top = i_mainheight;
                            this.pan_dettab.AutoSize = true;
                            if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL")
                            {
                                i_detheight = this.CreateDetailFields(this.pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), false);
                            }
                            else if (ds.Tables["objektledetekster"].Rows[0]["felttype"].ToString().ToUpper() == "STDOBJECTDETAIL_RO")
                            {
                                i_detheight = this.CreateDetailFields(this.pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, ds.Tables["objektledetekster"].Rows[0]["listtype"].ToString(), true);
                            }
                            else
                            {
                                i_detheight = this.CreateDetailFields(this.pan_dettab, false, ds.Tables["objektledetekster"].Rows[0]["feltnavn"].ToString(), s_brukerid, scategory, s_variant, false);
                            }
                            // The detail panel is added and becomes ctl_main only if it received
                            // controls.
                            if (this.pan_dettab.Controls.Count > 0)
                            {
                                if ((i_detheight + i_mainheight) > this.iworkheight)
                                {
                                    this.iworkheight = i_detheight + i_mainheight;
                                }
                                this.pan_dettab.Dock = DockStyle.Fill;
                                if (this.pan_main != null)
                                {
                                    this.pan_dettab.TabIndex = 1;
                                }
                                if (this.pan_dettab.Width > this.iworkwidth)
                                {
                                    this.iworkwidth = this.pan_dettab.Width;
                                }
                                base.Controls.Add(this.pan_dettab);
                                this.ctl_main = this.pan_dettab;
                            }
                        }
                    }
                    // The main panel is added after the fill-docked control; WinForms docks
                    // later-added controls first, so the main panel takes the top strip and the
                    // fill control takes the rest.
                    if (this.pan_main != null)
                    {
                        this.pan_main.Dock = DockStyle.Top;
                        this.pan_main.Name = "MainControl";
                        // The 15 added to the height matches the 15 used for the tab control's
                        // Top.
                        this.pan_main.Height = i_mainheight + 15;
                        if (this.pan_main.Width > this.iworkwidth)
                        {
                            this.iworkwidth = this.pan_main.Width;
                        }
                        if (this.pan_main.Height > this.iworkheight)
                        {
                            this.iworkheight = this.pan_main.Height;
                        }
                        base.Controls.Add(this.pan_main);
                        this.pan_main.TabIndex = 0;
                    }
                    if (this.tac_dettab != null)
                    {
                        this.i_tab = this.tac_dettab.TabPages.Count;
                    }
                    // When nothing became ctl_main, every control is removed, so the panel shows
                    // nothing instead of partial content.
                    if (this.ctl_main == null)
                    {
                        base.Controls.Clear();
                    }
                    else
                    {
                        // Data is loaded only when an object id is set and is not "0".
                        if ((this.s_panobjid != "0") && (this.s_panobjid != null))
                        {
                            this.UpdatePanelData(this.s_panobjid, scategory, this.s_objproptype);
                        }
                    }
                }
                base.SizeChanged += new EventHandler(this.cDetPanel_SizeChanged);
            }
            catch (cDBException exception)
            {
                cUserMessage.ShowMessage(exception.JTMessage);
                base.Controls.Clear();
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
                base.Controls.Clear();
            }
        }

        /// <summary>
        /// Shifts the tab control vertically by i_delta pixels; tac_dettab exists only when tab
        /// rows were found.
        /// </summary>
        public void MoveTabControl(int i_delta)
        {
            this.tac_dettab.Top += i_delta;
        }

        /// <summary>
        /// A button tagged "ShowURL" opens a modal map browser at the editor's current value and
        /// does nothing while the value is null. Other tags, and a missing tag, cause no action.
        /// </summary>
        private void txb_url_jtbuttoneditclick(object sender, EventArgs e)
        {
            ButtonPressedEventArgs args = (ButtonPressedEventArgs) e;
            if (args.Button.Tag != null)
            {
                string s_action = args.Button.Tag.ToString();
                if ((s_action != null) && (s_action.Length > 0))
                {
                    if (s_action == "ShowURL")
                    {
                        if (((BaseEdit) sender).EditValue != null)
                        {
                            cJTMapBrowser browser = new cJTMapBrowser(null, "");
                            browser.NavigateToMap(((BaseEdit) sender).EditValue.ToString());
                            browser.ShowDialog();
                        }
                    }
                    else if (s_action == "InsertURL")
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Any result other than "OK" cancels validation, which keeps focus on the date editor.
        /// </summary>
        private void dtp_detfield_Validating(object sender, CancelEventArgs e)
        {
            string s_result = ((cJTDateEdit) sender).Validate();
            if (s_result != "OK")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Subscribers are notified twice: once before the editor opens, and again with EventType
        /// "Get" only when the dialog ends with OK. Both calls share the same args object, so the
        /// second call sees the changed EventType.
        /// </summary>
        private void cDetPanel_jtshowrtfeditor(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs) e;
            if (this.jtrtfeditorchanged != null)
            {
                this.jtrtfeditorchanged(sender, args);
            }
            cJTRTFEditor editor = new cJTRTFEditor(sender, this.activeconn, this.pan_dataobject, args.EventParameter, args.EventParameter2, null);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                if (this.jtrtfeditorchanged != null)
                {
                    args.EventType = "Get";
                    this.jtrtfeditorchanged(sender, args);
                }
            }
            editor.Dispose();
            editor = null;
        }

        /// <summary>
        /// Validates in "New" mode against the panel's current object id; any result but "OK" keeps
        /// focus in the field.
        /// </summary>
        private void txb_detfield_Validating(object sender, CancelEventArgs e)
        {
            string s_result = ((cJTTextEdit) sender).Validate(this.activeconn, "New", this.s_panobjid);
            if (s_result != "OK")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Detaches the button handler from one code text edit; a null argument is ignored.
        /// </summary>
        public void RemoveButtonClickHandler_txb_detfield(cJTCodeTextEdit txb_detfield)
        {
            if (txb_detfield != null)
            {
                txb_detfield.jtbuttoneditclick -= new EventHandler(this.txb_detfield_jtbuttoneditclick);
            }
        }

        /// <summary>
        /// Raises jtdetpaneldataupdated only when the editor is not read-only and cForm.UseLOV
        /// returns false. The event type comes from the cControl stored in the control's Tag, and
        /// an empty type raises nothing.
        /// </summary>
        private void txb_detfield_jtbuttoneditclick(object sender, EventArgs e)
        {
            if (!((BaseEdit) sender).Properties.ReadOnly && !cForm.UseLOV(this.activeconn, this.ds_object, (Control) sender, this.s_formmode))
            {
                if (this.jtdetpaneldataupdated != null)
                {
                    string eventType = ((cControl) ((Control) sender).Tag).EventType;
                    if ((eventType != null) && (eventType.Length > 0))
                    {
                        cJTEventArgs args = new cJTEventArgs(eventType);
                        this.jtdetpaneldataupdated(sender, args);
                    }
                }
            }
        }

        /// <summary>
        /// The button's Tag text becomes the event type; args are built even when nobody
        /// subscribes.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            string eventType = ((cJTButton) sender).Tag.ToString();
            cJTEventArgs args = new cJTEventArgs(eventType);
            if (this.jtdetpaneldataupdated != null)
            {
                this.jtdetpaneldataupdated(sender, args);
            }
        }

        /// <summary>
        /// Same as btn_Click, for link labels.
        /// </summary>
        private void lnk_Click(object sender, EventArgs e)
        {
            string eventType = ((cJTLinkLabel) sender).Tag.ToString();
            cJTEventArgs args = new cJTEventArgs(eventType);
            if (this.jtdetpaneldataupdated != null)
            {
                this.jtdetpaneldataupdated(sender, args);
            }
        }

        /// <summary>
        /// Passes the grid's row change on unchanged to jtpanelfocuseddetailchanged subscribers.
        /// </summary>
        private void dgr_detail_jtgridrowchanged(object sender, EventArgs e)
        {
            if (this.jtpanelfocuseddetailchanged != null)
            {
                this.jtpanelfocuseddetailchanged(sender, e);
            }
        }

        /// <summary>
        /// Moves the attached LOV button whenever the text edit's size changes: Top equals the
        /// edit's Top plus half its height minus 10. For example, Top 40 and Height 24 give 40 + 12
        /// − 10 = 42.
        /// </summary>
        private void temp_lovfield_SizeChanged(object sender, EventArgs e)
        {
            cJTTextEdit edit = (cJTTextEdit) sender;
            if (edit.Tag != null)
            {
                cControl tag = (cControl) edit.Tag;
                if (tag.LOV_btn != null)
                {
                    ((cJTButton) tag.LOV_btn).Top = edit.Top + ((edit.Height / 2) - 10);
                }
            }
        }

        /// <summary>
        /// Loads the MRU editor's list from the ControlLOV text in its cControl tag. When the
        /// panel's data object has a dataset, that text is first decoded by cFunctions.DecodeSQL.
        /// Only text whose first six characters read "select", in any case, is sent to UpdateData;
        /// anything else leaves the list untouched. Exceptions, including those from a null text,
        /// go to the common exception handling.
        /// </summary>
        internal virtual void FillMRUEdit(ref cJTMRUEdit mru_active)
        {
            try
            {
                if (((cControl) mru_active.Tag) != null)
                {
                    string sSQL = ((cControl) mru_active.Tag).ControlLOV;
                    if ((this.pan_dataobject != null) && (this.pan_dataobject.DSObject != null))
                    {
                        sSQL = cFunctions.DecodeSQL(this.pan_dataobject.DSObject, ((cControl) mru_active.Tag).ControlLOV, ((cControl) mru_active.Tag).FieldTable);
                    }
                    // The length check keeps Substring(0, 6) from throwing on text shorter than
                    // six characters.
                    if ((sSQL.Length > 5) && (sSQL.Substring(0, 6).ToLower() == "select"))
                    {
                        mru_active.UpdateData("dummy", sSQL);
                    }
                }
            }
            catch (Exception exception)
            {
                cUserMessage.ExceptionHandling(exception);
            }
        }
    }
}
