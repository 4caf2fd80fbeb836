/*
 * Shows, as one editable grid, the condition codes of the category given by the tree node, and
 * keeps their rich-text fields in step with the focused row. The constructor uses the node's
 * category to pick the data object, the queries and the layout, and builds a master grid plus, for
 * KODE_MT, a detail grid linked by a relation. Every grid it builds goes into a_detgrids, which
 * PostData walks before AskSaveChanges checks for changes. Save commits pending grid edits,
 * records the focused row for the base save and opens the transaction the base save ends.
 * Row-change handlers save the rich text of the row being left and load that of the row being
 * entered.
 */
using System;
using System.Data;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraLayout;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using QuadaNix;
using FDVUserMessage;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Collections;
using CommonUserControls;
using DevExpress.XtraEditors.Repository;
using GarnoVan;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// cond_cat holds the node's category code for the form's lifetime; Save and the focus handler
    /// branch on it after construction.
    /// </summary>
    public class cConditionList : cForm
    {
        cJTDetailGridControl gridC_master = null;
        cJTDetailGridControl gridC_detail = null;
        cJTGroupControl grp;
        /// <summary>
        /// Holds every grid built by the constructor (for KODE_MT the detail grid, then the master)
        /// so PostData can flush them all.
        /// </summary>
        ArrayList a_detgrids;
        bool b_gridviewisdirty;
        string cond_cat;

        /// <summary>
        /// Checks for changes and asks to save
        /// </summary>
        internal string AskSaveChanges(bool b_ask)
        {
            // The result is one of "Save", "Cancel", "Reset", "NotChanged" or "Null", or the text
            // of an exception raised while checking.
            string s_retval;

            try
            {
                if (FormDataSet != null)
                {
                    // Pending edits must be flushed first, or HasChanges would miss values still
                    // held in an editor or in a row being edited.
                    PostData();
                    if ((FormDataSet.HasChanges()) || (b_gridviewisdirty == true))
                    {
                        // The dirty flag is cleared as soon as it is read, so a later call reports
                        // changes only if the data set itself still has them.
                        b_gridviewisdirty = false;
                        // With b_ask false no question is shown, and any change is reported as
                        // "Save".
                        string s_save = "Yes";
                        if (b_ask)
                            s_save = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);

                        if (s_save == "Yes")
                        {
                            s_retval = "Save";
                        }
                        else if (s_save == "Cancel")
                        {
                            s_retval = "Cancel";
                        }
                        else
                        {
                            // Any answer other than "Yes" or "Cancel" from the dialog ends here as
                            // "Reset".
                            s_retval = "Reset";
                        }
                    }
                    else
                        s_retval = "NotChanged";
                }
                else
                    s_retval = "Null";
            }
            catch (Exception ex)
            {
                s_retval = ex.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Ends pending edits in the grids and the data set tables
        /// </summary>
        private void PostData()
        {
            string s_tablename;
            // Each grid is posted first, so its edits reach the data rows before the binding
            // managers below close the current edit.
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
            }
            for (int j = 0; j < FormDataSet.Tables.Count; j++)
            {
                s_tablename = FormDataSet.Tables[j].TableName.ToString();
                // Ends the current edit on the binding manager of every table, so values typed in
                // bound controls outside the grids are also pushed into the rows.
                this.BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
            }
        }

        public override bool Save()
        {
            // Both grids are posted before anything is read, so the base save sees the latest cell
            // values.
            gridC_master.PostDataChanges();
            if (gridC_detail != null) 
            { 
                gridC_detail.PostDataChanges(); 
            }

            // Reads the focused row of the master grid; the index stored in FormDSIndex is its
            // position in the data source, which can differ from the grid's row handle when the
            // view is sorted or filtered.
            DataRow dr = ((GridView)gridC_master.MainView).GetDataRow(((GridView)gridC_master.MainView).FocusedRowHandle);
            FormDSIndex = ((GridView)gridC_master.MainView).GetDataSourceRowIndex(((GridView)gridC_master.MainView).FocusedRowHandle);

            if (cond_cat != "KODE_TELL" &&
                cond_cat != "KODE_MAL" &&
                cond_cat != "KODE_MT")
            {
                // Only for KODE_TILS, KODE_TMS and KODE_KONSEPT does the saved object take its id
                // from the focused row's paramnr; with no focused row, dr is null and FormObjectID
                // keeps its earlier value.
                if (cond_cat == "KODE_TILS" ||
                    cond_cat == "KODE_TMS" ||
                    cond_cat == "KODE_KONSEPT")
                {
                        if (dr != null)
                        {
                            FormObjectID = dr["paramnr"].ToString();
                        }
                }
            }

            // The base save commits, or rolls back when a row is refused, this transaction.
            formactiveconn.BeginTransaction();
            return base.Save();
        }

        public cConditionList(DatabaseHandler conn, FDVSQL.cNodeType jtnode)
        {
            string s_retcode = "OK";
            try
            {
                // Created first, so it exists before any branch below can throw.
                a_detgrids = new ArrayList();

                formactiveconn = conn;

                string s_nodecode = jtnode.NodeCode;
                cond_cat = jtnode.ObjectCatType;

                DataSet ds_master = new DataSet();

                // KODE_TELL and KODE_MAL both read t160tilstander, each limited to one fixed
                // paramnr: -1 for KODE_TELL, -2 for KODE_MAL, and the data object gets the same
                // value.
                if (jtnode.ObjectCatType == "KODE_TELL" || jtnode.ObjectCatType == "KODE_MAL")
                {
                    dbval_object = new cCondition(formactiveconn);
                    ((cCondition)dbval_object).DetailsUsed = false;
                    string s_where = " where paramnr > 0";

                    if (jtnode.ObjectCatType == "KODE_TELL")
                    {
                        s_where = " where paramnr = -1";
                        ((cCondition)dbval_object).ParamNr = "-1";
                    }
                    else if (jtnode.ObjectCatType == "KODE_MAL")
                    {
                        s_where = " where paramnr = -2";
                        ((cCondition)dbval_object).ParamNr = "-2";
                    }

                    s_retcode = formactiveconn.GetDataSet(ds_master, "t160tilstander", cRelTables.Select_t160tilstander + s_where);
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);
                }
                else if (jtnode.ObjectCatType == "KODE_MT")
                {
                    // KODE_MT loads two tables, t157maletype and its t158maletype_verdi values,
                    // and relates them on the maletype column.
                    dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = true;
                    ((cCondCodes)dbval_object).ParamCode = false;

                    s_retcode = formactiveconn.GetDataSet(ds_master, "t157maletype", "select maletype, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, verditype from t157maletype order by maletype");
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);

                    s_retcode = formactiveconn.GetDataSet(ds_master, "t158maletype_verdi", "select maletype, rang, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t158maletype_verdi order by rang");
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);

                    DataColumn[] parentCols = new DataColumn[1];
                    DataColumn[] childCols = new DataColumn[1];
                    parentCols[0] = ds_master.Tables["t157maletype"].Columns["maletype"];
                    childCols[0] = ds_master.Tables["t158maletype_verdi"].Columns["maletype"];
                    // The relation name KODE_MT2 is the one passed to the detail grid below, which
                    // ties the two grids together.
                    DataRelation dr = new DataRelation("KODE_MT2", parentCols, childCols);
                    ds_master.Relations.Add(dr);
                    // Adding the relation also adds constraints on maletype; turning enforcement
                    // off keeps them from being checked while the data set is edited.
                    ds_master.EnforceConstraints = false;
                }
                else if (jtnode.ObjectCatType == "KODE_TILS")
                {
                    dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;

                    // KODE_TILS, KODE_KONSEPT and KODE_TMS all read t159tilstandsparam, filtered
                    // by kategori 'TILST', by kategori 'KONSEPT' or by paramnr below -3
                    // respectively.
                    s_retcode = formactiveconn.GetDataSet(ds_master, "t159tilstandsparam", cRelTables.sel_t159tilstandsparam + " where kategori = 'TILST'");
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);
                }
                else if (jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;

                    s_retcode = formactiveconn.GetDataSet(ds_master, "t159tilstandsparam", cRelTables.sel_t159tilstandsparam + " where kategori = 'KONSEPT'");
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);
                }
                else if (jtnode.ObjectCatType == "KODE_TMS")
                {
                    dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;

                    s_retcode = formactiveconn.GetDataSet(ds_master, "t159tilstandsparam", cRelTables.sel_t159tilstandsparam + " where paramnr < -3");
                    if (s_retcode != "OK")
                        throw new DatabaseException(s_retcode);
                }

                // The loaded data set belongs to the data object from here on; the grids and the
                // handlers below read it through dbval_object.DSObject.
                dbval_object.DSObject = ds_master;
                FormCategory = cond_cat;
                grp = new cJTGroupControl();
                grp.Dock = DockStyle.Fill;
                grp.Text = cJTApplicationText.GetUserMessage("CODESFOR") + " " + jtnode.NodeName;
                XtraUserControl pan_master = new XtraUserControl();

                gridC_master = new cJTDetailGridControl(formactiveconn, ref ds_master, null, jtnode.ObjectCatType, "", jtnode.ObjectCatType, false, 815, false, ref pan_master);
                gridC_master.Dock = DockStyle.Fill;
                gridC_master.DBValObject = dbval_object;

                // Row changes in the master grid drive the saving and loading of rich-text fields
                // in gridC_master_jtgridrowchanged.
                gridC_master.jtgridrowchanged += gridC_master_jtgridrowchanged;

                pan_master.Left = 10;
                pan_master.Top = 30;
                pan_master.Width = 820;
                pan_master.Height = 780;
                pan_master.Dock = DockStyle.Fill;
                // For these two categories the colrk column captions depend on the configured
                // condition relation.
                if (jtnode.ObjectCatType == "KODE_TILS" || jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    if (gridC_master.MainView != null)
                    {
                        foreach (DevExpress.XtraGrid.Columns.GridColumn gc in ((GridView)gridC_master.MainView).Columns)
                        {
                            if (cStartData.CondRelation == "EBL")
                            {
                                // Captions come from equipment level prompts counted back from
                                // NoOfEquipLevels; with 6 levels, colrk1 to colrk4 use levels 2,
                                // 4, 5 and 6, and colrk5 is hidden.
                                if (gc.Name.ToLower() == "colrk1")
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 4).ToString()); // U=Uniklass, 4=categori_fk (egenskap nr. i uniklass 2015-tabellen som står under equip.categori_fk)
                                else if (gc.Name.ToLower() == "colrk2")
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 2).ToString());
                                else if (gc.Name.ToLower() == "colrk3")
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 1).ToString());
                                else if (gc.Name.ToLower() == "colrk4")
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels).ToString());
                                else if (gc.Name.ToLower() == "colrk5")
                                    gc.Visible = false;
                            }
                            else if (cStartData.CondRelation == "T")
                            {
                                if (gc.Name.ToLower() == "colrk1")
                                    gc.Caption = cJTApplicationText.GetUserMessage("REPEQTYPE");
                                else if (gc.Name.Length > 5 && gc.Name.Substring(0, 5).ToLower() == "colrk")
                                    gc.Visible = false;
                            }
                        }
                    }
                }

                if (jtnode.ObjectCatType == "KODE_MT")
                {
                    XtraUserControl pan_detail = new XtraUserControl();
                    // The detail grid is given the relation name KODE_MT2 and the master grid's
                    // binding source.
                    gridC_detail = new cJTDetailGridControl(formactiveconn, ref ds_master, s_nodecode, "KODE_MT2", "", "KODE_MT2", false, 815, false, ref pan_detail, gridC_master.GridBindingSource, jtnode.ObjectCatType);
                    gridC_detail.Dock = DockStyle.Fill;

                    pan_detail.Left = pan_master.Left;
                    // Top is worked out from the master's height of 780 before it is cut to 360,
                    // which gives 30 + 780 + 15 = 825.
                    pan_detail.Top = pan_master.Top + pan_master.Height + 15;
                    pan_detail.Width = pan_master.Width;
                    pan_master.Height = 360;
                    pan_detail.Height = pan_master.Height;
                    // Because pan_detail is added after pan_master, WinForms docks it first at the
                    // bottom with its height of 360, and the master fills the space left.
                    pan_detail.Dock = DockStyle.Bottom;
                    a_detgrids.Add(gridC_detail);
                    grp.Controls.Add(pan_master);
                    grp.Controls.Add(pan_detail);
                }
                else
                    grp.Controls.Add(pan_master);

                if (jtnode.ObjectCatType == "KODE_TILS" || jtnode.ObjectCatType == "KODE_TMS" || jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    // Only for the text-bearing categories does the form's detail panel become the
                    // master grid's panel, whose rich-text fields the row handlers read.
                    pan_detpanel = gridC_master.GridControlDetPanel;
                }

                a_detgrids.Add(gridC_master);
                // The group joins the form only as the last step, so a failure above leaves the
                // form without the grids.
                base.Controls.Add(grp);
            }
            catch (DatabaseException DBex)
            {
                // Errors are shown to the user and not thrown again, so the caller still gets a
                // constructed form.
                cUserMessage.ShowMessage(DBex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

        }

        private void gridC_master_jtgridrowchanged(object sender, EventArgs e)
        {
            try
            {
                cDetPanel pandet = gridC_master.GridControlDetPanel;
                if (pandet != null)
                {
                    if (pandet.RTFEditRibbonFields != null)
                    {
                        // EventParameter is the row being entered and EventParameter2 the row
                        // being left; -1 means there is no such row.
                        int i_row = Convert.ToInt32(((cJTEventArgs)e).EventParameter);
                        int i_previousrow = Convert.ToInt32(((cJTEventArgs)e).EventParameter2);

                        for (int i = 0; i < pandet.RTFEditRibbonFields.Count; i++)
                        {
                            cJTRichEditControlRibbon ctrl = (cJTRichEditControlRibbon)pandet.RTFEditRibbonFields[i];
                            if (i_previousrow > -1)
                            {
                                // Each rich-text field of the row being left is saved, after its
                                // format is posted, in a transaction begun for it.
                                formactiveconn.BeginTransaction();
                                PostRTFFormat(ctrl, i_previousrow);
                                this.SaveRTFText(ctrl, i_previousrow);
                            }

                            if (i_row > -1)
                            {
                                string s_tsparam = "";
                                // Text is loaded only when the form's first table is
                                // t159tilstandsparam and the row index is within range; for a
                                // KODE_MT form, or an index of 3 when the table has 2 rows,
                                // s_tsparam stays empty and the field is cleared.
                                if (dbval_object.DSObject.Tables[0].TableName.ToLower() == "t159tilstandsparam")
                                {
                                    if (dbval_object.DSObject.Tables[0].Rows.Count > i_row)
                                        s_tsparam = dbval_object.DSObject.Tables[0].Rows[i_row]["paramnr"].ToString();
                                }
                                if (s_tsparam.Length > 0)
                                    GetOneRTFFieldData(ctrl, i_row, s_tsparam);
                                else
                                    ctrl.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        private void cConditionList_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (cond_cat == "KODE_TILS" ||
                cond_cat == "KODE_TMS" ||
                cond_cat == "KODE_KONSEPT")
            {
                // Negative handles, such as group rows, are skipped.
                if (e.FocusedRowHandle > -1)
                {
                    // Unsaved rich text is saved before the new row's text is loaded, which would
                    // otherwise overwrite it.
                    if (this.RTFChanged())
                    {
                        this.Save();
                    }

                    DataRow dr = ((GridView)gridC_master.MainView).GetDataRow(e.FocusedRowHandle);
                    // Loads the rich text for the data-source index and paramnr of the newly
                    // focused row.
                    this.GetRTFData(((GridView)gridC_master.MainView).GetDataSourceRowIndex(e.FocusedRowHandle), dr["paramnr"].ToString());
                }
            }
        }
    }
}
