/*
 * Manages the posting lines kept in t156konteringselement. It builds the in-memory table, adds
 * rows filled with defaults, adjusts changed rows before saving, and writes inserts, updates and
 * deletes through the shared activeconn. A caller adds rows with
 * InsertNewRow_t156konteringselement and edits them. It then runs UpdateRows_t156konteringselement
 * so that cost type, company, amounts and object code are filled in, and finally calls the Save
 * methods. Each Save method sets up its command on activeconn right before passing it the table.
 * The string-returning methods give "OK" on success and otherwise the message of what failed,
 * caught exceptions included.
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
	///     Holds methods to create, manage insert/updates/deletes for t156konteringselement
	///   </para>
	/// </summary>
	public partial class cRelTables : IDisposable
	{

		
		#region Method t156konteringselement_DataSet()
		/// <summary>
		/// Adds an empty t156konteringselement table with the column names and types that the other
		/// methods read and write. If adding fails, for example because the DataSet already holds a
		/// table of that name, the exception is ignored and the set is left as it was.
		/// </summary>
		public void t156konteringselement_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				DataTable tbl_object_new = new DataTable( "t156konteringselement" );
				tbl_object_new.Columns.Add( new DataColumn(  "objectid", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "seq_nr", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "person_k_ga_til", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "firma_k_ga_til", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "belop", Type.GetType( "System.Double" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "netto_belop", Type.GetType( "System.Double" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "aktivitets_kode", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "arts_kode", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "avgifts_kode", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "objekt_kode", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "firma_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "person_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "jobt_objectid", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "arsak_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "prosj_ref", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "tekst", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "bestref_k", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "bestref_k_indeks", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "oko_aar", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "oko_periode", Type.GetType( "System.Int32" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "oko_dato1", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "oko_dato2", Type.GetType( "System.DateTime" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "fakt_kosttype", Type.GetType( "System.String" ) ) );
				tbl_object_new.Columns.Add( new DataColumn(  "jobt_kode", Type.GetType( "System.String" ) ) );
				ds_object.Tables.Add( tbl_object_new );
			}
			catch(Exception)
			{
			}
		}
		#endregion
		
		#region Method InsertNewRow_t156konteringselement()
		internal string InsertNewRow_t156konteringselement(ref System.Data.DataSet ds, string s_obj)
		{
			// This method creates a new row of data , and inserts it at the end of the dataset passed in
			string s_time_out = "OK";
			try
			{
				// Creates the table on first use, so a fresh DataSet can be passed in.
				if (ds.Tables["t156konteringselement"] == null)
				{
					t156konteringselement_DataSet(ref ds);
				}
				DataRow d_row = ds.Tables["t156konteringselement"].NewRow();
				d_row["objectid"] = s_obj;
				d_row["firma_k"] = "INTERN";
				// For customer 2001, every new line gets a default arts_kode of 27.
				if (cStartData.CustomerID == "2001")
				{
					d_row["arts_kode"] = "27";
				}

				// added logic to populate these fields
				d_row["oko_periode"] = cFunctions.FindOkoPeriod(DateTime.Today);
				d_row["oko_aar"] = DateTime.Today.Year;
				d_row["oko_dato1"] = DateTime.Today;

				ds.Tables["t156konteringselement"].Rows.Add(d_row);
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

		#region Method Save_t156konteringselement_delete()
		/// <summary>
		/// Hands the whole table to DeleteFromTable after the delete command is set up. If the
		/// table is missing, this is not an error and the method returns "OK".
		/// </summary>
		internal string Save_t156konteringselement_delete(ref System.Data.DataSet ds)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_del = ds.Tables["t156konteringselement"];
				if (f_data_del != null)
				{
					Set_t156konteringselement_DeleteCommand();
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

		#region method SetAmount

		/// <summary>
		/// Keeps belop (gross) and netto_belop (net) consistent for one row, using the percentage
		/// returned for its avgifts_kode. Amounts are compared as text, and empty counts as "0".
		/// For a Modified row they are checked against the original values; otherwise the old
		/// values count as "0". The method decides which side to recompute, then writes a new value
		/// only when its two-decimal text differs from the old text.
		/// </summary>
		private void SetAmount(DataRow d_row)
		{
			string avgifts_kode = d_row["avgifts_kode"].ToString();
			string avdrag_type = "";
			// GetMVAPercent also fills avdrag_type, which chooses the SK formula further down.
			double MVAPercent = Convert.ToDouble(cCommonSQL.GetMVAPercent(activeconn, avgifts_kode, ref avdrag_type));

			string s_belop = d_row["belop"].ToString(); 
			string s_belop_old = "0";
			if (d_row.RowState == DataRowState.Modified)
				s_belop_old = d_row["belop", DataRowVersion.Original].ToString();
			string s_netto_belop = d_row["netto_belop"].ToString(); 
			string s_netto_belop_old = "0";
			if (d_row.RowState == DataRowState.Modified)
				s_netto_belop_old = d_row["netto_belop", DataRowVersion.Original].ToString(); 
			
			bool b_calc_brutto = false;
			bool b_calc_netto = false;

			if (s_belop.Length == 0)
				s_belop = "0";
			if (s_netto_belop.Length == 0)
				s_netto_belop = "0";

			// Set which amounts need to be recalc
			if (s_belop == "0" && s_netto_belop != "0")
			{
				// Only the net amount is filled, so gross is recomputed from it.
				b_calc_brutto = true;
			}
			else if (s_belop != "0" && s_netto_belop == "0")
			{
				// Only the gross amount is filled, so net is recomputed. When both are "0",
				// neither flag is set and, outside SK, nothing changes.
				b_calc_netto = true;
			}
			else if (s_netto_belop != "0" && s_belop != "0")
			{
				// Both amounts are filled in
				if (s_belop != s_belop_old)
				{
					// Gross differs from its original value, so net follows it. An Added row with
					// both amounts filled lands here whenever gross is nonzero, because its old
					// gross counts as "0".
					b_calc_netto = true;
				}
				else
				{
					if (s_netto_belop != s_netto_belop_old)
					{
						b_calc_brutto = true;
					}
					else
					{
						// No amounts were edited
						// VER-6869 We let entered net-amount overwrite entered gross
						b_calc_brutto = true;
					}
				}
			}

			// Under the SK setup, net is always recomputed from gross, whichever amount was
			// entered.
			if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
			{
				b_calc_brutto = false;
				b_calc_netto = true;
			}

			// Net is only computed under MIBEDEX or SK. Under any other setup a gross-only row
			// keeps its net amount as it is.
			if (b_calc_netto)
			{
				// Calc net amount
				if (cStartData.GetJTParameter("Bilagsoppsett") == "MIBEDEX")
				{
					// Example: gross 125 with a percentage of 0.25 gives 125 / 1.25 = 100 as net.
					double d_new_amount = Convert.ToDouble(s_belop)/(1 + MVAPercent);
					if (s_netto_belop_old != d_new_amount.ToString("0.00"))
					{
						d_row["netto_belop"] = d_new_amount;
					}
				}
				else if (cStartData.GetJTParameter("Bilagsoppsett") == "SK")
				{
					if (avdrag_type == "M")
					{
						double d_new_amount = Convert.ToDouble(s_belop)/(1 + MVAPercent);
						if (s_netto_belop_old != d_new_amount.ToString("0.00"))
						{
							d_row["netto_belop"] = d_new_amount;
						}
					}
					else if (avdrag_type == "P")
					{
						// For type P the percentage is divided by 100. Example: 100 with a
						// percentage of 25 gives 100 + 100 * 0.25 = 125.
						double d_new_amount = Convert.ToDouble(s_belop) + Convert.ToDouble(s_belop)*(MVAPercent/100);
						if (s_netto_belop_old != d_new_amount.ToString("0.00"))
						{
							d_row["netto_belop"] = d_new_amount;
						}
					}
					else if (avdrag_type == "F")
					{
						// For type F the percentage is added as a fixed amount, so 100 with 25
						// gives 125. Any other avdrag_type leaves net untouched.
						double d_new_amount = Convert.ToDouble(s_belop) + MVAPercent;
						if (s_netto_belop_old != d_new_amount.ToString("0.00"))
						{
							d_row["netto_belop"] = d_new_amount;
						}
					}
				}
			}

			if (b_calc_brutto)
			{
				// Calc gross amount
				double d_new_amount = Convert.ToDouble(s_netto_belop) * (1 + MVAPercent);
				// The unrounded result is what gets stored; the rounded text only decides whether
				// to write it.
				if (s_belop_old != d_new_amount.ToString("0.00"))
				{
					d_row["belop"] = d_new_amount;
				}
			}
		}

		#endregion

		#region Method UpdateRows_t156konteringselement
		/// <summary>
		/// Prepares Added and Modified rows before they are saved, changing only the in-memory
		/// table. When s_cat is KOSTNAD or KOSTNAD_V, amount recalculation is skipped. An exception
		/// on one row stops the loop and returns its message, and rows already processed stay
		/// changed.
		/// </summary>
		internal string UpdateRows_t156konteringselement(ref System.Data.DataSet ds, string s_cat)
		{
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data=(System.Data.DataTable)ds.Tables[
					"t156konteringselement"];
				if (f_data != null)
				{
					System.Data.DataRow f_row;
					for (int i_row = 0; i_row < f_data.Rows.Count; i_row++)
					{
						f_row = f_data.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Modified ||
							f_row.RowState == System.Data.DataRowState.Added)
						{
							// Any cost type other than ANNET, including an empty one, is looked up
							// again with cOrder.GetCostLineType from bestref_k and
							// bestref_k_indeks. ANNET is kept as entered.
							if (f_row["fakt_kosttype"].ToString().Length == 0 || 
								f_row["fakt_kosttype"].ToString() != "ANNET")
							{
								f_row["fakt_kosttype"] = cOrder.GetCostLineType(activeconn, f_row["bestref_k"].ToString(), f_row["bestref_k_indeks"].ToString(), 
									f_row["fakt_kosttype"].ToString());
							}

							// A line tied to a person but with no company is given company INTERN.
							if (f_row["person_k"].ToString().Length > 0 && f_row["firma_k"].ToString().Length == 0)
							{
								f_row["firma_k"] = "INTERN";
							}

							if (s_cat != "KOSTNAD" && s_cat != "KOSTNAD_V")
							{
								SetAmount(f_row);
							}

							// Special for customer 2001:- All cost lines must have object code
							if (cStartData.CustomerID == "2001")
							{
								// For customer 2001, an empty objekt_kode falls back to
								// cStartData.DefaultCostCentre.
								if (f_row["objekt_kode"] == null || f_row["objekt_kode"].ToString() == null || 
									f_row["objekt_kode"].ToString().Length == 0)
								{
									f_row["objekt_kode"] = cStartData.DefaultCostCentre;
								}
							}

							f_row.EndEdit();
						}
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

		#region Method Save_t156konteringselement_update()
		/// <summary>
		/// Writes changed rows through the update command. A non-OK result from UpdateTable is
		/// raised as a DatabaseException and comes back through its DatabaseMessage, the same path
		/// as a thrown database error.
		/// </summary>
		internal string Save_t156konteringselement_update(ref System.Data.DataSet ds, string s_cat)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_upd=ds.Tables["t156konteringselement"];
				if (f_data_upd != null)
				{
					Set_t156konteringselement_UpdateCommand();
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

		#region Method Save_t156konteringselement_insert()
		/// <summary>
		/// Numbers the Added rows and sets their company before inserting the whole table.
		/// </summary>
		internal string Save_t156konteringselement_insert(ref System.Data.DataSet ds, string s_cat)
		{
			// Save the changes made to the database
			string s_time_out = "OK";
			try
			{
				System.Data.DataTable f_data_ins=ds.Tables["t156konteringselement"];
				if (f_data_ins != null)
				{
					System.Data.DataRow f_row;
					int i_new_value = -1;
					for (int i_row = 0; i_row < f_data_ins.Rows.Count; i_row++)
					{
						f_row = f_data_ins.Rows[i_row];
						if (f_row.RowState == System.Data.DataRowState.Added)
						{
							// The first Added row reads the highest seq_nr stored for its
							// objectid, with null turned into 0 through isyNvl, and adds one.
							// Later Added rows just keep counting, whatever their objectid.
							// Example: a stored maximum of 3 gives 4, 5 and 6 for three new rows.
							if (i_new_value == -1)
							{
								string s_obj_2 = cFunctions.ObjectIdToString(f_row["objectid"]);
								s_time_out = activeconn.GetInteger("select " + isyDBC.isyNvl("max(seq_nr)", "0") +
									" from t156konteringselement where objectid = " + s_obj_2, ref i_new_value);
								if (s_time_out != "OK")
								{
									// A failed lookup stops the whole insert, and its message is
									// returned.
									DatabaseException ex = new DatabaseException(s_time_out); throw ex;
								}
								i_new_value ++;
							}
							else
							{
								i_new_value ++;
							}

							f_row["seq_nr"] = i_new_value;
							// firma_k is set to INTERN on insert, replacing any value entered.
							f_row["firma_k"] = "INTERN";
							f_row.EndEdit();
						}
					}

					Set_t156konteringselement_InsertCommand();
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
