/*
 * Loads, edits and saves course rows (t226kurs) and their person links (t227person_kurs) in one
 * DataSet. The constructor builds the empty tables and their relation, GetData fills them, and
 * Save writes the pending changes back. Save handles updates, then inserts, then deletes. For each
 * step it first sets the matching command on the shared connection and then has cRelTables write
 * the linked rows. Results come back as text, with "OK" meaning success.
 */
using System;
using System.Data;
using JTDBConn;
using NordeNia;
using JTUserMessage;

namespace WELDEBEX
{
	public class cQualification:cObject
	{
		public const string sel_t226kurs = "select kurs_k, kategori, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t226kurs";


		/// <summary>
		/// Exposes the course select text, the same query GetData runs.
		/// </summary>
		public string Select_t226kurs
		{
			get{return sel_t226kurs;}
		}

		/// <summary>
		/// The connection is stored before CreateDataSet because that method passes activeconn to
		/// cRelTables.
		/// </summary>
		public cQualification(JTDBConn.cDBConn conn)
		{
			activeconn = conn;
			CreateDataSet();
		}

		/// <summary>
		/// The two parameters fill the two ? placeholders in order and match the key pair kurs_k
		/// plus kategori. Save calls this just before DeleteFromTable.
		/// </summary>
		private void Set_t226kurs_DeleteCommand()
		{
			try
			{
				string str_delete = "delete from t226kurs " 
					+ "where kurs_k = ? and kategori = ?";
				
				activeconn.NewDeleteCommand(str_delete);

				// Where fields
				activeconn.NewParameterOld("Delete", "kurs_k", "varchar2", 30);
				activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
				
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The eight parameters follow the order of the eight columns and ? placeholders, so
		/// reordering one side without the other would put values into the wrong columns.
		/// </summary>
		private void Set_t226kurs_InsertCommand()
		{
            try
            {
                string str_insert = "insert into t226kurs " 
                    + "(kurs_k, kategori, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) "
                    + "values "
                    + "(?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(str_insert);

                // Insert
                activeconn.NewParameter("Insert", "kurs_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
            }
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The statement has ten placeholders: eight set values, then the two key fields in the
		/// where clause. The key parameters are added twice, through NewParameterNew for the set
		/// part and through NewParameterOld for the where part, in placeholder order.
		/// </summary>
		private void Set_t226kurs_UpdateCommand()
		{
			try
			{
				string str_update = "Update t226kurs set "
                    + "kurs_k = ?, kategori = ?, " 
                    + "beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? "
					+ "where "
					+ "kurs_k = ? and kategori = ?";
				
				activeconn.NewUpdateCommand(str_update);

				// Update Set 
                activeconn.NewParameterNew("Update", "kurs_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);

				// Where fields
                activeconn.NewParameterOld("Update", "kurs_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
            }
			catch (System.Exception)
			{
			}
		}		

		/// <summary>
		/// Every column is a string, and the column names mirror the select list and insert column
		/// list, so loaded and saved rows share one layout.
		/// </summary>
		private void t226kurs_DataSet(ref DataSet ds_object, string s_tablename)
		{
            try
            {
                DataTable dt = new DataTable(s_tablename);

                dt.Columns.Add(new DataColumn("kurs_k", typeof(string)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));

                ds_object.Tables.Add(dt);
            }
            catch (System.Exception)
            {
            }
		}

		/// <summary>
		/// Builds the course table, has cRelTables add t227person_kurs, then links the two tables
		/// by the pair kurs_k plus kategori. A DataRelation made this way also creates a unique
		/// constraint on the parent pair and a foreign key on the child pair. Because of that, a
		/// person link whose pair has no course row is refused.
		/// </summary>
		protected override void CreateDataSet()
		{
			try
			{
				ds_object = new DataSet();
				
				t226kurs_DataSet(ref ds_object, "t226kurs");

				oRelTables = new cRelTables(activeconn);
				oRelTables.t227person_kurs_DataSet(ref ds_object);

				DataColumn[] aParentFields;
				DataColumn[] aChildFields;
				DataRelation parentchild_rel;
				
				// define relationship t226kurs - t227person_kurs (qual - people)
				aParentFields = new DataColumn[2];
				aParentFields[0] = ds_object.Tables["t226kurs"].Columns["kurs_k"];
                aParentFields[1] = ds_object.Tables["t226kurs"].Columns["kategori"];

				aChildFields = new DataColumn[2];
				aChildFields[0] = ds_object.Tables["t227person_kurs"].Columns["kurs_k"];
                aChildFields[1] = ds_object.Tables["t227person_kurs"].Columns["kategori"];

				parentchild_rel = new DataRelation("QUAL_PEOPLE", aParentFields, aChildFields);
				ds_object.Relations.Add(parentchild_rel);
			}
			catch(System.Exception)
			{
				// A failure leaves ds_object null instead of a partly built DataSet.
				ds_object = null;
			}
		}

		/// <summary>
		/// Courses are loaded before person links so that each child row's key pair already exists
		/// when the QUAL_PEOPLE foreign key checks it. Any result other than "OK" is raised as
		/// cDBException and shown to the user, and nothing is rethrown.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_msg = "OK";

			try
			{
                s_msg = activeconn.GetDataSet(ref ds_object, "t226kurs", sel_t226kurs);
                if (s_msg != "OK")
                {
                    cDBException err = new cDBException(s_msg);
                    throw (err);
                }

                s_msg = activeconn.GetDataSet(ref ds_object, "t227person_kurs", "select firma_k, person_k, kurs_k, kategori, kurs_dato from t227person_kurs");
                if (s_msg != "OK")
                {
                    cDBException err = new cDBException(s_msg);
                    throw (err);
                }
            }
			catch (cDBException JTdbException)
			{cUserMessage.ShowMessage(JTdbException.JTMessage);}
			catch (System.Exception systemException )
			{cUserMessage.ShowMessage(systemException.Message);}
		}

		public override string Save()
		{
			string s_msg = "OK";

			try
			{
				DataTable dt;

				dt = ds_object.Tables["t226kurs"];
				// Calling EndEdit on rows still marked Unchanged commits any pending edit and
				// turns the row into Modified, so the HasChanges check below sees it. For example,
				// a row with BeginEdit open and a new beskrivelse_en stays Unchanged until this
				// call, then becomes Modified.
				EndRowEdit(ref dt, DataRowState.Unchanged);
				
				if (ds_object.HasChanges(DataRowState.Modified))
				{
					dt = ds_object.Tables["t226kurs"];
					EndRowEdit(ref dt, DataRowState.Modified);

					Set_t226kurs_UpdateCommand();
					if ((s_msg = activeconn.UpdateTable(ref dt)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}

					//t227person_kurs
					oRelTables = new cRelTables(activeconn);
					
					if ((s_msg = oRelTables.Save_t227person_kurs_update(ref ds_object)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}
				}

				if (ds_object.HasChanges(DataRowState.Added))
				{
					dt = ds_object.Tables["t226kurs"];
					EndRowEdit(ref dt, DataRowState.Added);

					Set_t226kurs_InsertCommand();
					if ((s_msg = activeconn.InsertIntoTable(ref dt)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}

					//T227person_kurs
					oRelTables = new cRelTables(activeconn);
					
					// Inserts go parent first: course rows are written before the new person links
					// that refer to them.
					if ((s_msg = oRelTables.Save_t227person_kurs_insert(ref ds_object)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}
				}

				if (ds_object.HasChanges(DataRowState.Deleted))
				{
					// RelTables t227person_kurs
					oRelTables = new cRelTables(activeconn);
					
					// Deletes go the other way: person links are removed before the course rows
					// they point to.
					if ((s_msg = oRelTables.Save_t227person_kurs_delete(ref ds_object)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}

					dt = ds_object.Tables["t226kurs"];
				
					Set_t226kurs_DeleteCommand();
				
					if ((s_msg = activeconn.DeleteFromTable(ref dt)) != "OK") 
					{
						cDBException err = new cDBException(s_msg);
						throw err;
					}
				}
			}
			catch (cDBException DBerr)
			{s_msg = DBerr.JTMessage;}
			catch (System.Exception err)
			{s_msg = err.Message;}
			finally
			{}
	
			// Returns "OK" or the first error text, and the remaining steps are skipped once one
			// fails.
			return s_msg;
		}

		/// <summary>
		/// Calls EndEdit on each row whose state equals dr_state and leaves rows in any other state
		/// alone.
		/// </summary>
		private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
		{
			DataRow drow;
		
			for(int count=0; count < dt.Rows.Count; count++)
			{
				drow = dt.Rows[count];

				if (drow.RowState == dr_state)
				{
					if (dr_state == DataRowState.Added)
					{
					}
					drow.EndEdit();
				}
			}
		}
	}
}
