/*
 * Sets up parameterized insert, update and delete statements on the shared activeconn connection
 * and pushes the changed rows of DataSet tables through them, for t227person_kurs,
 * t257malepkt_i_kurve, t254skjemaknapper, t252person_konto and t168rcm_jobb. For most of these
 * tables, a *_DataSet method adds an empty DataTable with the expected columns and an
 * InsertNewRow_* method appends a row, creating the table first when it is missing. The
 * Save_*_insert, _update and _delete methods then fill generated keys or fixed values on the
 * affected rows, call the matching Set_* method and hand the whole table to activeconn. Because
 * InsertIntoTable, UpdateTable and DeleteFromTable receive only the table, the command must
 * already sit on activeconn, so each Save method installs its own command immediately before that
 * call. Save methods report through a string that is "OK" on success and carries an error message
 * otherwise.
 */
using System;
using System.Data;
using JTDBConn;
// ReSharper disable NonLocalizedString

namespace WELDEBEX {
	public partial class cRelTables : IDisposable {

		/// <summary>
		/// Registers one parameter per ? marker, in the same order as the column list of the
		/// statement, so the k-th registration fills the k-th marker; kurs_dato is the only column
		/// registered as a date.
		/// </summary>
		public void Set_t227person_kurs_InsertCommand() {
			try {
				string s_cmd = "Insert into t227person_kurs (firma_k, person_k, kurs_k, kategori, kurs_dato) values (?, ?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(s_cmd);
				this.activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
				this.activeconn.NewParameter("Insert", "person_k", "varchar2",10);
				this.activeconn.NewParameter("Insert", "kurs_k", "varchar2",10);
				this.activeconn.NewParameter("Insert", "kategori", "varchar2",10);
				this.activeconn.NewParameter("Insert", "kurs_dato", "date",70);
			} catch (Exception e) {
			}
		} // Set_t227person_kurs_InsertCommand method

		/// <summary>
		/// Key columns appear twice: the first five registrations fill the set list, and the four
		/// NewParameterOld registrations at the end fill the where clause on firma_k, person_k,
		/// kurs_k and kategori. That lets the set list rewrite those same key columns of the row
		/// the where clause locates.
		/// </summary>
		public void Set_t227person_kurs_UpdateCommand() {
			try {
				string s_cmd = "Update t227person_kurs set firma_k = ?, person_k = ?, kurs_k = ?, kategori = ?, kurs_dato = ? where firma_k = ? and person_k = ? and kurs_k = ? and kategori = ?";
				this.activeconn.NewUpdateCommand(s_cmd);
				this.activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
				this.activeconn.NewParameterNew("Update", "person_k", "varchar2",10);
				this.activeconn.NewParameterNew("Update", "kurs_k", "varchar2",10);
				this.activeconn.NewParameterNew("Update", "kategori", "varchar2",10);
				this.activeconn.NewParameter("Update", "kurs_dato", "date", 70);
				this.activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
				this.activeconn.NewParameterOld("Update", "person_k", "varchar2",10);
				this.activeconn.NewParameterOld("Update", "kurs_k", "varchar2",10);
				this.activeconn.NewParameterOld("Update", "kategori", "varchar2",10);
			} catch (Exception e) {
			}
		} // Set_t227person_kurs_UpdateCommand method

