/*
 * Builds parameterized insert, update and delete commands on the shared activeconn object and runs
 * them against tables held in a caller's DataSet, for the document-copy, access, recipient, diary
 * and budget tables, plus a delete command for t227person_kurs. Each Set_*_Command method writes
 * SQL with ? placeholders and its parameter list into activeconn and returns nothing, so every
 * Save_* method calls its Set method immediately before passing the DataTable to activeconn.
 * Save_* methods find their table by name and prepare Added or Modified rows. They report through
 * a string that is "OK" on success and otherwise carries an exception message. The *_DataSet and
 * InsertNewRow_* methods create the in-memory table shapes and blank rows that the insert saves
 * later pick up.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;

namespace WELDEBEX
{
	public partial class cRelTables: IDisposable
	{
		#region Insert - update - Delete ********* t251dokument_interessent *****************
		/// <summary>
		/// Saves Added rows of t251dokument_interessent through activeconn.InsertIntoTable and
		/// returns its status string, or the message of any exception thrown on the way.
		/// </summary>
		internal string Save_t251dokument_interessent_insert(ref DataSet ds)
		{

			string s = "OK";

			try
			{
				// If the DataSet has no such table, nothing is sent and the method still returns
				// "OK".
				DataTable t = ds.Tables["t251dokument_interessent"] ;
				if (t != null)
				{
					DataRow r;
					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						// EndEdit commits any values still pending from BeginEdit, so the table
						// handed on holds the edited values rather than proposed ones.
						if (r.RowState == DataRowState.Added)
						{
							r.EndEdit();
						}
					}

					// The insert command has to be registered on activeconn before InsertIntoTable
					// runs, because InsertIntoTable takes only the table.
					Set_t251dokument_interessent_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				// Database-layer failures report their JTMessage; any other exception reports its
				// Message, so the caller sees text in place of "OK".
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		#endregion ********* t251dokument_interessent *****************

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t150dok_kopi text as is; this property does not build it.
		/// </summary>
		public string Select_t150dok_kopi
		{
			get {return sel_t150dok_kopi; }
		}

		#endregion Public commands

		#region private commands

		#region t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi 
		#region DeleteCommand

		/// <summary>
		/// Deletes by the full three-column key objectid, person_k and firma_k; the three
		/// parameters are added in the same order as the ? placeholders.
		/// </summary>
		public void Set_t150dok_kopi_DeleteCommand()
		{
			try
			{
				string s = "Delete from t150dok_kopi where objectid = ? and person_k = ? and firma_k = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameter("Delete","objectid","int",0);
				activeconn.NewParameter("Delete","person_k","varchar2",10);
				activeconn.NewParameter("Delete","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#region InsertCommand

		/// <summary>
		/// Same three columns as the delete key; the parameter order must match the column list in
		/// the insert text.
		/// </summary>
		public void Set_t150dok_kopi_InsertCommand()
		{
			try
			{
				string s = "insert into t150dok_kopi (objectid, person_k, firma_k) values (?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert","objectid","int",0);
				activeconn.NewParameter("Insert","person_k","varchar2",10);
				activeconn.NewParameter("Insert","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}
		#endregion InsertCommand
		#region UpdateCommand

		/// <summary>
		/// The statement has six placeholders: the three SET values are bound by the
		/// NewParameterNew calls and the three WHERE values by the NewParameterOld calls, in that
		/// order, so any key column, objectid included, can be rewritten by an update.
		/// </summary>
		public void Set_t150dok_kopi_UpdateCommand()
		{
			try
			{
				string s = "Update t150dok_kopi set " +
					"objectid = ?, person_k = ?, firma_k = ? where " +
					"objectid = ? and person_k = ? and firma_k = ?" ;
				activeconn.NewUpdateCommand(s);

				activeconn.NewParameterNew("Update","objectid","int",0);
				activeconn.NewParameterNew("Update","person_k","varchar2",10);
				activeconn.NewParameterNew("Update","firma_k","varchar2",30);
				activeconn.NewParameterOld("Update","objectid","int",0);
				activeconn.NewParameterOld("Update","person_k","varchar2",10);
				activeconn.NewParameterOld("Update","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}

		#endregion UpdateCommand

		/// <summary>
		/// Adds an empty t150dok_kopi table whose columns are all String, objectid included; if the
		/// DataSet already has a table of that name, Tables.Add throws and the exception is
		/// discarded.
		/// </summary>
		public	void	t150dok_kopi_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable t = new DataTable("t150dok_kopi");
				t.Columns.Add(new DataColumn("objectid", typeof(System.String)));
				t.Columns.Add(new DataColumn("person_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("firma_k", typeof(System.String)));

				ds_object.Tables.Add(t); 
			}
			catch (Exception)
			{
			}
		}
		
		#region InsertNewRow

		/// <summary>
		/// Appends one new row to t150dok_kopi with only objectid filled from s_obj, creating the
		/// table first if needed, and returns "OK" or the exception message.
		/// </summary>
		internal string InsertNewRow_t150dok_kopi(ref DataSet ds, string s_obj)
		{
			string s = "OK" ;
			try
			{
				if (ds.Tables["t150dok_kopi"] == null)
				{
					t150dok_kopi_DataSet(ref ds);
				}

				// Rows.Add marks the row as Added, so the next Save_t150dok_kopi_insert sends it;
				// person_k and firma_k stay DBNull until the caller fills them.
				DataRow	r = ds.Tables["t150dok_kopi"].NewRow();

				r["objectid"]		= s_obj;
				ds.Tables["t150dok_kopi"].Rows.Add(r); 
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}
			return s ;
		}
		#endregion InsertNewRow

		/// <summary>
		/// Hands the whole t150dok_kopi table to DeleteFromTable with no row filtering here, and
		/// returns that call's status; a missing table gives "OK".
		/// </summary>
		internal string Save_t150dok_kopi_delete(ref DataSet ds)
		{
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t150dok_kopi"] ;
				if (t != null)
				{
					Set_t150dok_kopi_DeleteCommand();
					s = activeconn.DeleteFromTable(ref t );
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Commits pending edits on Modified rows, then runs the update command over the table.
		/// </summary>
		internal string Save_t150dok_kopi_update(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t150dok_kopi"] ;
				if (t != null)
				{
					DataRow r;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}

					Set_t150dok_kopi_UpdateCommand();
					s = activeconn.UpdateTable(ref t );
					// A status other than "OK" is wrapped in a cDBException that the catch below
					// turns back into the returned string through JTMessage.
					if (s != "OK")
					{
						throw new cDBException(s)  ;
					}
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Works like the t251 insert: commits pending edits on Added rows and sends the table to
		/// InsertIntoTable with no key filling.
		/// </summary>
		internal string Save_t150dok_kopi_insert(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t150dok_kopi"] ;
				if (t != null)
				{
					DataRow r;
					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Added)
						{

							r.EndEdit();
						}
					}

					Set_t150dok_kopi_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}
		#endregion t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi t150dok_kopi 

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t268dok_tilgang text unchanged.
		/// </summary>
		public string Select_t268dok_tilgang
		{
			get {return sel_t268dok_tilgang; }
		}

		#endregion Public commands

		#region t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang 
		#region DeleteCommand

		/// <summary>
		/// The delete key is objectid, tilgangsnivaa and kode; rettighet is not part of it.
		/// </summary>
		public void Set_t268dok_tilgang_DeleteCommand()
		{
			try
			{
				string s = "Delete from t268dok_tilgang where objectid = ? and tilgangsnivaa = ? and kode = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameter("Delete","objectid","int",0);
				activeconn.NewParameter("Delete","tilgangsnivaa","varchar2",10);
				activeconn.NewParameter("Delete","kode","varchar2",10);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#region InsertCommand

		/// <summary>
		/// Inserts four columns, where the delete and update keys use only the first three.
		/// </summary>
		public void Set_t268dok_tilgang_InsertCommand()
		{
			try
			{
				string s = "insert into t268dok_tilgang (objectid, tilgangsnivaa, kode, rettighet) values (?, ?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert","objectid","int",0);
				activeconn.NewParameter("Insert","tilgangsnivaa","varchar2",10);
				activeconn.NewParameter("Insert","kode","varchar2",10);
				activeconn.NewParameter("Insert","rettighet","varchar2",10);
			}
			catch (Exception)
			{
			}
		}
		#endregion InsertCommand
		#region UpdateCommand

		/// <summary>
		/// The SET list has four placeholders and the WHERE list three, so the parameters are added
		/// as three NewParameterNew calls, rettighet through NewParameter, then three
		/// NewParameterOld calls, which is the placeholder order in the text.
		/// </summary>
		public void Set_t268dok_tilgang_UpdateCommand()
		{
			try
			{
				string s = "Update t268dok_tilgang set " +
					"objectid = ?, tilgangsnivaa = ?, kode = ?, rettighet = ? where " +
					"objectid = ? and tilgangsnivaa = ? and kode = ?" ;
				activeconn.NewUpdateCommand(s);

				activeconn.NewParameterNew("Update","objectid","int",0);
				activeconn.NewParameterNew("Update","tilgangsnivaa","varchar2",10);
				activeconn.NewParameterNew("Update","kode","varchar2",10);
				activeconn.NewParameter("Update","rettighet","varchar2",10);
				activeconn.NewParameterOld("Update","objectid","int",0);
				activeconn.NewParameterOld("Update","tilgangsnivaa","varchar2",10);
				activeconn.NewParameterOld("Update","kode","varchar2",10);
			}
			catch (Exception)
			{
			}
		}

		#endregion UpdateCommand

		/// <summary>
		/// Adds an all-String t268dok_tilgang table with the four columns of the insert command.
		/// </summary>
		public	void	t268dok_tilgang_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable t = new DataTable("t268dok_tilgang");
				t.Columns.Add(new DataColumn("objectid", typeof(System.String)));
				t.Columns.Add(new DataColumn("tilgangsnivaa", typeof(System.String)));
				t.Columns.Add(new DataColumn("kode", typeof(System.String)));
				t.Columns.Add(new DataColumn("rettighet", typeof(System.String)));

				ds_object.Tables.Add(t); 
			}
			catch (Exception)
			{
			}
		}
		
		#region InsertNewRow

		/// <summary>
		/// Same pattern as InsertNewRow_t150dok_kopi: creates the table when absent and adds an
		/// Added row carrying only objectid.
		/// </summary>
		internal string InsertNewRow_t268dok_tilgang(ref DataSet ds, string s_obj)
		{
			string s = "OK" ;
			try
			{
				if (ds.Tables["t268dok_tilgang"] == null)
				{
					t268dok_tilgang_DataSet(ref ds);
				}

				DataRow	r = ds.Tables["t268dok_tilgang"].NewRow();

				r["objectid"]		= s_obj;
				ds.Tables["t268dok_tilgang"].Rows.Add(r); 
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}
			return s ;
		}
		#endregion InsertNewRow

		/// <summary>
		/// Sends the whole t268dok_tilgang table to DeleteFromTable and returns its status.
		/// </summary>
		internal string Save_t268dok_tilgang_delete(ref DataSet ds)
		{
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t268dok_tilgang"] ;
				if (t != null)
				{
					Set_t268dok_tilgang_DeleteCommand();
					s = activeconn.DeleteFromTable(ref t );
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Same update flow as t150dok_kopi: commit Modified rows, register the update command, run
		/// it, and route a non-"OK" status through cDBException.
		/// </summary>
		internal string Save_t268dok_tilgang_update(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t268dok_tilgang"] ;
				if (t != null)
				{
					DataRow r;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}

					Set_t268dok_tilgang_UpdateCommand();
					s = activeconn.UpdateTable(ref t );
					if (s != "OK")
					{
						throw new cDBException(s)  ;
					}
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Before inserting, fills defaults on each Added row: s_obj for a blank objectid, and "%"
		/// for a blank kode when tilgangsnivaa is "A".
		/// </summary>
		internal string Save_t268dok_tilgang_insert(ref DataSet ds, string s_obj)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t268dok_tilgang"] ;
				if (t != null)
				{
					DataRow r;
					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Added)
						{
							// DBNull.ToString() gives an empty string, so this test catches both
							// null and empty objectid; for example, with s_obj "57", a row with no
							// objectid is sent as "57", while a row that already has "12" keeps
							// it.
							if (r["objectid"].ToString().Length == 0)
							{
								r["objectid"] = s_obj;
							}
							// The default applies only to level "A": a row with tilgangsnivaa "A"
							// and no kode gets "%", and a row with tilgangsnivaa "B" and no kode
							// is sent with kode still blank.
							if (r["kode"].ToString().Length== 0 && r["tilgangsnivaa"].ToString() == "A")
							{
								r["kode"] = "%";
							}
							r.EndEdit();
						}
					}

					Set_t268dok_tilgang_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}
		#endregion t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang t268dok_tilgang 

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t153dok_mottaker text unchanged.
		/// </summary>
		public string Select_t153dok_mottaker
		{
			get {return sel_t153dok_mottaker; }
		}

		#endregion Public commands

		#region t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker 
		#region DeleteCommand

		/// <summary>
		/// Deletes by the full key objectid, person_k and firma_k, with the same column sizes as
		/// the t150dok_kopi commands.
		/// </summary>
		public void Set_t153dok_mottaker_DeleteCommand()
		{
			try
			{
				string s = "Delete from t153dok_mottaker where objectid = ? and person_k = ? and firma_k = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameter("Delete","objectid","int",0);
				activeconn.NewParameter("Delete","person_k","varchar2",10);
				activeconn.NewParameter("Delete","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#region InsertCommand

		/// <summary>
		/// Inserts the same three key columns that the delete and update statements match on.
		/// </summary>
		public void Set_t153dok_mottaker_InsertCommand()
		{
			try
			{
				string s = "insert into t153dok_mottaker (objectid, person_k, firma_k) values (?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert","objectid","int",0);
				activeconn.NewParameter("Insert","person_k","varchar2",10);
				activeconn.NewParameter("Insert","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}
		#endregion InsertCommand
		#region UpdateCommand

		/// <summary>
		/// Six placeholders: three SET values bound by NewParameterNew, then three WHERE values
		/// bound by NewParameterOld, so all key columns can change.
		/// </summary>
		public void Set_t153dok_mottaker_UpdateCommand()
		{
			try
			{
				string s = "Update t153dok_mottaker set " +
					"objectid = ?, person_k = ?, firma_k = ? where " +
					"objectid = ? and person_k = ? and firma_k = ?" ;
				activeconn.NewUpdateCommand(s);

				activeconn.NewParameterNew("Update","objectid","int",0);
				activeconn.NewParameterNew("Update","person_k","varchar2",10);
				activeconn.NewParameterNew("Update","firma_k","varchar2",30);
				activeconn.NewParameterOld("Update","objectid","int",0);
				activeconn.NewParameterOld("Update","person_k","varchar2",10);
				activeconn.NewParameterOld("Update","firma_k","varchar2",30);
			}
			catch (Exception)
			{
			}
		}

		#endregion UpdateCommand

		/// <summary>
		/// Adds an all-String t153dok_mottaker table matching the three insert columns.
		/// </summary>
		public	void	t153dok_mottaker_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable t = new DataTable("t153dok_mottaker");
				t.Columns.Add(new DataColumn("objectid", typeof(System.String)));
				t.Columns.Add(new DataColumn("person_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("firma_k", typeof(System.String)));

				ds_object.Tables.Add(t); 
			}
			catch (Exception)
			{
			}
		}
		
		#region InsertNewRow

		/// <summary>
		/// Creates t153dok_mottaker when missing and appends an Added row with only objectid set
		/// from s_obj.
		/// </summary>
		internal string InsertNewRow_t153dok_mottaker(ref DataSet ds, string s_obj)
		{
			string s = "OK" ;
			try
			{
				if (ds.Tables["t153dok_mottaker"] == null)
				{
					t153dok_mottaker_DataSet(ref ds);
				}

				DataRow	r = ds.Tables["t153dok_mottaker"].NewRow();

				r["objectid"]		= s_obj;
				ds.Tables["t153dok_mottaker"].Rows.Add(r); 
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}
			return s ;
		}
		#endregion InsertNewRow

		/// <summary>
		/// Passes the whole t153dok_mottaker table to DeleteFromTable and returns its status.
		/// </summary>
		internal string Save_t153dok_mottaker_delete(ref DataSet ds)
		{
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t153dok_mottaker"] ;
				if (t != null)
				{
					Set_t153dok_mottaker_DeleteCommand();
					s = activeconn.DeleteFromTable(ref t );
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Commits Modified rows and runs the update; a failed status comes back through
		/// cDBException as the returned string.
		/// </summary>
		internal string Save_t153dok_mottaker_update(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t153dok_mottaker"] ;
				if (t != null)
				{
					DataRow r;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}

					Set_t153dok_mottaker_UpdateCommand();
					s = activeconn.UpdateTable(ref t );
					if (s != "OK")
					{
						throw new cDBException(s)  ;
					}
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Like the t268 insert, but only objectid is defaulted: an Added row with null or empty
		/// objectid takes s_obj before its edit is committed.
		/// </summary>
		internal string Save_t153dok_mottaker_insert(ref DataSet ds, string s_obj)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t153dok_mottaker"] ;
				if (t != null)
				{
					DataRow r;
					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Added)
						{
							if (r["objectid"].ToString().Length == 0)
							{
								r["objectid"] = s_obj;
							}
							r.EndEdit();
						}
					}

					Set_t153dok_mottaker_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}
		#endregion t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker t153dok_mottaker 

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t201dagbok text unchanged.
		/// </summary>
		public string Select_t201dagbok
		{
			get {return sel_t201dagbok; }
		}

		#endregion Public commands

		#region t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok 
		#region DeleteCommand

		/// <summary>
		/// The diary key is prosjekt_k plus seq; both delete parameters are added with
		/// NewParameterOld.
		/// </summary>
		public void Set_t201dagbok_DeleteCommand()
		{
			try
			{
				string s = "Delete from t201dagbok where prosjekt_k = ? and seq = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameterOld("Delete","prosjekt_k","varchar2",30);
				activeconn.NewParameterOld("Delete","seq","int",0);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#region InsertCommand

		/// <summary>
		/// Eight placeholders in column order; prosj_info allows up to 2000 characters and kategori
		/// one.
		/// </summary>
		public void Set_t201dagbok_InsertCommand()
		{
			try
			{
				string s = "Insert into t201dagbok (prosjekt_k, seq, reg_dato, prognose, framdrift, reg_av, prosj_info, kategori) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert","prosjekt_k","varchar2",30);
				activeconn.NewParameter("Insert","seq","int",0);
				activeconn.NewParameter("Insert","reg_dato","date",70);
				activeconn.NewParameter("Insert","prognose","int",0);
				activeconn.NewParameter("Insert","framdrift","int",0);
				activeconn.NewParameter("Insert","reg_av","varchar2",10);
				activeconn.NewParameter("Insert","prosj_info","varchar2",2000);
				activeconn.NewParameter("Insert","kategori","varchar2",1);
			}
			catch (Exception)
			{
			}
		}
		#endregion InsertCommand
		#region UpdateCommand

		/// <summary>
		/// Ten placeholders: eight SET values, with the two key columns through NewParameterNew and
		/// the other six through NewParameter, then the two WHERE keys through NewParameterOld, in
		/// that order.
		/// </summary>
		public void Set_t201dagbok_UpdateCommand()
		{
			try
			{
				string s = "Update t201dagbok set " +
					"prosjekt_k = ?, seq = ?, reg_dato = ?, prognose = ?, framdrift = ?, reg_av = ?, prosj_info = ?, kategori = ? where " +
					"prosjekt_k = ? and seq = ?" ;
				activeconn.NewUpdateCommand(s);
				activeconn.NewParameterNew("Update","prosjekt_k","varchar2",30);
				activeconn.NewParameterNew("Update","seq","int",0);
				activeconn.NewParameter("Update","reg_dato","date",70);
				activeconn.NewParameter("Update","prognose","int",0);
				activeconn.NewParameter("Update","framdrift","int",0);
				activeconn.NewParameter("Update","reg_av","varchar2",10);
				activeconn.NewParameter("Update","prosj_info","varchar2",2000);
				activeconn.NewParameter("Update","kategori","varchar2",1);
				activeconn.NewParameterOld("Update","prosjekt_k","varchar2",30);
				activeconn.NewParameterOld("Update","seq","int",0);
			}
			catch (Exception)
			{
			}
		}

		#endregion UpdateCommand
		/// <summary>
		/// Sends the whole t201dagbok table to DeleteFromTable and returns its status.
		/// </summary>
		internal string Save_t201dagbok_delete(ref DataSet ds)
		{
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t201dagbok"] ;
				if (t != null)
				{
					Set_t201dagbok_DeleteCommand();
					s = activeconn.DeleteFromTable(ref t );
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Commits Modified rows, runs the diary update, and returns "OK" or the failure text.
		/// </summary>
		internal string Save_t201dagbok_update(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t201dagbok"] ;
				if (t != null)
				{
					DataRow r;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}

					Set_t201dagbok_UpdateCommand();
					s = activeconn.UpdateTable(ref t );
					if (s != "OK")
					{
						throw new cDBException(s)  ;
					}
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Fills in the project key, sequence number, date and user on every Added diary row before
		/// inserting; this needs a t112dok_prosjekt table with at least one row in the same
		/// DataSet.
		/// </summary>
		internal string Save_t201dagbok_insert(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t201dagbok"] ;
				if (t != null)
				{
					DataRow r;
					// -1 marks that no sequence number has been fetched yet in this call.
					int iLast = -1;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Added)
						{
							// Every Added row is forced onto the project in row 0 of
							// t112dok_prosjekt, overwriting whatever the row held; a missing table
							// or empty row set throws, and that error is returned as the message.
							r["prosjekt_k"]	= ds.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"];
							if (iLast == -1)
								{
								// The next number is fetched from the database only for the first
								// Added row, because all rows share one project key.
								iLast = cFunctions.GetNextDiarySeq_nr(activeconn, r["prosjekt_k"].ToString());
							}
							else
								{
								// For example, if GetNextDiarySeq_nr returns 5, three Added rows
								// get seq 5, 6 and 7; the fetched value is used as is, not
								// incremented first.
								iLast++;
							}
							r["seq"] = iLast;
							// A null reg_dato, which ToString() turns into "", defaults to today's
							// date, and a date that is already set is kept.
							if (r["reg_dato"].ToString().Length == 0)
							{
								r["reg_dato"] = DateTime.Today ;
							}
							// reg_av is always overwritten with the current user, so a value the
							// caller set does not survive the insert.
							r["reg_av"] = cStartData.JTUser ;
							r.EndEdit();
						}
					}
					
					Set_t201dagbok_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}
		/// <summary>
		/// Unlike the document tables, this table uses typed columns: seq, prognose and framdrift
		/// are Int32 and reg_dato is DateTime.
		/// </summary>
		public	void	t201dagbok_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable t = new DataTable("t201dagbok");
				t.Columns.Add(new DataColumn("prosjekt_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("seq", typeof(System.Int32)));
				t.Columns.Add(new DataColumn("reg_dato", typeof(System.DateTime)));
				t.Columns.Add(new DataColumn("prognose", typeof(System.Int32)));
				t.Columns.Add(new DataColumn("framdrift", typeof(System.Int32)));
				t.Columns.Add(new DataColumn("reg_av", typeof(System.String)));
				t.Columns.Add(new DataColumn("prosj_info", typeof(System.String)));
				t.Columns.Add(new DataColumn("kategori", typeof(System.String)));

				ds_object.Tables.Add(t); 
			}
			catch (Exception)
			{
			}
		}
		#endregion t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok t201dagbok 

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t204prosj_budsjett text unchanged.
		/// </summary>
		public string Select_t204prosj_budsjett
		{
			get {return sel_t204prosj_budsjett; }
		}

		#endregion Public commands

		#region t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett 
		#region DeleteCommand

		/// <summary>
		/// Budget rows are keyed by prosjekt_k and indeks; both delete parameters are added with
		/// NewParameterOld.
		/// </summary>
		public void Set_t204prosj_budsjett_DeleteCommand()
		{
			try
			{
				string s = "Delete from t204prosj_budsjett where prosjekt_k = ? and indeks = ? ";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameterOld("Delete","prosjekt_k","varchar2",30);
				activeconn.NewParameterOld("Delete","indeks","number",0);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#region InsertCommand

		/// <summary>
		/// Eleven placeholders in column order, with bsum bound as a double.
		/// </summary>
		public void Set_t204prosj_budsjett_InsertCommand()
		{
			try
			{
				string s = "Insert into t204prosj_budsjett (prosjekt_k, indeks, aar, periode, maaned, rev, konto, kostnadssted, firma_k, person_k, bsum) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s);
				activeconn.NewParameter("Insert","prosjekt_k","varchar2",30);
				activeconn.NewParameter("Insert","indeks","int",0);
				activeconn.NewParameter("Insert","aar","varchar2",4);
				activeconn.NewParameter("Insert","periode","varchar2",2);
				activeconn.NewParameter("Insert","maaned","varchar2",2);
				activeconn.NewParameter("Insert","rev","int",0);
				activeconn.NewParameter("Insert","konto","varchar2",30);
				activeconn.NewParameter("Insert","kostnadssted","varchar2",30);
				activeconn.NewParameter("Insert","firma_k","varchar2",30);
				activeconn.NewParameter("Insert","person_k","varchar2",10);
				activeconn.NewParameter("Insert","bsum","double",0);
			}
			catch (Exception)
			{
			}
		}
		#endregion InsertCommand
		#region UpdateCommand

		/// <summary>
		/// Thirteen placeholders: eleven SET values, with the keys first through NewParameterNew,
		/// then the two WHERE keys through NewParameterOld.
		/// </summary>
		public void Set_t204prosj_budsjett_UpdateCommand()
		{
			try
			{
				string s = "Update t204prosj_budsjett set " +
					"prosjekt_k = ?, indeks = ?, aar = ?, periode = ?, maaned = ?, rev = ?, konto = ?, kostnadssted = ?, firma_k = ?, person_k = ?, bsum = ? where " +
					"prosjekt_k = ? and indeks = ?" ;
				activeconn.NewUpdateCommand(s);
				activeconn.NewParameterNew("Update","prosjekt_k","varchar2",30);
				activeconn.NewParameterNew("Update","indeks","int",0);
				activeconn.NewParameter("Update","aar","varchar2",4);
				activeconn.NewParameter("Update","periode","varchar2",2);
				activeconn.NewParameter("Update","maaned","varchar2",2);
				activeconn.NewParameter("Update","rev","int",0);
				activeconn.NewParameter("Update","konto","varchar2",30);
				activeconn.NewParameter("Update","kostnadssted","varchar2",30);
				activeconn.NewParameter("Update","firma_k","varchar2",30);
				activeconn.NewParameter("Update","person_k","varchar2",10);
				activeconn.NewParameter("Update","bsum","double",0);
				activeconn.NewParameterOld("Update","prosjekt_k","varchar2",30);
				activeconn.NewParameterOld("Update","indeks","int",0);
			}
			catch (Exception)
			{
			}
		}

		#endregion UpdateCommand
		/// <summary>
		/// Sends the whole t204prosj_budsjett table to DeleteFromTable and returns its status.
		/// </summary>
		internal string Save_t204prosj_budsjett_delete(ref DataSet ds)
		{
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t204prosj_budsjett"] ;
				if (t != null)
				{
					Set_t204prosj_budsjett_DeleteCommand();
					s = activeconn.DeleteFromTable(ref t );
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Commits Modified budget rows, runs the update, and turns a non-"OK" status into the
		/// returned string through cDBException.
		/// </summary>
		internal string Save_t204prosj_budsjett_update(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t204prosj_budsjett"] ;
				if (t != null)
				{
					DataRow r;

					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Modified)
						{
							r.EndEdit();
						}
					}

					Set_t204prosj_budsjett_UpdateCommand();
					s = activeconn.UpdateTable(ref t );
					if (s != "OK")
					{
						throw new cDBException(s)  ;
					}
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}

		/// <summary>
		/// Prepares each Added budget row with its project key, firma_k, revision and a new indeks,
		/// then inserts the table; like the diary insert it reads the project from row 0 of
		/// t112dok_prosjekt.
		/// </summary>
		internal string Save_t204prosj_budsjett_insert(ref DataSet ds)
		{
			
			string s = "OK";

			try
			{
				DataTable t = ds.Tables["t204prosj_budsjett"] ;
				if (t != null)
				{
					DataRow r;
					int iLast = -1;
					for (int i = 0; i < t.Rows.Count; i++)
					{
						r = t.Rows[i];
						if (r.RowState == DataRowState.Added)
						{
							string sAar = r["aar"].ToString();
							string sPeriode = r["periode"].ToString();
							string sProject = ds.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"].ToString();;
							r["prosjekt_k"] = sProject;
							// firma_k is always overwritten with "INTERN" on new budget rows.
							r["firma_k"] = "INTERN";
							// Only when CustomerID is "2001" is maaned reset to 0 for new rows;
							// for any other customer, the caller's maaned is kept.
							if (cStartData.CustomerID == "2001")
							{
								r["maaned"] = 0;
							}
							// A revision is looked up only when both aar and periode are filled;
							// if either is blank, rev is left as the caller set it.
							if (sAar.Length > 0 && sPeriode.Length > 0)
							{
								int iRev = cFunctions.GetValidBudgetRevision(activeconn, sAar, sPeriode);
								r["rev"] = iRev;
							}
							// The current highest indeks is read once, for the first Added row;
							// later rows continue from the local counter.
							if (iLast == -1)
							{
								// nvl makes a project with no budget rows start from 0, and
								// doubling single quotes keeps a quote in the project key inside
								// the SQL string literal; a status other than "OK" aborts the
								// whole save before anything is inserted.
								s = activeconn.GetInteger("select nvl(max(indeks),0) from t204prosj_budsjett where prosjekt_k = '" + sProject.Replace("'", "''") + "'", ref iLast);
								if (s != "OK")
								{
									throw new cDBException(s) ;
								}
							}
							// The counter is incremented before use, so with a stored maximum of
							// 7, two new rows get indeks 8 and 9, and a project with no rows
							// starts at 1.
							iLast++;
							r["indeks"] = iLast;
							r.EndEdit();
						}
					}

					// The status from GetInteger is replaced here by the insert result, so the
					// returned string reflects the insert.
					Set_t204prosj_budsjett_InsertCommand();
					s = activeconn.InsertIntoTable(ref t);
				}
			}
			catch (cDBException dbex)
			{
				s = dbex.JTMessage;
			}
			catch (Exception ex)
			{
				s = ex.Message;
			}

			return s ;
		}
		/// <summary>
		/// Typed columns: indeks and rev are Int32 and bsum is Double, with aar, periode and maaned
		/// kept as strings.
		/// </summary>
		public	void	t204prosj_budsjett_DataSet(ref DataSet ds_object)
		{
			try
			{
				DataTable t = new DataTable("t204prosj_budsjett");
				t.Columns.Add(new DataColumn("prosjekt_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("indeks", typeof(System.Int32)));
				t.Columns.Add(new DataColumn("aar", typeof(System.String)));
				t.Columns.Add(new DataColumn("periode", typeof(System.String)));
				t.Columns.Add(new DataColumn("maaned", typeof(System.String)));
				t.Columns.Add(new DataColumn("rev", typeof(System.Int32)));
				t.Columns.Add(new DataColumn("konto", typeof(System.String)));
				t.Columns.Add(new DataColumn("kostnadssted", typeof(System.String)));
				t.Columns.Add(new DataColumn("firma_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("person_k", typeof(System.String)));
				t.Columns.Add(new DataColumn("bsum", typeof(System.Double)));

				ds_object.Tables.Add(t); 
			}
			catch (Exception)
			{
			}
		}
		#endregion t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett t204prosj_budsjett 

		#region Public commands

		/// <summary>
		/// Returns the stored sel_t227person_kurs text unchanged.
		/// </summary>
		public string Select_t227person_kurs
		{
			get {return sel_t227person_kurs; }
		}

		#endregion Public commands

		#region t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs 
		#region DeleteCommand

		/// <summary>
		/// Deletes by the four-part key firma_k, person_k, kurs_k and kategori, with all four
		/// parameters added through NewParameterOld in placeholder order.
		/// </summary>
		public void Set_t227person_kurs_DeleteCommand()
		{
			try
			{
				string s = "Delete from t227person_kurs where firma_k = ? and person_k = ? and kurs_k = ? and kategori = ?";
				activeconn.NewDeleteCommand(s);
				activeconn.NewParameterOld("Delete","firma_k","varchar2",30);
				activeconn.NewParameterOld("Delete","person_k","varchar2",10);
				activeconn.NewParameterOld("Delete","kurs_k","varchar2",10);
				activeconn.NewParameterOld("Delete","kategori","varchar2",10);
			}
			catch (Exception)
			{
			}
		}
		#endregion DeleteCommand

		#endregion t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs t227person_kurs 

		#endregion private commands
	}
}
