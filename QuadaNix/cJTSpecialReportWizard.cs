/*
 * Drives a two-page report wizard. On the first page the user picks a report node from the tree
 * and fills in its search parameters. On the second page the user sets sort criteria, output
 * (print, export or preview), orientation, and can save the whole parameter set as a favourite.
 * Selecting a tree node builds a cReportSearchParamForm in pan_search. NextClick reads its query
 * and builds a cReportSortParamForm for the same node in pan_param. FinishClick and the show
 * button copy the choices into fields that the public properties return. Saved favourites are
 * loaded as clickable labels into pan_fav, whose context menu can run, pin, unpin, edit or delete
 * them. Edit mode is carried between handlers by editreport and editinprogress.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using FDVUserMessage;
using FDVLib;
using WelriLix;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
    public partial class cJTSpecialReportWizard : cJTRibbonFormWindow
    {
        #region " Variables "
        /// <summary>
        /// Built in AddTree from the report root row. Its AfterSelect event decides which parameter
        /// form is shown on page 1.
        /// </summary>
        cJTTreeView cTree;
        /// <summary>
        /// Tag of the last selected tree node. NextClick uses it for the header text and to build
        /// the sort form.
        /// </summary>
        cNodeType selectedNode;
        /// <summary>
        /// True only while the selected node's variant matches one of the report patterns in
        /// cTree_AfterSelect. NextClick refuses to leave page 1 while it is false.
        /// </summary>
        bool b_reportSelected = false;

        /// <summary>
        /// Taken from ActiveDatabase in the constructor and used for every query and cUserQuery in
        /// this class.
        /// </summary>
        CommonLibraries.DatabaseManager.DatabaseHandler activeconn = null;

        /// <summary>
        /// Sort form on page 2, hosted in pan_param. It stays null until the first Next from page 1
        /// and is replaced on every such Next.
        /// </summary>
        cReportSortParamForm ctl_sort = null;
        /// <summary>
        /// Search form on page 1, hosted in pan_search. It is recreated on each report selection
        /// and set to null when a non-report node is chosen.
        /// </summary>
        cReportSearchParamForm ctl_paramform = null;
        /// <summary>
        /// Filled from ctl_paramform when leaving page 1. button_save_Click places these entries
        /// before the separator in the saved definition.
        /// </summary>
        System.Collections.ArrayList a_wherequeries;
        /// <summary>
        /// This and the string fields below are set by FinishClick or btn_show_Click and exposed
        /// through the read-only properties.
        /// </summary>
        System.Collections.ArrayList a_sortincludeparams;
        string s_repheader;
        string s_repname;
        string s_exppath;
        string s_expformat;
        string s_output;
        cJTPanelControl pan_treeview;
        cJTGroupControl groupBox1;
        cJTGroupControl groupBox2;
        cJTGroupControl groupRadio;
        cJTGroupControl grouporientation;
        cJTGroupControl groupSaveRep;
        DevExpress.XtraEditors.XtraScrollableControl pan_param;
        DevExpress.XtraEditors.XtraScrollableControl pan_search;
        cJTLabel lbl_repname;
        cJTLabel lbl_favourites;
        DevExpress.XtraEditors.RadioGroup rg_output;
        DevExpress.XtraEditors.RadioGroup rg_orientation;
        cJTComboBox cb_exptype;
        cJTLabel lbl_exppath;
        cJTTextEdit txt_exppath;

        cJTXtraTabControl tab_control;
        cJTXtraTabControl tab_controlWizPage2;
        cJTXtraTabPage tab_page1;
        cJTXtraTabPage tab_page2;
        cJTXtraTabPage tab_page1WizPage2;
        cJTXtraTabPage tab_page2WizPage2;
        cJTButton button_save;
        DevExpress.XtraEditors.XtraScrollableControl pan_fav;
        cJTGroupControl groupFav;
        cJTGroupControl groupFavPage2;
        cJTGroupControl groupRepParam;
        cJTGroupControl groupInfo;
        System.Windows.Forms.WebBrowser rep_info;
        cJTLabel lbl_saveRep;
        cJTLabel lbl_saveRep2;
        cJTButton button_secret;
        /// <summary>
        /// Label of the favourite being edited. Its node's NodeCode is passed to SaveRepDef so the
        /// existing definition is updated instead of a new one being added. A new tree selection or
        /// a save clears it.
        /// </summary>
        cJTLabel editreport = null;
        /// <summary>
        /// Saved query list waiting to be applied to the sort form that the next NextClick builds.
        /// It is applied once and then cleared.
        /// </summary>
        System.Collections.ArrayList editinprogress = null;
        #endregion

        /// <summary>
        /// Leaves e.Cancel untouched, so the wizard always finishes. It relies on ctl_sort
        /// existing, which NextClick guarantees once page 2 has been reached.
        /// </summary>
        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            a_sortincludeparams = ctl_sort.GetQuery();
            s_repheader = this.lbl_repname.Text;

            // A variant such as "LS_DET_X" is reported as "DET_X". Variants without the prefix
            // pass through unchanged.
            if (ctl_sort.FormObjectVariant.StartsWith("LS_"))
                s_repname = ctl_sort.FormObjectVariant.Substring(3);
            else
                s_repname = ctl_sort.FormObjectVariant;

            s_output = this.rg_output.EditValue.ToString();
            if (this.cb_exptype.SelectedItem != null)
                s_expformat = this.cb_exptype.SelectedItem.ToString();
            else
                s_expformat = "";
            s_exppath = this.txt_exppath.EditValue.ToString();
            // Remembers the export type and folder, because InitOutputGroup seeds the combo box
            // and path from these values the next time the wizard opens. For example,
            // "C:\Out\Report.pdf" stores "C:\Out".
            cStartData.JTReportFileType = s_expformat;
            cStartData.JTReportPath = System.IO.Path.GetDirectoryName(s_exppath);
        }

        private void wizardControl1_PrevClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
        }

        /// <summary>
        /// Only the transition out of page 1 does any work here. Moves from page 2 pass through.
        /// </summary>
        private void wizardControl1_NextClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == this.wizardPage1)
            {
                if (!b_reportSelected)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WizSpecialRepNoneChosen"));
                    // Handled = true keeps the wizard on page 1 after the message.
                    e.Handled = true;
                    return;
                }
                
                a_wherequeries = new System.Collections.ArrayList();
                // The list returned by GetQuery replaces the empty one created on the line above.
                a_wherequeries = ctl_paramform.GetQuery();
                lbl_repname.Text = selectedNode.NodeName;

                // The previous sort form is detached and disposed, so pan_param holds only one
                // form, built for the node selected now.
                if (this.ctl_sort != null)
                {
                    if (this.pan_param.Controls.Contains(this.ctl_sort))
                    {
                        this.pan_param.Controls.Remove(this.ctl_sort);
                    }
                    this.ctl_sort.Dispose();
                    this.ctl_sort = null;
                }

                this.ctl_sort = new cReportSortParamForm(
                    ActiveDatabase.DatabaseHandler, selectedNode, "RAPSORT", "Search", null);
                this.ctl_sort.Dock = System.Windows.Forms.DockStyle.Fill;
                this.ctl_sort.BorderStyle = System.Windows.Forms.BorderStyle.None;
                // The form is added only if its constructor did not already dispose it.
                if (!this.ctl_sort.IsDisposed)
                {
                    this.pan_param.Controls.Add(this.ctl_sort);
                }

                // Set by the Edit menu action. The saved criteria are pushed into the freshly
                // built sort form and then dropped, so later Next clicks start clean.
                if (editinprogress != null)
                {
                    this.ctl_sort.SetQuery(editinprogress);
                    this.editinprogress = null;
                }
            }
        }

        #region " Events "
        /// <summary>
        /// Builds the address of an online manual page from the language suffix and report code.
        /// With suffix "en" and code "R1", the address ends in "/en/R1.htm". The page is shown in
        /// the description browser.
        /// </summary>
        private void GetReportInfo(string s_repid)
        {
            if (rep_info != null)
            {
                string s_path = @"http://download.vendor.example/FDV/isydravoria/OnlineManual/" + cStartData.LangSuffix + "/" + s_repid + ".htm";
                rep_info.Navigate(new Uri(s_path, UriKind.Absolute));
            }
        }

        /// <summary>
        /// Classifies the node by its ObjectCatType. "RAP_", "LR_", "FILE_" and "OBJ_" may occur
        /// anywhere in the string, while "DET_" and "LS_DET_" must start it. Every matching branch
        /// does the same work.
        /// </summary>
        private void cTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                selectedNode = ((cNodeType)cTree.SelectedNode.Tag);
                string type = selectedNode.ObjectCatType;

                if (type != null && type.IndexOf("RAP_") > -1)
                {
                    UpdateParameterGroupBox(selectedNode);
                    b_reportSelected = true;
                    this.wizardPage1.AllowNext = true;
                    GetReportInfo(selectedNode.NodeCode);
                }
                else if (type != null && (type.IndexOf("LR_") > -1 || type.IndexOf("FILE_") > -1 || type.StartsWith("DET_") || type.StartsWith("LS_DET_")))
                {
                    UpdateParameterGroupBox(selectedNode);
                    b_reportSelected = true;
                    this.wizardPage1.AllowNext = true;
                    GetReportInfo(selectedNode.NodeCode);
                }
                else if (type != null && type.IndexOf("OBJ_") > -1)
                {
                    UpdateParameterGroupBox(selectedNode);
                    b_reportSelected = true;
                    this.wizardPage1.AllowNext = true;
                    GetReportInfo(selectedNode.NodeCode);
                }
                else
                {
                    // Folders and other nodes clear the parameter form. AllowNext stays true, so
                    // pressing Next shows the "none chosen" message instead of a disabled button.
                    ClearParameterGroupBox();
                    b_reportSelected = false;
                    this.wizardPage1.AllowNext = true;
                }

                // LS_ variants force Landscape. Other variants leave the orientation as it was, so
                // an earlier Landscape choice persists.
                if (type != null && type.StartsWith("LS_"))
                {
                    this.rg_orientation.EditValue = "Landscape";
                }

                // Any new selection ends edit mode. The Edit action therefore sets editreport only
                // after it has selected the tree node.
                this.editreport = null;

                this.button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
                this.button_save.Width = 100;
            }
            catch (System.Exception ex)
            {
                // Message, inner message and stack trace are shown as separate dialogs, one after
                // another.
                cUserMessage.ShowMessage(ex.Message);
                if (ex.InnerException != null) cUserMessage.ShowMessage(ex.InnerException.Message);
                cUserMessage.ShowMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes the search form from its panel, disposes it and nulls the field. Code that calls
        /// ctl_paramform afterwards needs a report node selected first.
        /// </summary>
        private void ClearParameterGroupBox()
        {
            if (this.ctl_paramform != null)
            {
                if (this.pan_search.Controls.Contains(this.ctl_paramform))
                {
                    this.pan_search.Controls.Remove(this.ctl_paramform);
                }
                this.ctl_paramform.Dispose();
                this.ctl_paramform = null;
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name. Both refer to the same node when
        /// called from cTree_AfterSelect.
        /// </summary>
        private void UpdateParameterGroupBox(cNodeType selectedNode)
        {
            ClearParameterGroupBox();

            this.ctl_paramform = new cReportSearchParamForm(
                ActiveDatabase.DatabaseHandler, selectedNode, "RAPPARAM", "Search", null);
            this.ctl_paramform.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctl_paramform.BorderStyle = System.Windows.Forms.BorderStyle.None;
            if (!ctl_paramform.IsDisposed)
            {
                // Clear also removes any other control left in pan_search, so the panel ends up
                // holding only the new form.
                this.pan_search.Controls.Clear();
                this.pan_search.Controls.Add(this.ctl_paramform);
            }
        }
        #endregion

        #region " Other "

        private void SetPrompts()
        {
            try
            {
                
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }
        #endregion

        private void wizard1_BeforeSwitchPages(
            object sender,
            LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
        {
            
        }

        private void wizard1_AfterSwitchPages(object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e)
        {
        }

        private void wizard1_Finish(object sender, EventArgs e)
        {
            
        }

        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            
        }

        /// <summary>
        /// Builds one combined list: the where queries from page 1, a separator entry, then the
        /// current sort criteria. With 2 where entries and 3 sort entries, the list has 6 items and
        /// the separator sits at index 2. The list depends on a_wherequeries and ctl_sort, which
        /// exist only after NextClick.
        /// </summary>
        private void button_save_Click(object sender, EventArgs e)
        {
            ArrayList qry = new ArrayList();
            for (int i = 0; i < this.a_wherequeries.Count; i++)
            {
                qry.Add(this.a_wherequeries[i]);
            }

            // All fields of the separator entry are "DUMMY" except fieldtype, which marks the
            // boundary between where and sort entries.
            FDVSQL.cObject.PanQuery dum = new FDVSQL.cObject.PanQuery();
            dum.fieldname = "DUMMY";
            dum.fieldtype = "SEPERATOR";
            dum.fieldvalue = "DUMMY";
            dum.tablename = "DUMMY";
            dum.validatetype = "DUMMY";
            dum.validatesql = "DUMMY";
            qry.Add(dum);

            ArrayList al_sortqueries = ctl_sort.GetQuery();
            for (int i = 0; i < al_sortqueries.Count; i++)
            {
                qry.Add(al_sortqueries[i]);
            }

            // A null repid saves a new definition. In edit mode it holds the edited favourite's
            // code.
            string repid = null;
            string sqltekst = null;

            if (editreport != null && editreport.Tag != null)
            {
                repid = ((FDVSQL.cNodeType)editreport.Tag).NodeCode;
            }

            // SaveRepDef may return new SQL text through the ref argument.
            this.ctl_paramform.SaveRepDef(qry, repid, ref sqltekst);
            // The returned SQL text is written back onto the edited favourite's node, so running
            // that label uses the updated text.
            if (sqltekst != null)
                ((FDVSQL.cNodeType)editreport.Tag).SQLText = sqltekst;

            // Saving ends edit mode. The button returns to its normal text and width, and the
            // favourites list is reloaded to show the change.
            this.editreport = null;
            this.editinprogress = null;

            this.button_save.Text = cJTApplicationText.GetUserMessage("BSaveReport");
            this.button_save.Width = 100;

            UpdateMyReportShortcuts();
        }

        /// <summary>
        /// Keeps the export file name's extension in step with the chosen type.
        /// </summary>
        private void cb_exptype_SelectedValueChanged(object sender, EventArgs e)
        {
            SetReportPath();
        }

        /// <summary>
        /// Shows the type combo box and path box only for Export. A "SendEmail" value reuses the
        /// same label and text box to ask for an address, with the type combo box hidden and the
        /// text cleared.
        /// </summary>
        private void rg_output_EditValueChanged(object sender, EventArgs e)
        {
            string v = this.rg_output.EditValue.ToString();
            if (v == "Export")
            {
                SetReportPath();
                this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("WizSpecialRepFileType");
                this.lbl_exppath.Width = 75;
                this.lbl_exppath.Visible = true;
                this.cb_exptype.Visible = true;
                this.txt_exppath.Visible = true;
            }
            else if (v == "SendEmail")
            {
                this.lbl_exppath.Text = cJTApplicationText.GetUserMessage("LBLEnterEMailAdd");
                this.lbl_exppath.Width = 155;
                this.txt_exppath.Text = "";
                this.lbl_exppath.Visible = true;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = true;
            }
            else
            {
                this.lbl_exppath.Visible = false;
                this.cb_exptype.Visible = false;
                this.txt_exppath.Visible = false;
            }
        }

        /// <summary>
        /// Defaults to PDF when nothing is selected, then joins the stored report folder, a
        /// backslash, the localized "Report" text and an extension. Folder "C:\Out" with XLS gives
        /// "C:\Out\Report.xls". TIFF uses ".tif" and JPEG ".jpeg". A type not handled by the switch
        /// leaves only the folder.
        /// </summary>
        private void SetReportPath()
        {
            string s_path = "";
            if (this.cb_exptype.SelectedItem == null)
                this.cb_exptype.SelectedItem = "PDF";
            switch (this.cb_exptype.SelectedItem.ToString())
            {
                case "XLS":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".xls";
                    break;

                case "TIFF":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".tif";
                    break;

                case "JPEG":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".jpeg";
                    break;

                case "PDF":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".pdf";
                    break;

                case "HTML":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".html";
                    break;

                case "RTF":
                    s_path = "\\" + cJTApplicationText.GetUserMessage("Report") + ".rtf";
                    break;
            }

            s_path = cStartData.JTReportPath + s_path;
            this.txt_exppath.EditValue = s_path;
        }

        /// <summary>
        /// Both tab controls share this handler. The single pan_fav panel is moved into the
        /// favourites group of whichever page is showing, and clearing the other group detaches it
        /// first. The list is then reloaded.
        /// </summary>
        private void tab_control_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == this.tab_page2)
            {
                this.groupFavPage2.Controls.Clear();
                this.groupFav.Controls.Add(this.pan_fav);
                this.UpdateMyReportShortcuts();
            }
            else if (e.Page == this.tab_page2WizPage2)
            {
                this.groupFav.Controls.Clear();
                this.groupFavPage2.Controls.Add(this.pan_fav);
                this.UpdateMyReportShortcuts();
            }
        }

        /// <summary>
        /// Old labels are cleared first, so each reload rebuilds the list from the database without
        /// duplicates.
        /// </summary>
        private void UpdateMyReportShortcuts()
        {
            this.pan_fav.Controls.Clear();
            GetMyReportShortcuts();
        }

        /// <summary>
        /// Loads saved RAPPARAM definitions visible to the current user. A row matches if it
        /// belongs to the user (compared in upper case) or to "%", or if its department is one of
        /// the user's job categories or the user has the "%" category, or if its department is "%".
        /// Single quotes in the user name are doubled before being placed in the SQL text.
        /// </summary>
        private void GetMyReportShortcuts()
        {

            // Labels are stacked 25 pixels apart from y = 10, so the third shown label sits at y =
            // 60.
            int v_top = 10;

            string s_retcode = "OK";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                string s_user = FDVLib.cStartData.JTUser.ToUpper().Replace("'", "''");
                string s_filter =
                    "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, " +
                    "    navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, " +
                    "    sql_tekst, objtabell " +
                    "from brukersporringer " +
                    "where ((upper(brukerid) = '" + s_user + "' " +
                    "  or brukerid = '%') or " +
                    "   (avdeling is not null and " +
                    "   (avdeling in (select a1.jobbkat_k " +
                    "                 from t122bruk_a a1 " +
                    "                 where a1.brukerid = '" + s_user + "') " +
                    "   or " +
                    "  exists (select a2.jobbkat_k " +
                    "        from t122bruk_a a2 " +
                    "             where a2.brukerid = '" + s_user + "' " +
                    "             and a2.jobbkat_k = '%')))" +
                    "   or avdeling = '%') and kategori = 'RAPPARAM' " +
                    "order by navn";

                this.activeconn.GetDataSet(ds, "brukersporringer", s_filter);

                if (s_retcode != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_retcode);
                }
                if (ds != null && ds.Tables.Count > 0 && ds.Tables["brukersporringer"] != null)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        cNodeType node = new cNodeType(this.activeconn, row, "brukersporringer");
                        // Rows whose node reports AllowShow false get no label and take no
                        // vertical space.
                        if (node.AllowShow)
                        {
                            cJTLabel lla_lab = new cJTLabel();
                            lla_lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
                            lla_lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                            cJTImageList lv_image = new cJTImageList();
                            lla_lab.Appearance.ImageList = lv_image.JTImageList;
                            lla_lab.Appearance.ImageIndex = lv_image.AddImage(node.NodeIconName);
                            lla_lab.Top = v_top;
                            lla_lab.Left = 20;
                            lla_lab.Width = 600;
                            lla_lab.Text = node.NodeName;
                            lla_lab.Tag = node;
                            lla_lab.MouseEnter += new EventHandler(this.lla_lab_MouseEnter);
                            lla_lab.MouseLeave += new EventHandler(this.lla_lab_MouseLeave);
                            lla_lab.Click += new EventHandler(this.lla_lab_Click);

                            // Each menu item's Tag is the key that ContextMenuStrip_ItemClicked
                            // compares against, so tags and handler strings must match.
                            lla_lab.ContextMenuStrip = new ContextMenuStrip();

                            ToolStripMenuItem menu = new ToolStripMenuItem();
                            menu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRunPreview"));
                            menu.Tag = "RunPreview";
                            lla_lab.ContextMenuStrip.Items.Add(menu);
                            menu = null;

                            ToolStripSeparator sep = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(sep);

                            menu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MShowOnHome"));
                            menu.Tag = "ShowAsShortcut";
                            lla_lab.ContextMenuStrip.Items.Add(menu);
                            menu = null;

                            menu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MRemFromHome"));
                            menu.Tag = "RemoveFromShortcut";
                            lla_lab.ContextMenuStrip.Items.Add(menu);
                            menu = null;

                            sep = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(sep);

                            menu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MEditSavedReport"));
                            menu.Tag = "Edit";
                            lla_lab.ContextMenuStrip.Items.Add(menu);
                            menu = null;

                            sep = new ToolStripSeparator();
                            lla_lab.ContextMenuStrip.Items.Add(sep);

                            menu = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteSavedReport"));
                            menu.Tag = "Delete";
                            menu.Image = cFDVImageRes.GetJTImage("DeleteSmall");
                            lla_lab.ContextMenuStrip.Items.Add(menu);

                            lla_lab.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                            this.pan_fav.Controls.Add(lla_lab);
                            v_top = v_top + 25;
                        }
                        node = null;
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException err)
            {
                cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch (System.Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// SourceControl is the favourite label whose menu was opened. Its Tag holds the node that
        /// every action works on.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ContextMenuStrip m = (ContextMenuStrip)sender;
            if (m.SourceControl != null)
            {
                cNodeType node = (cNodeType)((cJTLabel)m.SourceControl).Tag;
                if (node != null)
                {
                    string s = e.ClickedItem.Tag.ToString();
                    if (s == "ShowAsShortcut")
                    {
                        cUserQuery userQuery = new cUserQuery(this.activeconn, node.NodeCode);
                        // The FENRIVIO application puts shortcuts in the "SHORTCUT" toolbar. Other
                        // applications use their own type name.
                        if (cStartData.JTAppType == "FENRIVIO")
                        {
                            userQuery.ViewInToolbar("SHORTCUT");
                        }
                        else
                        {
                            userQuery.ViewInToolbar(cStartData.JTAppType);
                        }
                        ((FDVSQL.cObject)userQuery).Dispose();
                    }
                    else if (s == "RemoveFromShortcut")
                    {
                        cUserQuery userQuery = new cUserQuery(this.activeconn, node.NodeCode);
                        userQuery.RemoveFromToolbar();
                        ((FDVSQL.cObject)userQuery).Dispose();
                    }
                    else if (s == "RunPreview")
                    {
                        // Runs the favourite through the same event and one-element list as a left
                        // click on the label.
                        cJTEvent evt = new cJTEvent();
                        ArrayList arr = new ArrayList();
                        arr.Add(node);
                        evt.PerformEvent("ElneRel_Favourite", arr);
                    }
                    else if (s == "Edit")
                    {
                        // Returns to page 1 and its new-report tab. It then looks up the tree node
                        // whose code equals the saved query's ParentID.
                        this.wizardControl1.SelectedPage = this.wizardPage1;
                        this.tab_control.SelectedTabPage = this.tab_page1;
                        cUserQuery q = new cUserQuery(this.activeconn, node.NodeCode);

                        System.Windows.Forms.TreeNode rootNode = cTree.Nodes[0] as System.Windows.Forms.TreeNode;
                        System.Windows.Forms.TreeNode n = cTree.JTGoToCode(rootNode, q.ParentID.ToString());
                        if (n != null)
                        {
                            // Selecting the node raises AfterSelect, which rebuilds ctl_paramform
                            // and clears edit mode. That is why the query is loaded and editreport
                            // is set only after this line.
                            cTree.SelectedNode = n;
                            cTree.Select();
                            this.ctl_paramform.SetQuery(q.QryList);

                            // NextClick rebuilds the sort form, so the sort criteria wait in
                            // editinprogress until NextClick builds it.
                            if (this.ctl_sort != null)
                                this.ctl_sort.SetQuery(q.QryList);
                            this.editinprogress = q.QryList;
                        }
                        // Set even when no matching tree node is found. In that case the button
                        // shows the save-changes text while the forms hold no saved values.
                        this.editreport = (cJTLabel)m.SourceControl;

                        this.button_save.Text = cJTApplicationText.GetUserMessage("BSaveReportChanges");
                        this.button_save.Width = 250;
                    }
                    else if (s == "Delete")
                    {
                        // Removes the definition from the database and reloads the list so its
                        // label disappears.
                        cUserQuery q = new cUserQuery(this.activeconn, node.NodeCode);
                        q.DeleteFromDatabase();
                        ((FDVSQL.cObject)q).Dispose();
                        UpdateMyReportShortcuts();
                    }
                }
            }
        }

        /// <summary>
        /// A left click runs the favourite, the same as the RunPreview menu entry.
        /// </summary>
        private void lla_lab_Click(object sender, EventArgs e)
        {
            cJTEvent evt = new cJTEvent();
            cNodeType node = (cNodeType)((cJTLabel)sender).Tag;
            System.Collections.ArrayList nodeArray = new System.Collections.ArrayList();
            nodeArray.Add(node);
            evt.PerformEvent("ElneRel_Favourite", nodeArray);
        }

        /// <summary>
        /// Restores the normal font when the pointer leaves the label, undoing the underline set on
        /// MouseEnter.
        /// </summary>
        private void lla_lab_MouseLeave(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTFont;
        }

        /// <summary>
        /// Underlines the label while the pointer is over it, to show that it can be clicked.
        /// </summary>
        private void lla_lab_MouseEnter(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();
        }
    }
}