		// ReSharper disable once InconsistentNaming
		internal string Save_t227person_kurs_delete(ref DataSet ds) {
			// The result starts as OK and stays OK when the DataSet has no t227person_kurs table,
			// because the DataTableCollection string indexer returns null for a missing name; the
			// whole table, not only its deleted rows, is passed to DeleteFromTable.
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t227person_kurs"];
				if (dsTable != null) {
					this.Set_t227person_kurs_DeleteCommand();
					s_errmessage = this.activeconn.DeleteFromTable(ref dsTable);
				}
			} catch (cDBException et) {
				// Errors raised as cDBException give their JTMessage and any other exception gives
				// its Message, so failures come back to the caller as text rather than as
				// exceptions.
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t227person_kurs_delete method


		// ReSharper disable once InconsistentNaming
		internal string Save_t227person_kurs_update(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t227person_kurs"];
				if (dsTable != null) {
					// EndEdit on each row already marked Modified commits any proposed values
					// still pending on it before UpdateTable reads the table.
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Modified) {
							dsRow.EndEdit();
						}
					}
					this.Set_t227person_kurs_UpdateCommand();
					s_errmessage = this.activeconn.UpdateTable(ref dsTable);
					// A result other than OK is rethrown as cDBException so it leaves through the
					// same catch as errors raised by activeconn, and the method returns that
					// exception's JTMessage.
					if (s_errmessage != "OK") {
						throw new cDBException(s_errmessage);
					}
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t227person_kurs_update method

		// ReSharper disable once InconsistentNaming
		internal string Save_t227person_kurs_insert(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t227person_kurs"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Added) {
							// Every Added row has firma_k set to INTERN before InsertIntoTable
							// runs, replacing any value the caller put there;
							// InsertNewRow_t227person_kurs leaves the column empty and relies on
							// this step.
							dsRow["firma_k"] = "INTERN";
							dsRow.EndEdit();
						}
					}
					// The insert command is installed only after the loop, right before
					// InsertIntoTable, so nothing between setup and use can replace it.
					this.Set_t227person_kurs_InsertCommand();
					s_errmessage = this.activeconn.InsertIntoTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t227person_kurs_insert method

