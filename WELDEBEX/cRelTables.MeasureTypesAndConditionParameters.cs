/*
 * Defines in-memory tables and parameterised SQL statements for several measurement-related
 * database tables, and saves edited rows back through the shared activeconn connection. For each
 * table, a DataSet method builds the column layout that callers fill. A Select property or
 * constant gives the read query, and Set_*Command methods register delete, insert or update
 * statements with their parameters on activeconn. The Save_* methods first normalise the rows:
 * they copy text columns into numeric ones, fill default keys and codes, and assign new paramnr
 * values from GetNextParamNr. Then they register the matching command and pass the table to
 * activeconn, always returning "OK" or an error text. Because each save registers its own command
 * just before writing, callers only need to supply a filled DataSet.
 */
using System;

namespace WELDEBEX
{
    public partial class cRelTables : System.IDisposable
    {
		/// <summary>
		/// Adds an empty t157maletype table to the caller's DataSet: a maletype code column, six
		/// beskrivelse_ text columns and a verditype column, all strings. Every exception is caught
		/// and dropped. For example, if ds_object already holds a table with this name,
		/// DataSet.Tables.Add throws and the DataSet is left without a new table, with no sign to
		/// the caller.
		/// </summary>
		public void t157maletype_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				System.Data.DataTable dttemp = new System.Data.DataTable("t157maletype");
				dttemp.Columns.Add(new System.Data.DataColumn("maletype", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_no", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_en", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_se", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_de", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_es", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_fr", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("verditype", typeof(System.String)));
				// The table is attached only after every column exists, so a failure while
				// building it leaves ds_object unchanged.
				ds_object.Tables.Add(dttemp);
			}
			catch (System.Exception e)
			{
			}
		}


		public string Select_t158maletype_verdi
		{
			get { return sel_t158maletype_verdi; }
		}


