/*
 * Lets the user link area equipment to one work order through a pick-list dialog, then writes the
 * resulting links to kobl_arbordr_omr. The constructor builds the area label expression from the
 * code plan and the level prefixes. It loads every area at that level as the source list, and
 * loads the current links twice: once as an untouched snapshot and once as the editable
 * destination list. It then shows the dialog modally, and if the dialog ends with OK and there are
 * changes, Save compares the edited list with the snapshot by object id and order number. Save
 * then inserts new links and deletes dropped ones, and errors come back as message text rather
 * than exceptions.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace QuadaNix
{
	public class cJTAreaPickList : cJTPickList
	{
		/// <summary>
		/// Holds utstyr as the source list, kobl_arbordr_omr as the snapshot that Save writes, and
		/// new_kobl_arbordr_omr as the list the dialog edits.
		/// </summary>
		private DataSet ds;
        private DatabaseHandler activeconn;
        /// <summary>
        /// Work order number that every link here belongs to; Save also uses it to fill empty order
        /// numbers.
        /// </summary>
        private string s_agrordr;

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null passes
        /// through as null.
        /// </summary>
        private static string SqlEscape(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

		/// <summary>
		/// Returns "OK" on success, otherwise the database or exception message; nothing is thrown
		/// to the caller.
		/// </summary>
		public string Save()
		{
			string s_res = "OK";
			try
			{
				// check for deleted
				DataTable dt_orig = ds.Tables["kobl_arbordr_omr"];
				DataTable dt_modified = ds.Tables["new_kobl_arbordr_omr"];

				ArrayList rows_delete = new ArrayList();

				// A snapshot row is dropped when no live edited row has the same object id and
				// order number. For example, with snapshot (17, A1) and edited rows (17, A1) and
				// (22, A1), the snapshot row is kept, while a snapshot row (9, A1) would be
				// deleted.
				foreach (DataRow odr in dt_orig.Rows)
				{
					bool b_found = false;
					foreach (DataRow dr in dt_modified.Rows)
					{
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            // The Original version is available for these rows because the
                            // constructor accepted all loaded rows before the dialog ran.
                            if (dr["objectid"].ToString() == odr["objectid", System.Data.DataRowVersion.Original].ToString() &&
						        dr["agresso_arbordrenr"].ToString() == odr["agresso_arbordrenr", System.Data.DataRowVersion.Original].ToString())
						    {
							    b_found = true;
						    }
                        }
					}
					if (!b_found)
					{
						rows_delete.Add(odr);
					}
				}

				// Delete only marks an unchanged row as Deleted, so it stays in dt_orig and
				// DeleteFromTable below can still see it.
				if (rows_delete.Count > 0)
				{
					for (int i = 0; i < rows_delete.Count; i++)
					{
						((DataRow)rows_delete[i]).Delete();
					}
				}

				ArrayList rows_added = new ArrayList();
				// An edited row with no live counterpart in the snapshot becomes a new snapshot
				// row; rows just marked deleted are skipped, so they cannot count as a match.
				foreach (DataRow dr in dt_modified.Rows)
				{
					if (dr.RowState == DataRowState.Deleted) { continue; }
					bool b_found = false;
					foreach (DataRow odr in dt_orig.Rows)
					{
						if (odr.RowState != DataRowState.Deleted)
						{
							if (dr["objectid"].ToString() == odr["objectid"].ToString() &&
								dr["agresso_arbordrenr"].ToString() == odr["agresso_arbordrenr"].ToString())
							{
								b_found = true;
							}
						}
					}
					if (!b_found)
					{
						// Only the two key columns are copied; navn is left empty.
						DataRow new_dr = dt_orig.NewRow();
						new_dr["objectid"] = dr["objectid"];
						new_dr["agresso_arbordrenr"] = dr["agresso_arbordrenr"];
						rows_added.Add(new_dr);
					}
				}
				if (rows_added.Count > 0)
				{					
					for (int i = 0; i < rows_added.Count; i++)
					{
						dt_orig.Rows.Add((DataRow)rows_added[i]);
					}
				}

                cCodes sqlcodes = new cCodes(activeconn);
				if (ds.HasChanges(DataRowState.Added))
				{
                    for (int i = 0; i < dt_orig.Rows.Count; i++)
                    {
                        DataRow dr = dt_orig.Rows[i];

                        // A row without an order number gets s_agrordr before the insert.
                        if (dr.RowState == DataRowState.Added)
                        {
                            if (dr["agresso_arbordrenr"].ToString().Length == 0)
                            {
                                dr["agresso_arbordrenr"] = s_agrordr;
                            }

                            dr.EndEdit();
                        }
                    }
					sqlcodes.Set_kobl_arbordr_omr_InsertCommand();
					// Inserts run before deletes, and a non-OK result is rethrown so that the
					// catch below returns it.
					s_res = activeconn.InsertIntoTable(dt_orig);
					if (s_res != "OK")
					{
						throw new DatabaseException(s_res);
					}

				}

				if (ds.HasChanges(DataRowState.Deleted))
				{
                    sqlcodes.Set_kobl_arbordr_omr_DeleteCommand();
					s_res = activeconn.DeleteFromTable(dt_orig);
					if (s_res != "OK")
					{
						throw new DatabaseException(s_res);
					}
				}
								
			}
			catch(DatabaseException dbe)
			{
				s_res = dbe.DatabaseMessage;
			}
			catch(System.Exception se)
			{
				s_res = se.Message;
			}
			return s_res;
		}

		/// <summary>
		/// Loading, the modal dialog and saving all happen inside the constructor, so creating the
		/// object is the whole interaction. Any failure is shown to the user rather than thrown.
		/// </summary>
		public cJTAreaPickList(DatabaseHandler conn, string s_arbordr)
		{
			string s_res = "OK";

			try
			{
                activeconn = conn;
                s_agrordr = s_arbordr;

                ds = new DataSet();

                // nivå
                string s_niv = "1";
                string s_omrnivq = "k1 omrade_k";
                
                // EBL derives the area level from the equipment level count (7 levels gives "2");
                // TFM uses "3"; EBA and any other plan use "1".
                if (cStartData.CodePlanName == "EBL")
                {
                    s_niv = (cStartData.NoOfEquipLevels - 5).ToString();
                }
                else if (cStartData.CodePlanName == "EBA")
                {
                    s_niv = "1";
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    s_niv = "3";
                }

                // brukerdefinerte signaturer
                string s_son1 = SqlEscape(cStartData.LevelPrefix1);
                if (s_son1.Length == 0)
                {
                    s_son1 = "";
                }

                string s_son2 = SqlEscape(cStartData.LevelPrefix2);
                if (s_son2.Length == 0)
                {
                    s_son2 = ".";
                }

                string s_son3 = SqlEscape(cStartData.LevelPrefix3);
                if (s_son3.Length == 0)
                {
                    s_son3 = ".";
                }

                string s_son4 = SqlEscape(cStartData.LevelPrefix4);
                if (s_son4.Length == 0)
                {
                    s_son4 = ".";
                }

                string s_son5 = SqlEscape(cStartData.LevelPrefix5);
                if (s_son5.Length == 0)
                {
                    s_son5 = ".";
                }
                
                // Joins the prefixed code parts up to the chosen level with SQL || concatenation.
                // For example, level 2 with prefix1 "A" and no prefix2 gives 'A' || u.k1 || '.' ||
                // u.k2; a level outside 1 to 5 keeps the initial expression.
                if (s_niv == "1")
                {
                    s_omrnivq = "'" + s_son1 + "' || u.k1 ";
                }
                else if (s_niv == "2")
                {
                    s_omrnivq = "'" + s_son1 + "' || u.k1 || '" + s_son2 + "' || u.k2 ";
                }
                else if (s_niv == "3")
                {
                    s_omrnivq = "'" + s_son1 + "' || u.k1 || '" + s_son2 + "' || u.k2 || '" + s_son3 + "' || u.k3 ";
                }
                else if (s_niv == "4")
                {
                    s_omrnivq = "'" + s_son1 + "' || u.k1 || '" + s_son2 + "' || u.k2 || '" + s_son3 + "' || u.k3 || '" + s_son4 + "' || u.k4 ";
                }
                else if (s_niv == "5")
                {
                    s_omrnivq = "'" + s_son1 + "' || u.k1 || '" + s_son2 + "' || u.k2 || '" + s_son3 + "' || u.k3 || '" + s_son4 + "' || u.k4 || '" + s_son5 + "' || u.k5 ";
                }

                // The source lists every AREA item at the chosen level, each tagged with the
                // current order number and sorted by the label in column 2.
                s_res = activeconn.GetDataSet(ds, "utstyr", "select u.objid objectid, " + s_omrnivq + " || ' - ' || u.navn navn, '" + SqlEscape(s_agrordr) + "' agresso_arbordrenr from utstyr u where u.utstyr_k = 'AREA' and u.nivaa = " + s_niv + " order by 2");
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}
				// The same link query runs twice: the first table is the snapshot that Save
				// compares against and writes, and the second is what the dialog edits.
				s_res = activeconn.GetDataSet(ds,"kobl_arbordr_omr","select k.objectid objectid, " + s_omrnivq + " || ' - ' || u.navn navn, k.agresso_arbordrenr agresso_arbordrenr from kobl_arbordr_omr k, utstyr u where k.agresso_arbordrenr = '" + SqlEscape(s_agrordr) + "' and k.objectid = u.objid order by 2");   
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}
				s_res = activeconn.GetDataSet(ds,"new_kobl_arbordr_omr","select k.objectid objectid, " + s_omrnivq + " || ' - ' || u.navn navn, k.agresso_arbordrenr agresso_arbordrenr from kobl_arbordr_omr k, utstyr u where k.agresso_arbordrenr = '" + SqlEscape(s_agrordr) + "' and k.objectid = u.objid order by 2");   
				if (s_res != "OK")
				{
					throw new DatabaseException(s_res);
				}

				SetSourceData(ds.Tables["utstyr"],"navn","objectid");
                SetDestinationData(ds.Tables["new_kobl_arbordr_omr"], "navn", "objectid");
				// Makes all loaded rows Unchanged, so HasChanges after the dialog reflects only
				// the user's edits.
				ds.AcceptChanges();

				
				// Blocks until the dialog closes.
				ShowDialog();

				// Cancel, or OK without edits, skips saving entirely.
				if (DialogResult == DialogResult.OK && ds.HasChanges())
				{
					s_res = Save();
					if (s_res != "OK") { cUserMessage.ShowMessage(s_res); }
				}

			}
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception se)
            {
                cUserMessage.ShowMessage(se.Message);
            }
 		}
	}
}