		/// <summary>
		/// Adds an empty t227person_kurs table whose five columns match the insert and update
		/// parameters. If the DataSet already holds a table of that name, Tables.Add raises
		/// DuplicateNameException, the catch absorbs it, and the existing table stays in place.
		/// </summary>
		public void t227person_kurs_DataSet(ref DataSet ds_object) {
			try {
				DataTable dt_newtable = new DataTable("t227person_kurs");
				dt_newtable.Columns.Add(new DataColumn("firma_k", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("person_k", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("kurs_k", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("kategori", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("kurs_dato", typeof(DateTime)));
				ds_object.Tables.Add(dt_newtable);
			} catch (Exception e) {
			}
		} // t227person_kurs_DataSet method

		/// <summary>
		/// Appends one row with every column DBNull to t227person_kurs, creating the table first
		/// when the DataSet lacks it. The row is in the Added state, so a later
		/// Save_t227person_kurs_insert fills firma_k and inserts it. A null ds ends in the generic
		/// catch, and its message is returned.
		/// </summary>
		public string InsertNewRow_t227person_kurs(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename) {
			string s_errmessage = "OK";
			try {
				if (ds.Tables["t227person_kurs"] == null) {
					this.t227person_kurs_DataSet(ref ds);
				}
				DataRow dr_newrow = ds.Tables["t227person_kurs"].NewRow();
				ds.Tables["t227person_kurs"].Rows.Add(dr_newrow);
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			}
			return s_errmessage;
		} // InsertNewRow_t227person_kurs method

		public string Select_t257malepkt_i_kurve {
			get { return sel_t257malepkt_i_kurve; }
		} // Select_t257malepkt_i_kurve property


		/// <summary>
		/// Unlike the t227 and t252 builders, this one has no try block, so calling it on a DataSet
		/// that already holds t257malepkt_i_kurve throws DuplicateNameException to the caller.
		/// InsertNewRow_t257malepkt_i_kurve avoids that by checking for the table first.
		/// </summary>
		public void t257malepkt_i_kurve_DataSet(ref DataSet ds_object) {
			DataTable dt_newtable = new DataTable("t257malepkt_i_kurve");
			dt_newtable.Columns.Add(new DataColumn("objectid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("kurve_objectid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("serienr", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("serienavn", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("tilst_objectid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("akse", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("markerkind", typeof(string)));
			ds_object.Tables.Add(dt_newtable);
		} // t257malepkt_i_kurve_DataSet method


		/// <summary>
		/// Seven markers are filled in registration order. objectid is part of the column list, so
		/// each row must already carry its generated id, which Save_t257malepkt_i_kurve_insert
		/// writes before the insert.
		/// </summary>
		public void Set_t257malepkt_i_kurve_InsertCommand() {
			try {
				string s_cmd = "Insert into t257malepkt_i_kurve (objectid, kurve_objectid, serienr, serienavn, tilst_objectid, akse, markerkind) values (?, ?, ?, ?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(s_cmd);
				this.activeconn.NewParameter("Insert", "objectid", "int", 0);
				this.activeconn.NewParameter("Insert", "kurve_objectid", "int", 0);
				this.activeconn.NewParameter("Insert", "serienr", "int", 0);
				this.activeconn.NewParameter("Insert", "serienavn", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "tilst_objectid", "int", 0);
				this.activeconn.NewParameter("Insert", "akse", "varchar2", 60);
				this.activeconn.NewParameter("Insert", "markerkind", "varchar2", 2);
			} catch (Exception e) {
			}
		} // Set_t257malepkt_i_kurve_InsertCommand method

		/// <summary>
		/// Only objectid locates the row: the last registration, through NewParameterOld, fills the
		/// single where marker, while the first seven registrations fill the set list in order.
		/// </summary>
		public void Set_t257malepkt_i_kurve_UpdateCommand() {
			try {
				string s_cmd = "Update t257malepkt_i_kurve set objectid = ?, kurve_objectid = ?, serienr = ?,serienavn = ?, tilst_objectid = ?, akse = ?, markerkind = ? where objectid = ? ";
				this.activeconn.NewUpdateCommand(s_cmd);
				this.activeconn.NewParameterNew("Update", "objectid", "int", 0);
				this.activeconn.NewParameter("Update", "kurve_objectid", "int", 0);
				this.activeconn.NewParameter("Update", "serienr", "int", 0);
				this.activeconn.NewParameter("Update", "serienavn", "varchar2", 255);
				this.activeconn.NewParameter("Update", "tilst_objectid", "int", 0);
				this.activeconn.NewParameter("Update", "akse", "varchar2",60);
				this.activeconn.NewParameter("Update", "markerkind", "varchar2", 2);
				this.activeconn.NewParameterOld("Update", "objectid", "int", 0);
			} catch (Exception e) {
			}
		} // Set_t257malepkt_i_kurve_UpdateCommand method

		/// <summary>
		/// Rows are matched on objectid alone, so each deleted row needs its objectid for the
		/// single marker.
		/// </summary>
		public void Set_t257malepkt_i_kurve_DeleteCommand() {
			try {
				string s_cmd = "Delete from t257malepkt_i_kurve where objectid = ? ";
				this.activeconn.NewDeleteCommand(s_cmd);
				this.activeconn.NewParameterOld("Delete", "objectid", "int", 0);
			} catch (Exception e) {
			}
		} // Set_t257malepkt_i_kurve_DeleteCommand method

		// ReSharper disable once InconsistentNaming
		internal string Save_t257malepkt_i_kurve_insert(ref DataSet ds) {
			string s_errmessage = "OK";
			// intNewid is passed by ref and overwritten for every Added row, so each new row gets
			// its own value from the MDCHART sequence; three added rows cost three sequence calls.
			int intNewid = 0;
			try {
				DataTable dsTable = ds.Tables["t257malepkt_i_kurve"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Added) {
							s_errmessage = this.activeconn.NextSequenceId(ref intNewid, "MDCHART");
							// A failed sequence call stops the loop before InsertIntoTable runs,
							// so nothing is inserted. Rows handled earlier keep the ids already
							// written into them, and a later save, which sees them still Added,
							// draws fresh ones.
							if (s_errmessage != "OK") {
								throw new cDBException(s_errmessage);
							}
							dsRow["objectid"] = intNewid;
							dsRow.EndEdit();
						}
					}
					this.Set_t257malepkt_i_kurve_InsertCommand();
					s_errmessage = this.activeconn.InsertIntoTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t257malepkt_i_kurve_insert method

		// ReSharper disable once InconsistentNaming
		internal string Save_t257malepkt_i_kurve_update(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t257malepkt_i_kurve"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Modified) {
							dsRow.EndEdit();
						}
					}
					// The same flow as the other update savers applies: commit pending values on
					// Modified rows, install the update command, and turn a non-OK result into the
					// returned message.
					this.Set_t257malepkt_i_kurve_UpdateCommand();
					s_errmessage = this.activeconn.UpdateTable(ref dsTable);
					if (s_errmessage != "OK") {
						throw new cDBException(s_errmessage);
					}
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t257malepkt_i_kurve_update method

		// ReSharper disable once InconsistentNaming
		internal string Save_t257malepkt_i_kurve_delete(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t257malepkt_i_kurve"];
				if (dsTable != null) {
					this.Set_t257malepkt_i_kurve_DeleteCommand();
					s_errmessage = this.activeconn.DeleteFromTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t257malepkt_i_kurve_delete method

		/// <summary>
		/// The row gets kurve_objectid, tilst_objectid, serienr and akse from the arguments, and
		/// markerkind is always set to Ci. objectid and serienavn stay DBNull until
		/// Save_t257malepkt_i_kurve_insert supplies objectid.
		/// </summary>
		public string InsertNewRow_t257malepkt_i_kurve(ref DataSet ds, int i_kurve_objectid, int i_tilst_objectid, int i_serienr, string s_akse) {
			string s_errmessage = "OK";
			try {
				if (ds.Tables["t257malepkt_i_kurve"] == null) {
					this.t257malepkt_i_kurve_DataSet(ref ds);
				}
				DataRow dr_newrow = ds.Tables["t257malepkt_i_kurve"].NewRow();
				dr_newrow["kurve_objectid"] = i_kurve_objectid;
				dr_newrow["tilst_objectid"] = i_tilst_objectid;
				dr_newrow["serienr"] = i_serienr;
				dr_newrow["markerkind"] = "Ci";
				dr_newrow["akse"] = s_akse;
				ds.Tables["t257malepkt_i_kurve"].Rows.Add(dr_newrow);
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			}
			return s_errmessage;
		} // InsertNewRow_t257malepkt_i_kurve method

		public string Select_t254skjemaknapper {
			get { return sel_t254skjemaknapper; }
		} // Select_t254skjemaknapper property


		/// <summary>
		/// Builds the form-button table; like the t257 builder it has no try block, so a second
		/// call on the same DataSet throws DuplicateNameException to the caller.
		/// </summary>
		public void t254skjemaknapper_DataSet(ref DataSet ds_object) {
			DataTable dt_newtable = new DataTable("t254skjemaknapper");
			dt_newtable.Columns.Add(new DataColumn("knappnr", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("skjemaid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("objectid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("x_pos", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("y_pos", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("type", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("hoyde", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("bredde", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("hendelse", typeof(string)));
			dt_newtable.Columns.Add(new DataColumn("open_kurveid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("open_skjemaid", typeof(int)));
			dt_newtable.Columns.Add(new DataColumn("tooltiponly", typeof(string)));
			ds_object.Tables.Add(dt_newtable);
		} // t254skjemaknapper_DataSet method


		/// <summary>
		/// There are nineteen markers, and the registrations follow the column list of the
		/// statement rather than the column order of t254skjemaknapper_DataSet, where type comes
		/// before the six description columns.
		/// </summary>
		public void Set_t254skjemaknapper_InsertCommand() {
			try {
				string s_cmd = "Insert into t254skjemaknapper (knappnr, skjemaid, objectid, x_pos, y_pos, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, type, bilde, hoyde, bredde, hendelse, open_kurveid, open_skjemaid, tooltiponly) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				this.activeconn.NewInsertCommand(s_cmd);
				this.activeconn.NewParameter("Insert", "knappnr", "int", 0);
				this.activeconn.NewParameter("Insert", "skjemaid", "int", 0);
				this.activeconn.NewParameter("Insert", "objectid", "int", 0);
				this.activeconn.NewParameter("Insert", "x_pos", "double", 0);
				this.activeconn.NewParameter("Insert", "y_pos", "double", 0);
				this.activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "type", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "bilde", "varchar2", 1000);
				this.activeconn.NewParameter("Insert", "hoyde", "double", 0);
				this.activeconn.NewParameter("Insert", "bredde", "double", 0);
				this.activeconn.NewParameter("Insert", "hendelse", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "open_kurveid", "int", 0);
				this.activeconn.NewParameter("Insert", "open_skjemaid", "int", 0);
				this.activeconn.NewParameter("Insert", "tooltiponly", "varchar2", 255);
			} catch (Exception e) {
			}
		} // Set_t254skjemaknapper_InsertCommand method

		/// <summary>
		/// A button is located by the pair knappnr and skjemaid, filled by the two NewParameterOld
		/// registrations at the end; the nineteen registrations before them fill the set list in
		/// order.
		/// </summary>
		public void Set_t254skjemaknapper_UpdateCommand() {
			try {
				string s_cmd = "Update t254skjemaknapper set knappnr = ?, skjemaid = ?, objectid = ?,x_pos = ?, y_pos = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, type = ?, bilde = ?, hoyde = ?, bredde = ?,hendelse = ?, open_kurveid = ?, open_skjemaid = ?, tooltiponly = ? where knappnr = ? and skjemaid = ? ";
				this.activeconn.NewUpdateCommand(s_cmd);
				this.activeconn.NewParameterNew("Update", "knappnr", "int", 0);
				this.activeconn.NewParameterNew("Update", "skjemaid", "int", 0);
				this.activeconn.NewParameterNew("Update", "objectid", "int", 0);
				this.activeconn.NewParameter("Update", "x_pos", "double", 0);
				this.activeconn.NewParameter("Update", "y_pos", "double", 0);
				this.activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				this.activeconn.NewParameter("Update", "type", "varchar2", 255);
				this.activeconn.NewParameter("Update", "bilde", "varchar2", 1000);
				this.activeconn.NewParameter("Update", "hoyde", "double", 0);
				this.activeconn.NewParameter("Update", "bredde", "double", 0);
				this.activeconn.NewParameter("Update", "hendelse", "varchar2", 255);
				this.activeconn.NewParameter("Update", "open_kurveid", "int", 0);
				this.activeconn.NewParameter("Update", "open_skjemaid", "int", 0);
				this.activeconn.NewParameter("Update", "tooltiponly", "varchar2", 1);
				this.activeconn.NewParameterOld("Update", "knappnr", "int", 0);
				this.activeconn.NewParameterOld("Update", "skjemaid", "int", 0);
			} catch (Exception e) {
			}
		} // Set_t254skjemaknapper_UpdateCommand method

		public void Set_t254skjemaknapper_DeleteCommand() {
			try {
				// One button is removed per deleted row, matched on its knappnr and skjemaid pair.
				string s_cmd = "Delete from t254skjemaknapper where knappnr = ? and skjemaid = ?";
				this.activeconn.NewDeleteCommand(s_cmd);
				this.activeconn.NewParameterOld("Delete", "knappnr", "int", 0);
				this.activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
			} catch (Exception e) {
			}
		} // Set_t254skjemaknapper_DeleteCommand method

		// ReSharper disable once InconsistentNaming
		internal string Save_t254skjemaknapper_insert(ref DataSet ds) {
			string s_errmessage = "OK";
			// The value -1 marks that no button number has been fetched yet. The first Added row
			// asks GetNextKnapp_nr for the next number under its own skjemaid, and later Added
			// rows count up from there: with a returned 7 and three added rows, they get 7, 8 and
			// 9. Only the first added row's skjemaid is used for this, even if later rows name
			// another form.
			int intNewknappnr = -1;
			int intNewobjectid = 0;
			try {
				DataTable dsTable = ds.Tables["t254skjemaknapper"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Added) {
							if (intNewknappnr == -1) {
								intNewknappnr = JTLib.cFunctions.GetNextKnapp_nr(this.activeconn, dsRow["skjemaid"].ToString());
							} else {
								intNewknappnr ++;
							}
							dsRow["knappnr"] = intNewknappnr;
							// objectid comes from the MDSKJEMA sequence, one call per added row. A
							// failed call stops the loop before InsertIntoTable, and rows already
							// handled keep the knappnr and objectid written into them.
							s_errmessage = this.activeconn.NextSequenceId(ref intNewobjectid, "MDSKJEMA");
							if (s_errmessage != "OK") {
								throw new cDBException(s_errmessage);
							}
							dsRow["objectid"] = intNewobjectid;
							dsRow.EndEdit();
						}
					}
					this.Set_t254skjemaknapper_InsertCommand();
					s_errmessage = this.activeconn.InsertIntoTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t254skjemaknapper_insert method

		// ReSharper disable once InconsistentNaming
		internal string Save_t254skjemaknapper_update(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t254skjemaknapper"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						// Only rows already marked Modified have their pending values committed
						// before the button update command is installed.
						if (dsRow.RowState == DataRowState.Modified) {
							dsRow.EndEdit();
						}
					}
					this.Set_t254skjemaknapper_UpdateCommand();
					s_errmessage = this.activeconn.UpdateTable(ref dsTable);
					if (s_errmessage != "OK") {
						throw new cDBException(s_errmessage);
					}
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t254skjemaknapper_update method

		// ReSharper disable once InconsistentNaming
		internal string Save_t254skjemaknapper_delete(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				// The table goes to DeleteFromTable whole; the result stays OK when the DataSet
				// has no t254skjemaknapper table.
				DataTable dsTable = ds.Tables["t254skjemaknapper"];
				if (dsTable != null) {
					this.Set_t254skjemaknapper_DeleteCommand();
					s_errmessage = this.activeconn.DeleteFromTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t254skjemaknapper_delete method

		public string Select_t252person_konto {
			get { return sel_t252person_konto; }
		} // Select_t252person_konto property


		/// <summary>
		/// The three columns firma_k, person_k and konto together identify an account link, and all
		/// three are registered through NewParameterOld to fill the where markers.
		/// </summary>
		public void Set_t252person_konto_DeleteCommand() {
			try {
				string s_cmd = "Delete from t252person_konto where firma_k = ? and person_k = ? and konto = ?";
				this.activeconn.NewDeleteCommand(s_cmd);
				this.activeconn.NewParameterOld("Delete", "firma_k", "varchar2",30);
				this.activeconn.NewParameterOld("Delete", "person_k", "varchar2",10);
				this.activeconn.NewParameterOld("Delete", "konto", "varchar2",10);
			} catch (Exception e) {
			}
		} // Set_t252person_konto_DeleteCommand method

		public void Set_t252person_konto_InsertCommand() {
			try {
				string s_cmd = "Insert into t252person_konto (firma_k, person_k, konto) values (?, ?, ?)";
				this.activeconn.NewInsertCommand(s_cmd);
				this.activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
				this.activeconn.NewParameter("Insert", "person_k", "varchar2",10);
				this.activeconn.NewParameter("Insert", "konto", "varchar2",10);
			} catch (Exception e) {
			}
		} // Set_t252person_konto_InsertCommand method

		/// <summary>
		/// All three columns form both the set list and the key: the three NewParameterNew
		/// registrations fill the set markers and the three NewParameterOld ones fill the where
		/// markers, so an update can replace the key of the row it locates.
		/// </summary>
		public void Set_t252person_konto_UpdateCommand() {
			try {
				string s_cmd = "Update t252person_konto set firma_k = ?, person_k = ?, konto = ? where firma_k = ? and person_k = ? and konto = ?";
				this.activeconn.NewUpdateCommand(s_cmd);
				this.activeconn.NewParameterNew("Update", "firma_k", "varchar2",30);
				this.activeconn.NewParameterNew("Update", "person_k", "varchar2",10);
				this.activeconn.NewParameterNew("Update", "konto", "varchar2",10);
				this.activeconn.NewParameterOld("Update", "firma_k", "varchar2",30);
				this.activeconn.NewParameterOld("Update", "person_k", "varchar2",10);
				this.activeconn.NewParameterOld("Update", "konto", "varchar2",10);
			} catch (Exception e) {
			}
		} // Set_t252person_konto_UpdateCommand method

		// ReSharper disable once InconsistentNaming
		internal string Save_t252person_konto_delete(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t252person_konto"];
				if (dsTable != null) {
					this.Set_t252person_konto_DeleteCommand();
					s_errmessage = this.activeconn.DeleteFromTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t252person_konto_delete method


		// ReSharper disable once InconsistentNaming
		internal string Save_t252person_konto_update(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t252person_konto"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Modified) {
							dsRow.EndEdit();
						}
					}
					this.Set_t252person_konto_UpdateCommand();
					// A result other than OK is rethrown and caught as cDBException, so the method
					// returns its JTMessage.
					s_errmessage = this.activeconn.UpdateTable(ref dsTable);
					if (s_errmessage != "OK") {
						throw new cDBException(s_errmessage);
					}
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t252person_konto_update method

		// ReSharper disable once InconsistentNaming
		internal string Save_t252person_konto_insert(ref DataSet ds) {
			string s_errmessage = "OK";
			try {
				DataTable dsTable = ds.Tables["t252person_konto"];
				if (dsTable != null) {
					for(int ai = 0; ai < dsTable.Rows.Count; ai++){
						DataRow dsRow = dsTable.Rows[ai];
						if (dsRow.RowState == DataRowState.Added) {
							// As in the course saver, each Added row has firma_k set to INTERN
							// before the insert, whatever value the caller placed there.
							dsRow["firma_k"] = "INTERN";
							dsRow.EndEdit();
						}
					}
					this.Set_t252person_konto_InsertCommand();
					s_errmessage = this.activeconn.InsertIntoTable(ref dsTable);
				}
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			} finally {
			}
			return s_errmessage;
		} // Save_t252person_konto_insert method

		/// <summary>
		/// The three columns match the insert and update parameters; a duplicate table name raises
		/// DuplicateNameException, which the catch absorbs, leaving the existing table as it was.
		/// </summary>
		public void t252person_konto_DataSet(ref DataSet ds_object) {
			try {
				DataTable dt_newtable = new DataTable("t252person_konto");
				dt_newtable.Columns.Add(new DataColumn("firma_k", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("person_k", typeof(string)));
				dt_newtable.Columns.Add(new DataColumn("konto", typeof(string)));
				ds_object.Tables.Add(dt_newtable);
			} catch (Exception e) {
			}
		} // t252person_konto_DataSet method

		/// <summary>
		/// Appends one all-DBNull row in the Added state, creating t252person_konto first when it
		/// is missing; firma_k is filled later by Save_t252person_konto_insert.
		/// </summary>
		public string InsertNewRow_t252person_konto(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename) {
			string s_errmessage = "OK";
			try {
				if (ds.Tables["t252person_konto"] == null) {
					this.t252person_konto_DataSet(ref ds);
				}
				DataRow dr_newrow = ds.Tables["t252person_konto"].NewRow();
				ds.Tables["t252person_konto"].Rows.Add(dr_newrow);
			} catch (cDBException et) {
				s_errmessage = et.JTMessage;
			} catch (Exception e) {
				s_errmessage = e.Message;
			}
			return s_errmessage;
		} // InsertNewRow_t252person_konto method

		public string Select_t168rcm_jobb_analysis {
			get { return sel_t168rcm_jobb_analysis; }
		} // Select_t168rcm_jobb_analysis property


		/// <summary>
		/// Builds a union query: the select held in sel_t168rcm_jobb_js followed by s_where, then a
		/// second select joining t168rcm_jobb to t24jobb_historikk on objectid, again followed by
		/// s_where. Because the second half already ends in a where clause, s_where must start with
		/// a connector such as and, and it must be valid for both halves. A null s_where is
		/// concatenated as empty text. The nulls and aliases give the second select its column
		/// list, since a union needs equal column counts in both halves, and union without all
		/// drops duplicate rows.
		/// </summary>
		public string Select_t168rcm_jobb_job(string s_where) {
			return sel_t168rcm_jobb_js + s_where +
				" union select distinct r.analyse_id as analyse_id, r.vedltilt_id as vedltilt_id, r.objectid as objectid, j.objid as objid, " +
					"j.navn as ovskrift, null as styringstype, j.plan_dato as forfdato, null s_forfdato, j.varighet as varighet, j.jobbspes_k as jobbspes_k, " +
					"null as tidant_forf, null as hvatid_forf, j.nedetid as nedetid, j.ned_enh as ned_enh, j.jobbkat_k as jobbkat_k, " +
					"j.utf_avd as utf_avd, j.arsak_k as arsak_k, j.omstendig_k as omstendighet, j.kategori kategori, status_k as status, systemstatus as systemstatus, " +
					"null as antall " +
					"from t168rcm_jobb r, t24jobb_historikk j where r.objectid = j.objectid" + s_where;
		} // Select_t168rcm_jobb_job method

		/// <summary>
		/// This removes one link, identified by analyse_id, vedltilt_id and objectid together.
		/// </summary>
		public void Set_t168rcm_jobb_DeleteCommand() {
			try {
				string s_cmd = "Delete from t168rcm_jobb where analyse_id = ? and vedltilt_id = ? and objectid = ?";
				this.activeconn.NewDeleteCommand(s_cmd);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int",0);
				this.activeconn.NewParameterOld("Delete", "vedltilt_id", "int",0);
				this.activeconn.NewParameterOld("Delete", "objectid", "int",0);
			} catch (Exception e) {
			}
		} // Set_t168rcm_jobb_DeleteCommand method

		/// <summary>
		/// Matching is on analyse_id and objectid only, so one execution removes the links for that
		/// job under every vedltilt_id of the analysis: a job linked under vedltilt_id 3 and 4
		/// loses both rows.
		/// </summary>
		public void Set_t168rcm_jobb_DeleteCommand_job() {
			try {
				string s_cmd = "Delete from t168rcm_jobb where analyse_id = ? and objectid = ?";
				this.activeconn.NewDeleteCommand(s_cmd);
				this.activeconn.NewParameterOld("Delete", "analyse_id", "int",0);
				this.activeconn.NewParameterOld("Delete", "objectid", "int",0);
			} catch (Exception e) {
			}
		} // Set_t168rcm_jobb_DeleteCommand_job method

		/// <summary>
		/// Three int markers; nothing here generates any of the values, so each row needs all three
		/// set before insertion.
		/// </summary>
		public void Set_t168rcm_jobb_InsertCommand() {
			try {
				string s_cmd = "Insert into t168rcm_jobb (analyse_id, vedltilt_id, objectid) values (?, ?, ?)";
				this.activeconn.NewInsertCommand(s_cmd);
				this.activeconn.NewParameter("Insert", "analyse_id", "int",0);
				this.activeconn.NewParameter("Insert", "vedltilt_id", "int",0);
				this.activeconn.NewParameter("Insert", "objectid", "int",0);
			} catch (Exception e) {
			}
		} // Set_t168rcm_jobb_InsertCommand method

		/// <summary>
		/// Every column is part of the key: the set list gets the three NewParameterNew
		/// registrations and the where clause gets the three NewParameterOld ones.
		/// </summary>
		public void Set_t168rcm_jobb_UpdateCommand() {
			try {
				string s_cmd = "Update t168rcm_jobb set analyse_id = ?, vedltilt_id= ?, objectid= ? where analyse_id = ? and vedltilt_id = ? and objectid = ?";
				this.activeconn.NewUpdateCommand(s_cmd);
				this.activeconn.NewParameterNew("Update", "analyse_id", "int",0);
				this.activeconn.NewParameterNew("Update", "vedltilt_id", "int",0);
				this.activeconn.NewParameterNew("Update", "objectid", "int",0);
				this.activeconn.NewParameterOld("Update", "analyse_id", "int",0);
				this.activeconn.NewParameterOld("Update", "vedltilt_id", "int",0);
				this.activeconn.NewParameterOld("Update", "objectid", "int",0);
			} catch (Exception e) {
			}
		} // Set_t168rcm_jobb_UpdateCommand method


	} // cRelTables class
} // WELDEBEX namespace
