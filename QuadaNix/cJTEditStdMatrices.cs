/*
 * Opens a dialog for editing the list of value codes that belong to one row of a standard task
 * detail table or of t136tekn_type, and writes the changes back. The constructor copies the parent
 * row's key columns into fields, loads the matching value rows into ds_object and shows them in a
 * detail grid with a save button. The grid's toolbar events add a row with the next free value
 * code or delete the focused row, and both changes stay in ds_object. Save then writes deletes,
 * updates and inserts in that order. Before each step it builds the matching SQL command on the
 * shared connection from one list of key columns.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cJTEditStdMatrices : XtraForm
    {
        private DatabaseHandler activeconn;
        private DataSet ds_object;
        /// <summary>
        /// Keys of a std_taskproc_det row. This field and s_isyindex are set only for that table or
        /// stdskjdet, and both are copied into each new value row.
        /// </summary>
        private string s_taskproc_code;
        private string s_isyindex;
        /// <summary>
        /// Keys of a t136tekn_type row. These three fields are set only for that table and are
        /// copied into each new value row.
        /// </summary>
        private string s_utstyr_k;
        private string s_kategori;
        private string s_tek_nr;
        /// <summary>
        /// Lower-cased name of the passed row's table. Save and the toolbar handler use it to pick
        /// the values table and its key columns.
        /// </summary>
        private string s_tablename;

        private cJTDetailGridControl gridC_master;

        public cJTEditStdMatrices(DatabaseHandler conn, DataRow dr)
        {
            try
            {
                string s_grid_master = "";
                string s_navn = "";
                string s_grid_code = "";
                s_tablename = dr.Table.TableName.ToLower();
                this.activeconn = conn;

                // Both the std_taskproc_det and stdskjdet names read the same columns and load
                // std_taskproc_det_values. isyindex goes into the SQL without quotes, so it is
                // compared as a number.
                if (s_tablename == "std_taskproc_det" || s_tablename == "stdskjdet")
                {
                    s_grid_code = "STDSKJVALUES";
                    s_navn = dr["description_" + cStartData.LangSuffix].ToString();
                    s_taskproc_code = dr["taskproc_code"].ToString();
                    s_isyindex = dr["isyindex"].ToString();

                    s_grid_master = s_taskproc_code;
                    this.ds_object = new DataSet();
                    this.activeconn.GetDataSet(this.ds_object, "std_taskproc_det_values", "select * from std_taskproc_det_values where taskproc_code = '" + s_taskproc_code.Replace("'", "''") + "' and isyindex = " + s_isyindex + " order by value_code");
                }
                else if (s_tablename == "t136tekn_type")
                {
                    s_grid_code = "TEKNTYPEVALUES";
                    s_navn = dr["ledetekst_" + cStartData.LangSuffix].ToString();
                    s_utstyr_k = dr["utstyr_k"].ToString();
                    s_kategori = dr["kategori"].ToString();
                    s_tek_nr = dr["tek_nr"].ToString();

                    s_grid_master = s_utstyr_k;
                    this.ds_object = new DataSet();
                    // tek_nr is inserted without quotes. In the text keys each single quote is
                    // doubled, so O'B is sent as 'O''B'.
                    this.activeconn.GetDataSet(this.ds_object, "t136tekn_type_values", "select * from t136tekn_type_values where utstyr_k = '" + s_utstyr_k.Replace("'", "''") + "' and kategori = '" + s_kategori.Replace("'", "''") + "' and tek_nr = " + s_tek_nr + " order by value_code");
                }

                cJTGroupControl gc_master = new cJTGroupControl();
                gc_master.Text = " " + cJTApplicationText.GetMenuText("EDITMATRICES") + " " + s_navn;
                DevExpress.XtraEditors.XtraUserControl pc_grid_master = new DevExpress.XtraEditors.XtraUserControl();
                // The grid gets ds_object by reference and is built with the grid code chosen
                // above, STDSKJVALUES or TEKNTYPEVALUES. Its toolbar clicks come back to
                // gridC_master_jttoolbarclicked.
                this.gridC_master = new cJTDetailGridControl(this.activeconn, ref this.ds_object, s_grid_master, s_grid_code, "", s_grid_code, false, 815, false, ref pc_grid_master);
                this.gridC_master.jttoolbarclicked += this.gridC_master_jttoolbarclicked;
                this.gridC_master.Dock = System.Windows.Forms.DockStyle.Fill;
                pc_grid_master.Dock = System.Windows.Forms.DockStyle.Fill;
                gc_master.Dock = System.Windows.Forms.DockStyle.Fill;
                gc_master.Controls.Add(pc_grid_master);
                this.Controls.Add(gc_master);

                // The save panel is added after the fill-docked group, so WinForms docks it first
                // and the grid only gets the space left above it.
                cJTPanelControl pc_lagre = new cJTPanelControl();
                pc_lagre.Dock = System.Windows.Forms.DockStyle.Bottom;
                pc_lagre.Height = 100;
                cJTButton btn_save = new cJTButton();
                btn_save.Location = new System.Drawing.Point(10, 10);
                btn_save.Size = new System.Drawing.Size(100, 25);
                btn_save.Text = cJTApplicationText.GetUserMessage("MSave");
                btn_save.Click += this.btn_save_Click;
                pc_lagre.Controls.Add(btn_save);
                this.Controls.Add(pc_lagre);
                this.ClientSize = new System.Drawing.Size(400, 500);

                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Builds a delete statement keyed on the non-empty names in isyepkfields, each bound to a
        /// ? placeholder, and has cGenerateCommands add the parameters. For the keys taskproc_code,
        /// isyindex, value_code and an empty slot, the loop gives " and taskproc_code = ? and
        /// isyindex = ? and value_code = ?". Substring(5) then cuts the leading " and ". Any
        /// exception is caught and ignored here.
        /// </summary>
        protected void SetISYObj_DeleteCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            try
            {
                string s_pkFields = "";

                for (int i = 0; i < isyepkfields.Length; i++)
                    if (isyepkfields[i].Length > 0)
                        s_pkFields = s_pkFields + " and " + isyepkfields[i] + " = ?";
                if (s_pkFields.Length > 0)
                    s_pkFields = s_pkFields.Substring(5);

                string s_sql = "Delete from " + s_tabdbname + " where " + s_pkFields;
                this.activeconn.NewDeleteCommand(s_sql);
                cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Delete", isyepkfields);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Builds an insert whose column list and placeholder list both come from the columns of
        /// the named table in ds_object, then adds the parameters. Exceptions are caught and
        /// ignored.
        /// </summary>
        protected void SetISYObj_InsertCommand(string s_tablename, string s_tabdbname)
        {
            try
            {
                string s_sql;

                s_sql = "Insert into " + s_tabdbname + " (" + cGenerateCommands.GenerateFieldList(this.ds_object, s_tablename) +
                    ") values (" + cGenerateCommands.GenerateInsertParamsList(this.ds_object, s_tablename) + ")";
        
                this.activeconn.NewInsertCommand(s_sql);
                cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Insert");
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Uses the same key clause as the delete command, with a set list generated from the
        /// table's columns in ds_object. Exceptions are caught and ignored.
        /// </summary>
        protected void SetISYObj_UpdateCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            try
            {
                string s_sql;
                string s_pkFields = "";

                for (int i = 0; i < isyepkfields.Length; i++)
                    if (isyepkfields[i].Length > 0)
                        s_pkFields = s_pkFields + " and " + isyepkfields[i] + " = ?";
                if (s_pkFields.Length > 0)
                    s_pkFields = s_pkFields.Substring(5);

                s_sql = "Update " + s_tabdbname + " set " + cGenerateCommands.GenerateUpdateParamsList(this.ds_object, s_tablename) + " where " + s_pkFields;

                this.activeconn.NewUpdateCommand(s_sql);
                cGenerateCommands.GenerateParameters(this.activeconn, this.ds_object, s_tablename, "Update", isyepkfields);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Writes the pending changes of the values table and returns "OK" or the database message
        /// of the first step that failed. Steps after a failed one are not run. Both std table
        /// names use the default keys, whose empty fourth slot the command builders skip.
        /// </summary>
        public string Save()
        {
            string ls_savestatus = "OK";
            try
            {
                string[] s_pkfieldsdet = { "taskproc_code", "isyindex", "value_code", "" };
                string s_tab = "std_taskproc_det_values";
                // For t136tekn_type all four slots are used: the three parent keys plus
                // value_code.
                if (s_tablename == "t136tekn_type")
                {
                    s_pkfieldsdet[0] = "utstyr_k";
                    s_pkfieldsdet[1] = "kategori";
                    s_pkfieldsdet[2] = "tek_nr";
                    s_pkfieldsdet[3] = "value_code";
                    s_tab = "t136tekn_type_values";
                }
                DataTable ldt_table = this.ds_object.Tables[s_tab];
                // EndEdit closes edits still open from the grid, so those rows already carry their
                // changed state when HasChanges is asked. Deleted rows are left out.
                for (int i = 0; i < ldt_table.Rows.Count; i++)
                {
                    if (ldt_table.Rows[i].RowState != DataRowState.Deleted)
                    {
                        ldt_table.Rows[i].EndEdit();
                    }
                }

                // Deletes run first, so a value code removed and added again before saving is gone
                // from the database by the time the insert runs.
                if (this.ds_object.HasChanges(DataRowState.Deleted))
                {
                    this.SetISYObj_DeleteCommand(s_tab, s_tab, s_pkfieldsdet);
                    ls_savestatus = this.activeconn.DeleteFromTable(ldt_table);
                    if (ls_savestatus != "OK")
                    {
                        throw new DatabaseException(ls_savestatus);
                    }
                }
                DataRow ldr;
                if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    // This loop, like the one for added rows, only closes edits on rows in the
                    // state about to be written.
                    for (int i = 0; i < ldt_table.Rows.Count; i++)
                    {
                        ldr = ldt_table.Rows[i];
                        if (ldr.RowState == DataRowState.Modified)
                            ldr.EndEdit();
                    }
                    // The update command is set up on the connection right before the call that
                    // writes the modified rows. The delete and insert steps follow the same order.
                    this.SetISYObj_UpdateCommand(s_tab, s_tab, s_pkfieldsdet);
                    ls_savestatus = this.activeconn.UpdateTable(ldt_table);
                    if (ls_savestatus != "OK")
                    {
                        throw new DatabaseException(ls_savestatus);
                    }
                }

                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < ldt_table.Rows.Count; i++)
                    {
                        ldr = ldt_table.Rows[i];
                        if (ldr.RowState == DataRowState.Added)
                            ldr.EndEdit();
                    }
                    this.SetISYObj_InsertCommand(s_tab, s_tab);
                    ls_savestatus = this.activeconn.InsertIntoTable(ldt_table);
                    if (ls_savestatus != "OK")
                    {
                        throw new DatabaseException(ls_savestatus);
                    }
                }
            }
            catch (DatabaseException dbex)
            {

                ls_savestatus = dbex.DatabaseMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return ls_savestatus;
        }

        /// <summary>
        /// Shows the status only when it is not "OK". This handler does not close the dialog.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            string ls_savestatus = this.Save();
            if (ls_savestatus != "OK")
            {
                cUserMessage.ShowMessage(ls_savestatus);
            }
        }


        /// <summary>
        /// Handles the grid toolbar by looking for NyVerdi or SlettVerdi anywhere in the event type
        /// text.
        /// </summary>
        private void gridC_master_jttoolbarclicked(object sender, EventArgs e)//Matriseverdi 
        {
            cJTEventArgs myCustomArgs = (cJTEventArgs)e;
            if (myCustomArgs.EventType.IndexOf("NyVerdi") > -1)//Opprett ny verdi
            {
                string ls_tab = "std_taskproc_det_values";
                if (s_tablename == "t136tekn_type")
                {
                    ls_tab = "t136tekn_type_values";
                }

                string s_typeverdi = "";
                object ledata = "";
                if (this.ds_object.Tables[ls_tab].Rows.Count > 0)
                {
                    // Compute on a string column takes the text maximum, so "9" beats "10"; the +1
                    // below can then hit an existing code, which the duplicate check raises past,
                    // e.g. to "11".
                    ledata = this.ds_object.Tables[ls_tab].Compute("max(value_code)", "");
                }
                // An empty table leaves ledata as "", so the count starts at 0 and the first code
                // is "1".
                int ln_tekverdi = 0;
                if (ledata.ToString().Length > 0)
                {
                    try
                    {
                        ln_tekverdi = Convert.ToInt32(ledata);
                    }
                    catch
                    {
                        // A maximum that is not a number, such as "A7", is marked with -1.
                        ln_tekverdi = -1;
                    }
                }
                if (ln_tekverdi != -1)
                {
                    // For example, a maximum of 7 gives 8. If 8 is already in use, the loop below
                    // moves on to 9.
                    ln_tekverdi = ln_tekverdi + 1;
                    s_typeverdi = ln_tekverdi.ToString();
                    if (this.ds_object.Tables[ls_tab].Rows.Count > 0)
                    {
                        while (this.ds_object.Tables[ls_tab].Select("value_code='" + s_typeverdi + "'").Length > 0)
                        {
                            // The number is raised until it gives a code that is not in use.
                            ln_tekverdi = ln_tekverdi + 1;
                            s_typeverdi = ln_tekverdi.ToString();
                        }
                    }
                }
                else
                {
                    // A maximum that is not a number gets "-2" appended, so "A7" becomes "A7-2".
                    s_typeverdi = ledata.ToString() + "-2";
                }
                // The new row gets the parent keys saved by the constructor, so it belongs to the
                // same task detail or technical type as the loaded rows.
                DataRow ldr = this.ds_object.Tables[ls_tab].NewRow();
                if (ls_tab == "std_taskproc_det_values")
                {
                    ldr["taskproc_code"] = this.s_taskproc_code;
                    ldr["isyindex"] = this.s_isyindex;
                    ldr["value_code"] = s_typeverdi;
                }
                else if (ls_tab == "t136tekn_type_values")
                {
                    ldr["utstyr_k"] = this.s_utstyr_k;
                    ldr["kategori"] = this.s_kategori;
                    ldr["tek_nr"] = this.s_tek_nr;
                    ldr["value_code"] = s_typeverdi;
                }
                this.ds_object.Tables[ls_tab].Rows.Add(ldr);
            }
            else if (myCustomArgs.EventType.IndexOf("SlettVerdi") > -1)
            {
                // Nothing is deleted when no row is focused.
                if (this.gridC_master.FocusedRowNode != null && this.gridC_master.FocusedRowNode.NodeRow != null)
                {
                    // Delete marks a loaded row as Deleted for Save to send. A row added since
                    // loading is removed from the table at once, as DataRow.Delete does for Added
                    // rows.
                    this.gridC_master.FocusedRowNode.NodeRow.Delete();
                }
            }
        }
    }
}
