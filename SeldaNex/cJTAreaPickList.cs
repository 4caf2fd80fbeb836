/*
 * Lets a user choose which AREA equipment objects are linked to one work order, and writes those
 * choices to the kobl_arbordr_omr link table. The constructor loads three tables into one DataSet.
 * The first holds the candidate areas at a single level. The other two are identical copies of the
 * current links: one stays as the baseline, and the other is handed to the pick list as its
 * destination. After accepting all loaded rows, the constructor shows itself modally. On OK with
 * changes it calls Save, which diffs the edited copy against the baseline, marks rows as deleted
 * or added, and sends inserts and deletes through the database handler.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Customization;
using WELDEBEX;
using JTLib;
using JTDBConn;
using JTWin32;

namespace SeldaNex
{
    public class cJTAreaPickList : cJTPickList
    {
        /// <summary>
        /// Holds the "utstyr", "kobl_arbordr_omr" and "new_kobl_arbordr_omr" tables. Save relies on
        /// the constructor's AcceptChanges call, so that row states and Original versions reflect
        /// only edits made in the dialog.
        /// </summary>
        private DataSet ds;
        private cDBConn activeconn;
        /// <summary>
        /// The work order number given to the constructor. Save also uses it to fill
        /// agresso_arbordrenr on added rows where that value is empty.
        /// </summary>
        private string s_agrordr;

        /// <summary>
        /// Returns "OK" or an error text and never throws. Both database errors and other
        /// exceptions are caught and turned into the returned string.
        /// </summary>
        public string Save()
        {
            string s_msg = "OK";
            try
            {
                DataTable dt_old = ds.Tables["kobl_arbordr_omr"];
                DataTable dt_new = ds.Tables["new_kobl_arbordr_omr"];
                ArrayList al_kombiRemove = new ArrayList();
                // First pass: a baseline link survives only if some non-deleted row in the edited
                // copy matches both its objectid and its agresso_arbordrenr. Unmatched baseline
                // rows are collected for deletion.
                foreach (DataRow drOld in dt_old.Rows)
                {
                    bool b_keepValue = false;

                    foreach (DataRow drnew in dt_new.Rows)
                    {
                        if (drnew.RowState == DataRowState.Deleted) { continue; }
                        if (drnew["objectid"].ToString() == drOld["objectid", DataRowVersion.Original].ToString() && drnew["agresso_arbordrenr"].ToString() == drOld["agresso_arbordrenr", DataRowVersion.Original].ToString() )
                        {
                            b_keepValue = true;
                        }
                    }
                    if (!b_keepValue) { al_kombiRemove.Add(drOld); }
                } 
                // Deletion waits until the scan is finished, so the loops above never meet rows
                // that this pass has already marked.
                if (al_kombiRemove.Count > 0)
                {
                    for (int i = 0; i < al_kombiRemove.Count; i++)
                    {
                        ((DataRow)al_kombiRemove[i]).Delete();
                    }
                }

                // Second pass: each live row in the edited copy with no matching live baseline row
                // becomes a new baseline row. For example, baseline {A,B} and edited {B,C} give A
                // deleted, C added and B untouched.
                ArrayList al_rows = new ArrayList();
                foreach (DataRow dr in dt_new.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) { continue; }
                    bool b_keepRow = false;
                    foreach (DataRow dr_old in dt_old.Rows)
                    {
                        if (dr_old.RowState == DataRowState.Deleted) { continue; }
                        if (dr["objectid"].ToString() == dr_old["objectid"].ToString() && dr["agresso_arbordrenr"].ToString() == dr_old["agresso_arbordrenr"].ToString() )
                        {
                            b_keepRow = true;
                        }
                    }
                    if (!b_keepRow)
                    {
                        // Only the two key columns are copied. navn is a display value produced by
                        // the join and is not set on the new row.
                        DataRow dr_kobl = dt_old.NewRow();
                        dr_kobl["objectid"] = dr["objectid"];
                        dr_kobl["agresso_arbordrenr"] = dr["agresso_arbordrenr"];
                        al_rows.Add(dr_kobl);
                    }
                }
                if (al_rows.Count > 0)
                {
                    for (int i = 0; i < al_rows.Count; i++) { dt_old.Rows.Add((DataRow)al_rows[i]); }
                }

                 CommonLibraries.DatabaseManager.DatabaseHandler handler = activeconn;
                 FDVSQL.cCodes jtcod = new FDVSQL.cCodes(handler);

                // Inserts run before deletes. Each step first prepares its command through jtcod
                // and then passes the whole baseline table to the handler.
                if (ds.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < dt_old.Rows.Count; i++)
                    {
                        DataRow dr_new = dt_old.Rows[i];
                        if (dr_new.RowState == DataRowState.Added)
                        {
                            // Rows picked from the source list normally already carry the order
                            // number, because the source query selects it as a constant. An empty
                            // value is filled from s_agrordr.
                            if( dr_new["agresso_arbordrenr"].ToString().Length == 0)
                            {
                                dr_new["agresso_arbordrenr"] = s_agrordr;
                            }
                            dr_new.EndEdit();
                        }
                    }
                    jtcod.Set_kobl_arbordr_omr_InsertCommand();
                    s_msg = handler.InsertIntoTable(dt_old);
                    // A non-"OK" result is rethrown so the catch turns it into the return value; a
                    // failed insert therefore skips the delete step.
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    } 
                }
                if (ds.HasChanges(DataRowState.Deleted))
                {
                    jtcod.Set_kobl_arbordr_omr_DeleteCommand();
                    
                    s_msg = handler.DeleteFromTable(dt_old);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    } 
                }   
            }
            catch (cDBException jtdbex)
            {
                s_msg = jtdbex.JTMessage;
            }
            catch (Exception ex)
            {
                s_msg = ex.Message;
            }
            finally
            {
            }
            return s_msg;
        }
        /// <summary>
        /// Loads the data, runs the dialog modally and saves on OK. Load errors are shown to the
        /// user and the constructor still returns normally.
        /// </summary>
        public cJTAreaPickList( cDBConn conn, string s_arbordr)
        {
            String s_msg = "OK";
            try
            {
                activeconn = conn;
                s_agrordr = s_arbordr;
                // The order number is placed inside SQL literals, so single quotes are doubled;
                // null is treated as an empty string.
                string s_agrordrSql = (s_agrordr ?? "").Replace("'", "''");

                ds = new System.Data.DataSet();

                // s_utstyr is the equipment level queried, and it sets how many key columns build
                // the label. Outside the "EBL" code plan it stays at level 1 with the default
                // select text.
                string s_utstyr = "1";
                string s_selectString = "k1 omrade_k";

                if (cStartData.CodePlanName == "EBL")
                {
                    // The level is the configured number of levels minus five. For example, 8
                    // levels gives level 3, with label prefix1 || k1 || prefix2 || k2 || prefix3
                    // || k3. Results outside 1 to 5 keep the default select text.
                    s_utstyr = (cStartData.NoOfEquipLevels - 5).ToString();

                    string s_prefix1 = cStartData.LevelPrefix1;
                    // An empty first prefix stays empty, while empty prefixes two to five fall
                    // back to ".".
                    if (s_prefix1.Length == 0) { s_prefix1 = ""; }
                    string s_prefix2 = cStartData.LevelPrefix2;
                    if (s_prefix2.Length == 0) { s_prefix2 = "."; }
                    string s_prefix3 = cStartData.LevelPrefix3;
                    if (s_prefix3.Length == 0) { s_prefix3 = "."; }
                    string s_prefix4 = cStartData.LevelPrefix4;
                    if (s_prefix4.Length == 0) { s_prefix4 = "."; }
                    string s_prefix5 = cStartData.LevelPrefix5;
                    if (s_prefix5.Length == 0) { s_prefix5 = "."; }

                    if (s_utstyr == "1")
                    {
                        s_selectString = "'" + s_prefix1 + "' || u.k1 ";
                    }
                    else if (s_utstyr == "2")
                    {
                        s_selectString = "'" + s_prefix1 + "' || u.k1 || '" + s_prefix2 + "' || u.k2 ";
                    }
                    else if (s_utstyr == "3")
                    {
                        s_selectString = "'" + s_prefix1 + "' || u.k1 || '" + s_prefix2 + "' || u.k2 || '" + s_prefix3 + "' || u.k3 ";
                    }
                    else if (s_utstyr == "4")
                    {
                        s_selectString = "'" + s_prefix1 + "' || u.k1 || '" + s_prefix2 + "' || u.k2 || '" + s_prefix3 + "' || u.k3 || '" + s_prefix4 + "' || u.k4 ";
                    }
                    else if (s_utstyr == "5")
                    {
                        s_selectString = "'" + s_prefix1 + "' || u.k1 || '" + s_prefix2 + "' || u.k2 || '" + s_prefix3 + "' || u.k3 || '"
                            + s_prefix4 + "' || u.k4 || '" + s_prefix5 + "' || u.k5 ";
                    }
                }               
                // The source list holds all AREA objects at the chosen level, each tagged with the
                // current order number and sorted by label (column 2).
                s_msg = activeconn.GetDataSet(ref ds, "utstyr", "select u.objid objectid, " + s_selectString + " || ' - ' || u.navn navn, '" + s_agrordrSql + "' agresso_arbordrenr from utstyr u where u.utstyr_k = 'AREA' and u.nivaa = " + s_utstyr + " order by 2");
                if (s_msg != "OK") { throw new cDBException(s_msg); }

                // The baseline and the editable copy are loaded with the same query, so they start
                // identical. Save later compares them.
                s_msg = activeconn.GetDataSet(ref ds, "kobl_arbordr_omr", "select k.objectid objectid, " + s_selectString + " || ' - ' || u.navn navn, k.agresso_arbordrenr agresso_arbordrenr from kobl_arbordr_omr k, utstyr u where k.agresso_arbordrenr = '" + s_agrordrSql + "' and k.objectid = u.objid order by 2");
                if (s_msg != "OK") { throw new cDBException(s_msg); }
                s_msg = activeconn.GetDataSet(ref ds, "new_kobl_arbordr_omr", "select k.objectid objectid, " + s_selectString + " || ' - ' || u.navn navn, k.agresso_arbordrenr agresso_arbordrenr from kobl_arbordr_omr k, utstyr u where k.agresso_arbordrenr = '" + s_agrordrSql + "' and k.objectid = u.objid order by 2");
                if (s_msg != "OK") { throw new cDBException(s_msg); }

                SetSourceData(ds.Tables["utstyr"], "navn", "objectid");
                SetDestinationData(ds.Tables["new_kobl_arbordr_omr"], "navn", "objectid");
                // Marks every loaded row Unchanged, so the HasChanges check below and Save's row
                // states cover only what the dialog changed.
                ds.AcceptChanges();

                // The constructor shows the dialog modally itself and saves on OK. A save error
                // returned by Save is shown to the user.
                this.ShowDialog(); 
                if (DialogResult == DialogResult.OK)
                {
                    // Saving happens only when the user confirmed with OK and at least one row
                    // changed.
                    if (ds.HasChanges())
                    {
                        s_msg = Save();
                        if (s_msg != "OK") { JTUserMessage.cUserMessage.ShowMessage(s_msg); }
                    }
                }
            }
            catch (cDBException jtdbex)
            {
                JTUserMessage.cUserMessage.ShowMessage(jtdbex.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