		/// <summary>
		/// Registers the t158maletype_verdi delete statement on activeconn. A row is identified by
		/// the pair maletype and rang, so both key values go in through NewParameterOld, in the
		/// order of the two ? markers.
		/// </summary>
		public void Set_t158maletype_verdi_DeleteCommand()
		{
			try
			{

				string s_SQLQuery = "Delete from t158maletype_verdi where maletype = ? and rang = ?";
				
				activeconn.NewDeleteCommand(s_SQLQuery);
				// The ? markers carry no names, so this parameter order must match the order of
				// the markers in the statement.
				activeconn.NewParameterOld("Delete", "maletype", "varchar2", 30);
				activeconn.NewParameterOld("Delete", "rang", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the insert statement for t158maletype_verdi, with one parameter per listed
		/// column. The registration order follows the column list because the eight ? markers are
		/// matched by position.
		/// </summary>
		public void Set_t158maletype_verdi_InsertCommand()
		{
			try
			{

				string s_SQLQuery = "Insert into t158maletype_verdi (maletype, rang, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
				
				activeconn.NewInsertCommand(s_SQLQuery);
				activeconn.NewParameter("Insert", "maletype", "varchar2", 30);
				activeconn.NewParameter("Insert", "rang", "int", 0);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the update for t158maletype_verdi. The key columns maletype and rang appear
		/// twice: in the SET list through NewParameterNew, and in the WHERE clause through
		/// NewParameterOld. This lets the key written to the row differ from the key used to locate
		/// it.
		/// </summary>
		public void Set_t158maletype_verdi_UpdateCommand()
		{
			try
			{

				string s_SQLQuery = "Update t158maletype_verdi set maletype = ?, rang = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where maletype = ? and rang = ?";
				
				activeconn.NewUpdateCommand(s_SQLQuery);
				activeconn.NewParameterNew("Update", "maletype", "varchar2", 30);
				activeconn.NewParameterNew("Update", "rang", "int", 0);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				// These two calls must stay last, because they fill the final two ? markers of the
				// WHERE clause.
				activeconn.NewParameterOld("Update", "maletype", "varchar2", 30);
				activeconn.NewParameterOld("Update", "rang", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Builds the in-memory shape of t158maletype_verdi under that fixed table name. rang is
		/// typed int, matching the int parameters of the three commands above, and all other
		/// columns are strings. As in the other builders, any exception is swallowed.
		/// </summary>
		public void t158maletype_verdi_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				System.Data.DataTable dttemp = new System.Data.DataTable("t158maletype_verdi");
				dttemp.Columns.Add(new System.Data.DataColumn("maletype", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rang", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_no", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_en", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_se", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_de", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_es", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_fr", typeof(System.String)));
				ds_object.Tables.Add(dttemp);
			}
			catch (System.Exception e)
			{
			}
		}


		public string Select_t159tilstandsparam
		{
			get { return sel_t159tilstandsparam; }
		}


		/// <summary>
		/// Registers the delete for t159tilstandsparam. A row is identified by paramnr alone.
		/// </summary>
		public void Set_t159tilstandsparam_DeleteCommand()
		{
			try
			{

				string s_SQLQuery = "Delete from  t159tilstandsparam where paramnr = ? ";
				
				activeconn.NewDeleteCommand(s_SQLQuery);
				activeconn.NewParameterOld("Delete", "paramnr", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the insert for all 25 stored t159tilstandsparam columns, in list order. The
		/// nedre_verdi_string, ovre_verdi_string and def_verdi_string columns of the in-memory
		/// table are not among them. Only the double columns nedre_verdi, ovre_verdi and def_verdi
		/// are written, so the save methods must copy the text into those first.
		/// </summary>
		public void Set_t159tilstandsparam_InsertCommand()
		{
			try
			{

				string s_SQLQuery = "Insert into t159tilstandsparam (paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, ovre_verdi, aksjon, jobbspes_k, def_verdi, aksjon_tekst_format) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				
				activeconn.NewInsertCommand(s_SQLQuery);
				activeconn.NewParameter("Insert", "paramnr", "int", 0);
				activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
				activeconn.NewParameter("Insert", "rk1", "varchar2", 30);
				activeconn.NewParameter("Insert", "rk2", "varchar2", 10);
				activeconn.NewParameter("Insert", "rk3", "varchar2", 10);
				activeconn.NewParameter("Insert", "rk4", "varchar2", 10);
				activeconn.NewParameter("Insert", "rk5", "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "benevning", "varchar2", 40);
				activeconn.NewParameter("Insert", "maletype", "varchar2", 30);
				activeconn.NewParameter("Insert", "intervall", "int", 0);
				activeconn.NewParameter("Insert", "tidant_forf", "int", 0);
				activeconn.NewParameter("Insert", "hvatid_forf", "varchar2", 3);
				activeconn.NewParameter("Insert", "flytt_jn", "varchar2", 3);
				activeconn.NewParameter("Insert", "nedre_verdi", "double", 0);
				activeconn.NewParameter("Insert", "ovre_verdi", "double", 0);
				activeconn.NewParameter("Insert", "aksjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "jobbspes_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "def_verdi", "double", 0);
				activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", 10);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the update for t159tilstandsparam. paramnr is set through NewParameterNew and
		/// matched in the WHERE clause through NewParameterOld, so a row can be renumbered. The
		/// other 24 columns take plain NewParameter values in SET-list order.
		/// </summary>
		public void Set_t159tilstandsparam_UpdateCommand()
		{
			try
			{

				string s_SQLQuery = "Update t159tilstandsparam set paramnr = ?, kategori = ?, rk1 = ?, rk2 = ?, rk3 = ?, rk4 = ?, rk5 = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, benevning = ?, maletype = ?, intervall = ?, tidant_forf = ?, hvatid_forf = ?, flytt_jn = ?, nedre_verdi = ?, ovre_verdi = ?, aksjon = ?, jobbspes_k = ?, def_verdi = ?, aksjon_tekst_format = ? where paramnr = ?";
				
				activeconn.NewUpdateCommand(s_SQLQuery);
				activeconn.NewParameterNew("Update", "paramnr", "int", 0);
				activeconn.NewParameter("Update", "kategori", "varchar2", 10);
				activeconn.NewParameter("Update", "rk1", "varchar2", 30);
				activeconn.NewParameter("Update", "rk2", "varchar2", 10);
				activeconn.NewParameter("Update", "rk3", "varchar2", 10);
				activeconn.NewParameter("Update", "rk4", "varchar2", 10);
				activeconn.NewParameter("Update", "rk5", "varchar2", 10);
				activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update", "benevning", "varchar2", 40);
				activeconn.NewParameter("Update", "maletype", "varchar2", 30);
				activeconn.NewParameter("Update", "intervall", "int", 0);
				activeconn.NewParameter("Update", "tidant_forf", "int", 0);
				activeconn.NewParameter("Update", "hvatid_forf", "varchar2", 3);
				activeconn.NewParameter("Update", "flytt_jn", "varchar2", 3);
				activeconn.NewParameter("Update", "nedre_verdi", "double", 0);
				activeconn.NewParameter("Update", "ovre_verdi", "double", 0);
				activeconn.NewParameter("Update", "aksjon", "varchar2", 10);
				activeconn.NewParameter("Update", "jobbspes_k", "varchar2", 10);
				activeconn.NewParameter("Update", "def_verdi", "double", 0);
				activeconn.NewParameter("Update", "aksjon_tekst_format", "varchar2", 10);
				// Last parameter, because it fills the single ? marker of the WHERE clause after
				// the 25 SET markers.
				activeconn.NewParameterOld("Update", "paramnr", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Builds the in-memory t159tilstandsparam table. It has three extra string columns next to
		/// nedre_verdi, ovre_verdi and def_verdi. Edits go into these text columns, and
		/// Save_t159tilstandsparam_update and Save_t159tilstandsparam_insert copy them into the
		/// double columns before writing. The commands never send the text columns to the database.
		/// </summary>
		public void t159tilstandsparam_DataSet(ref System.Data.DataSet ds_object)
		{
			try
			{
				System.Data.DataTable dttemp = new System.Data.DataTable("t159tilstandsparam");
				dttemp.Columns.Add(new System.Data.DataColumn("paramnr", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("kategori", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rk1", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rk2", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rk3", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rk4", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("rk5", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_no", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_en", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_se", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_de", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_es", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("beskrivelse_fr", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("benevning", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("maletype", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("intervall", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("tidant_forf", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("hvatid_forf", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("flytt_jn", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("nedre_verdi", typeof(double)));
				// Text copy of nedre_verdi. The same pattern is used for ovre_verdi_string and
				// def_verdi_string below.
				dttemp.Columns.Add(new System.Data.DataColumn("nedre_verdi_string", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("ovre_verdi", typeof(double)));
				dttemp.Columns.Add(new System.Data.DataColumn("ovre_verdi_string", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("aksjon", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("jobbspes_k", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("def_verdi", typeof(double)));
				dttemp.Columns.Add(new System.Data.DataColumn("def_verdi_string", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("aksjon_tekst_format", typeof(System.String)));
				ds_object.Tables.Add(dttemp);
			}
			catch (System.Exception e)
			{
			}
		}


		/// <summary>
		/// Returns the paramnr to use for the next new t159tilstandsparam row in the given
		/// category. KODE_TMS numbers run downward from the table's minimum and never above -4.
		/// KODE_TILS and KODE_KONSEPT numbers run upward from the maximum. Any other category does
		/// no query and returns 1. Zero is never returned.
		/// </summary>
		public int GetNextParamNr(string sobjcategory)
		{
			string ChkQuery = "OK";
			int intNr = 1;
			try
			{
				if (sobjcategory == "KODE_TMS")
				{
					// Reads the lowest existing paramnr into intNr. A result other than "OK"
					// becomes a cDBException, and its message is shown to the user.
					ChkQuery = activeconn.GetInteger("select min(paramnr) from t159tilstandsparam", ref intNr);
					if (ChkQuery != "OK")
					{
						throw new JTDBConn.cDBException(ChkQuery);
					}
				}
                else if (sobjcategory == "KODE_TILS" || sobjcategory == "KODE_KONSEPT")
				{
					// Reads the highest existing paramnr, the starting point for upward numbering.
					ChkQuery = activeconn.GetInteger("select max(paramnr) from t159tilstandsparam", ref intNr);
					if (ChkQuery != "OK")
					{
						throw new JTDBConn.cDBException(ChkQuery);
					}
				}
			}
			catch (JTDBConn.cDBException sqle)
			{
				// The message is shown here, but the method still returns a number: the finally
				// block below adjusts whatever intNr holds at this point.
				JTUserMessage.cUserMessage.ShowMessage(sqle.JTMessage);
			}
			catch (System.Exception e)
			{
			}
			finally
			{
				// The finally block runs after success and after a caught failure alike, so the
				// step below is always applied. KODE_TMS traces: a minimum of -7 gives -8; a
				// minimum of 5 gives 4, which is raised to -4; a minimum of -3 gives -4, which is
				// kept.
				if (sobjcategory == "KODE_TMS")
				{
					intNr--;
					// This caps the result at -4, so every KODE_TMS number is -4 or lower and can
					// never reach 0.
					if (intNr > -4) intNr = -4;
				}
                else if (sobjcategory == "KODE_TILS" || sobjcategory == "KODE_KONSEPT")
				{
					// Upward step. For example, a maximum of 12 gives 13.
					intNr++;
				}
				// Zero is skipped. A maximum of -1 gives 0, which becomes 1. For categories that
				// ran no query, intNr is still 1 and passes through unchanged.
				if (intNr == 0) intNr++;
			}
			return intNr;
		}


		/// <summary>
		/// Writes edited t159tilstandsparam rows. For each Modified row whose text value was
		/// changed, it copies the text into the matching double column. It then registers the
		/// update command and passes the whole table to activeconn.UpdateTable. Returns "OK", or
		/// the message of the first failure.
		/// </summary>
		public string Save_t159tilstandsparam_update(ref System.Data.DataSet ds_object)
		{
			string ChkQuery = "OK";
			try
			{
				System.Data.DataTable dttemp = ds_object.Tables["t159tilstandsparam"];
				// If ds_object has no t159tilstandsparam table, nothing is written and "OK" is
				// returned.
				if (dttemp != null)
				{
					for (int count = 0; count < dttemp.Rows.Count; count++)
					{
						System.Data.DataRow row = dttemp.Rows[count];
						// Only Modified rows get the text-to-number copy; rows in any other state
						// pass through unchanged.
						if (row.RowState == System.Data.DataRowState.Modified)
						{
							// Copies only when the text differs from its original version and also
							// from the current number's text. Example: the original text is "2",
							// the user types "2.5", and nedre_verdi is still 2. Both tests hold,
							// so 2.5 is stored. If the text was not edited, the number is kept as
							// it is.
							if (row["nedre_verdi_string"].ToString()
								!= row["nedre_verdi_string", System.Data.DataRowVersion.Original].ToString())
							{
								if (row["nedre_verdi_string"].ToString()
									!= row["nedre_verdi"].ToString())
								{
									// Assigning a string to the double column makes DataRow
									// convert it. Text that cannot be converted throws, the
									// exception is caught below, its message is returned, and
									// UpdateTable is never reached.
									row["nedre_verdi"] = row["nedre_verdi_string"];
								}
							}
							if (row["ovre_verdi_string"].ToString()
								!= row["ovre_verdi_string", System.Data.DataRowVersion.Original].ToString())
							{
								if (row["ovre_verdi_string"].ToString()
									!= row["ovre_verdi"].ToString())
								{
									row["ovre_verdi"] = row["ovre_verdi_string"];
								}
							}
							if (row["def_verdi_string"].ToString()
								!= row["def_verdi_string", System.Data.DataRowVersion.Original].ToString())
							{
								if (row["def_verdi_string"].ToString()
									!= row["def_verdi"].ToString())
								{
									row["def_verdi"] = row["def_verdi_string"];
								}
							}
							// Closes any edit still pending on the row, so UpdateTable sees its
							// final values.
							row.EndEdit();
						}
					}
					// The update statement is registered after the loop, so the rows already carry
					// the converted numbers when the table is written.
					Set_t159tilstandsparam_UpdateCommand();
					ChkQuery = activeconn.UpdateTable(ref dttemp);
					if (ChkQuery != "OK")
					{
						throw new JTDBConn.cDBException(ChkQuery);
					}
				}
			}
			catch (JTDBConn.cDBException sqle)
			{
				// Callers must compare the result with "OK". Anything else is error text, either
				// from the database layer or from a conversion failure in the loop above.
				ChkQuery = sqle.JTMessage;
			}
			catch (System.Exception e)
			{
				ChkQuery = e.Message;
			}
			finally
			{
			}

			return ChkQuery;
		}


		/// <summary>
		/// Prepares and inserts new t159tilstandsparam rows for one category. Each Added row gets
		/// its text values copied into the double columns, a paramnr if it has none, "%" for empty
		/// rk1 to rk5, and a category-specific kategori and default maletype. The insert command is
		/// then registered and the table passed to activeconn.InsertIntoTable. Returns "OK" or an
		/// error message.
		/// </summary>
		public string Save_t159tilstandsparam_insert(ref System.Data.DataSet ds_object, string sobjcategory)
		{
			string ChkQuery = "OK";
			int intParamnr;
			try
			{
				System.Data.DataTable dttemp = ds_object.Tables["t159tilstandsparam"];
				if (dttemp != null)
				{
					// The starting number is fetched once, before the loop. Example for KODE_TILS
					// with a maximum of 12: two Added rows without paramnr get 13 and 14. For
					// KODE_TMS with a minimum of -5, they get -6 and -7.
					intParamnr = GetNextParamNr(sobjcategory);
					for (int count = 0; count < dttemp.Rows.Count; count++)
					{
						System.Data.DataRow row = dttemp.Rows[count];
						if (row.RowState == System.Data.DataRowState.Added)
						{
							// Unlike the update path, any non-empty text is copied into the
							// number, while empty text leaves the double column as it was.
							// Unconvertible text throws, and its message is returned.
							if (row["nedre_verdi_string"].ToString().Length > 0)
							{
								row["nedre_verdi"] = row["nedre_verdi_string"];
							}
							if (row["ovre_verdi_string"].ToString().Length > 0)
							{
								row["ovre_verdi"] = row["ovre_verdi_string"];
							}
							if (row["def_verdi_string"].ToString().Length > 0)
							{
								row["def_verdi"] = row["def_verdi_string"];
							}
							// An empty or DBNull paramnr gives "" from ToString, so both count as
							// missing and receive the generated number.
							if (row["paramnr"].ToString().Length == 0)
							{
								row["paramnr"] = intParamnr;
							}
							// An empty rk1 to rk5 value is stored as "%".
							if (row["rk1"].ToString().Length == 0)
							{
								row["rk1"] = "%";
							}
							if (row["rk2"].ToString().Length == 0)
							{
								row["rk2"] = "%";
							}
							if (row["rk3"].ToString().Length == 0)
							{
								row["rk3"] = "%";
							}
							if (row["rk4"].ToString().Length == 0)
							{
								row["rk4"] = "%";
							}
							if (row["rk5"].ToString().Length == 0)
							{
								row["rk5"] = "%";
							}
							// kategori is overwritten for KODE_TILS and KODE_KONSEPT, but for
							// KODE_TMS the row's own value is kept. Only KODE_KONSEPT rows get the
							// default maletype SJEKKLISTE when theirs is empty.
							if (sobjcategory == "KODE_TILS")
							{
								row["kategori"] = "TILST";
							}
							else if (sobjcategory == "KODE_KONSEPT")
							{
								row["kategori"] = "KONSEPT";
								if (row["maletype"].ToString().Length == 0)
								{
									row["maletype"] = "SJEKKLISTE";
								}
							}
							row.EndEdit();
							// Advances once for every Added row, including rows that kept their
							// own paramnr, so the sequence leaves a gap for each of them.
							// KODE_TMS numbers count downward, the others upward.
							if (sobjcategory == "KODE_TMS") intParamnr--; else intParamnr++;
						}
					}
					// The insert statement is registered after all rows are filled, then
					// InsertIntoTable is called with the same table.
					Set_t159tilstandsparam_InsertCommand();
					ChkQuery = activeconn.InsertIntoTable(ref dttemp);
					if (ChkQuery != "OK")
					{
						throw new JTDBConn.cDBException(ChkQuery);
					}
				}
			}
			catch (JTDBConn.cDBException sqle)
			{
				ChkQuery = sqle.JTMessage;
			}
			catch (System.Exception e)
			{
				ChkQuery = e.Message;
			}
			finally
			{
			}

			return ChkQuery;
		}


		public static string Fields_t260vedlkonsepter
		{
			get { return fields_t260vedlkonsepter; }
		}


		/// <summary>
		/// Lists the same five columns, in the same order, as t260vedlkonsepter_DataSet and the
		/// insert command below.
		/// </summary>
		public string Select_t260vedlkonsepter
		{
			get { return "select  objectid, paramnr, aksjon_tekst_format, begrunnelse_tekst_format, sortering  from t260vedlkonsepter"; }
		}


		/// <summary>
		/// Registers the t260vedlkonsepter delete. A row is identified by the pair objectid and
		/// paramnr.
		/// </summary>
		public void Set_t260vedlkonsepter_DeleteCommand()
		{
			try
			{

				string s_SQLQuery = "Delete from  t260vedlkonsepter where objectid = ? and paramnr = ? ";
				
				activeconn.NewDeleteCommand(s_SQLQuery);
				activeconn.NewParameterOld("Delete", "objectid", "int", 0);
				activeconn.NewParameterOld("Delete", "paramnr", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the insert with five positional parameters, in the order of the column list.
		/// </summary>
		public void Set_t260vedlkonsepter_InsertCommand()
		{
			try
			{

				string s_SQLQuery = "Insert into t260vedlkonsepter (objectid, paramnr, aksjon_tekst_format, begrunnelse_tekst_format, sortering) values (?, ?, ?, ?, ?)";
				
				activeconn.NewInsertCommand(s_SQLQuery);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "paramnr", "int", 0);
				activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Insert", "begrunnelse_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Insert", "sortering", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the update. objectid and paramnr are set through NewParameterNew and matched
		/// in the WHERE clause through NewParameterOld, so either key value can change. The two
		/// WHERE parameters must stay last.
		/// </summary>
		public void Set_t260vedlkonsepter_UpdateCommand()
		{
			try
			{

				string s_SQLQuery = "Update t260vedlkonsepter set objectid = ?, paramnr = ?, aksjon_tekst_format = ?, begrunnelse_tekst_format = ?, sortering = ? where objectid = ? and paramnr = ?";
				
				activeconn.NewUpdateCommand(s_SQLQuery);
				activeconn.NewParameterNew("Update", "objectid", "int", 0);
				activeconn.NewParameterNew("Update", "paramnr", "int", 0);
				activeconn.NewParameter("Update", "aksjon_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Update", "begrunnelse_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Update", "sortering", "int", 0);
				activeconn.NewParameterOld("Update", "objectid", "int", 0);
				activeconn.NewParameterOld("Update", "paramnr", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Builds the t260vedlkonsepter column layout under a table name chosen by the caller, so
		/// the same shape can sit in one DataSet under several names. Save_t260vedlkonsepter_insert
		/// later finds it by the same name.
		/// </summary>
		public void t260vedlkonsepter_DataSet(ref System.Data.DataSet ds_object, string s_tablename)
		{
			try
			{
				System.Data.DataTable dttemp = new System.Data.DataTable(s_tablename);
				dttemp.Columns.Add(new System.Data.DataColumn("objectid", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("paramnr", typeof(int)));
				dttemp.Columns.Add(new System.Data.DataColumn("aksjon_tekst_format", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("begrunnelse_tekst_format", typeof(System.String)));
				dttemp.Columns.Add(new System.Data.DataColumn("sortering", typeof(int)));
				ds_object.Tables.Add(dttemp);
			}
			catch (System.Exception e)
			{
			}
		}


		/// <summary>
		/// Inserts the Added rows of the named table into t260vedlkonsepter. Any row whose objectid
		/// is empty or "0" is first given s_objid. Returns "OK" or an error message. There is no
		/// check for a missing table: the lookup then yields null, the loop throws, and the
		/// exception text is returned.
		/// </summary>
		public string Save_t260vedlkonsepter_insert(ref System.Data.DataSet ds_object, string s_table, string s_objid)
		{
			string ChkQuery = "OK";
			try
			{
				System.Data.DataTable dttemp = ds_object.Tables[s_table];
				for (int count = 0; count < dttemp.Rows.Count; count++)
				{
					System.Data.DataRow row = dttemp.Rows[count];
					if (row.RowState == System.Data.DataRowState.Added)
					{
						// DBNull and 0 both count as unset. Example: a row with objectid 0 and
						// s_objid "815" is stored with objectid 815. The string is converted on
						// assignment to the int column, and non-numeric text throws.
						if (row["objectid"].ToString().Length == 0
							|| row["objectid"].ToString() == "0")
						{
							row["objectid"] = s_objid;
						}
						// Closes any edit still pending on the row before the insert reads it.
						row.EndEdit();
					}
				}
				// The insert statement is registered only after the objectid values are filled in.
				Set_t260vedlkonsepter_InsertCommand();
				ChkQuery = activeconn.InsertIntoTable(ref dttemp);
				if (ChkQuery != "OK")
				{
					throw new JTDBConn.cDBException(ChkQuery);
				}
			}
			catch (JTDBConn.cDBException sqle)
			{
				ChkQuery = sqle.JTMessage;
			}
			catch (System.Exception e)
			{
				ChkQuery = e.Message;
			}
			finally
			{
			}

			return ChkQuery;
		}


		public static string Fields_t160tilstander
		{
			get { return fields_t160tilstander; }
		}


		/// <summary>
		/// Static read query for t160tilstander. Each of def_verdi, nedre_verdi, ovre_verdi and
		/// siste_verdi is also returned as text through to_char under a *_string alias. This gives
		/// the same text-beside-number pairs that t159tilstandsparam_DataSet builds by hand.
		/// </summary>
		public static string Select_t160tilstander
		{
			get { return "select  objectid, paramnr, uts_objectid, parent_code, extequippath, pro_code, proground_code, probld_code, probldfloor_code, probldzone_code, probldrom_code, proland_code, probldflat_code, vsnitt, def_verdi, to_char(def_verdi) as def_verdi_string, nedre_verdi, to_char(nedre_verdi) as nedre_verdi_string, ovre_verdi, to_char(ovre_verdi) as ovre_verdi_string, siste_dato, siste_verdi, to_char(siste_verdi) as siste_verdi_string, siste_verdinr, aksjon, aksjon_tekst_format, kode, beskrivelse, ant_vsnitt, plassering, hvamal, siste_x, siste_y, siste_z, init_x, init_y, init_z, bolttype, bolt_damhoyde, init_date, benevning  from t160tilstander"; }
		}


		/// <summary>
		/// Registers the delete for t160tilstander. A row is identified by objectid alone.
		/// </summary>
		public void Set_t160tilstander_DeleteCommand()
		{
			try
			{

				string s_SQLQuery = "Delete from  t160tilstander where objectid = ? ";
				
				activeconn.NewDeleteCommand(s_SQLQuery);
				activeconn.NewParameterOld("Delete", "objectid", "int", 0);


			}

			catch (System.Exception e)
			{
			}

		}


		/// <summary>
		/// Registers the insert for 38 t160tilstander columns, each with one parameter added in the
		/// same order as the column list. The *_string columns produced by Select_t160tilstander
		/// are not written. Only their double counterparts are, so any edited text must be copied
		/// into the numbers before this command is used.
		/// </summary>
		public void Set_t160tilstander_InsertCommand()
		{
			try
			{

				string s_SQLQuery =
					"Insert into t160tilstander (objectid, paramnr, uts_objectid, parent_code, extequippath, bim_id, pro_code, proground_code, probld_code, probldfloor_code, probldzone_code, probldrom_code, proland_code, probldflat_code, vsnitt, def_verdi, nedre_verdi, ovre_verdi, siste_dato, siste_verdi, siste_verdinr, aksjon, aksjon_tekst_format, kode, beskrivelse, ant_vsnitt, plassering, hvamal, siste_x, siste_y, siste_z, init_x, init_y, init_z, bolttype, bolt_damhoyde, init_date, benevning) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				
				activeconn.NewInsertCommand(s_SQLQuery);
				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "paramnr", "int", 0);
				activeconn.NewParameter("Insert", "uts_objectid", "int", 0);
				activeconn.NewParameter("Insert", "parent_code", "varchar2", 4000);
				activeconn.NewParameter("Insert", "extequippath", "varchar2", 2000);
				activeconn.NewParameter("Insert", "bim_id", "varchar2", 60);
				activeconn.NewParameter("Insert", "pro_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "proground_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "probld_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "probldfloor_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "probldzone_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "probldrom_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "proland_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "probldflat_code", "varchar2", 60);
				activeconn.NewParameter("Insert", "vsnitt", "double", 0);
				activeconn.NewParameter("Insert", "def_verdi", "double", 0);
				activeconn.NewParameter("Insert", "nedre_verdi", "double", 0);
				activeconn.NewParameter("Insert", "ovre_verdi", "double", 0);
				activeconn.NewParameter("Insert", "siste_dato", "date", 70);
				activeconn.NewParameter("Insert", "siste_verdi", "double", 0);
				activeconn.NewParameter("Insert", "siste_verdinr", "int", 0);
				activeconn.NewParameter("Insert", "aksjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Insert", "kode", "varchar2", 30);
				activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 255);
				activeconn.NewParameter("Insert", "ant_vsnitt", "int", 0);
				activeconn.NewParameter("Insert", "plassering", "varchar2", 255);
				activeconn.NewParameter("Insert", "hvamal", "varchar2", 3);
				activeconn.NewParameter("Insert", "siste_x", "double", 0);
				activeconn.NewParameter("Insert", "siste_y", "double", 0);
				activeconn.NewParameter("Insert", "siste_z", "double", 0);
				activeconn.NewParameter("Insert", "init_x", "double", 0);
				activeconn.NewParameter("Insert", "init_y", "double", 0);
				activeconn.NewParameter("Insert", "init_z", "double", 0);
				activeconn.NewParameter("Insert", "bolttype", "varchar2", 3);
				activeconn.NewParameter("Insert", "bolt_damhoyde", "double", 0);
				activeconn.NewParameter("Insert", "init_date", "date", 70);
				activeconn.NewParameter("Insert", "benevning", "varchar2", 40);


			}

			catch (System.Exception e)
			{
			}
		}

    }
}
