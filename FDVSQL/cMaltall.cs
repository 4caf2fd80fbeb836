/*
 * Loads, holds and saves two related tables, jtmaltallstyper and jtmaltall, through one shared
 * DataSet and a DatabaseHandler connection. The constructor builds the DataSet schema once, with
 * both tables and a relation from jtmaltallstyper.mttype to jtmaltall.mttype. GetData fills the
 * type table, and GetMaltall refills the value table for one mttype. Save writes pending changes
 * in the type table back to the database in three steps (updates, then inserts, then deletes),
 * building each ODBC command just before it runs. Database calls report success as the string
 * "OK", and any other string is turned into a DatabaseException.
 */
#region System

using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

#endregion

#region CommonLibraries

using CommonLibraries.DatabaseManager;

#endregion

namespace FDVSQL
{
	public class cMaltall : cObject
	{
		#region Standard methods
		/// <summary>
		/// Full column list of jtmaltallstyper, in the same order the update and insert commands
		/// bind their parameters; GetData sends the same columns with an added order by.
		/// </summary>
		public const string sel_jtmaltallstyper = "select " +
			"mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr  " +
			"from jtmaltallstyper";

		/// <summary>
		/// Column list of jtmaltall, matching the eleven columns jtmaltall_DataSet creates.
		/// </summary>
		public const string sel_jtmaltall = "select " +
			"mttype, sortering, verdi_tall, verdi_dato, verdi_tekst_no, verdi_tekst_en, verdi_tekst_se, verdi_tekst_de, verdi_tekst_es, verdi_tekst_fr, tilhorer " +
			"from jtmaltall";



		public string Select_jtmaltallstyper
		{
			get { return sel_jtmaltallstyper; }
		}

		/// <summary>
		/// Builds the DataSet as soon as the object exists, so GetData, GetMaltall and Save all
		/// find both tables already in ds_object.
		/// </summary>
		public cMaltall(DatabaseHandler conn)
		{
			this.activeconn = conn;
			CreateDataSet();
		}

		/// <summary>
		/// The single ODBC placeholder takes the row's mttype through the "Old" parameter, so each
		/// deleted row is matched by its key.
		/// </summary>
		void Set_jtmaltallstyper_DeleteCommand()
		{
			try
			{
				string sql = "delete from jtmaltallstyper where mttype = ?";

				this.activeconn.NewDeleteCommand(sql);
				this.activeconn.NewParameterOld("Delete", "mttype", "varchar2", 255);
			}
			catch (Exception e_object)
			{
			}
		}

		/// <summary>
		/// ODBC placeholders are positional, so the fifteen parameters below must stay in the same
		/// order as the fifteen columns in the insert text.
		/// </summary>
		void Set_jtmaltallstyper_InsertCommand()
		{
			try
			{
				string sql = "insert into jtmaltallstyper (mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) " +
				"values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";;

				this.activeconn.NewInsertCommand(sql);
				this.activeconn.NewParameter("Insert", "mttype", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "defaultview", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "prosedyrenavn", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "gentime", "date", 70);
				this.activeconn.NewParameter("Insert", "valuefield", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "argumentfield", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "seriesfield", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "arg_rotation", "int", 0);
				this.activeconn.NewParameter("Insert", "mtsql", "varchar2", 1000);
				this.activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				this.activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
			}
			catch (Exception e_object)
			{
			}
		}

		/// <summary>
		/// The statement has sixteen placeholders: fifteen in the set list and one in the where
		/// clause. Parameters are added in that same order.
		/// </summary>
		void Set_jtmaltallstyper_UpdateCommand()
		{
			try
			{
				string sql = "Update jtmaltallstyper " +
				"set mttype = ?, defaultview = ?, prosedyrenavn = ?, gentime = ?, valuefield = ?, argumentfield = ?, seriesfield = ?, arg_rotation = ?, mtsql = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? " +
				"where mttype = ?";

				this.activeconn.NewUpdateCommand(sql);
				// The first placeholder sets the new mttype, so it is bound with NewParameterNew,
				// while the where clause uses NewParameterOld below.
				this.activeconn.NewParameterNew("Update", "mttype", "varchar2", 255);
				this.activeconn.NewParameter("Update", "defaultview", "varchar2", 255);
				this.activeconn.NewParameter("Update", "prosedyrenavn", "varchar2", 255);
				this.activeconn.NewParameter("Update", "gentime", "date", 70);
				this.activeconn.NewParameter("Update", "valuefield", "varchar2", 255);
				this.activeconn.NewParameter("Update", "argumentfield", "varchar2", 255);
				this.activeconn.NewParameter("Update", "seriesfield", "varchar2", 255);
				this.activeconn.NewParameter("Update", "arg_rotation", "int", 0);
				this.activeconn.NewParameter("Update", "mtsql", "varchar2", 1000);
				this.activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
				this.activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
				// Last parameter fills the where placeholder, so a row whose mttype was edited is
				// still found under its earlier key.
				this.activeconn.NewParameterOld("Update", "mttype", "varchar2", 255);
			}
			catch (Exception e_object)
			{
			}
		}		

