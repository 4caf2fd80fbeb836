/*
 * Opens an editing dialog for the value list of one detail row: either a standard task detail
 * (std_taskproc_det or stdskjdet) or a technical type (t136tekn_type). The constructor reads the
 * key fields of the given row, loads the matching value rows into ds_object and shows them in a
 * detail grid with a save button below. The grid's toolbar events add a row with a fresh
 * value_code or delete the focused row, but only in the DataSet. Nothing reaches the database
 * until Save builds delete, update and insert commands for the one values table and sends the
 * pending changes in that order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using QuadaNix;

namespace SeldaNex
{
    public class cJTEditStdMatrices : DevExpress.XtraEditors.XtraForm
    {
        #region Private variables
        /// <summary>
        /// Used both to load the values and, in the SetISYObj_ methods, to receive the delete,
        /// update and insert command text before Save calls its table methods.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Holds the single values table, std_taskproc_det_values or t136tekn_type_values. The
        /// grid, the toolbar handler and Save all work on this same DataSet, so grid edits become
        /// row states that Save reads.
        /// </summary>
        private DataSet ds_object;
        /// <summary>
        /// Key values copied from the source row. s_taskproc_code and s_isyindex are set only in
        /// the standard task branch, and the next three only in the technical type branch. They are
        /// copied into each new value row.
        /// </summary>
        private string s_taskproc_code;
        private string s_isyindex;
        private string s_utstyr_k;
        private string s_kategori;
        private string s_tek_nr;

        /// <summary>
        /// Lower-cased table name of the row passed in. Save and the toolbar handler compare it
        /// with t136tekn_type to choose the values table and key fields; any other name falls to
        /// the standard task table.
        /// </summary>
        private string s_tablename;
        #endregion Private variables

        #region Private controls
        /// <summary>
        /// Grid that edits ds_object; the toolbar handler reads its focused row when deleting.
        /// </summary>
        private cJTDetailGridControl gridC_master;
        #endregion private controls

        #region Constructor, destructor and initialization

        /// <summary>
        /// Any exception while loading or building the controls is shown to the user and sets
        /// DialogResult to Cancel, after which the constructor returns normally.
        /// </summary>
        public cJTEditStdMatrices(cDBConn conn, DataRow dr)
        {

            string s_Message = "OK";
            try
            {
                string s_editcode = "";
                string s_detailtitle = "";
                string s_isyeditobj = "";

                // Lower-casing lets the comparisons below match the table name in any letter case.
                s_tablename = dr.Table.TableName.ToLower();
                activeconn = conn;
                if (s_tablename == "std_taskproc_det" || s_tablename == "stdskjdet")
                {
                    s_isyeditobj = "STDSKJVALUES";
                    s_detailtitle = dr["description_" + JTLib.cStartData.LangSuffix].ToString();
                    s_taskproc_code = dr["taskproc_code"].ToString();
                    s_isyindex = dr["isyindex"].ToString();
                    s_editcode = s_taskproc_code;
                    ds_object = new DataSet();
                    // Text keys are embedded with single quotes doubled, so a code O'B becomes
                    // 'O''B'. isyindex is inserted without quotes, so it must hold numeric text.
                    s_Message = activeconn.GetDataSet(ref ds_object, "std_taskproc_det_values",
                        "select * from std_taskproc_det_values where taskproc_code = '" + s_taskproc_code.Replace("'", "''")
                        + "' and isyindex = " + s_isyindex + " order by value_code");
                }
                else if (s_tablename == "t136tekn_type")
                {
                    s_isyeditobj = "TEKNTYPEVALUES";
                    s_detailtitle = dr["ledetekst_" + JTLib.cStartData.LangSuffix].ToString();
                    s_utstyr_k = dr["utstyr_k"].ToString();
                    s_kategori = dr["kategori"].ToString();
                    s_tek_nr = dr["tek_nr"].ToString();
                    s_editcode = s_utstyr_k;
                    ds_object = new DataSet();
                    // Same pattern for the technical type: utstyr_k and kategori are quoted, while
                    // tek_nr is placed as a bare number. Rows come back ordered by value_code.
                    s_Message = activeconn.GetDataSet(ref ds_object, "t136tekn_type_values",
                        "select * from t136tekn_type_values where utstyr_k = '" + s_utstyr_k.Replace("'", "''")
                        + "' and kategori = '" + s_kategori.Replace("'", "''") + "' and tek_nr = " + s_tek_nr
                        + " order by value_code");
                }
                cJTGroupControl oGroupMaster = new cJTGroupControl();
                oGroupMaster.Text = " " + JTLib.cJTApplicationText.GetMenuText("EDITMATRICES") + " " + s_detailtitle;
                DevExpress.XtraEditors.XtraUserControl octrlMaster = new DevExpress.XtraEditors.XtraUserControl();
                // The grid gets STDSKJVALUES or TEKNTYPEVALUES as its edit-object name. Its
                // content is placed in octrlMaster, passed by ref, which is then docked inside the
                // group control.
                gridC_master = new cJTDetailGridControl(activeconn
                        , ref ds_object
                        , s_editcode
                        , s_isyeditobj
                        , ""
                        , s_isyeditobj
                        , false
                        , 815
                        , false
                        , ref octrlMaster
                        );
                // Toolbar clicks on the grid go to gridC_master_jttoolbarclicked, where values are
                // added and rows deleted.
                gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);
                gridC_master.Dock = DockStyle.Fill;
                octrlMaster.Dock = DockStyle.Fill;
                oGroupMaster.Dock = DockStyle.Fill;
                oGroupMaster.Controls.Add(octrlMaster);
                this.Controls.Add(oGroupMaster);
                
                cJTPanelControl oPanel2 = new cJTPanelControl();
                oPanel2.Dock = DockStyle.Bottom;
                oPanel2.Height = 100;

                cJTButton btn_save = new cJTButton();
                btn_save.Location = new System.Drawing.Point(10, 10);
                btn_save.Size = new System.Drawing.Size(100, 25);
                btn_save.Text = JTLib.cJTApplicationText.GetUserMessage("MSave");
                btn_save.Click += new EventHandler(btn_save_Click);
                oPanel2.Controls.Add(btn_save);

                // The bottom panel is added after the filling group control. WinForms docks the
                // last added control first, so the panel gets its 100 pixels and the group fills
                // what remains.
                this.Controls.Add(oPanel2);

                this.ClientSize = new System.Drawing.Size(400, 500);
                this.StartPosition = FormStartPosition.CenterParent;

            }
            catch (cDBException e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
                this.DialogResult = DialogResult.Cancel;
            }
        }
       
        #endregion Constructor, destructor and initialization

        #region Private methods
        /// <summary>
        /// Builds a parameterised DELETE for s_tabdbname whose WHERE clause has one positional ?
        /// for each non-empty key name. It hands the text to the connection, then lets
        /// cGenerateCommands add the parameters for the same key list. Empty entries are skipped,
        /// which lets the standard task case pass a fourth, empty slot.
        /// </summary>
        protected void SetISYObj_DeleteCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {

            try
            {
                string s_deletecommandstring;
                string s_commandstring = "";

                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    if (isyepkfields[i].Length > 0)
                    {
                        s_commandstring = s_commandstring + " and " + isyepkfields[i] + " = ?";
                    }
                }


                if (s_commandstring.Length > 0)
                {
                    // Drops the leading " and " (five characters). With keys taskproc_code,
                    // isyindex and value_code, " and taskproc_code = ? and isyindex = ? and
                    // value_code = ?" becomes "taskproc_code = ? and isyindex = ? and value_code =
                    // ?".
                    s_commandstring = s_commandstring.Substring(5);
                }

                s_deletecommandstring = "Delete from " + s_tabdbname + " where " + s_commandstring;
                activeconn.NewDeleteCommand(s_deletecommandstring);

                WELDEBEX.cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Delete", isyepkfields);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an INSERT whose column list and parameter list both come from the matching table
        /// in ds_object, so every loaded column is inserted. No key list is passed to the parameter
        /// generator.
        /// </summary>
        protected void SetISYObj_InsertCommand(string s_tablename, string s_tabdbname)
        {


            try
            {
                string s_insertcommandstring;

                s_insertcommandstring = "Insert into " + s_tabdbname + " ("
                        + WELDEBEX.cGenerateCommands.GenerateFieldList(this.ds_object, s_tablename) + ") values ("
                        + WELDEBEX.cGenerateCommands.GenerateInsertParamsList(this.ds_object, s_tablename) + ")";

                activeconn.NewInsertCommand(s_insertcommandstring);

                WELDEBEX.cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Insert", null);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an UPDATE whose SET part comes from the table's columns and whose WHERE part is
        /// built from the key names as in SetISYObj_DeleteCommand. Parameters are then generated
        /// for the Update command with the same keys.
        /// </summary>
        protected void SetISYObj_UpdateCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
 
            try
            {

                string s_updatecommandstring;
                string s_commandstring = "";

                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    if (isyepkfields[i].Length > 0)
                    {
                        s_commandstring = s_commandstring + " and " + isyepkfields[i] + " = ?";
                    }
                }

                if (s_commandstring.Length > 0)
                {
                    s_commandstring = s_commandstring.Substring(5);
                }

                s_updatecommandstring = "Update " + s_tabdbname + " set "
                           + WELDEBEX.cGenerateCommands.GenerateUpdateParamsList(this.ds_object, s_tablename) + " where " + s_commandstring;

                activeconn.NewUpdateCommand(s_updatecommandstring);

                WELDEBEX.cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Update", isyepkfields);

            }
            catch (Exception)
            {
            }
        }

        #endregion Private methods

        #region Public methods
        
        
        /// <summary>
        /// Writes the pending changes of the values table and returns "OK" or the message of the
        /// failing step. Deletes run first, then updates, then inserts. Each step runs only when
        /// the DataSet has changes in that row state, and a non-OK result from any step skips the
        /// remaining ones.
        /// </summary>
        public string Save()
        {
            string s_Message = "OK";
            try
            {
                try
                {
                    // Key columns for the standard task table; the fourth slot is empty and is
                    // skipped when the WHERE clause is built. For t136tekn_type all four slots are
                    // overwritten.
                    string[] isyepkfields = { "taskproc_code", "isyindex", "value_code", "" };
                    string s_tab = "std_taskproc_det_values";
                    if (this.s_tablename == "t136tekn_type")
                    {
                        isyepkfields[0] = "utstyr_k";
                        isyepkfields[1] = "kategori";
                        isyepkfields[2] = "tek_nr";
                        isyepkfields[3] = "value_code";
                        s_tab = "t136tekn_type_values";
                    }
                    DataTable table = this.ds_object.Tables[s_tab];
                    // Ending pending edits turns values still being typed in the grid into current
                    // values, so the row states checked below are up to date. Rows marked deleted
                    // are passed over.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i].RowState != DataRowState.Deleted)
                        {
                            table.Rows[i].EndEdit();
                        }
                    }


                    if (this.ds_object.HasChanges(DataRowState.Deleted))
                    {
                        SetISYObj_DeleteCommand(s_tab, s_tab, isyepkfields);
                        s_Message = this.activeconn.DeleteFromTable(ref table);
                        if (s_Message != "OK")
                        {
                            throw new cDBException(s_Message);
                        }
                    }

                    if (this.ds_object.HasChanges(DataRowState.Modified))
                    {
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            DataRow dr_check1 = table.Rows[i];
                            if (dr_check1.RowState == DataRowState.Modified)
                            {
                                dr_check1.EndEdit();
                            }
                        }
                        SetISYObj_UpdateCommand(s_tab, s_tab, isyepkfields);
                        s_Message = this.activeconn.UpdateTable(ref table);
                        if (s_Message != "OK")
                        {
                            throw new cDBException(s_Message);
                        }
                    }

                    if (this.ds_object.HasChanges(DataRowState.Added))
                    {
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            DataRow dr_check1 = table.Rows[i];
                            if (dr_check1.RowState == DataRowState.Added)
                            {
                                dr_check1.EndEdit();
                            }
                        }
                        SetISYObj_InsertCommand(s_tab, s_tab);
                        s_Message = this.activeconn.InsertIntoTable(ref table);
                        if (s_Message != "OK")
                        {
                            throw new cDBException(s_Message);
                        }
                    }
                }
                catch (cDBException ex)
                {
                    // A database failure ends up here, and its message becomes the return value.
                    s_Message = ex.JTMessage;
                }
                catch (Exception ex)
                {
                    // Other exceptions go to the common handler, and the method returns whatever
                    // message was last set.
                    JTUserMessage.cUserMessage.ExceptionHandling(ex);
                }
            }
            finally
            {
            }
            return s_Message;
        }

        #endregion Public methods

        #region Public events

        private void btn_save_Click(object sender, EventArgs e)
        {
            // Save runs on every click; a non-OK result is shown to the user.
            string s_Message = Save();
            if (s_Message != "OK")
            {
                JTUserMessage.cUserMessage.ShowMessage(s_Message);
            }
        }

        
        #endregion Public events

        #region Private events
        //********* EVENTS FROM ISYMASTERDETAILGRIDCONTROL ***********
        private void gridC_master_jttoolbarclicked(object sender, EventArgs e)
        {
            // The arguments are cast to cJTEventArgs. EventType is matched by substring: NyVerdi
            // adds a value and SlettVerdi deletes the focused one.
            FDVSQL.cJTEventArgs ev_args = (FDVSQL.cJTEventArgs)e;
            if (ev_args.EventType.IndexOf("NyVerdi") > -1)
            {
                // NY VERDI
                string isytable = "std_taskproc_det_values";
                if (this.s_tablename == "t136tekn_type")
                {
                    isytable = "t136tekn_type_values";
                }
                // maksimal verdi for alle ordninger
                System.Data.DataRow oNewRow;
                string s_newValuecode = "";
                Object maxval_all = "";
                
                if (ds_object.Tables[isytable].Rows.Count > 0)
                {
                    // Compute returns the largest value_code. With no rows, maxval_all stays an
                    // empty string, so the new code below becomes 1.
                    maxval_all = this.ds_object.Tables[isytable].Compute("max(value_code)", "");
                }
                int iverdi = 0;
                // A numeric maximum such as 7 leads to 8 below. A maximum that cannot be
                // converted, such as A, sets iverdi to -1 and takes the else branch, giving A-2.
                if (maxval_all.ToString().Length > 0)
                {
                    try
                    {
                        iverdi = Convert.ToInt32(maxval_all);
                    }
                    catch
                    {
                        iverdi = -1;
                    }
                }
                if (iverdi != -1)
                {
                    iverdi = iverdi + 1;
                    s_newValuecode = iverdi.ToString();
                    if (ds_object.Tables[isytable].Rows.Count > 0)
                    {
                        // If value_code holds text, max compares as text. With codes 9 and 10 the
                        // maximum is 9, so the first try, 10, is taken and the loop moves on to
                        // 11.
                        while (ds_object.Tables[isytable].Select("value_code='" + s_newValuecode + "'").Length > 0)
                        {
                            // The number is raised until it gives a code that is not in use.
                            iverdi = iverdi + 1;
                            s_newValuecode = iverdi.ToString();
                        }
                    }
                }
                else
                {
                    // Ny ordinær verdi punkt 2
                    s_newValuecode = maxval_all.ToString() + "-2";
                }

                // The new row gets the key values of the edited detail row plus the new
                // value_code. Adding it marks it Added, so the next Save inserts it.
                oNewRow = this.ds_object.Tables[isytable].NewRow();
                if (isytable == "std_taskproc_det_values")
                {
                    oNewRow["taskproc_code"] = this.s_taskproc_code;
                    oNewRow["isyindex"] = this.s_isyindex;
                    oNewRow["value_code"] = s_newValuecode;
                }
                else if (isytable == "t136tekn_type_values")
                {
                    oNewRow["utstyr_k"] = this.s_utstyr_k;
                    oNewRow["kategori"] = this.s_kategori;
                    oNewRow["tek_nr"] = this.s_tek_nr;
                    oNewRow["value_code"] = s_newValuecode;
                }

                ds_object.Tables[isytable].Rows.Add(oNewRow);

                
            }
            else if (ev_args.EventType.IndexOf("SlettVerdi") > -1)
            {
                // slettverdi
                if (gridC_master.FocusedRowNode != null && gridC_master.FocusedRowNode.NodeRow != null)
                {
                    // Delete marks a loaded row as Deleted, and Save's delete step then removes it
                    // from the database. A row still in the Added state is dropped from the table
                    // at once.
                    gridC_master.FocusedRowNode.NodeRow.Delete();
                }

            }

        }


        #endregion Private events

    }
}
