/*
 * Stores rows of t183bilag_kopi, each linking an objectid to a person_k and a firma_k. All three
 * columns together identify a row, so deletes and updates match on all of them. Callers add rows
 * with InsertNewRow_t183bilag_kopi and write them through the Save methods. Each Save method sets
 * up its command on activeconn just before handing it the table, and returns "OK" or an error
 * message.
 */
using System;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;

namespace FDVSQL
{
	/// <summary>
	///   <para>
	///     Holds methods to create, manage insert/updates/deletes for t183bilag_kopi
	///   </para>
	/// </summary>
	public partial class cRelTables : IDisposable
	{

		public string Select_t183bilag_kopi
		{
			get
			{
				return sel_t183bilag_kopi;
			}
		}
		#region Method Set_t183bilag_kopi_DeleteCommand()
		public void Set_t183bilag_kopi_DeleteCommand()
		{
			try
			{
                // With no separate key column, a row is identified by all three values, so
                // identical rows would all match.
                string sDel_str = "Delete from t183bilag_kopi where objectid = ? and person_k = ? and firma_k = ?";

				activeconn.NewDeleteCommand( sDel_str);

                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "person_k", "varchar2", 10);
                activeconn.NewParameter("Delete", "firma_k", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method Set_t183bilag_kopi_InsertCommand()
		public void Set_t183bilag_kopi_InsertCommand()
		{
			try
			{
                string sIns_str = "insert into t183bilag_kopi (objectid, person_k, firma_k) values (?, ?, ?)";
				activeconn.NewInsertCommand(sIns_str);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method Set_t183bilag_kopi_UpdateCommand()

		public void Set_t183bilag_kopi_UpdateCommand()
		{
			try
			{
                // The three NewParameterNew values fill the set clause and the three
                // NewParameterOld values fill the where clause, in that order.
                string s_upd_str = "Update t183bilag_kopi set objectid = ?, person_k = ?, firma_k = ? where objectid = ? and person_k = ? and firma_k = ?";
				activeconn.NewUpdateCommand(s_upd_str);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method t183bilag_kopi_DataSet()
		/// <summary>
		/// Creates the three-column table. Any exception, such as a table of that name already
		/// being present, is ignored.
		/// </summary>
		public void t183bilag_kopi_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				DataTable tbl_object_new = new DataTable( "t183bilag_kopi" );
				tbl_object_new.Columns.Add( new DataColumn(  "objectid", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "person_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "firma_k", Type.GetType( "System.String" ) ) );
				ds_object.Tables.Add( tbl_object_new );
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method InsertNewRow_t183bilag_kopi()
		/// <summary>
		/// Creates the table if the DataSet lacks it, then appends a row holding only objectid.
		/// person_k and firma_k are left for the caller to fill.
		/// </summary>
		internal string InsertNewRow_t183bilag_kopi(ref System.Data.DataSet ds, string s_obj)
		{
			// This method creates a new row of data , and inserts it at the end of the dataset passed in
			string s_time_out = "OK";
			try
			{
				if (ds.Tables["t183bilag_kopi"] == null)
				{
					t183bilag_kopi_DataSet(ref ds);
				}
				DataRow d_row = ds.Tables["t183bilag_kopi"].NewRow();
				d_row["objectid"] = s_obj;
				ds.Tables["t183bilag_kopi"].Rows.Add(d_row);
			}
			catch(DatabaseException e_err)
			{
				s_time_out = e_err.DatabaseMessage;
			}
			catch(Exception e_err)
			{
				s_time_out = e_err.Message;
			}
			return s_time_out;
		}
		#endregion
		#region Method Save_t183bilag_kopi_delete()
		/// <summary>
		/// Deletes through the three-column match. If the table is missing, the method returns
		/// "OK".
		/// </summary>
		internal string Save_t183bilag_kopi_delete(ref System.Data.DataSet ds)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_del = ds.Tables["t183bilag_kopi"];
				if (f_data_del != null)
				{
					Set_t183bilag_kopi_DeleteCommand();
					s_time_out = activeconn.DeleteFromTable(f_data_del);
				}
			}
			catch(DatabaseException e_err)
			{
				s_time_out = e_err.DatabaseMessage;
			}
			catch(Exception e_err)
			{
				s_time_out = e_err.Message;
			}
			return s_time_out;
		}
		#endregion
		#region Method Save_t183bilag_kopi_update()
		/// <summary>
		/// Calls EndEdit on each Modified row, then writes the table. A non-OK result is raised as
		/// a DatabaseException and comes back as its DatabaseMessage.
		/// </summary>
		internal string Save_t183bilag_kopi_update(ref System.Data.DataSet ds)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_upd=  ds.Tables["t183bilag_kopi"];
				if (f_data_upd != null)
				{
					System.Data.DataRow f_row;
					for (int i_row = 0; i_row < f_data_upd.Rows.Count; i_row++)
					{
						f_row = f_data_upd.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Modified)
						{
							f_row.EndEdit();
						}
					}

					Set_t183bilag_kopi_UpdateCommand();
					s_time_out = activeconn.UpdateTable(f_data_upd);
					if (s_time_out != "OK")
					{
						DatabaseException ex = new DatabaseException(s_time_out); throw ex;
					}
				}
			}
			catch(DatabaseException e_err)
			{
				s_time_out = e_err.DatabaseMessage;
			}
			catch(Exception e_err)
			{
				s_time_out = e_err.Message;
			}
			return s_time_out;
		}
		#endregion
		#region Method Save_t183bilag_kopi_insert()
		/// <summary>
		/// Calls EndEdit on the Added rows and inserts the table. No values are filled in here.
		/// </summary>
		internal string Save_t183bilag_kopi_insert(ref System.Data.DataSet ds)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_ins=ds.Tables["t183bilag_kopi"];
				if (f_data_ins != null)
				{
					System.Data.DataRow f_row;
					for (int i_row = 0; i_row < f_data_ins.Rows.Count; i_row++)
					{
						f_row = f_data_ins.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Added)
						{
							f_row.EndEdit();
						}
					}

					Set_t183bilag_kopi_InsertCommand();
					s_time_out = activeconn.InsertIntoTable(f_data_ins);
				}
			}
			catch(DatabaseException e_err)
			{
				s_time_out = e_err.DatabaseMessage;
			}
			catch(Exception e_err)
			{
				s_time_out = e_err.Message;
			}
			return s_time_out;
		}
		#endregion


	}
}
