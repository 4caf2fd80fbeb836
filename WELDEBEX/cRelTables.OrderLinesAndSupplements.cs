/*
 * Builds the database commands and empty table layouts for order lines (t10bestillings_linje),
 * order suppliers (t10bestilling_supp) and person hours (t219person_timer), and saves changed
 * DataSet rows through the shared activeconn connection. Each Set_*Command method registers one
 * SQL statement with activeconn, followed by its '?' parameters in placeholder order. Each Save_*
 * method first calls the matching Set_*Command and then hands the whole DataTable to activeconn;
 * most of them fill defaults on rows in a given state before that. The order-line insert and
 * delete paths also maintain a two-way link between lines (rel_bestref_k and rel_indeks) by
 * issuing extra updates on the linked line, then calling SetStatus and Save on each linked order.
 * Save methods return "OK" on success and otherwise return error text instead of throwing.
 */
using System;
using System.Data;
using System.Collections;
namespace WELDEBEX {
	public partial class cRelTables : IDisposable
	{
		//bestilling_linje
		public void Set_t10bestillings_linje_InsertCommand() {
			try {
				// The column list and the values list each hold 36 entries, and the NewParameter
				// calls below follow the same order, since the '?' placeholders carry no names;
				// adding or moving a column means changing the column list, the placeholder count
				// and the parameter calls together.
				string sql = "insert into t10bestillings_linje (bestref_k, " +
					         "indeks, reslager_k, bestdato, resdel_k, beskrivelse, antall, levdato, levant, returant, " +
					         "pris, valuta_k, uttatt_lager, uttatt_lager_dato, rest, konto, kostnadssted, person_k, " +
					         "firma_k, prosj_ref, rel_objectid, antatt_pris, enh, rel_bestref_k, rel_indeks, status, laget_fra, " +
					         "mottatt_lager_ant, mottatt_lager_av, mottatt_lager_dato, mottatt_lager_nyant, " +
					         "oko_aar, oko_periode, oko_dato1, oko_dato2, koststatus) " + 
					         "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// The statement is registered before its parameters, and the save methods call
				// this method right before InsertIntoTable.
				activeconn.NewInsertCommand(sql);
				// The size argument follows the column type: a length for varchar2 columns (4000
				// for beskrivelse, 3 for valuta_k), 0 for int and double, and 70 for every date
				// column.
				activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "indeks", "int", 0);
				activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "bestdato", "date", 70);
				activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 4000);
				activeconn.NewParameter("Insert", "antall", "double", 0);
				activeconn.NewParameter("Insert", "levdato", "date", 70);
				activeconn.NewParameter("Insert", "levant", "double", 0);
				activeconn.NewParameter("Insert", "returant", "double", 0);
				activeconn.NewParameter("Insert", "pris", "double", 0);
				activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
				activeconn.NewParameter("Insert", "uttatt_lager", "varchar2", 1);
				activeconn.NewParameter("Insert", "uttatt_lager_dato", "date", 70);
				activeconn.NewParameter("Insert", "rest", "double", 0);
				activeconn.NewParameter("Insert", "konto", "varchar2", 30);
				activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);
				activeconn.NewParameter("Insert", "rel_objectid", "int", 0);
				activeconn.NewParameter("Insert", "antatt_pris", "double", 0);
				activeconn.NewParameter("Insert", "enh", "varchar2", 30);
				activeconn.NewParameter("Insert", "rel_bestref_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "rel_indeks", "int", 0);
				activeconn.NewParameter("Insert", "status", "varchar2", 10);
				activeconn.NewParameter("Insert", "laget_fra", "varchar2", 10);
				activeconn.NewParameter("Insert", "mottatt_lager_ant", "double", 0);
				activeconn.NewParameter("Insert", "mottatt_lager_av", "varchar2", 10);
				activeconn.NewParameter("Insert", "mottatt_lager_dato", "date", 70);
				activeconn.NewParameter("Insert", "mottatt_lager_nyant", "double", 0);
				activeconn.NewParameter("Insert", "oko_aar", "int", 0);
				activeconn.NewParameter("Insert", "oko_periode", "int", 0);
				activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
				activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
				activeconn.NewParameter("Insert", "koststatus", "varchar2", 10);
			}
			catch (System.Exception  e) {
			}
		} // Set_t10bestillings_linje_InsertCommand
		
		public void Set_t10bestillings_linje_UpdateCommand() {
			try {
				// Thirty-six placeholders in the SET list are followed by two in the WHERE clause,
				// so 38 parameters are registered; the WHERE pair finds the row by bestref_k and
				// indeks.
				string sql = "Update t10bestillings_linje set bestref_k = ?, indeks = ?, reslager_k = ?, bestdato = ?, " +
					         "resdel_k = ?, beskrivelse = ?, antall = ?, levdato = ?, levant = ?, returant = ?, pris = ?, " +
					         "valuta_k= ?, uttatt_lager = ?, uttatt_lager_dato = ?, rest = ?, konto = ?, kostnadssted = ?, " +
					         "person_k = ?, firma_k = ?, prosj_ref = ?, rel_objectid = ?, antatt_pris = ?, enh = ?, " +
					         "rel_bestref_k = ?, rel_indeks = ?, status = ?, laget_fra = ?, " +
					         "mottatt_lager_ant = ?, mottatt_lager_av = ?, mottatt_lager_dato = ?, mottatt_lager_nyant  = ?, " +
					         "oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, koststatus = ? " +
					         "where bestref_k = ? and indeks = ?";
				activeconn.NewUpdateCommand(sql);
				// The two key columns are registered twice: with NewParameterNew here for the SET
				// list, and with NewParameterOld at the end for the WHERE clause.
				activeconn.NewParameterNew("Update", "bestref_k", "varchar2", 30);
				activeconn.NewParameterNew("Update", "indeks", "int", 0);
				activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Update", "bestdato", "date", 70);
				activeconn.NewParameter("Update", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse", "varchar2", 4000);
				activeconn.NewParameter("Update", "antall", "double", 0);
				activeconn.NewParameter("Update", "levdato", "date", 70);
				activeconn.NewParameter("Update", "levant", "double", 0);
				activeconn.NewParameter("Update", "returant", "double", 0);
				activeconn.NewParameter("Update", "pris", "double", 0);
				activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
				activeconn.NewParameter("Update", "uttatt_lager", "varchar2", 1);
				activeconn.NewParameter("Update", "uttatt_lager_dato", "date", 70);
				activeconn.NewParameter("Update", "rest", "double", 0);
				activeconn.NewParameter("Update", "konto", "varchar2", 30);
				activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10);
				activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "prosj_ref", "varchar2", 30);
				activeconn.NewParameter("Update", "rel_objectid", "int", 0);
				activeconn.NewParameter("Update", "antatt_pris", "double", 0);
				activeconn.NewParameter("Update", "enh", "varchar2", 30);
				activeconn.NewParameter("Update", "rel_bestref_k", "varchar2", 30);
				activeconn.NewParameter("Update", "rel_indeks", "int", 0);
				activeconn.NewParameter("Update", "status", "varchar2", 10);
				activeconn.NewParameter("Update", "laget_fra", "varchar2", 10);
				activeconn.NewParameter("Update", "mottatt_lager_ant", "double", 0);
				activeconn.NewParameter("Update", "mottatt_lager_av", "varchar2", 10);
				activeconn.NewParameter("Update", "mottatt_lager_dato", "date", 70);
				activeconn.NewParameter("Update", "mottatt_lager_nyant", "double", 0);
				activeconn.NewParameter("Update", "oko_aar", "int", 0);
				activeconn.NewParameter("Update", "oko_periode", "int", 0);
				activeconn.NewParameter("Update", "oko_dato1", "date", 70);
				activeconn.NewParameter("Update", "oko_dato2", "date", 70);
				activeconn.NewParameter("Update", "koststatus", "varchar2", 10);
				// These two calls must stay last so that they line up with "where bestref_k = ?
				// and indeks = ?".
				activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
				activeconn.NewParameterOld("Update", "indeks", "int", 0);
				}
			catch (System.Exception  e) {
			}
		}  // Set_t10bestillings_linje_UpdateCommand
		
		/// <summary>
		/// Builds an empty DataTable named s_table and adds it to ds_object; its 36 columns match
		/// the insert and update commands by name and order. Adding a second table with the same
		/// name to the same DataSet throws inside the try.
		/// </summary>
		public void t10bestillings_linje_DataSet(ref DataSet ds_object, string s_table)	{
			try	{
				DataTable table = new DataTable(s_table);
				table.Columns.Add(new DataColumn("bestref_k", typeof(string)));
				table.Columns.Add(new DataColumn("indeks", typeof(int)));
				table.Columns.Add(new DataColumn("reslager_k", typeof(string)));
				table.Columns.Add(new DataColumn("bestdato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("resdel_k", typeof(string)));
				table.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
				table.Columns.Add(new DataColumn("antall", typeof(double)));
				table.Columns.Add(new DataColumn("levdato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("levant", typeof(double)));
				table.Columns.Add(new DataColumn("returant", typeof(double)));
				table.Columns.Add(new DataColumn("pris", typeof(double)));
				table.Columns.Add(new DataColumn("valuta_k", typeof(string)));
				table.Columns.Add(new DataColumn("uttatt_lager", typeof(string)));
				table.Columns.Add(new DataColumn("uttatt_lager_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("rest", typeof(double)));
				table.Columns.Add(new DataColumn("konto", typeof(string)));
				table.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
				table.Columns.Add(new DataColumn("person_k", typeof(string)));
				table.Columns.Add(new DataColumn("firma_k", typeof(string)));
				table.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
				table.Columns.Add(new DataColumn("rel_objectid", typeof(int)));
				table.Columns.Add(new DataColumn("antatt_pris", typeof(double)));
				table.Columns.Add(new DataColumn("enh", typeof(string)));
				table.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
				table.Columns.Add(new DataColumn("rel_indeks", typeof(int)));
				table.Columns.Add(new DataColumn("status", typeof(string)));
				table.Columns.Add(new DataColumn("laget_fra", typeof(string)));
				table.Columns.Add(new DataColumn("mottatt_lager_ant", typeof(double)));
				table.Columns.Add(new DataColumn("mottatt_lager_av", typeof(string)));
				table.Columns.Add(new DataColumn("mottatt_lager_dato", typeof(DateTime)));
				table.Columns.Add(new DataColumn("mottatt_lager_nyant", typeof(double)));
				table.Columns.Add(new DataColumn("oko_aar", typeof(int)));
				table.Columns.Add(new DataColumn("oko_periode", typeof(int)));
				table.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
				table.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
				table.Columns.Add(new DataColumn("koststatus", typeof(string)));
				ds_object.Tables.Add(table);
			}
			catch (System.Exception  e) {
			}
		} // t10bestillings_linje_DataSet
		
		/// <summary>
		/// Deletes the rows of s_table that are marked Deleted. For each deleted line that was
		/// linked to another line, it clears the link on the other side and then refreshes the
		/// status of the linked order. It returns "OK" or the error text, and a missing table
		/// yields "OK" with nothing done.
		/// </summary>
		public string Save_t10bestillings_linje_delete(ref DataSet ds, string s_table) {
			string ret = "OK";
			
			try { 
				// al gets one movedlines per linked deleted row, and ht holds each linked order
				// reference once, so an order linked from several deleted lines is refreshed only
				// once.
				ArrayList al = new ArrayList();
				Hashtable ht = new Hashtable();
				DataTable table = ds.Tables[s_table];
				if (table != null) {
					for (int i=0; i<table.Rows.Count; i++) {
						DataRow row = table.Rows[i];
						// A Deleted row can only be read through its Original version, because
						// reading its current values throws; every field below is therefore read
						// with DataRowVersion.Original.
						if (row.RowState == DataRowState.Deleted) {
							// An unset column holds DBNull, whose ToString is empty, so a line
							// counts as linked only when both rel_bestref_k and rel_indeks had a
							// value before deletion.
							if (row["rel_bestref_k", DataRowVersion.Original].ToString().Length > 0 &&
							    row["rel_indeks", DataRowVersion.Original].ToString().Length > 0) {
								cRelTables.movedlines mv = new cRelTables.movedlines();
								mv.bestref = row["bestref_k", DataRowVersion.Original].ToString();
								mv.indeks = row["indeks", DataRowVersion.Original].ToString();
								mv.relbestref = row["rel_bestref_k", DataRowVersion.Original].ToString();
								mv.relindeks = row["rel_indeks", DataRowVersion.Original].ToString();
								if (!(ht.ContainsKey(mv.relbestref))) {
									ht.Add(mv.relbestref, mv.relbestref);
								}
								al.Add(mv);
							}
						}
					}
					Set_t10bestillings_linje_DeleteCommand();
					ret = activeconn.DeleteFromTable(ref table);
					// A result other than "OK" is thrown as a cDBException, so neither the link
					// resets nor the order refresh run, and its JTMessage becomes the return
					// value.
					if (ret != "OK") {
						throw (new JTDBConn.cDBException(ret));
					}
					for (int i=0; i<al.Count; i++) {
						int numberrows = -1;
						cRelTables.movedlines mv = (cRelTables.movedlines)al[i];
						// rel_indeks is an int column, so its text parses; DBNull never reaches
						// this point because of the length check above.
						int relindeks = int.Parse(mv.relindeks);
						string sql = "update t10bestillings_linje set rel_bestref_k = '', rel_indeks = 0, status = 'GOD' " +
							         "where bestref_k = '" + mv.relbestref.Replace("'", "''") + "' and indeks = " + relindeks;
						activeconn.NewUpdateCommand(sql);
						// A failed reset stops the remaining resets and the order refresh, and its
						// message is returned.
						ret = activeconn.ExecuteUpdateSQL(ref numberrows);
						if (ret != "OK") {
							throw (new JTDBConn.cDBException(ret));
						}
					} //for

					// Each distinct linked order reference gets its own cOrder, on which
					// SetStatus, Save and Dispose are called in that order; Hashtable keys come in
					// no set order, so the orders are processed in no fixed sequence.
					cOrder cr;
					foreach (object value in ht.Keys) {
						cr = new cOrder(activeconn, value.ToString());
						cr.SetStatus();
						cr.Save();
						cr.Dispose();
					}
				}
			}
			catch (JTDBConn.cDBException e) {
				// cDBException is caught first so that its JTMessage is returned; any other
				// exception returns its Message.
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}
			
			return ret;
		} // Save_t10bestillings_linje_delete 
		
		/// <summary>
		/// Prepares every Added row of s_table for insert with its key, line number, source, cost
		/// fields and defaults, and then inserts them. Afterwards it points each linked line back
		/// at its new line and refreshes the linked orders. s_bestref fills an empty bestref_k, and
		/// s_cat is written to laget_fra on every added row.
		/// </summary>
		public string Save_t10bestillings_linje_insert(ref DataSet ds_object, string s_table, string s_bestref, string s_cat) {
			string ret = "OK";

			try {
				ArrayList al = new ArrayList();
				Hashtable ht = new Hashtable();
				DataTable table = ds_object.Tables[s_table];
				// orderrow is the first row of t09bestilling when that table exists and has rows;
				// otherwise the order-level defaults further down are skipped.
				DataRow orderrow = null;
				if (ds_object.Tables["t09bestilling"] != null && ds_object.Tables["t09bestilling"].Rows.Count > 0) {
					orderrow = ds_object.Tables["t09bestilling"].Rows[0];
				}
				if (table != null) {
					DataRow row;
					int indeks = -1;
					
					for (int i=0; i<table.Rows.Count; i++) {
						row = table.Rows[i];
						if (row.RowState == DataRowState.Added) {
							if (row["bestref_k"].ToString().Length == 0) {
								row["bestref_k"] = s_bestref;
							}
							// The next line number is looked up once, using the bestref_k of the
							// first Added row, and later Added rows take the following numbers in
							// table order. Example: if GetNextOrderLineInd returns 5 and three
							// rows were added, they get indeks 5, 6 and 7.
							if (indeks == -1) {
								indeks = JTLib.cFunctions.GetNextOrderLineInd(activeconn, row["bestref_k"].ToString());
							}
							else {
								indeks ++;
							}
							row["indeks"] = indeks;
							// laget_fra is overwritten here, so the "BESTORDER" test below depends
							// on s_cat and not on what the row held before.
							row["laget_fra"] = s_cat;
							// The link is recorded with the bestref_k and indeks just assigned, so
							// the back-pointer written after the insert refers to the final key of
							// the new line.
							if (row["rel_bestref_k"].ToString().Length > 0 &&
							    row["rel_indeks"].ToString().Length > 0) {
								cRelTables.movedlines mv = new cRelTables.movedlines();
								mv.bestref = row["bestref_k"].ToString();
								mv.indeks = row["indeks"].ToString();
								mv.relbestref = row["rel_bestref_k"].ToString();
								mv.relindeks = row["rel_indeks"].ToString();
								if (!(ht.ContainsKey(mv.relbestref))) {
									ht.Add(mv.relbestref, mv.relbestref);
								}
								al.Add(mv);
							}
							// Rows with koststatus "FAKT" keep both their koststatus and their
							// antatt_pris; all other rows go through the rules below.
							if (row["koststatus"].ToString().Length > 0 && row["koststatus"].ToString() == "FAKT") {
								// do nothing
							}
							else {
								// For lines from "BESTORDER", a status of B, D, M or R gives
								// koststatus "PALOPT", and any other or empty status gives "PLAN".
								// Lines from other sources keep their koststatus.
								if (row["laget_fra"].ToString() == "BESTORDER") {
									if (row["status"].ToString().Length > 0 &&
									    (row["status"].ToString() == "B" || row["status"].ToString() == "D" ||
									     row["status"].ToString() == "M" || row["status"].ToString() == "R")) {
										row["koststatus"] = "PALOPT";
									}
									else {
										row["koststatus"] = "PLAN";
									}
								}
								// antatt_pris is filled only when it is empty and both antall and
								// resdel_k are set, as the article price times the quantity.
								// Example: a price of 12.5 and antall 4 give 50.
								if (row["antatt_pris"].ToString().Length == 0 && row["antall"].ToString().Length > 0 && row["resdel_k"].ToString().Length > 0) {
									double price = cCommonSQL.GetArticlePrice(activeconn, row["resdel_k"].ToString());
									double am = System.Convert.ToDouble(row["antall"]);
									row["antatt_pris"] = price * am;
								}
							}
							// An empty firma_k becomes "INTERN" whether or not koststatus is
							// "FAKT".
							if (row["firma_k"].ToString().Length == 0) {
								row["firma_k"] = "INTERN";
							}
							// Order-level values are copied only into empty fields, so values
							// already set on the line are kept.
							if (orderrow != null) {
								if (row["konto"].ToString().Length == 0) {
									row["konto"] = orderrow["konto"];
								}
								if (row["kostnadssted"].ToString().Length == 0) {
									row["kostnadssted"] = orderrow["kostnadssted"];
								}
								if (row["rel_objectid"].ToString().Length == 0) {
									row["rel_objectid"] = orderrow["rel_objectid"];
								}
								if (row["prosj_ref"].ToString().Length == 0) {
									row["prosj_ref"] = orderrow["prosj_ref"];
								}
							}
							// When CustomerID equals "2001", an empty kostnadssted is filled from
							// DefaultCostCentre. This runs after the order defaults, so it applies
							// only when the order row gave no value either.
							if (JTLib.cStartData.CustomerID == "2001") {
								if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0) {
									row["kostnadssted"] = JTLib.cStartData.DefaultCostCentre;
								}
							}
							
							// EndEdit closes any pending edit on the row before the table is
							// handed over; the row stays in state Added.
							row.EndEdit();
						} //if
					} //for
					// The insert command is built right before InsertIntoTable, which receives the
					// whole table.
					Set_t10bestillings_linje_InsertCommand();
					ret = activeconn.InsertIntoTable(ref table);
					// A failed insert also skips the order refresh at the end.
					if (ret != "OK") {
						throw (new JTDBConn.cDBException(ret));
					}
					for (int i=0; i<al.Count; i++) {
						int numberrows = -1;
						cRelTables.movedlines mv = (cRelTables.movedlines)al[i];
						// Both indexes are parsed back from the text stored in movedlines;
						// lineindeks is the number assigned in the loop above.
						int lineindeks = int.Parse(mv.indeks);
						int relindeks = int.Parse(mv.relindeks);
						// The linked line now points back at the new line and is set to LUKKET.
						// The update runs only if the insert above returned "OK".
						string sql = "update t10bestillings_linje set rel_bestref_k = '" + mv.bestref.Replace("'", "''") + "', " +
							         "rel_indeks = " + lineindeks + ", status = 'LUKKET' " +
							         "where bestref_k = '" + mv.relbestref.Replace("'", "''") + "' and indeks = " + relindeks;
						activeconn.NewUpdateCommand(sql);
						ret = activeconn.ExecuteUpdateSQL(ref numberrows);
						if (ret != "OK") {
							throw (new JTDBConn.cDBException(ret));
						}
					} //for
					
					// As in the delete path, each linked order is loaded once, and SetStatus, Save
					// and Dispose are called on it after all link updates have run.
					cOrder cr;
					foreach (object value in ht.Keys) {
						cr = new cOrder(activeconn, value.ToString());
						cr.SetStatus();
						cr.Save();
						cr.Dispose();
					}
				}
			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}
			
			return ret;
		} // Save_t10bestillings_linje_insert
		
		/// <summary>
		/// Applies the cost rules to every Modified row, then writes all changes in s_table through
		/// UpdateTable. Unlike the insert path, laget_fra is not reset, so the "BESTORDER" test
		/// uses the row's stored value, and links between lines are not touched.
		/// </summary>
		public string Save_t10bestillings_linje_update(ref DataSet ds_object, string s_table) {
			string ret = "OK";
			
			try	{
				DataTable table = ds_object.Tables[s_table];
				if (table != null) {
					DataRow row;

					for (int i=0; i<table.Rows.Count; i++) {
						row = table.Rows[i];
						if (row.RowState == DataRowState.Modified) {
							// As on insert, "FAKT" rows keep their koststatus. Here the firma_k
							// default also sits inside this branch, so a "FAKT" row with an empty
							// firma_k stays empty.
							if (row["koststatus"].ToString().Length > 0 && row["koststatus"].ToString() == "FAKT") {
								// do nothing
							}
							else {
								if (row["laget_fra"].ToString() == "BESTORDER") {
									if (row["status"].ToString().Length > 0 &&
									    (row["status"].ToString() == "B" || row["status"].ToString() == "D" ||
									     row["status"].ToString() == "M" || row["status"].ToString() == "R")) {
										row["koststatus"] = "PALOPT";
									}
									else {
										row["koststatus"] = "PLAN";
									}
								}
								if (row["firma_k"].ToString().Length == 0) {
									row["firma_k"] = "INTERN";
								}
							}
							// Same kostnadssted default as on insert, applied whatever the
							// koststatus; there is no order row here, so this default is the only
							// fill.
							if (JTLib.cStartData.CustomerID == "2001") {
								if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0) {
									row["kostnadssted"] = JTLib.cStartData.DefaultCostCentre;
								}
							}
							row.EndEdit();
						}
					}
					// The update command is registered just before UpdateTable, and UpdateTable's
					// result text is returned unchanged.
					Set_t10bestillings_linje_UpdateCommand();
					ret = activeconn.UpdateTable(ref table);
				}
			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}

			return ret;
		} // Save_t10bestillings_linje_update

		/// <summary>
		/// Appends one new row to s_table, prefilled from the first row of t09bestilling.
		/// rel_objectid, konto, kostnadssted and prosj_ref are copied by the same names, person_k
		/// comes from kost_ansvarlig and firma_k from kost_ansvarlig_firma. If t09bestilling is
		/// missing or empty, no row is added and "OK" is still returned.
		/// </summary>
		public string InsertNewRow_t10bestillings_linje(ref DataSet ds, string s_table) {
			string ret = "OK";
			
			try {
				if (ds.Tables["t09bestilling"] != null && ds.Tables["t09bestilling"].Rows.Count > 0) {
					DataRow rowOrder = ds.Tables["t09bestilling"].Rows[0];
					DataRow row = ds.Tables[s_table].NewRow();
					row["rel_objectid"] = rowOrder["rel_objectid"];
					row["konto"] = rowOrder["konto"];
					row["kostnadssted"] = rowOrder["kostnadssted"];
					row["person_k"] = rowOrder["kost_ansvarlig"];
					row["firma_k"] = rowOrder["kost_ansvarlig_firma"];
					row["prosj_ref"] = rowOrder["prosj_ref"];
					// The added row is in state Added, so the next
					// Save_t10bestillings_linje_insert gives it a bestref_k, an indeks and the
					// other defaults.
					ds.Tables[s_table].Rows.Add(row);
				}

			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}
			
			return ret;
		} // InsertNewRow_t10bestillings_linje
		
		
		//bestilling_supp
		public static string Select_t10bestilling_supp {
			// The property is static, so sel_t10bestilling_supp must be a static or const member,
			// and its text is shared by all instances.
			get {
				return sel_t10bestilling_supp;
			}
		}
		
		/// <summary>
		/// Rows are matched for deletion by the pair bestref_k and lev_k, both registered through
		/// NewParameterOld.
		/// </summary>
		public void Set_t10bestilling_supp_DeleteCommand() {
			try {
				string sql = "Delete from t10bestilling_supp " +
					         "where bestref_k = ? and lev_k = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
				activeconn.NewParameterOld("Delete", "lev_k", "varchar2", 30);
			}
			catch (System.Exception  e) {
			}
		}  // Set_t10bestilling_supp_DeleteCommand	
		
		public void Set_t10bestilling_supp_InsertCommand() {
			try	{
				// Four columns, four placeholders and four parameters, all in the same order.
				string sql = "insert into t10bestilling_supp (bestref_k, " +
					         "lev_k, status, statusdato) " +
					         "values (?, ?, ?, ? " + ")";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "lev_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "status", "varchar2", 10);
				activeconn.NewParameter("Insert", "statusdato", "date", 70);
			}
			catch (System.Exception  e) {
			}
		} // Set_t10bestilling_supp_InsertCommand
		
		public void Set_t10bestilling_supp_UpdateCommand() {
			try {
				// As with order lines, the key pair appears both in the SET list (NewParameterNew)
				// and in the WHERE clause (NewParameterOld, registered last), which gives six
				// parameters.
				string sql = "Update t10bestilling_supp set bestref_k = ?, lev_k = ?, " +
					         "status = ?, statusdato = ? " +
					         "where bestref_k = ? and lev_k = ?";
				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "bestref_k", "varchar2", 30);
				activeconn.NewParameterNew("Update", "lev_k", "varchar2", 30);
				activeconn.NewParameter("Update", "status", "varchar2", 10);
				activeconn.NewParameter("Update", "statusdato", "date", 70);
				activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
				activeconn.NewParameterOld("Update", "lev_k", "varchar2", 30);
				}
			catch (System.Exception  e) {
			}
		}  // Set_t10bestilling_supp_UpdateCommand	
		
		public void t10bestilling_supp_DataSet(ref DataSet ds_object) {
			try
			{
				// Unlike the order-line table, the name is fixed to "t10bestilling_supp", which is
				// the name the three supp save methods look up.
				DataTable table = new DataTable("t10bestilling_supp");
				table.Columns.Add(new DataColumn("bestref_k", typeof(string)));
				table.Columns.Add(new DataColumn("lev_k", typeof(string)));
				table.Columns.Add(new DataColumn("status", typeof(string)));
				table.Columns.Add(new DataColumn("statusdato", typeof(DateTime)));
				ds_object.Tables.Add(table);
			}
			catch (System.Exception  e) {
			}
		} // t10bestilling_supp_DataSet
		
		/// <summary>
		/// No row-state filtering is done here; the whole table goes to DeleteFromTable together
		/// with the delete command built just before it. A missing table returns "OK".
		/// </summary>
		public string Save_t10bestilling_supp_delete(ref DataSet ds) 
		{
			string ret = "OK";
			
			try { 
				DataTable table = ds.Tables["t10bestilling_supp"];
				if (table != null) {
					Set_t10bestilling_supp_DeleteCommand();
					ret = activeconn.DeleteFromTable(ref table);
				}
			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}
			
			return ret;
		} // Save_t10bestilling_supp_delete 
		
		/// <summary>
		/// Added rows get status "TILKN" when status is empty and s_bestref when bestref_k is
		/// empty, and then the whole table is inserted.
		/// </summary>
		public string Save_t10bestilling_supp_insert(ref DataSet ds_object, string s_bestref) 
		{
			string ret = "OK";
			
			try	{
				DataTable table = ds_object.Tables["t10bestilling_supp"];
				if (table != null) {
					DataRow row;
					for (int i=0; i<table.Rows.Count; i++) {
						row = table.Rows[i];
						if (row.RowState == DataRowState.Added) {
							if (row["status"].ToString().Length == 0) {
								row["status"] = "TILKN";
							}
							if (row["bestref_k"].ToString().Length == 0) {
								row["bestref_k"] = s_bestref;
							}
							row.EndEdit();
						} //if
					} //for
					Set_t10bestilling_supp_InsertCommand();
					ret = activeconn.InsertIntoTable(ref table);
				}
			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}
			
			return ret;
		} // Save_t10bestilling_supp_insert
		
		/// <summary>
		/// Modified rows only get EndEdit; no field is changed before UpdateTable.
		/// </summary>
		public string Save_t10bestilling_supp_update(ref DataSet ds_object) 
		{
			string ret = "OK";
			
			try	{
				DataTable table = ds_object.Tables["t10bestilling_supp"];
				if (table != null) {
					DataRow row;

					for (int i=0; i<table.Rows.Count; i++) {
						row = table.Rows[i];
						if (row.RowState == DataRowState.Modified) {
							row.EndEdit();
						}
					}
					Set_t10bestilling_supp_UpdateCommand();
					ret = activeconn.UpdateTable(ref table);
				}
			}
			catch (JTDBConn.cDBException e) {
				ret = e.JTMessage;
			}
			catch (System.Exception e) {
				ret = e.Message;
			}
			finally {
			}

			return ret;
		} // Save_t10bestilling_supp_update

		//Person timer
		public string Select_t219person_timer {
			// Unlike Select_t10bestilling_supp, this property is an instance member.
			get {
				return sel_t219person_timer;
			}
		}

		public void Set_t219person_timer_DeleteCommand() {
			try {
				// Rows are deleted by resid alone.
				string sql = "Delete from  t219person_timer " +
					         "where resid = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameterOld("Delete", "resid", "int", 0);
			}
			catch (System.Exception  e) {
			}
		} // Set_t219person_timer_DeleteCommand

		public void Set_t219person_timer_InsertCommand() {
			try {
				// Twenty-five columns and twenty-five placeholders; the parameters below follow
				// the column order, with the long text columns at 4000 and outlookentryid at 1000.
				string sql = "Insert into t219person_timer " +
					         "(resid, firma_k, person_k, startdate, enddate, " +
					         "remdate, allday, status, cost_type, objectid, subject, description, " +
					         "private, reg_av, reg_dato, timer_est, timer, type, statusid, labelid, resourceid, resourceids, " +
					         "recurrenceinfo, reminderinfo, outlookentryid) " +
					         "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "resid", "int", 0);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "startdate", "date", 70);
				activeconn.NewParameter("Insert", "enddate", "date", 70);
				activeconn.NewParameter("Insert", "remdate", "date", 70);
				activeconn.NewParameter("Insert", "allday", "varchar2", 10);
				activeconn.NewParameter("Insert", "status", "varchar2", 10);
				activeconn.NewParameter("Insert", "cost_type", "varchar2", 10);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "subject", "varchar2", 4000);
				activeconn.NewParameter("Insert", "description", "varchar2", 4000);
				activeconn.NewParameter("Insert", "private", "varchar2", 1);
				activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
				activeconn.NewParameter("Insert", "reg_dato", "date", 70);
				activeconn.NewParameter("Insert", "timer_est", "double", 0);
				activeconn.NewParameter("Insert", "timer", "double", 0);
				activeconn.NewParameter("Insert", "type", "int", 0);
				activeconn.NewParameter("Insert", "statusid", "int", 0);
				activeconn.NewParameter("Insert", "labelid", "int", 0);
				activeconn.NewParameter("Insert", "resourceid", "int", 0);
				activeconn.NewParameter("Insert", "resourceids", "varchar2", 4000);
				activeconn.NewParameter("Insert", "recurrenceinfo", "varchar2", 4000);
				activeconn.NewParameter("Insert", "reminderinfo", "varchar2", 4000);
				activeconn.NewParameter("Insert", "outlookentryid", "varchar2", 1000);
			}
			catch (System.Exception  e) {
			}
		} // Set_t219person_timer_InsertCommand
		
		public void Set_t219person_timer_UpdateCommand() {
			try {
				// Twenty-five placeholders in the SET list plus resid in the WHERE clause make 26
				// parameters; resid is registered first with NewParameterNew and last with
				// NewParameterOld.
				string sql = "Update t219person_timer set resid = ?, firma_k = ?, person_k = ?, startdate = ?, enddate = ?, " +
					         "remdate = ?, allday = ?, status = ?, cost_type = ?, objectid = ?, subject = ?, description = ?, " +
					         "private = ?, reg_av = ?, reg_dato = ?, timer_est = ?, timer = ?, type = ?, statusid = ?, labelid = ?, " +
					         "resourceid = ?, resourceids = ?, recurrenceinfo = ?, reminderinfo = ?, outlookentryid = ? " +
					         "where resid = ?";
				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "resid", "int", 0);
				activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10);
				activeconn.NewParameter("Update", "startdate", "date", 70);
				activeconn.NewParameter("Update", "enddate", "date", 70);
				activeconn.NewParameter("Update", "remdate", "date", 70);
				activeconn.NewParameter("Update", "allday", "varchar2", 10);
				activeconn.NewParameter("Update", "status", "varchar2", 10);
				activeconn.NewParameter("Update", "cost_type", "varchar2", 10);
				activeconn.NewParameter("Update", "objectid", "int", 0);
				activeconn.NewParameter("Update", "subject", "varchar2", 4000);
				activeconn.NewParameter("Update", "description", "varchar2", 4000);
				activeconn.NewParameter("Update", "private", "varchar2", 1);
				activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
				activeconn.NewParameter("Update", "reg_dato", "date", 70);
				activeconn.NewParameter("Update", "timer_est", "double", 0);
				activeconn.NewParameter("Update", "timer", "double", 0);
				activeconn.NewParameter("Update", "type", "int", 0);
				activeconn.NewParameter("Update", "statusid", "int", 0);
				activeconn.NewParameter("Update", "labelid", "int", 0);
				activeconn.NewParameter("Update", "resourceid", "int", 0);
				activeconn.NewParameter("Update", "resourceids", "varchar2", 4000);
				activeconn.NewParameter("Update", "recurrenceinfo", "varchar2", 4000);
				activeconn.NewParameter("Update", "reminderinfo", "varchar2", 4000);
				activeconn.NewParameter("Update", "outlookentryid", "varchar2", 1000);
				activeconn.NewParameterOld("Update", "resid", "int", 0);
				}
			catch (System.Exception  e) {
			}
		} // Set_t219person_timer_UpdateCommand
	} // Slutt
}
