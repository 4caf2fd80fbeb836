/*
 * Keeps a DevExpress grid of ground property rows consistent while the user edits it, and checks
 * those rows before they are saved. The cell and focus handlers commit the pending edit, read the
 * focused DataRow, clear dependent fields and refill the row from a proground query, copying only
 * the columns that the grid's table also has. UpdateMRUEdits reloads the dropdown lists of the
 * gnr, bnr, fnr and snr columns. It uses static fields shared by every grid so that a list is not
 * reloaded while its parent value is unchanged. SetProGroundRelFields runs over the changed rows
 * of a DataSet table, resolves each proground_code and can insert a new proground record after
 * asking the user.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraSpellChecker.Parser;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraCharts.Native;
using FDVUserMessage;

namespace QuadaNix
{
    public class ProGroundGrid
    {
        /// <summary>
        /// These fields hold the parent values for which each dropdown list was last loaded. They
        /// are static, so all grids and calls share them. Setting one to null forces a reload on
        /// the next UpdateMRUEdits call, because non-empty cell text never equals null. bnr and
        /// bnr2 both track the bnr cell: bnr serves the fnr list and bnr2 serves the snr list, so
        /// each of the two lists reloads independently.
        /// </summary>
        static string komm = "";
        static string gnr = "";
        static string bnr = "";
        static string bnr2 = "";
        static string snr = "";
        static string fnr = "";
        static string navn = "";

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null value gives an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public static void GridRowChanged(cJTDetailGridControl gridproground, cJTGroupControl matrgroup)
        {
        }

        /// <summary>
        /// Refills the dropdown of each column from the level above it in order: komm feeds gnr,
        /// gnr feeds bnr, and bnr feeds both fnr and snr. Example with empty caches and a row
        /// holding komm 100, gnr 12 and bnr 5: all four lists load. A second call with the same row
        /// runs no queries. If gnr then changes to 13, komm is skipped, the bnr list reloads, and
        /// the bnr and bnr2 caches are reset, so the fnr and snr lists reload in the same call.
        /// </summary>
        public static void UpdateMRUEdits(cJTDetailGridControl gridproground, DataRow dr)
        {
            // This step is skipped when the komm cell is empty or the view has no gnr column.
            // Clearing every lower cache forces the lists below to reload for the new komm.
            if (dr["komm"].ToString().Length > 0 && ((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["gnr"] != null && komm != dr["komm"].ToString())
            {
                ((cJTRepositoryItemMRUEdit)((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["gnr"].ColumnEdit).UpdateData("", "select gnr from proground where komm = '" + SqlText(dr["komm"].ToString()) + "' order by " + isyDBC.isyToNum("gnr"));
                komm = dr["komm"].ToString();
                gnr = null;
                bnr = null;
                bnr2 = null;
                snr = null;
                fnr = null;
            }
            if (dr["gnr"].ToString().Length > 0 && ((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["bnr"] != null && gnr != dr["gnr"].ToString())
            {
                ((cJTRepositoryItemMRUEdit)((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["bnr"].ColumnEdit).UpdateData("", "select bnr from proground where komm = '" + SqlText(dr["komm"].ToString()) + "' and gnr = '" + SqlText(dr["gnr"].ToString()) + "' order by " + isyDBC.isyToNum("bnr"));
                gnr = dr["gnr"].ToString();
                bnr = null;
                bnr2 = null;
                snr = null;
                fnr = null;
            }
            // The fnr and snr lists are filtered by komm, gnr and bnr together. They are not
            // filtered by each other.
            if (dr["bnr"].ToString().Length > 0 && ((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["fnr"] != null && bnr != dr["bnr"].ToString())
            {
                ((cJTRepositoryItemMRUEdit)((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["fnr"].ColumnEdit).UpdateData("", "select fnr from proground where komm = '" + SqlText(dr["komm"].ToString()) + "' and gnr = '" + SqlText(dr["gnr"].ToString()) + "' and bnr = '" + SqlText(dr["bnr"].ToString()) + "' order by " + isyDBC.isyToNum("fnr"));
                bnr = dr["bnr"].ToString();
                bnr2 = null;
                snr = null;
                fnr = null;
            }
            if (dr["bnr"].ToString().Length > 0 && ((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["snr"] != null && bnr2 != dr["bnr"].ToString())
            {
                ((cJTRepositoryItemMRUEdit)((DevExpress.XtraGrid.Views.Grid.GridView)gridproground.MainView).Columns["snr"].ColumnEdit).UpdateData("", "select snr from proground where komm = '" + SqlText(dr["komm"].ToString()) + "' and gnr = '" + SqlText(dr["gnr"].ToString()) + "' and bnr = '" + SqlText(dr["bnr"].ToString()) + "' order by " + isyDBC.isyToNum("snr"));
                bnr2 = dr["bnr"].ToString();
                snr = null;
                fnr = null;
            }
        }

        /// <summary>
        /// When the focus moves to another row, all caches are cleared so that the new row's lists
        /// are loaded fresh and never reused from the previous row.
        /// </summary>
        public static void FocusedCellChanged(cJTDetailGridControl gridproground, bool rowchanged)
        {
            if (rowchanged)
            {
                komm = null;
                gnr = null;
                bnr = null;
                bnr2 = null;
                snr = null;
                fnr = null;
            }
            // Closing the editor and updating the current row pushes the value still being typed
            // into the DataRow before it is read. Without this step, the caches and queries would
            // see the old value.
            gridproground.MainView.CloseEditor();
            gridproground.MainView.UpdateCurrentRow();
            DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedRowHandle);
            if (dr != null)
            {
                ProGroundGrid.UpdateMRUEdits(gridproground, dr);
            }
        }
       
        /// <summary>
        /// Acts only when the focused column is proground_code. It replaces the row's location and
        /// area fields with those of the proground record whose code is progroundCode, then stamps
        /// proCode into pro_code.
        /// </summary>
        public static void CellValueChangedProperty(cJTDetailGridControl gridproground, string progroundCode, string proCode)
        {
            gridproground.MainView.CloseEditor();
            gridproground.MainView.UpdateCurrentRow();
            DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedRowHandle);
            if (dr != null && ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedColumn.FieldName.ToLower() == "proground_code")
            {
                // Fields are cleared first so that nothing from the previously chosen ground stays
                // behind. If progroundCode is empty, the row is left with these fields cleared.
                dr["komm"] = DBNull.Value;
                dr["gnr"] = DBNull.Value;
                dr["bnr"] = DBNull.Value;
                dr["fnr"] = DBNull.Value;
                dr["snr"] = DBNull.Value;
                dr["name"] = DBNull.Value;
                dr["area"] = DBNull.Value;
                dr["property_area"] = DBNull.Value;
                dr["stated_area_matrikkel"] = DBNull.Value;
                if (progroundCode.Length > 0)
                {
                    // The subquery takes the largest OPPGITT_AREAL among GROUND_PROPERTY_MATRIKKEL
                    // rows whose numbers match the ground's komm, gnr and bnr, plus its snr and
                    // fnr passed through isyDBC.isyNvl with "0". The result is aliased
                    // stated_area_matrikkel, so it lands in the grid column of that name.
                    DataTable dt = HelpClasses.GetDataTable("select proground.*, (select max(OPPGITT_AREAL) from GROUND_PROPERTY_MATRIKKEL where to_number(proground.komm) = ground_property_matrikkel.kommune_nr and to_number(proground.gnr) = ground_property_matrikkel.gards_nr and to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr) as stated_area_matrikkel from proground where proground.proground_code = '" + SqlText(progroundCode) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        // Every column of the result that also exists in the grid table is copied
                        // from the first matched row. Result columns the grid lacks are ignored.
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dr.Table.Columns.Contains(dc.ColumnName))
                            {
                                dr[dc.ColumnName] = dt.Rows[0][dc.ColumnName];
                            }
                        }
                        dr["pro_code"] = proCode;
                        dr.EndEdit();
                        gridproground.MainView.UpdateCurrentRow();
                    }
                    else
                    {
                        // With no match, the result still carries the query's columns. The loop
                        // therefore clears each shared column except proground_code, keeping the
                        // code the user entered.
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dc.ColumnName.ToLower() != "proground_code" && dr.Table.Columns.Contains(dc.ColumnName)) dr[dc.ColumnName] = DBNull.Value;
                        }
                        dr.EndEdit();
                        gridproground.MainView.UpdateCurrentRow();
                    }
                }
            }
        }

        /// <summary>
        /// Works like CellValueChangedProperty but is triggered by the ground_property_code column.
        /// It writes progroundCode into that column, fills stated_area instead of
        /// stated_area_matrikkel, and stamps landPropertyCode into land_property_code.
        /// </summary>
        public static void CellValueChangedLandProperty(cJTDetailGridControl gridproground, string progroundCode, string landPropertyCode)
        {
            gridproground.MainView.CloseEditor();
            gridproground.MainView.UpdateCurrentRow();
            DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedRowHandle);
            if (dr != null && ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedColumn.FieldName.ToLower() == "ground_property_code")
            {
                dr["ground_property_code"] = progroundCode;
                dr["komm"] = DBNull.Value;
                dr["gnr"] = DBNull.Value;
                dr["bnr"] = DBNull.Value;
                dr["fnr"] = DBNull.Value;
                dr["snr"] = DBNull.Value;
                dr["name"] = DBNull.Value;
                dr["area"] = DBNull.Value;
                dr["property_area"] = DBNull.Value;
                dr["stated_area"] = DBNull.Value;
                if (progroundCode.Length > 0)
                {
                    DataTable dt = HelpClasses.GetDataTable("select proground.*, (select max(OPPGITT_AREAL) from GROUND_PROPERTY_MATRIKKEL where to_number(proground.komm) = ground_property_matrikkel.kommune_nr and to_number(proground.gnr) = ground_property_matrikkel.gards_nr and to_number(proground.bnr) = ground_property_matrikkel.bruks_nr and to_number(" + isyDBC.isyNvl("proground.snr", "0") + ") = ground_property_matrikkel.seksjons_nr and to_number(" + isyDBC.isyNvl("proground.fnr", "0") + ") = ground_property_matrikkel.feste_nr) as stated_area from proground where proground.proground_code = '" + SqlText(progroundCode) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dr.Table.Columns.Contains(dc.ColumnName))
                            {
                                dr[dc.ColumnName] = dt.Rows[0][dc.ColumnName];
                            }
                        }
                        dr["land_property_code"] = landPropertyCode;
                        dr.EndEdit();
                        gridproground.MainView.UpdateCurrentRow();
                    }
                    else
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dc.ColumnName.ToLower() != "proground_code" && dr.Table.Columns.Contains(dc.ColumnName)) dr[dc.ColumnName] = DBNull.Value;
                        }
                        dr.EndEdit();
                        gridproground.MainView.UpdateCurrentRow();
                    }
                }
            }
        }

        /// <summary>
        /// Handles edits to the key fields komm, gnr, bnr, snr and fnr, and to the new-number
        /// fields ny_gnr and ny_bnr. Other columns are ignored.
        /// </summary>
        public static void CellValueChanged(cJTDetailGridControl gridproground)
        {
            gridproground.MainView.CloseEditor();
            gridproground.MainView.UpdateCurrentRow();
            DataRow dr = ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).GetDataRow(((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedRowHandle);
            if (dr != null)
            {
                string fn = ((DevExpress.XtraGrid.Views.Base.ColumnView)gridproground.MainView).FocusedColumn.FieldName.ToLower();
                if (fn == "komm" || fn == "gnr" || fn == "bnr" || fn == "snr" || fn == "fnr")
                {
                    // Editing a key clears every key below it, and snr and fnr clear nothing.
                    // Example: changing gnr clears bnr, fnr and snr but keeps komm.
                    if (fn == "komm")
                    {
                        dr["gnr"] = DBNull.Value;
                        dr["bnr"] = DBNull.Value;
                        dr["fnr"] = DBNull.Value;
                        dr["snr"] = DBNull.Value;
                    }
                    else if (fn == "gnr")
                    {
                        dr["bnr"] = DBNull.Value;
                        dr["fnr"] = DBNull.Value;
                        dr["snr"] = DBNull.Value;
                    }
                    else if (fn == "bnr")
                    {
                        dr["fnr"] = DBNull.Value;
                        dr["snr"] = DBNull.Value;
                    }

                    // The lookup runs only when komm, gnr and bnr are all present. After a komm or
                    // gnr edit, bnr has just been cleared, so no lookup runs until bnr is entered
                    // again.
                    if (dr["komm"].ToString().Length > 0 && dr["gnr"].ToString().Length > 0 && dr["bnr"].ToString().Length > 0)
                    {
                        // An empty snr or fnr in the row is sent as "0" and compared with the
                        // stored column through isyDBC.isyNvl with "0". regulering1 carries the
                        // group_name of the ground's progroundgroup.
                        DataTable dt = HelpClasses.GetDataTable("select proground.*, (select progroundgroup.group_name from progroundgroup where progroundgroup.progroundgroup_code = proground.progroundgroup_code) as regulering1 from proground where komm = '" + SqlText(dr["komm"].ToString()) + "' and gnr = '" + SqlText(dr["gnr"].ToString()) + "' and bnr = '" + SqlText(dr["bnr"].ToString()) + "' and " + isyDBC.isyNvl("snr", "0") + " = '" + SqlText(dr["snr"].ToString().Length == 0 ? "0" : dr["snr"].ToString()) + "' and " + isyDBC.isyNvl("fnr", "0") + " = '" + SqlText(dr["fnr"].ToString().Length == 0 ? "0" : dr["fnr"].ToString()) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataColumn dc in dt.Columns)
                            {
                                if (dr.Table.Columns.Contains(dc.ColumnName))
                                {
                                    dr[dc.ColumnName] = dt.Rows[0][dc.ColumnName];
                                }
                            }
                            dr.EndEdit();
                            gridproground.MainView.UpdateCurrentRow();
                        }
                        else
                        {
                            // When no ground matches, all shared columns except the five keys are
                            // cleared, so the user's key entries survive.
                            foreach (DataColumn dc in dt.Columns)
                            {
                                if (dc.ColumnName.ToLower() != "komm" && dc.ColumnName.ToLower() != "gnr" && dc.ColumnName.ToLower() != "bnr" && dc.ColumnName.ToLower() != "fnr" && dc.ColumnName.ToLower() != "snr" && dr.Table.Columns.Contains(dc.ColumnName)) dr[dc.ColumnName] = DBNull.Value;
                            }
                            dr.EndEdit();
                            gridproground.MainView.UpdateCurrentRow();
                        }
                    }
                    // Runs after the lookup so the dropdown lists follow the keys as they now
                    // stand in the row.
                    ProGroundGrid.UpdateMRUEdits(gridproground, dr);
                }
                else if (fn == "ny_gnr" || fn == "ny_bnr")
                {
                    // nyimatr becomes "Ja" when at least one matrikkel_grunn row matches komm,
                    // ny_gnr and ny_bnr, and "Nei" otherwise.
                    if (dr.Table.Columns.Contains("nyimatr"))
                        dr["nyimatr"] = HelpClasses.GetDBInt("select count(*) from matrikkel_grunn where matrikkel_grunn.kommunenr = '" + SqlText(dr["komm"].ToString()) + "' and matrikkel_grunn.gardsnr = '" + SqlText(dr["ny_gnr"].ToString()) + "' and matrikkel_grunn.bruksnr = '" + SqlText(dr["ny_bnr"].ToString()) + "'") > 0 ? "Ja" : "Nei";
                }
            }
        }

        /// <summary>
        /// Returns "OK" or an error message. The error text in s is never reset to "OK", so one
        /// failing row makes the whole call fail, even though later rows are still processed and
        /// their proground_code can still be updated.
        /// </summary>
        public static String SetProGroundRelFields(DataSet ds_object, String tablename)
        {
            String s = "OK";

            foreach (DataRow row in ds_object.Tables[tablename].Rows)
            {
                // Only added or modified rows are checked, and only when the table has a
                // proground_code column.
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    if (row.Table.Columns.Contains("proground_code"))
                    {
                        if (row["komm"].ToString().Length > 0 && row["gnr"].ToString().Length > 0 && row["bnr"].ToString().Length > 0)
                        {
                            String s1 = "select proground_code from proground where komm = '" + SqlText(row["komm"].ToString()) + "' and gnr = '" + SqlText(row["gnr"].ToString()) + "' and bnr = '" + SqlText(row["bnr"].ToString()) + "'";
                            // snr narrows the lookup only when filled. A blank snr is matched
                            // through isyDBC.isyNvl with "0". fnr is not part of this lookup.
                            if (row["snr"].ToString().Length > 0)
                                s1 += " and snr = '" + SqlText(row["snr"].ToString()) + "'";
                            else
                                s1 += " and " + isyDBC.isyNvl("snr", "0") + " = '0'";
                            String s2 = HelpClasses.GetDBText(s1).ToString();
                            if (s2.Length > 0)
                            {
                                // proground_code is written only when it differs, so a row that
                                // already holds the code gains no new change.
                                if (row["proground_code"].ToString() != s2)
                                    row["proground_code"] = s2;
                            }
                            else
                            {
                                s = "En gyldig grunneiendom må angis";
                            }
                        }
                        else
                        {
                            // A row without komm, gnr and bnr is accepted only when both ny_gnr
                            // and ny_bnr are filled. It is then handled by the step below.
                            if (!(row.Table.Columns.Contains("ny_gnr") && row["ny_gnr"].ToString().Length > 0 && row.Table.Columns.Contains("ny_bnr") && row["ny_bnr"].ToString().Length > 0))
                                s = "Kommune, gårds- og bruksnummer må angis for en grunneiendom";
                        }
                        if (s == "OK" && row.Table.Columns.Contains("komm") && row["komm"].ToString().Length > 0 && row.Table.Columns.Contains("ny_gnr") && row["ny_gnr"].ToString().Length > 0 && row.Table.Columns.Contains("ny_bnr") && row["ny_bnr"].ToString().Length > 0)
                        {
                            // RowState is tested first because an Added row has no Original
                            // version. The short-circuit keeps DataRowVersion.Original from being
                            // read for such rows.
                            if (row.RowState == DataRowState.Added || (row.RowState == DataRowState.Modified && (row["ny_gnr"].ToString() != row["ny_gnr", DataRowVersion.Original].ToString() || row["ny_bnr"].ToString() != row["ny_bnr", DataRowVersion.Original].ToString())))
                            {
                                // The new code joins the trimmed parts with zero snr and fnr.
                                // Example: komm 100, ny_gnr 12 and ny_bnr 5 give 100-12/5/0/0.
                                String s3 = row["komm"].ToString().Trim() + "-" + row["ny_gnr"].ToString().Trim() + "/" + row["ny_bnr"].ToString().Trim() + "/0/0";
                                if (HelpClasses.GetDBInt("select count(*) from proground where proground_code = '" + SqlText(s3) + "'") == 0)
                                {
                                    if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ADDPROGROUND", s3), cStartData.JTAppMainName) == "Yes")
                                    {
                                        // The insert takes its objid from OBJID_SEQ. created_date
                                        // is bound to the ? placeholder through the parameter set
                                        // next, with DateTime.Now as its value.
                                        Int32 nid = HelpClasses.NextSequenceId("OBJID_SEQ");
                                        String s5 = nid.ToString();
                                        String s6 = "insert into proground (proground_code, komm, gnr, bnr, snr, fnr, objid, created_by, created_date) values ('" + SqlText(s3) + "', '" + SqlText(row["komm"].ToString().Trim()) + "', '" + SqlText(row["ny_gnr"].ToString().Trim()) + "', '" + SqlText(row["ny_bnr"].ToString().Trim()) + "', '0', '0', " + s5 + ", '" + SqlText(cStartData.JTUser) + "', ?)";
                                        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewInsertCommand(s6);
                                        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Insert", "created_date", "date", 70, DateTime.Now);
                                        Int32 iv = 0;
                                        String s7 = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref iv);
                                        // The handler returns "OK" on success. Any other text is
                                        // shown to the user as is, and the editor window below is
                                        // opened only on "OK".
                                        if (s7 != "OK")
                                        {
                                            cUserMessage.ShowMessage(s7);
                                        }
                                        if (s7 == "OK")
                                        {
                                            // Opens the new ground in GrunnEiendomUI inside a
                                            // modal ribbon window. The window is sized to the
                                            // control plus 20 pixels of width and 50 of height,
                                            // and the call waits until the user closes it.
                                            DevExpress.XtraEditors.XtraUserControl myObject = new GrunnEiendomUI(new cNodeType { ObjectCategory = Enum.GetName(typeof(k2_ObjectCategory), k2_ObjectCategory.PROGROUND), NodeCode = s3 }, "Get", false);
                                            cJTRibbonFormWindow rw = new cJTRibbonFormWindow();
                                            rw.InitializeRibbonForm(FDVBarManager.k2_BarManagerConstant.LOVSTD.ToString());
                                            myObject.Dock = DockStyle.Fill;
                                            rw.Size = new Size(myObject.Width + 20, myObject.Height + 50);
                                            rw.ClientSize = new Size(myObject.Width + 20, myObject.Height + 50);
                                            rw.Controls.Add(myObject);
                                            rw.AddRibbon();
                                            rw.ShowDialog();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return s;

        }

    }
}
