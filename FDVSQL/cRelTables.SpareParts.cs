/*
 * Handles the rows of t45reserve_del. It exposes the table's select statement, builds the
 * in-memory table, and saves inserts, updates and deletes through the shared activeconn. The
 * insert and update Save methods first stamp the rows they are about to send, then set up the
 * matching command on activeconn, then hand it the whole table. A timestamp column, named by
 * cStartData.timestampfieldname, guards against conflicting changes. Inserts and updates write a
 * new cFunctions.JTTicks value into it, and updates and deletes only match a row whose stored
 * timestamp equals the one sent in the where clause. Save methods return "OK" or an error message
 * instead of throwing.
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
	///     Holds methods to create, manage insert/updates/deletes for t45reserve_del
	///   </para>
	/// </summary>
	public partial class cRelTables : IDisposable
	{

		/// <summary>
		/// Static accessor for sel_t45reserve_del, shared by all instances.
		/// </summary>
		public static string Select_t45reserve_del
		{
			get
			{
				return sel_t45reserve_del;
			}
		}
		#region Method Set_t45reserve_del_DeleteCommand()
		/// <summary>
		/// The where clause needs both the key and the timestamp, so a row whose stored timestamp
		/// has changed since it was read is not deleted.
		/// </summary>
		public void Set_t45reserve_del_DeleteCommand()
		{
			try
			{
                string sDel_str = "Delete from t45reserve_del where resdel_k = ? and " + cStartData.timestampfieldname + " = ?";

				activeconn.NewDeleteCommand( sDel_str);

                // These parameters must stay in the order of the two placeholders. Any exception
                // while building the command is caught and ignored, and the method returns
                // normally.
                activeconn.NewParameterOld("Delete", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method Set_t45reserve_del_InsertCommand()
		/// <summary>
		/// Builds the insert for all 39 columns, with the timestamp column last.
		/// </summary>
		public void Set_t45reserve_del_InsertCommand()
		{
			try
			{
                string sIns_str = "insert into t45reserve_del (resdel_k, navn, status, statusdato, kritikalitet, lev_k, kategori, lang_beskrivelse, " +
					"altlev, utstyr_k, fabrikat, type_bet, serienr, enhet, pris, valuta_k, prisdato, levtid, alt_k, sertifikat, " +
					"vdlhold_k, tegnnr, vekt, fabrikat_nr, modell_nr, lager_k, inst_k, tek_data, elnummer1, elnummer2, elnummer3, " +
					"merknad, pos_nr, holdbarhet, opprettet_av, opprettet_dato, endret_av, endret_dato, " + cStartData.timestampfieldname + ") values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// There is one parameter per placeholder, added in the column order of the
				// statement. Adding, removing or moving a column means changing the column list,
				// the placeholders and this list together.
				activeconn.NewInsertCommand(sIns_str);
                activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "statusdato", "date", 70);
                activeconn.NewParameter("Insert", "kritikalitet", "varchar2", 30);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 255);
                activeconn.NewParameter("Insert", "lang_beskrivelse", "varchar2", 4000);
                activeconn.NewParameter("Insert", "altlev", "varchar2", 500);
                activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "fabrikat", "varchar2", 255);
                activeconn.NewParameter("Insert", "type_bet", "varchar2", 255);
                activeconn.NewParameter("Insert", "serienr", "varchar2", 255);
                activeconn.NewParameter("Insert", "enhet", "varchar2", 30);
                activeconn.NewParameter("Insert", "pris", "double", 0);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "prisdato", "date", 70);
                activeconn.NewParameter("Insert", "levtid", "int", 0);
                activeconn.NewParameter("Insert", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "sertifikat", "varchar2", 60);
                activeconn.NewParameter("Insert", "vdlhold_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "tegnnr", "varchar2", 30);
                activeconn.NewParameter("Insert", "vekt", "double", 0);
                activeconn.NewParameter("Insert", "fabrikat_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "modell_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "lager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "tek_data", "varchar2", 2000);
                activeconn.NewParameter("Insert", "elnummer1", "varchar2", 2);
                activeconn.NewParameter("Insert", "elnummer2", "varchar2", 3);
                activeconn.NewParameter("Insert", "elnummer3", "varchar2", 2);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "pos_nr", "varchar2", 255);
                activeconn.NewParameter("Insert", "holdbarhet", "varchar2", 255);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                // The timestamp parameter goes last, matching the last column in the statement.
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method Set_t45reserve_del_UpdateCommand()

		/// <summary>
		/// Rewrites every column, key included, and matches on the key and timestamp. If the stored
		/// timestamp no longer equals the one bound there, the update matches no row.
		/// </summary>
		public void Set_t45reserve_del_UpdateCommand()
		{
			try
			{
                string s_upd_str = "Update t45reserve_del set resdel_k = ?, navn = ?, status = ?, statusdato = ?, kritikalitet = ?, lev_k = ?, kategori = ?, lang_beskrivelse = ?, " +
					"altlev = ?, utstyr_k = ?, fabrikat = ?, type_bet = ?, serienr = ?, enhet = ?, pris = ?, valuta_k = ?, prisdato = ?, levtid = ?, alt_k = ?, " +
					"sertifikat = ?, vdlhold_k = ?, tegnnr = ?, vekt = ?, fabrikat_nr = ?, modell_nr = ?, lager_k = ?, inst_k = ?, tek_data = ?, elnummer1 = ?, " +
					"elnummer2 = ?, elnummer3 = ?, merknad = ?, pos_nr = ?, holdbarhet = ?, opprettet_av = ?, opprettet_dato = ?, endret_av = ?, endret_dato = ?, " + 
					cStartData.timestampfieldname + " = ? where resdel_k = ? and " + cStartData.timestampfieldname + " = ?";
				activeconn.NewUpdateCommand(s_upd_str);
                // The 39 set-clause parameters come first, in statement order. resdel_k and the
                // timestamp are added with NewParameterNew and the rest with NewParameter.
                activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "statusdato", "date", 70);
                activeconn.NewParameter("Update", "kritikalitet", "varchar2", 30);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "kategori", "varchar2", 255);
                activeconn.NewParameter("Update", "lang_beskrivelse", "varchar2", 4000);
                activeconn.NewParameter("Update", "altlev", "varchar2", 500);
                activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Update", "fabrikat", "varchar2", 255);
                activeconn.NewParameter("Update", "type_bet", "varchar2", 255);
                activeconn.NewParameter("Update", "serienr", "varchar2", 255);
                activeconn.NewParameter("Update", "enhet", "varchar2", 30);
                activeconn.NewParameter("Update", "pris", "double", 0);
                activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Update", "prisdato", "date", 70);
                activeconn.NewParameter("Update", "levtid", "int", 0);
                activeconn.NewParameter("Update", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Update", "sertifikat", "varchar2", 60);
                activeconn.NewParameter("Update", "vdlhold_k", "varchar2", 10);
                activeconn.NewParameter("Update", "tegnnr", "varchar2", 30);
                activeconn.NewParameter("Update", "vekt", "double", 0);
                activeconn.NewParameter("Update", "fabrikat_nr", "varchar2", 255);
                activeconn.NewParameter("Update", "modell_nr", "varchar2", 255);
                activeconn.NewParameter("Update", "lager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Update", "tek_data", "varchar2", 2000);
                activeconn.NewParameter("Update", "elnummer1", "varchar2", 2);
                activeconn.NewParameter("Update", "elnummer2", "varchar2", 3);
                activeconn.NewParameter("Update", "elnummer3", "varchar2", 2);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "pos_nr", "varchar2", 255);
                activeconn.NewParameter("Update", "holdbarhet", "varchar2", 255);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                // The last two parameters, added with NewParameterOld, fill the key and timestamp
                // placeholders of the where clause.
                activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method t45reserve_del_DataSet()
		/// <summary>
		/// Creates the t45reserve_del table with the same column names, in the same order, as the
		/// insert statement. The timestamp column is a string named by
		/// cStartData.timestampfieldname. Any exception while adding the table is ignored.
		/// </summary>
		public void t45reserve_del_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				DataTable tbl_object_new = new DataTable( "t45reserve_del" );
				tbl_object_new.Columns.Add( new DataColumn(  "resdel_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "navn", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "status", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "statusdato", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "kritikalitet", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "lev_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "kategori", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "lang_beskrivelse", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "altlev", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "utstyr_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "fabrikat", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "type_bet", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "serienr", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "enhet", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "pris", Type.GetType( "System.Double" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "valuta_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "prisdato", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "levtid", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "alt_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "sertifikat", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "vdlhold_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "tegnnr", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "vekt", Type.GetType( "System.Double" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "fabrikat_nr", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "modell_nr", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "lager_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "inst_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "tek_data", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "elnummer1", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "elnummer2", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "elnummer3", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "merknad", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "pos_nr", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "holdbarhet", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "opprettet_av", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "opprettet_dato", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "endret_av", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "endret_dato", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  cStartData.timestampfieldname, Type.GetType( "System.String" ) ) );
				ds_object.Tables.Add( tbl_object_new );
			}
			catch(Exception)
			{
			}
		}
		#endregion
		#region Method Save_t45reserve_del_delete()
		/// <summary>
		/// Deletes through the key-and-timestamp command. If the table is missing, the method
		/// returns "OK".
		/// </summary>
		public string Save_t45reserve_del_delete(ref System.Data.DataSet ds)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_del = ds.Tables["t45reserve_del"];
				if (f_data_del != null)
				{
					Set_t45reserve_del_DeleteCommand();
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
		#region Method Save_t45reserve_del_insert()
		/// <summary>
		/// Stamps each Added row with a new timestamp, the current user and the current time as
		/// creator data, then inserts the table.
		/// </summary>
		public string Save_t45reserve_del_insert(ref System.Data.DataSet ds_object)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_ins=ds_object.Tables["t45reserve_del"];
				if (f_data_ins != null)
				{
					System.Data.DataRow f_row;
					for (int i_row = 0; i_row < f_data_ins.Rows.Count; i_row++)
					{
						f_row = f_data_ins.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Added)
						{
                            // The timestamp is stored as the text of cFunctions.JTTicks(), because
                            // both the column and its parameter are strings.
                            f_row[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
							f_row["opprettet_av"] = cStartData.JTUser;
							f_row["opprettet_dato"] = DateTime.Now;
							f_row.EndEdit();
						}
					}

					Set_t45reserve_del_InsertCommand();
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
		#region Method Save_t45reserve_del_update()
		/// <summary>
		/// Stamps each Modified row with a new timestamp and the editing user and time, then runs
		/// the update.
		/// </summary>
		public string Save_t45reserve_del_update(ref System.Data.DataSet ds_object)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_upd=ds_object.Tables["t45reserve_del"];
				if (f_data_upd != null)
				{
					System.Data.DataRow f_row;
					for (int i_row = 0; i_row < f_data_upd.Rows.Count; i_row++)
					{
						f_row = f_data_upd.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Modified)
						{
                            // This new value is what the set clause writes. The where clause
                            // compares against the timestamp through the NewParameterOld
                            // parameter.
                            f_row[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
							f_row["endret_av"] = cStartData.JTUser;
							f_row["endret_dato"] = DateTime.Now;
							f_row.EndEdit();
						}
					}

					Set_t45reserve_del_UpdateCommand();
					// A non-OK result is returned as it is, without being raised as a
					// DatabaseException.
					s_time_out = activeconn.UpdateTable(f_data_upd);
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
