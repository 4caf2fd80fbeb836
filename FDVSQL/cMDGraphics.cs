/*
 * Loads and creates records of table t253skjema together with their rows from t254skjemaknapper,
 * holding both in one DataSet linked by skjemaid. The constructor stores the connection and then
 * builds the DataSet, so GetData and NewObject find both tables and the relation already in place.
 * GetData fills both tables for one numeric skjemaid, while NewObject draws a fresh id from a
 * sequence and appends an empty parent row. Helper calls report failure as a result string other
 * than "OK"; these become exceptions that are shown to the user instead of being rethrown.
 */
using System;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using System.Data;

namespace FDVSQL
{
	public class cMDGraphics : cObject
	{
		
		/// <summary>
		/// schemarow and dtschema keep the row and table last touched by NewObject.
		/// </summary>
		DataRow schemarow;
		DataTable dtschema;
		DataRow originalRow;
		
		/// <summary>
		/// The column list and its order match the columns built in t253skjema_DataSet. There is no
		/// where clause here because GetData appends its own.
		/// </summary>
		public const string sel_t253skjema = "select skjemaid, " +
			  				 "beskrivelse_no, " +
			  				 "beskrivelse_en, " +
			  				 "beskrivelse_se, " +
			  				 "beskrivelse_de, " +
			  				 "beskrivelse_es, " +
			  				 "beskrivelse_fr, " +
			  				 "hoyde, " +
			  				 "bredde, " +
			  				 "bilde, " +
				  			 "strekk_bilde, " +
				  			 "objid " +
			     "from t253skjema";

		public string Select_t253skjema
		{
			get
			{
				return sel_t253skjema;
			}
		}

		
		//Constructor creates the dataset
		public cMDGraphics(DatabaseHandler conn) 
		{
			// This must be set before CreateDataSet, because that method passes activeconn on to
			// cRelTables.
			activeconn = conn;
			CreateDataSet();
		}
		
		//Sets the delete command
		private void Set_t253skjema_DeleteCommand()
		{
			try
			{
				string stsql = "delete from t253skjema where skjemaid = ?";
				activeconn.NewDeleteCommand(stsql);
				// The single positional parameter fills the one "?" in the where clause.
				activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
			}
			catch (Exception er)
			{
				
			}
		}
		
