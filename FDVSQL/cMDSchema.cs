/*
 * Loads, creates and saves rows of the t253skjema table together with their t254skjemaknapper
 * child rows, holding both in one DataSet linked by a relation on skjemaid. The constructors set
 * the connection and build the empty tables, and the second constructor also fills them. NewObject
 * adds a row that already carries a sequence id. Save then writes modified, added and deleted rows
 * in that order and returns "OK" or the error text. Each SQL command is registered on the
 * connection just before the write that uses it.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL 
{
	public class cMDSchema : cObject
	{
		//Data objects
		private DataRow schemarow;
		/// <summary>
		/// Table reference taken from ds_object in NewObject; schemarow is the last row created
		/// there.
		/// </summary>
		private DataTable dtschema;
		private DataRow originalRow;

		//Select statement

		public const string sel_t253skjema =	"select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, " +
			"beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid " +
			"from t253skjema";

		/// <summary>
		/// Exposes the same select text as the constant: every column of every row, with no where
		/// clause.
		/// </summary>
		public string Select_t253skjema
		{
			get
			{
				return sel_t253skjema;
			}
		}

		public cMDSchema(DatabaseHandler conn)
		{
			activeconn = conn;
			CreateDataSet();
		}

		/// <summary>
		/// Builds the empty DataSet first, because GetData fills tables that must already exist by
		/// name.
		/// </summary>
		public cMDSchema(DatabaseHandler conn, string s_objectid)
		{
			activeconn = conn;
			CreateDataSet();
			GetData(s_objectid);
		}
		/// <summary>
		/// The single marker is bound through NewParameterOld, the same call the update uses for
		/// its where clause.
		/// </summary>
		private void Set_t253skjema_DeleteCommand()
		{
			try 
			{
				string s = "delete from t253skjema where skjemaid = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Positional ? markers are matched by order, so the parameters follow the column list
		/// exactly. A column added or moved needs the same change here, in the SQL text and in
		/// t253skjema_DataSet.
		/// </summary>
		private void Set_t253skjema_InsertCommand()
		{
			try 
			{
				String s = "insert into t253skjema (skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, " +
					"beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid) values " +
					"(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert", "skjemaid", "int", 0);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "hoyde", "double", 0);
				activeconn.NewParameter("Insert", "bredde", "double", 0);
				activeconn.NewParameter("Insert", "bilde", "varchar2", 1000);
				activeconn.NewParameter("Insert", "strekk_bilde", "varchar2", 1);
				activeconn.NewParameter("Insert", "objid", "int", 0);
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// Thirteen markers: twelve set values plus the where key. The first skjemaid goes through
		/// NewParameterNew and the last through NewParameterOld.
		/// </summary>
		private void Set_t253skjema_UpdateCommand()
		{
			try
			{
				String s = "Update t253skjema set skjemaid = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, hoyde = ?, bredde = ?, bilde = ?, strekk_bilde = ?, objid = ? "+
					         "where skjemaid = ?";
				activeconn.NewUpdateCommand(s);
				activeconn.NewParameterNew("Update", "skjemaid", "int", 0);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "hoyde", "double", 0);
				activeconn.NewParameter("Update", "bredde", "double", 0);
				activeconn.NewParameter("Update", "bilde", "varchar2", 1000);
				activeconn.NewParameter("Update", "strekk_bilde", "varchar2", 1);
				activeconn.NewParameter("Update", "objid", "int", 0);
				activeconn.NewParameterOld("Update", "skjemaid", "int", 0);
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// Column names match the select list so the loaded data lands in these columns. A failure
		/// is swallowed, leaving the table absent, and later lookups by its name return null.
		/// </summary>
		private void t253skjema_DataSet(ref DataSet ds_object , string s_tablename)
		{
			try
			{
				DataTable DT = new DataTable(s_tablename);

				DT.Columns.Add(new DataColumn( "skjemaid", typeof (Int32)));
				DT.Columns.Add(new DataColumn( "beskrivelse_no", typeof (String)));
				DT.Columns.Add(new DataColumn( "beskrivelse_en", typeof (String)));
				DT.Columns.Add(new DataColumn( "beskrivelse_se", typeof (String)));
				DT.Columns.Add(new DataColumn( "beskrivelse_de", typeof (String)));
				DT.Columns.Add(new DataColumn( "beskrivelse_es", typeof (String)));
				DT.Columns.Add(new DataColumn( "beskrivelse_fr", typeof (String)));
				DT.Columns.Add(new DataColumn( "hoyde", typeof (float)));
				DT.Columns.Add(new DataColumn( "bredde", typeof (float)));
				DT.Columns.Add(new DataColumn( "bilde", typeof (String)));
				DT.Columns.Add(new DataColumn( "strekk_bilde", typeof (String)));
				DT.Columns.Add(new DataColumn( "objid", typeof (Int32)));
				ds_object.Tables.Add(DT);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Adds relation SKJEMA_BTN_DET from t253skjema.skjemaid (parent) to
		/// t254skjemaknapper.skjemaid (child). With default constraints, ADO.NET then expects each
		/// child skjemaid to exist among the parent rows.
		/// </summary>
		protected override void CreateDataSet()
		{
			try
			{
				ds_object = new DataSet();
				t253skjema_DataSet(ref ds_object, "t253skjema");
				oRelTables = new cRelTables(activeconn);
				oRelTables.t254skjemaknapper_DataSet(ref ds_object);
				DataColumn[] parentcolumn = {ds_object.Tables["t253skjema"].Columns["skjemaid"]};
				DataColumn[] childcolumn = {ds_object.Tables["t254skjemaknapper"].Columns["skjemaid"]};
				DataRelation relation = new DataRelation("SKJEMA_BTN_DET",parentcolumn, childcolumn);

				ds_object.Relations.Add(relation);
			}
			catch (Exception) 
			{
				// On any failure the DataSet is dropped, so later calls fail and report the error
				// through their own catch blocks.
				ds_object = null;
			}
		}

		public override void GetData(string s_nodecode)
		{
			string s = "OK";
			
			try
			{
				// The parent table is filled before the child table, matching the direction of the
				// relation.
				s = activeconn.GetDataSet(ds_object, "t253skjema", sel_t253skjema);
				if (s != "OK")
				{
					throw new DatabaseException(s);
				}

				s = activeconn.GetDataSet(ds_object, "t254skjemaknapper", oRelTables.Select_t254skjemaknapper);
				if (s != "OK")
				{
					throw new DatabaseException(s);
				}
			}
			catch (DatabaseException err)
			{
				// Errors are shown to the user and not returned, so callers cannot tell whether
				// loading succeeded.
				cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			catch (Exception err)
			{
				cUserMessage.ShowMessage(err.Message);
			}
		}

		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			Int32 i_skjemaid = 0;
			string s = "OK";
			
			try
			{
				// The id is reserved from the MDSKJEMA sequence before the row exists, so the row
				// already has its key when Save inserts it.
				s = activeconn.NextSequenceId(ref i_skjemaid, "MDSKJEMA");
				if (s != "OK")
				{
					throw new DatabaseException(s);
				}
				dtschema = ds_object.Tables["t253skjema"];
				schemarow = dtschema.NewRow();
				schemarow["skjemaid"] = i_skjemaid;
				ds_object.Tables["t253skjema"].Rows.Add(schemarow);
				// Keeps the new key as text; for example, sequence value 42 becomes "42".
				sobjectid = i_skjemaid.ToString();
			}
			catch (DatabaseException err)
			{
				cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			catch (Exception err)
			{
				cUserMessage.ExceptionHandling(err);
			}
		}

		#region Update-Save-Delete

		/// <summary>
		/// Matching is by string, so "7" matches skjemaid 7 but "07" does not. Each cleared row
		/// becomes Modified and is written by the next Save.
		/// </summary>
		public string UpdateEquipID(string sSkjemaid)
		{
			string s = "OK";
			
			try
			{
				foreach (DataTable dtab in ds_object.Tables)
				{
					if (dtab.TableName.ToUpper() == "T253SKJEMA")
					{
						foreach (DataRow drow in dtab.Rows)
						{
							if (drow["skjemaid"].ToString() == sSkjemaid)
							{
								drow["objid"] = DBNull.Value;
							}
						}
					}
				}
			}
			catch (DatabaseException err)
			{
				s = err.DatabaseMessage;
			}
			catch (Exception err)
			{
				s = err.Message;
			}
			return s;
		}

		/// <summary>
		/// Each step throws on the first non-"OK" result, which skips the remaining steps. Writes
		/// already sent are not undone, and the returned string is "OK" or the first error.
		/// </summary>
		public override string Save()
		{
			string s = "OK";
			
			try
			{
				DataRow drow;
				DataTable dtab;
				// HasChanges checks the whole DataSet, so a change only in a child row also runs
				// the parent update, which then has no modified parent rows to write.
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					dtab = ds_object.Tables["t253skjema"];
					Set_t253skjema_UpdateCommand();
					s = activeconn.UpdateTable(dtab);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}

					oRelTables = new cRelTables(activeconn);
					s = oRelTables.Save_t254skjemaknapper_update(ref ds_object);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}
				}

				if (ds_object.HasChanges(DataRowState.Added)) 
				{
					dtab = ds_object.Tables["t253skjema"];
					for (int r=0; r<dtab.Rows.Count; r++) 
					{
						drow = dtab.Rows[r];
						if (drow.RowState == DataRowState.Added) 
						{
							// A missing skjemaid reads as an empty string, so rows added outside
							// NewObject get their id here, while rows from NewObject keep theirs.
							if (drow["skjemaid"].ToString().Length == 0)
							{
								Int32 i_skjemaid = 0;
								s = activeconn.NextSequenceId(ref i_skjemaid, "MDSKJEMA");
								if (s != "OK")
								{
									throw new DatabaseException(s);
								}
								drow["skjemaid"] = i_skjemaid;
							}
							// Commits any pending edit so the insert sees the final values.
							drow.EndEdit();
						}
					}
					// Parents are inserted before children, so each child row refers to a parent
					// that has already been written.
					Set_t253skjema_InsertCommand();
					s = activeconn.InsertIntoTable(dtab);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}

					oRelTables = new cRelTables(activeconn);
					s = oRelTables.Save_t254skjemaknapper_insert(ref ds_object);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}
				}

				if (ds_object.HasChanges(DataRowState.Deleted)) 
				{
					// Child rows are deleted before their parent, the reverse of the insert order,
					// so no child refers to a removed schema.
					oRelTables = new cRelTables(activeconn);
					s = oRelTables.Save_t254skjemaknapper_delete(ref ds_object);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}

					dtab = ds_object.Tables["t253skjema"];
					Set_t253skjema_DeleteCommand();
					s = activeconn.DeleteFromTable(dtab);
					if (s != "OK")
					{
						throw new DatabaseException(s);
					}
				}
			}
			catch (DatabaseException err)
			{
				s = err.DatabaseMessage;
			}
			catch (Exception err)
			{
				s = err.Message;
			}			
			return s;
		}
		#endregion

		#region EndRowEdit
		/// <summary>
		/// Calls EndEdit on each row whose RowState equals dr_state, the same loop Save runs inline
		/// for added rows.
		/// </summary>
		private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
		{
			DataRow drow;
			for (int r=0; r<dt.Rows.Count; r++) 
			{
				drow = dt.Rows[r];
				if (drow.RowState == dr_state) 
				{
					drow.EndEdit();
				}
			}
		}
		#endregion
	}
}
