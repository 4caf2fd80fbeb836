/*
 * Builds a form that lists condition codes for the category given by the node's ObjectCatType, and
 * saves edits to them. The constructor picks the database object for that category and loads the
 * matching tables into one DataSet. It wraps that DataSet in a master grid, and for KODE_MT it
 * adds a detail grid that follows the master through a table relation. Every grid created is kept
 * in a_detgrids so PostData can flush its edits before AskSaveChanges checks the DataSet. Save
 * posts the grid edits and records the focused row before handing off to the base form, while the
 * master grid's row-changed event moves rich-text field content between rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraRichEdit;
using DevExpress.XtraGrid.Views.Base;

using JTLib;
using JTDBConn;
using WELDEBEX;
using JTCharts;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Summary description for cConditionList.
	/// </summary>
	public class cConditionList : cForm
	{
        /// <summary>
        /// Shows the rows of the category's main table; its MainView supplies the focused row to
        /// Save and the row handlers.
        /// </summary>
        private cJTDetailGridControl gridC_master;
        /// <summary>
        /// Created only for KODE_MT; for every other category it stays null, which Save checks
        /// before posting to it.
        /// </summary>
        private cJTDetailGridControl gridC_detail;
        /// <summary>
        /// Hides the base member and is assigned only for KODE_TILS, KODE_TMS and KODE_KONSEPT,
        /// taken from the master grid's detail panel.
        /// </summary>
        private new QuadaNix.cDetPanel pan_detpanel;
        private cJTGroupControl grp;
        /// <summary>
        /// Holds every grid the constructor creates (the detail grid first when there is one, then
        /// the master), so PostData can post each one's edits.
        /// </summary>
        private ArrayList a_detgrids;
        /// <summary>
        /// Keeps ObjectCatType after construction so Save and the focused-row handler can branch on
        /// the category.
        /// </summary>
        private string cond_cat;

        /// <summary>
        /// Any exception while loading or building is caught at the end and shown to the user, so
        /// the constructor never throws and can leave a partly built form.
        /// </summary>
        public cConditionList(cDBConn conn, cNodeType jtnode) : base()
        {
            string s_ret = "OK";
            try
            {
                a_detgrids = new ArrayList();
                formactiveconn = conn;
                string s_nodeind = jtnode.NodeCode;
                cond_cat = jtnode.ObjectCatType;
                DataSet dstmp = new DataSet();
                // KODE_TELL and KODE_MAL share one cCondition object with details turned off; they
                // differ only in the paramnr filter.
                if (jtnode.ObjectCatType == "KODE_TELL" || jtnode.ObjectCatType == "KODE_MAL")
                {
                    this.dbval_object = new cCondition(formactiveconn);
                    ((cCondition)dbval_object).DetailsUsed = false;
                    string s_paramnr = " where paramnr > 0";
                    // KODE_TELL loads rows with paramnr -1 and KODE_MAL loads rows with paramnr
                    // -2, and the same value is set as the object's ParamNr so it matches the rows
                    // loaded.
                    if (jtnode.ObjectCatType == "KODE_TELL")
                    {
                        s_paramnr = " where paramnr = -1";
                        ((cCondition)dbval_object).ParamNr = "-1";
                    }
                    else if (jtnode.ObjectCatType == "KODE_MAL")
                    {
                        s_paramnr = " where paramnr = -2";
                        ((cCondition)dbval_object).ParamNr = "-2";
                    }
                    // Every load reports a status string; anything other than "OK" becomes a
                    // cDBException, whose message the constructor's catch shows.
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t160tilstander", cRelTables.Select_t160tilstander + s_paramnr);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                else if (jtnode.ObjectCatType == "KODE_MT")
                {
                    this.dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = true;
                    ((cCondCodes)dbval_object).ParamCode = false;
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t157maletype", "select maletype, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, verditype from t157maletype order by maletype");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t158maletype_verdi", "select maletype, rang, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t158maletype_verdi order by rang");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    
                    // Relation
                    DataColumn[] dcpar = { dstmp.Tables["t157maletype"].Columns["maletype"] };
                    DataColumn[] dcchild = { dstmp.Tables["t158maletype_verdi"].Columns["maletype"] };
                    // The relation links child rows to parent rows by maletype, and its name
                    // KODE_MT2 is the same string later passed to the detail grid.
                    DataRelation dr = new DataRelation("KODE_MT2", dcpar, dcchild);
                    dstmp.Relations.Add(dr);
                    // By default, adding the relation also creates a unique constraint on the
                    // parent maletype and a foreign key on the child; turning enforcement off
                    // stops those from being checked, so a child whose maletype has no parent does
                    // not raise an error.
                    dstmp.EnforceConstraints = false;
                }
                else if (jtnode.ObjectCatType == "KODE_TILS")
                {
                    // KODE_TILS, KODE_KONSEPT and KODE_TMS all use cCondCodes in parameter-code
                    // mode and select the same t159tilstandsparam columns, including string copies
                    // of the lower, upper and default values; only the WHERE clause differs.
                    this.dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t159tilstandsparam", "select paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, to_char(nedre_verdi) as nedre_verdi_string, ovre_verdi, to_char(ovre_verdi) as ovre_verdi_string, aksjon, jobbspes_k, def_verdi, to_char(def_verdi) as def_verdi_string, aksjon_tekst_format from t159tilstandsparam where kategori = 'TILST'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                else if (jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    this.dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t159tilstandsparam", "select paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, to_char(nedre_verdi) as nedre_verdi_string, ovre_verdi, to_char(ovre_verdi) as ovre_verdi_string, aksjon, jobbspes_k, def_verdi, to_char(def_verdi) as def_verdi_string, aksjon_tekst_format from t159tilstandsparam where kategori = 'KONSEPT'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                else if (jtnode.ObjectCatType == "KODE_TMS")
                {
                    this.dbval_object = new cCondCodes(formactiveconn);
                    ((cCondCodes)dbval_object).MaleType = false;
                    ((cCondCodes)dbval_object).ParamCode = true;
                    // KODE_TMS takes parameters numbered below -3. For example, -4 is included,
                    // while -3, and the -1 and -2 used by KODE_TELL and KODE_MAL, are not.
                    s_ret = formactiveconn.GetDataSet(ref dstmp, "t159tilstandsparam", "select paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, to_char(nedre_verdi) as nedre_verdi_string, ovre_verdi, to_char(ovre_verdi) as ovre_verdi_string, aksjon, jobbspes_k, def_verdi, to_char(def_verdi) as def_verdi_string, aksjon_tekst_format from t159tilstandsparam where paramnr < -3");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // The DataSet filled above becomes the data object's DSObject and is also the
                // grid's source, so edits in the grid land in the object's data.
                this.dbval_object.DSObject = dstmp;
                FormCategory = cond_cat;

                // Create classifications grid (main) panel
                this.grp = new cJTGroupControl();
                this.grp.Dock = DockStyle.Fill;
                this.grp.Text = cJTApplicationText.GetUserMessage("CODESFOR") + " " + jtnode.NodeName;
                DevExpress.XtraEditors.XtraUserControl up_grid = new DevExpress.XtraEditors.XtraUserControl();
                // The master grid is built on the shared DataSet and receives the data object and
                // the row-changed handler that keeps the rich-text fields in step with the focused
                // row.
                this.gridC_master = new cJTDetailGridControl(this.formactiveconn, ref dstmp, null, jtnode.ObjectCatType, "",
                                    jtnode.ObjectCatType, false, 815, false, ref up_grid);
                this.gridC_master.Dock = DockStyle.Fill;
                this.gridC_master.DBValObject = this.dbval_object;
                this.gridC_master.jtgridrowchanged += new EventHandler(this.gridC_master_jtgridrowchanged);
                // Dock Fill overrides these bounds in layout, but the Top and Height values are
                // read again below to place the KODE_MT detail panel.
                up_grid.Left = 10;
                up_grid.Top = 30;
                up_grid.Width = 820;
                up_grid.Height = 780;
                up_grid.Dock = DockStyle.Fill;

                // Column captions are adjusted only for KODE_TILS and KODE_KONSEPT, and columns
                // are matched by name without regard to case. A CondRelation other than "EBL" or
                // "T" leaves every caption as it is.
                if (jtnode.ObjectCatType == "KODE_TILS" || jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    if (this.gridC_master.MainView != null)
                    {
                        ColumnView mainView = (ColumnView)this.gridC_master.MainView;
                        foreach (DevExpress.XtraGrid.Columns.GridColumn gc in mainView.Columns)
                        {
                            if (cStartData.CondRelation == "EBL")
                            {
                                // Main Category is adjusted to EBL definition
                                if (gc.Name.ToLower() == "colrk1")
                                {
                                    // Under "EBL", rk1 to rk4 take the equipment level prompts for
                                    // levels NoOfEquipLevels-4, -2, -1 and NoOfEquipLevels itself.
                                    // With 6 levels, that gives levels 2, 4, 5 and 6, and rk5 is
                                    // hidden.
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 4).ToString());
                                }
                                else if (gc.Name.ToLower() == "colrk2")
                                {
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 2).ToString());
                                }
                                else if (gc.Name.ToLower() == "colrk3")
                                {
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", (cStartData.NoOfEquipLevels - 1).ToString());
                                }
                                else if (gc.Name.ToLower() == "colrk4")
                                {
                                    gc.Caption = cCommonSQL.EquipLevelPrompt(formactiveconn, "U", cStartData.NoOfEquipLevels.ToString());
                                }
                                else if (gc.Name.ToLower() == "colrk5")
                                {
                                    gc.Visible = false;
                                }
                            }
                            else if (cStartData.CondRelation == "T")
                            {
                                // Under "T", only rk1 stays visible, with a caption from the
                                // REPEQTYPE text. Every other column whose name starts with colrk
                                // and is longer than five characters is hidden.
                                if (gc.Name.ToLower() == "colrk1")
                                {
                                    gc.Caption = cJTApplicationText.GetUserMessage("REPEQTYPE");
                                }
                                else if (gc.Name.Length > 5 && gc.Name.Substring(0, 5).ToLower() == "colrk")
                                {
                                    gc.Visible = false;
                                }
                            }
                        }
                    }
                }

                if (jtnode.ObjectCatType == "KODE_MT")
                {
                    DevExpress.XtraEditors.XtraUserControl grdp2 = new DevExpress.XtraEditors.XtraUserControl();
                    // The detail grid is given the master's binding source, so the KODE_MT2 rows
                    // it shows follow the focused master row.
                    this.gridC_detail = new cJTDetailGridControl(this.formactiveconn, ref dstmp, s_nodeind, "KODE_MT2", "", "KODE_MT2", false, 815, 
                                                false, ref grdp2, this.gridC_master.GridBindingSource, jtnode.ObjectCatType);
                    this.gridC_detail.Dock = DockStyle.Fill;
                    grdp2.Left = up_grid.Left;
                    // Top is computed from the 780 height before the height is cut to 360, giving
                    // 30 + 780 + 15 = 825; afterwards both panels are 360 high, with the detail
                    // docked at the bottom.
                    grdp2.Top = up_grid.Top + up_grid.Height + 15;
                    grdp2.Width = up_grid.Width;
                    up_grid.Height = 360;
                    grdp2.Height = up_grid.Height;
                    grdp2.Dock = DockStyle.Bottom;
                    this.a_detgrids.Add(this.gridC_detail);
                    grp.Controls.Add(up_grid);
                    grp.Controls.Add(grdp2);
                }
                else
                {
                    this.grp.Controls.Add(up_grid);
                }

                if (jtnode.ObjectCatType == "KODE_TILS" || jtnode.ObjectCatType == "KODE_TMS" || jtnode.ObjectCatType == "KODE_KONSEPT")
                {
                    // Only the parameter-code categories keep a reference to the master grid's
                    // detail panel.
                    this.pan_detpanel = this.gridC_master.GridControlDetPanel;
                }
                // The master grid is added after any detail grid, so PostData posts the detail
                // edits first.
                this.a_detgrids.Add(this.gridC_master);
                this.Controls.Add(this.grp);
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Posts the pending cell edits of both grids into the DataSet before the base save reads
        /// it. For the parameter categories, it also makes the focused row's paramnr the form
        /// object id.
        /// </summary>
        public override bool Save()
        {
            this.gridC_master.PostDataChanges();
            if (this.gridC_detail != null)
            {
                this.gridC_detail.PostDataChanges();
            }
            // Both the row and its source index come from the focused handle. If no row is
            // focused, dr is null, and the parameter branch below leaves the form object id as it is.
            DataRow dr = ((ColumnView)this.gridC_master.MainView).GetDataRow(((ColumnView)this.gridC_master.MainView).FocusedRowHandle);
            // GetDataSourceRowIndex turns the view's row handle into the row's position in the
            // data source, which differs from the handle when the view is sorted or filtered.
            FormDSIndex = ((ColumnView)this.gridC_master.MainView).GetDataSourceRowIndex(((ColumnView)this.gridC_master.MainView).FocusedRowHandle);
            if (cond_cat == "KODE_TELL" || cond_cat == "KODE_MAL")
            {
                // Take no action
            }
            else if (cond_cat == "KODE_MT")
            {
            }
            else if (cond_cat == "KODE_TILS" || cond_cat == "KODE_TMS" || cond_cat == "KODE_KONSEPT")
            {
                if (dr != null)
                {
                    FormObjectID = dr["paramnr"].ToString();
                }
            }
            return base.Save();
        }

        /// <summary>
        /// Returns "Null" when the form has no DataSet, "NotChanged" when nothing changed, or
        /// "Save", "Cancel" or "Reset" when something did; an exception's message is returned in
        /// place of a status.
        /// </summary>
        internal string AskSaveChanges(bool b_ask)
        // Drypper alt behandling av formen med omsyn til ev.
        // endringar, og returnerer ein status
        // Ikkje utlukka at ein returnerer anna enn OK, dette vert handtert utanfor.
        {
            string s_ret;
            try
            {
                if (FormDataSet != null)
                {
                    // Pending edits must be posted first, or HasChanges would miss cell edits that
                    // are still open.
                    PostData();  // Avslutt alle edits
                    if (FormDataSet.HasChanges() || this.b_gridviewisdirty)
                    {
                        // The dirty flag is cleared before the user answers, so even a Cancel
                        // answer leaves it false.
                        b_gridviewisdirty = false;
                        string s_cancelsave = "Yes";
                        // With b_ask false, any change yields "Save" without a prompt. When the
                        // user is asked, an answer other than "Yes" or "Cancel", such as "No",
                        // yields "Reset".
                        if (b_ask)
                        {
                            s_cancelsave = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                        }
                        if (s_cancelsave == "Yes")
                        {
                            s_ret = "Save";
                        }
                        else if (s_cancelsave == "Cancel")
                        {
                            s_ret = "Cancel";
                        }
                        else 
                        {
                            s_ret = "Reset";
                        }
                    }
                    else
                    {
                        s_ret = "NotChanged";
                    }
                }
                else
                {
                    s_ret = "Null";
                }
            }
            catch (System.Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Expects FormDataSet to be non-null, which AskSaveChanges checks first. Posts each grid's
        /// edits, then ends the current edit on the binding of every table so that bound editors
        /// commit their values.
        /// </summary>
        private void PostData()
        {
            string table_nm;
            for (int i = 0; i < this.a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl) this.a_detgrids[i]).PostDataChanges();
            }
            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                table_nm = FormDataSet.Tables[i].TableName.ToString();
                BindingContext[FormDataSet, table_nm].EndCurrentEdit();
            }
        }

        /// <summary>
        /// Counts as a change in AskSaveChanges even when the DataSet reports none, and is cleared
        /// there once it has been read.
        /// </summary>
        private bool b_gridviewisdirty = false;

        /// <summary>
        /// Runs when the master grid's row changes and does work only if the detail panel has
        /// rich-text fields. The event arguments carry the new row index and the previous one, and
        /// an index of -1 or less skips that side. Any exception, including a failed cast of the
        /// arguments, is shown as a message.
        /// </summary>
        private void gridC_master_jtgridrowchanged(object sender, EventArgs e)
        {
            try
            {

                QuadaNix.cDetPanel dp = this.gridC_master.GridControlDetPanel;
                if (dp != null)
                {
                    if (dp.RTFEditRibbonFields != null)
                    {
                        int i_to = System.Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter);
                        int i_from = System.Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter2);
                        for (int k = 0; k < dp.RTFEditRibbonFields.Count; k++)
                        {
                            cJTRichEditControlRibbon cj = (cJTRichEditControlRibbon)dp.RTFEditRibbonFields[k];
                            // The previous row's rich-text format and text are written for each
                            // field before the new row's content is loaded into it.
                            if (i_from > -1)
                            {
                                formactiveconn.BeginTransaction();
                                // Post changes from previous focused row
                                PostRTFFormat(cj, i_from);
                                SaveRTFText(cj, i_from);
                            }
                            if (i_to > -1)
                            {
                                // Fetch new row 
                                string s_paramnr = "";
                                // The paramnr is looked up only when the first table is
                                // t159tilstandsparam. The index is treated as a DataTable row
                                // position and is checked against the row count, so an
                                // out-of-range index or another table leaves s_paramnr empty and
                                // clears the field.
                                if (this.dbval_object.DSObject.Tables[0].TableName.ToLower() == "t159tilstandsparam")
                                {
                                    if (this.dbval_object.DSObject.Tables[0].Rows.Count > i_to)
                                    {
                                        s_paramnr = this.dbval_object.DSObject.Tables[0].Rows[i_to]["paramnr"].ToString();
                                    }
                                }
                                if (s_paramnr.Length > 0)
                                {
                                    GetOneRTFFieldData(cj, i_to, s_paramnr);
                                }
                                else
                                {
                                    cj.Clear();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Acts only for the parameter categories and a real row handle above -1. Unsaved rich-text
        /// changes are saved before the newly focused row's rich-text data is loaded, using its
        /// source index and paramnr.
        /// </summary>
        private void cConditionList_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if ((cond_cat == "KODE_TILS" || cond_cat == "KODE_TMS" || cond_cat == "KODE_KONSEPT") && e.FocusedRowHandle > -1)
            {
                if (this.RTFChanged())
                {
                    Save();
                }
                DataRow dr = ((ColumnView)this.gridC_master.MainView).GetDataRow(e.FocusedRowHandle);
                GetRTFData(((ColumnView)this.gridC_master.MainView).GetDataSourceRowIndex(e.FocusedRowHandle), dr["paramnr"].ToString());
            }
        }

	}
}