		//Set the insert command
		private void Set_t253skjema_InsertCommand()
		{
			try
			{
				// The twelve "?" placeholders are positional, so the parameters below must be
				// added in exactly this column order.
				string stsql = "insert into t253skjema (skjemaid, " +
					       			     "beskrivelse_no, " +
					       			     "beskrivelse_en, " +
					       			     "beskrivelse_se, " +
					       			     "beskrivelse_de, " +
					       			     "beskrivelse_es, " +
					       			     "beskrivelse_fr, " +
					       			     "hoyde, " +
					       			     "bredde, " +
					       			     "bilde, " +
					       			     "strekk_bilde, " +
					       			     "objid) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(stsql);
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
			catch (Exception er)
			{
				
			}
		}
		
		//Set the update command
		private void Set_t253skjema_UpdateCommand()
		{
			try
			{
				// There are thirteen placeholders: twelve set values and then the skjemaid in the
				// where clause.
				string stsql = "Update t253skjema set skjemaid = ?, " +
					       			     "beskrivelse_no = ?, " +
					       			     "beskrivelse_en = ?, " +
					       			     "beskrivelse_se = ?, " +
					       			     "beskrivelse_de = ?, " +
					       			     "beskrivelse_es = ?, " +
					       			     "beskrivelse_fr = ?, " +
					       			     "hoyde = ?, " +
					       			     "bredde = ?, " +
					       			     "bilde = ?, " +
					       			     "strekk_bilde = ?, " +
					       			     "objid = ? " +
					"where skjemaid = ?";
				activeconn.NewUpdateCommand(stsql);
				// This first parameter fills "skjemaid = ?" in the set list.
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
				// Added last so that it lands on the final "?", the one in the where clause.
				activeconn.NewParameterOld("Update", "skjemaid", "int", 0);
				
			}
			catch (Exception er)
			{
				
			}
		}

		//Create the DataSet
		private void t253skjema_DataSet(ref DataSet ds_object, string s_tablename)
		{
			//Create the table in the dataset
			try
			{
				// Column names match the select list of sel_t253skjema, so the fetched fields line
				// up with these columns.
				DataTable dtb_organize = new DataTable(s_tablename);
				dtb_organize.Columns.Add(new System.Data.DataColumn("skjemaid", typeof(int)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_no", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_en", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_se", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_de", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_es", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("beskrivelse_fr", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("hoyde", typeof(float)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("bredde", typeof(float)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("bilde", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("strekk_bilde", typeof(string)));
				dtb_organize.Columns.Add(new System.Data.DataColumn("objid", typeof(int)));
				ds_object.Tables.Add(dtb_organize);
			}
			catch (Exception er)
			{
				
			}

		}

		
		protected override void CreateDataSet()
		{
			//Create the DataSet and Add the tables to the DataSet
			try
			{
				ds_object = new DataSet();
				//Add the tables to the DataSet
				t253skjema_DataSet(ref ds_object, "t253skjema");

				//Create the relationtables
				oRelTables = new cRelTables(activeconn);
				// The child table must exist before the relation is built, because its skjemaid
				// column is looked up by table name just below.
				oRelTables.t254skjemaknapper_DataSet(ref ds_object);
				
				//Create the datarelation between t253skjema and t254skjemaknapper
				DataColumn[] parentCol = new DataColumn[1];
				DataColumn[] childCol = new DataColumn[1];
				parentCol[0] = ds_object.Tables["t253skjema"].Columns["skjemaid"];
				childCol[0] = ds_object.Tables["t254skjemaknapper"].Columns["skjemaid"];
				// By default, a DataRelation built this way also adds a unique constraint on the
				// parent skjemaid and a foreign-key constraint on the child. As a result,
				// duplicate form ids are rejected, and child rows must have a parent row.
				DataRelation dtbRelation = new DataRelation("SKJEMA_BTN_DET", parentCol, childCol);
				ds_object.Relations.Add(dtbRelation);
			
			}
			
			
			catch (Exception er)
			{
				// After a failure ds_object is null. Later calls to GetData or NewObject then fail
				// inside their general catch blocks and show a message.
				ds_object = null;
			}
		}

		//Get the data and put it into the datasets
		public override void GetData(string s_nodecode)
		{
			string res = "OK";
			int i_code;
			try
			{
				// For example, "12" becomes 12, while "abc" or an empty string raises
				// ArgumentException, which the last catch shows. Because the id is parsed first,
				// only integer text is concatenated into the SQL.
				if (!int.TryParse(s_nodecode, out i_code))
				{
					throw new ArgumentException("Invalid skjemaid: " + s_nodecode);
				}

				//Get the data

				res = activeconn.GetDataSet(ds_object, "t253skjema", Select_t253skjema + " where skjemaid = " + i_code.ToString());
 				
				// GetDataSet returns "OK" on success; any other string is treated as the error
				// text.
				if (res != "OK")
				{
					throw new DatabaseException(res);
				}

				// The child rows are loaded after the parent so that the foreign-key constraint of
				// the relation finds their parent row. Both queries use the same id.
				res = activeconn.GetDataSet(ds_object, "t254skjemaknapper", oRelTables.Select_t254skjemaknapper + " where skjemaid = " +
							    i_code.ToString());
				if (res != "OK")
				{
					throw new DatabaseException(res);
				}
			}

			catch (DatabaseException err)
			{
				// Database failures show their own message text, while any other exception shows
				// its Message.
				FDVUserMessage.cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			catch (Exception er)
			{
				FDVUserMessage.cUserMessage.ShowMessage(er.Message);
			}
		}

		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int i_new_id = 0;
			string res = "OK";
			try
			{
				//Fetch next sequenceid
				res = activeconn.NextSequenceId(ref i_new_id, "MDSKJEMA");
				// NextSequenceId writes the id into i_new_id through ref, so the id is only valid
				// when the result is "OK".
				if (res != "OK")
				{
					throw new DatabaseException(res);
				}
				
				dtschema = ds_object.Tables["t253skjema"];
				schemarow = dtschema.NewRow();
				schemarow["skjemaid"] = i_new_id;
				// The new row enters the table in the Added state with every column except
				// skjemaid left as DBNull. A duplicate id would break the unique constraint of the
				// relation.
				ds_object.Tables["t253skjema"].Rows.Add(schemarow);
				// The id is stored as a string, the same form GetData parses.
				this.sobjectid = i_new_id.ToString();
			}
			catch (DatabaseException err)
			{
				FDVUserMessage.cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			catch (Exception er)
			{
				// Unlike GetData, unexpected errors here go to ExceptionHandling rather than a
				// plain message.
				FDVUserMessage.cUserMessage.ExceptionHandling(er);
			}
		}
		
		public override string Save()
		{
			string res = "OK";
			return res;
		}
		

		/// <summary>
		/// Calls EndEdit on each row whose RowState equals dr_state, for example Modified, so that
		/// pending edits on just those rows are committed to their current values.
		/// </summary>
		private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
		{
			int i;
			DataRow dr;
			for (i = 0; i < dt.Rows.Count; i++)
			{
				dr = dt.Rows[i];
				if (dr.RowState == dr_state)
				{
					dr.EndEdit();
				}
			}
		}
	}
}
