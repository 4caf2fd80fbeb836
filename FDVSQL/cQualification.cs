/*
 * Loads the t226kurs rows and their linked t227person_kurs rows into one DataSet and writes edits
 * back to the database. CreateDataSet builds both tables and joins them on kurs_k and kategori.
 * GetData then fills the parent table before the child table. Save commits pending row edits and
 * handles updates, then inserts, then deletes. Each write first builds its parameterised command
 * on the shared activeconn and then hands the table to it. Child rows follow the parent for
 * updates and inserts and go before it for deletes.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;

namespace FDVSQL
{    
	public class cQualification : cObject 
	{
		/// <summary>
		/// Same eight columns, in the same order, as t226kurs_DataSet and the insert and update
		/// commands.
		/// </summary>
		public const string sel_t226kurs = "select kurs_k, kategori, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t226kurs";

		public cQualification(DatabaseHandler conn) 
		{
			// activeconn must be set before CreateDataSet, which passes it to cRelTables.
			activeconn = conn;
			CreateDataSet();
		}

		#region get/set properties
		
		public string Select_t226kurs
		{
			get
			{
				return sel_t226kurs;
			}
		}

		#endregion get/set properties

		#region private-methods

		#region Build SQL-strings
		private void Set_t226kurs_DeleteCommand() 
		{
			try
			{
				// Both keys bind through NewParameterOld, the call the update command uses for its
				// where clause, in the order of the two ? markers.
				string sSql = "delete from t226kurs where kurs_k = ? and kategori = ?";

				activeconn.NewDeleteCommand(sSql);
				activeconn.NewParameterOld("Delete", "kurs_k", "varchar2", 30);
				activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
			}
			catch(Exception)
			{
			}
		}
		
		private void Set_t226kurs_InsertCommand() 
		{
			try
			{
				// The ? markers are positional, so the NewParameter calls below must follow this
				// column order exactly.
				string sSql = "insert into t226kurs (kurs_k, kategori, beskrivelse_no, beskrivelse_en, beskrivelse_se, " + 
																	  "beskrivelse_de, beskrivelse_es, beskrivelse_fr) " +
																	  "values (?, ?, ?, ?, ?, ?, ?, ?)";

				activeconn.NewInsertCommand(sSql);
				activeconn.NewParameter("Insert", "kurs_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
			}
			catch(Exception)
			{
			}
		}

		private void Set_t226kurs_UpdateCommand() 
		{
			try
			{
				// Key columns may change. The first two parameters use NewParameterNew for the set
				// clause and the last two use NewParameterOld for the where clause. Changing
				// kurs_k from A to B runs set kurs_k = B ... where kurs_k = A.
				string sSql = "Update t226kurs set kurs_k = ?, kategori = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, " +
											 		  "beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where kurs_k = ? and kategori = ?";

				activeconn.NewUpdateCommand(sSql);
				activeconn.NewParameterNew("Update", "kurs_k", "varchar2", 30);
				activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameterOld("Update", "kurs_k", "varchar2", 30);
				activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
			}
			catch(Exception)
			{
			}
		}
		#endregion Build SQL-strings

		#region Tables in DataSet
		/// <summary>
		/// Every column is typed string. The table name comes from the caller, and CreateDataSet
		/// and Save both look the table up as "t226kurs".
		/// </summary>
		private void t226kurs_DataSet(ref DataSet ds_object, string s_tablename) 
		{
			try  
			{
				DataTable dt_table = new DataTable(s_tablename);
			
				dt_table.Columns.Add(new DataColumn("kurs_k", System.Type.GetType("System.String")));  
				dt_table.Columns.Add(new DataColumn("kategori", System.Type.GetType("System.String")));  
				dt_table.Columns.Add(new DataColumn("beskrivelse_no", System.Type.GetType("System.String"))); 
				dt_table.Columns.Add(new DataColumn("beskrivelse_en", System.Type.GetType("System.String"))); 
				dt_table.Columns.Add(new DataColumn("beskrivelse_se", System.Type.GetType("System.String"))); 
				dt_table.Columns.Add(new DataColumn("beskrivelse_de", System.Type.GetType("System.String"))); 
				dt_table.Columns.Add(new DataColumn("beskrivelse_es", System.Type.GetType("System.String"))); 
				dt_table.Columns.Add(new DataColumn("beskrivelse_fr", System.Type.GetType("System.String"))); 
			
				ds_object.Tables.Add(dt_table);	
			}
			catch(Exception) 
			{
			}
		}
		
		#endregion Tables in DataSet
		
		protected override void CreateDataSet()
		{
			try 
			{	
				ds_object = new DataSet();
				// The child table is added after the parent because the relation below needs both
				// tables in ds_object.
				t226kurs_DataSet(ref ds_object, "t226kurs");

				oRelTables = new cRelTables(activeconn);
				oRelTables.t227person_kurs_DataSet(ref ds_object);
				
				DataRelation relation;

				// Composite key: a child row belongs to a course only when both kurs_k and
				// kategori match.
				DataColumn[] parentColumns = { ds_object.Tables["t226kurs"].Columns["kurs_k"], 
											   ds_object.Tables["t226kurs"].Columns["kategori"] };

				DataColumn[] childColumns = { ds_object.Tables["t227person_kurs"].Columns["kurs_k"], 
											  ds_object.Tables["t227person_kurs"].Columns["kategori"] };

				// This DataRelation constructor also creates constraints, so the parent key
				// columns must be unique and every child row needs a matching parent.
				relation = new DataRelation("QUAL_PEOPLE", parentColumns, childColumns);
				ds_object.Relations.Add(relation);
			}
			catch (Exception) 
			{
				// After a failure ds_object is null, and Save then ends in its catch (Exception)
				// branch and returns that exception's message.
				ds_object = null;
			}
		}

		#endregion private-methods

		#region public-methods

		#region getdata
		public override void GetData(string s_nodecode) 
		{
			string s_message = "OK";

			try
			{
				// The parent table is filled first so the relation's key constraint can find
				// parent rows; a failed first query skips the second.
				s_message = activeconn.GetDataSet(ds_object, "t226kurs", sel_t226kurs);

				if (s_message != "OK") 
				{
					throw new DatabaseException(s_message);
				}

				s_message = activeconn.GetDataSet(ds_object, "t227person_kurs", "select firma_k, person_k, kurs_k, kategori, kurs_dato from t227person_kurs");
			
				if (s_message != "OK") 
				{
					throw new DatabaseException(s_message);
				}
			}
			catch (DatabaseException ex)
			{
				// Errors are shown to the user, not returned; the caller cannot tell that the load
				// failed.
				cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex) 
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}
		#endregion getdata

		#region save
		public override string Save()
		{
			string s_message = "OK";

			try 
			{
				DataTable dtable;				

				dtable = ds_object.Tables["t226kurs"];
				// A row still in edit mode reports Unchanged. EndEdit commits its proposed values,
				// turning it Modified so the HasChanges check below sees it.
				EndRowEdit(ref dtable, DataRowState.Unchanged);
				
				// Handle Updates
				if (ds_object.HasChanges(DataRowState.Modified)) 
				{
					dtable = ds_object.Tables["t226kurs"];
					EndRowEdit(ref dtable, DataRowState.Modified);
				
					// Parent rows are written first, then cRelTables writes the related
					// t227person_kurs changes.
					Set_t226kurs_UpdateCommand();

					s_message = activeconn.UpdateTable(dtable);
			
					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}
				
					oRelTables = new cRelTables(activeconn);
					s_message = oRelTables.Save_t227person_kurs_update(ref ds_object);

					if (s_message != "OK") 
					{
						throw new DatabaseException(s_message);
					}
				}
				
				// Handle Inserts
				if (ds_object.HasChanges(DataRowState.Added)) 
				{
					dtable = ds_object.Tables["t226kurs"]; 
					EndRowEdit(ref dtable, DataRowState.Added);
				
					Set_t226kurs_InsertCommand();

					s_message = activeconn.InsertIntoTable(dtable);

					if (s_message != "OK")
					{
						throw new DatabaseException(s_message);
					}

					oRelTables = new cRelTables(activeconn);
					s_message = oRelTables.Save_t227person_kurs_insert(ref ds_object);
						
					if (s_message != "OK") 
					{
						throw new DatabaseException(s_message);
					}
				}
			
				// Handle Deletions
				if (ds_object.HasChanges(DataRowState.Deleted)) 
				{
					// Deletes run in reverse order: t227person_kurs rows go first, so no child row
					// still points at a removed t226kurs key.
					oRelTables = new cRelTables(activeconn);
					s_message = oRelTables.Save_t227person_kurs_delete(ref ds_object);
							
					if (s_message != "OK") 
					{
						throw new DatabaseException(s_message);
					}

					dtable = ds_object.Tables["t226kurs"];
					Set_t226kurs_DeleteCommand();

					s_message = activeconn.DeleteFromTable(dtable);

					if (s_message != "OK") 
					{
						throw new DatabaseException(s_message);
					}
				}
			}
			catch (DatabaseException ex) 
			{
				// Any failed step stops the rest, and its message replaces "OK" as the return
				// value.
				s_message = ex.DatabaseMessage;
			}
			catch (Exception ex) 
			{
				s_message = ex.Message;
			}

			return s_message;
		}

		#endregion save

		/// <summary>
		/// Ends the edit only on rows whose RowState equals dr_state, leaving other rows untouched.
		/// </summary>
		private void EndRowEdit(ref DataTable dt, DataRowState dr_state) 
		{
			DataRow r;

			for (int x=0; x<dt.Rows.Count; x++) 
			{
				r = dt.Rows[x];			

				if (r.RowState == dr_state)
				{
					r.EndEdit();
				}
			}
		}

		#endregion public-methods
	}
}