		/// <summary>
		/// Adds an empty jtmaltallstyper schema to the DataSet. Column names must match the select
		/// and command parameter names for filling and saving to line up. If this throws, the table
		/// is missing and the lookup in CreateDataSet fails.
		/// </summary>
		void jtmaltallstyper_DataSet(ref DataSet ds_object, string s_tablename)
		{
			try
			{
				DataTable dt_object = new DataTable(s_tablename);

				dt_object.Columns.Add(new DataColumn("mttype", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("defaultview", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("prosedyrenavn", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("gentime", System.Type.GetType("System.DateTime")));
				dt_object.Columns.Add(new DataColumn("valuefield", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("argumentfield", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("seriesfield", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("arg_rotation", System.Type.GetType("System.Int32")));
				dt_object.Columns.Add(new DataColumn("mtsql", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_no", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_en", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_se", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_de", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_es", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("beskrivelse_fr", System.Type.GetType("System.String")));

				ds_object.Tables.Add(dt_object);
			}
			catch (Exception e_object)
			{
			}
		}

		/// <summary>
		/// Adds the child value table; sortering is an Int32 so GetMaltall's order by sortering
		/// matches the stored type.
		/// </summary>
		void jtmaltall_DataSet(ref DataSet ds_object, string s_tablename)
		{
			try
			{
				DataTable dt_object = new DataTable(s_tablename);

				dt_object.Columns.Add(new DataColumn("mttype", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("sortering", System.Type.GetType("System.Int32")));
				dt_object.Columns.Add(new DataColumn("verdi_tall", System.Type.GetType("System.Double")));
				dt_object.Columns.Add(new DataColumn("verdi_dato", System.Type.GetType("System.DateTime")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_no", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_en", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_se", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_de", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_es", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("verdi_tekst_fr", System.Type.GetType("System.String")));
				dt_object.Columns.Add(new DataColumn("tilhorer", System.Type.GetType("System.String")));

				ds_object.Tables.Add(dt_object);
			}
			catch (Exception e_object)
			{
			}
		}

		protected override void CreateDataSet()
		{
			try
			{
				ds_object = new DataSet();

				jtmaltallstyper_DataSet(ref ds_object, "jtmaltallstyper");
				jtmaltall_DataSet(ref ds_object, "jtmaltall");

				// The relation joins parent mttype to child mttype; with the DataRelation defaults
				// this also adds a unique constraint on the parent column and a foreign key on the
				// child column.
				DataColumn[] pc = new DataColumn[] {ds_object.Tables["jtmaltallstyper"].Columns["mttype"]};
				DataColumn[] fc = new DataColumn[] {ds_object.Tables["jtmaltall"].Columns["mttype"]};
				DataRelation relation = new DataRelation("REL_JTMALTALL", pc, fc);
				ds_object.Relations.Add(relation);

				// With constraints off, rows loaded into jtmaltall need no matching parent row in
				// the DataSet, and duplicate mttype values are not rejected while filling.
				ds_object.EnforceConstraints = false;
			}
			catch (Exception e_object)
			{
				// A failed build leaves ds_object null. Later, GetMaltall and Save then get a null
				// reference exception, which their general catch blocks turn into a message.
				ds_object = null;
			}
		}


		/// <summary>
		/// The s_nodecode argument is not used here; every type row is loaded, sorted by mttype.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			String sqlerror = "OK";

			try
			{
				sqlerror = this.activeconn.GetDataSet(ds_object, "jtmaltallstyper", "select " +
				"mttype, defaultview, prosedyrenavn, gentime, valuefield, argumentfield, seriesfield, arg_rotation, mtsql, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr  " +
				"from jtmaltallstyper order by mttype");

				// Turning a non-"OK" result into an exception sends both failure paths to the
				// catch blocks, where the text is shown to the user.
				if (sqlerror != "OK")
				{
					throw new DatabaseException(sqlerror);
				}
			}
			catch (DatabaseException db_e)
			{
				FDVUserMessage.cUserMessage.ShowMessage(db_e.DatabaseMessage);
			}
			catch (Exception e_object)
			{
				FDVUserMessage.cUserMessage.ShowMessage(e_object.Message);
			}
		}

		public void GetMaltall(string s_nodecode)
		{
			String sqlerror = "OK";

			try
			{
				// Doubling single quotes keeps the value inside the SQL string literal; for
				// example, ab'c becomes ab''c. A null argument becomes an empty string.
				string nodecode = (s_nodecode ?? "").Replace("'", "''");
				// Clearing first stops rows from an earlier mttype from staying in the table
				// alongside the newly loaded ones.
				ds_object.Tables["jtmaltall"].Rows.Clear();
				sqlerror = this.activeconn.GetDataSet(ds_object, "jtmaltall", "select " +
				"mttype, sortering, verdi_tall, verdi_dato, verdi_tekst_no, verdi_tekst_en, verdi_tekst_se, verdi_tekst_de, verdi_tekst_es, verdi_tekst_fr, tilhorer " +
				"from jtmaltall where mttype = '" + nodecode + "' order by sortering");

				if (sqlerror != "OK")
				{
					throw new DatabaseException(sqlerror);
				}
			}
			catch (DatabaseException db_e)
			{
				FDVUserMessage.cUserMessage.ShowMessage(db_e.DatabaseMessage);
			}
			catch (Exception e_object)
			{
				FDVUserMessage.cUserMessage.ShowMessage(e_object.Message);
			}
		}


		/// <summary>
		/// Returns "OK" or the first error text. Each step asks HasChanges on the whole DataSet but
		/// writes the jtmaltallstyper table. The first step that fails throws, so the later steps
		/// do not run.
		/// </summary>
		public override string Save()
		{
			string sqlerror = "OK";

			try
			{
				DataTable active;

				// HasChanges covers every table, so a modified row in jtmaltall alone also enters
				// this branch.
				if (this.ds_object.HasChanges(DataRowState.Modified))
				{
					active = this.ds_object.Tables["jtmaltallstyper"];

					for (int i = 0; i < active.Rows.Count; i++)
					{
						if (active.Rows[i].RowState == DataRowState.Modified)
						{
							// EndEdit commits any proposed values still being edited on the row,
							// so the update sends the values the user typed.
							active.Rows[i].EndEdit();
						}
					}

					// The command is rebuilt before each call, because the handler gets a new
					// update command and parameter set here.
					this.Set_jtmaltallstyper_UpdateCommand();
					sqlerror = this.activeconn.UpdateTable(active);

					if (sqlerror != "OK")
					{
						throw new DatabaseException(sqlerror);
					}
				}

				if (this.ds_object.HasChanges(DataRowState.Added))
				{
					active = this.ds_object.Tables["jtmaltallstyper"];

					for (int i = 0; i < active.Rows.Count; i++)
					{
						if (active.Rows[i].RowState == DataRowState.Added)
						{
							active.Rows[i].EndEdit();
						}
					}

					// Added rows need the insert command, which has no Old key parameter, because
					// the row has no earlier key.
					this.Set_jtmaltallstyper_InsertCommand();
					sqlerror = this.activeconn.InsertIntoTable(active);

					if (sqlerror != "OK")
					{
						throw new DatabaseException(sqlerror);
					}
				}

				// Deleted rows get no EndEdit, since they are no longer edited; the delete command
				// takes each row's mttype.
				if (this.ds_object.HasChanges(DataRowState.Deleted))
				{
					active = this.ds_object.Tables["jtmaltallstyper"];
					this.Set_jtmaltallstyper_DeleteCommand();
					sqlerror = this.activeconn.DeleteFromTable(active);

					if (sqlerror != "OK")
					{
						throw new DatabaseException(sqlerror);
					}
				}
			}
			catch (DatabaseException db_e)
			{
				// Save returns the error text and does not show it, unlike GetData and GetMaltall,
				// so the caller decides how to report it.
				sqlerror = db_e.DatabaseMessage;
			}
			catch (Exception e_object)
			{
				sqlerror = e_object.Message;
			}

			return sqlerror;
		}
		#endregion
	}
}
