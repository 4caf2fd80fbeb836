/*
 * Handles the measure-type, measure-value, condition-parameter, attached-concept and form-value
 * tables for cRelTables. It builds parameterised insert, update and delete statements on the
 * shared activeconn connection, defines matching DataTable schemas and saves edited
 * t159tilstandsparam and t260vedlkonsepter grid tables. The usual path is: a *_DataSet method adds
 * an empty table to a DataSet, the caller fills and edits rows, then a Save_ method cleans up
 * Added or Modified rows, sets the matching command on activeconn and passes the table to
 * InsertIntoTable or UpdateTable. The Set_ and *_DataSet methods swallow every exception without a
 * signal. The Save_ methods return "OK" or the error text instead of throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;

using FDVLib;
using WelriLix;
using FDVDBscripts;
using FDVUserMessage;

namespace FDVSQL
{
    #region cRelTables
    public partial class cRelTables : IDisposable
	{
        // InsertCommand
        #region Set_t262kvittskjema_verdi_InsertCommand
        public void Set_t262kvittskjema_verdi_InsertCommand()
		{
			string s_sql;

			// Any exception raised while the command is built is caught and dropped. Parameters
			// registered before the failing call stay on activeconn, and the caller is not told.
			try
			{
				// The thirteen ? placeholders are bound by position. The NewParameter calls below
				// must list the same columns in the same order as this column list, so a new
				// column needs both a name here and a parameter call in the matching place.
				s_sql = "Insert into t262kvittskjema_verdi (skjemaid, indeks, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, verdi_dato, verdi, reg_dato, reg_av, kommentar) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_sql);

				// The last argument is 0 for int and double parameters and the column width for
				// varchar2 ones. Date parameters pass 70 as written.
				activeconn.NewParameter("Insert", "skjemaid"      , "int"     , 0);
				activeconn.NewParameter("Insert", "indeks"        , "int"     , 0);
				activeconn.NewParameter("Insert", "ledetekst_no"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_en"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_se"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_de"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_es"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "ledetekst_fr"  , "varchar2", 255);
				activeconn.NewParameter("Insert", "verdi_dato"    , "date"    , 70);
				activeconn.NewParameter("Insert", "verdi"         , "varchar2", 255);
				activeconn.NewParameter("Insert", "reg_dato"      , "date"    , 70);
				activeconn.NewParameter("Insert", "reg_av"        , "varchar2", 10);
				activeconn.NewParameter("Insert", "kommentar"     , "varchar2", 255);
				
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // UpdateCommand
        #region Set_t262kvittskjema_verdi_UpdateCommand
        public void Set_t262kvittskjema_verdi_UpdateCommand()
		{
			string s_sql;

			try
			{
				// Fifteen placeholders: thirteen in the set clause and two in the where clause.
				// skjemaid and indeks therefore appear twice, once as values to write and once to
				// find the row, so the key itself can be changed by an update.
				s_sql = "Update t262kvittskjema_verdi set skjemaid = ?, indeks = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, verdi_dato = ?, verdi = ?, reg_dato = ?, reg_av = ?, kommentar = ? where skjemaid = ? and indeks = ?";
				activeconn.NewUpdateCommand(s_sql);

				// The two key columns in the set clause are registered with NewParameterNew, not
				// NewParameter, to tell them apart from the where-clause copies of the same names
				// registered at the end.
				activeconn.NewParameterNew("Update", "skjemaid"      , "int"     , 0);
				activeconn.NewParameterNew("Update", "indeks"        , "int"     , 0);
				activeconn.NewParameter("Update"   , "ledetekst_no"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "ledetekst_en"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "ledetekst_se"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "ledetekst_de"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "ledetekst_es"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "ledetekst_fr"  , "varchar2", 255);
				activeconn.NewParameter("Update"   , "verdi_dato"    , "date"    , 70);
				activeconn.NewParameter("Update"   , "verdi"         , "varchar2", 255);
				activeconn.NewParameter("Update"   , "reg_dato"      , "date"    , 70);
				activeconn.NewParameter("Update"   , "reg_av"        , "varchar2", 10);
				activeconn.NewParameter("Update"   , "kommentar"     , "varchar2", 255);
				// These two calls fill the last two placeholders, the where clause, so they must
				// stay after all set-clause parameters.
				activeconn.NewParameterOld("Update", "skjemaid"      , "int"     , 0);
				activeconn.NewParameterOld("Update", "indeks"        , "int"     , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion


        // DataSet
        #region t262kvittskjema_verdi_DataSet
        public void t262kvittskjema_verdi_DataSet(ref DataSet ds_object)
		{
			DataTable dbTable;

			try
			{
				// The column names and types mirror the insert and update statements above, so
				// rows from this table can be bound by column name.
				dbTable = new DataTable("t262kvittskjema_verdi");
				dbTable.Columns.Add(new DataColumn("skjemaid"      , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("indeks"        , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("ledetekst_no"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ledetekst_en"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ledetekst_se"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ledetekst_de"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ledetekst_es"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ledetekst_fr"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("verdi_dato"    , typeof(System.DateTime)));
				dbTable.Columns.Add(new DataColumn("verdi"         , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("reg_dato"      , typeof(System.DateTime)));
				dbTable.Columns.Add(new DataColumn("reg_av"        , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("kommentar"     , typeof(System.String)));
				// DataTableCollection.Add throws if the DataSet already holds a table with this
				// name. The empty catch then drops the error, so a second call leaves the first
				// table in place.
				ds_object.Tables.Add(dbTable);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion





        // Select
        #region Select_t157maletype
        public string Select_t157maletype
		{
			get { return sel_t157maletype; }
		}
        #endregion




        // DeleteCommand
        #region Set_t157maletype_DeleteCommand
        public void Set_t157maletype_DeleteCommand()
		{
			string s_sql;

			try
			{
				// Rows are deleted by maletype alone, so the single placeholder is filled from the
				// parameter registered with NewParameterOld.
				s_sql = "Delete from  t157maletype where maletype = ? ";
				activeconn.NewDeleteCommand(s_sql);

				activeconn.NewParameterOld("Delete", "maletype" , "varchar2" , 30);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // InsertCommand
        #region Set_t157maletype_InsertCommand
        public void Set_t157maletype_InsertCommand()
		{
			string s_sql;

			try
			{
				// Eight placeholders in column order. verditype is registered with a width of 1
				// below.
				s_sql = "Insert into t157maletype (maletype, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, verditype) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_sql);

				activeconn.NewParameter("Insert", "maletype"      , "varchar2", 30);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Insert", "verditype"     , "varchar2", 1);
				
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // UpdateCommand
        #region Set_t157maletype_UpdateCommand
        public void Set_t157maletype_UpdateCommand()
		{
			string s_sql;

			try
			{
				// maletype is both set and used in the where clause. That is why it is registered
				// twice: with NewParameterNew first and with NewParameterOld last.
				s_sql = "Update t157maletype set maletype = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, verditype = ? where maletype = ?";
				activeconn.NewUpdateCommand(s_sql);

				activeconn.NewParameterNew("Update", "maletype"      , "varchar2", 30);
				activeconn.NewParameter("Update"   , "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameter("Update"   , "verditype"     , "varchar2", 1);
				// Fills the only where-clause placeholder, so it must remain the final parameter
				// call.
				activeconn.NewParameterOld("Update", "maletype"      , "varchar2", 30);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion


        // DataSet
        #region t157maletype_DataSet
        public void t157maletype_DataSet(ref DataSet ds_object)
		{
			DataTable dbTable;

			try
			{
				// Schema for t157maletype. Every column is a string, matching the varchar2
				// parameters used by the insert and update commands.
				dbTable = new DataTable("t157maletype");
				dbTable.Columns.Add(new DataColumn("maletype"      , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("verditype"     , typeof(System.String)));
				ds_object.Tables.Add(dbTable);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // Select
        #region Select_t158maletype_verdi
        public string Select_t158maletype_verdi
		{
			get { return sel_t158maletype_verdi; }
		}
        #endregion




        // DeleteCommand
        #region Set_t158maletype_verdi_DeleteCommand
        public void Set_t158maletype_verdi_DeleteCommand()
		{
			string s_sql;

			try
			{
				// The key is the pair maletype plus rang, so both where-clause placeholders are
				// filled from NewParameterOld calls in this order.
				s_sql = "Delete from t158maletype_verdi where maletype = ? and rang = ?";
				activeconn.NewDeleteCommand(s_sql);

				activeconn.NewParameterOld("Delete", "maletype" , "varchar2" , 30);
				activeconn.NewParameterOld("Delete", "rang"     , "int"      , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // InsertCommand
        #region Set_t158maletype_verdi_InsertCommand
        public void Set_t158maletype_verdi_InsertCommand()
		{
			string s_sql;

			try
			{
				// Eight placeholders bound by position. rang is an int, the rest are varchar2.
				s_sql = "Insert into t158maletype_verdi (maletype, rang, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_sql);

				activeconn.NewParameter("Insert", "maletype"      , "varchar2", 30);
				activeconn.NewParameter("Insert", "rang"          , "int"     , 0);
				activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
				
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // UpdateCommand
        #region Set_t158maletype_verdi_UpdateCommand
        public void Set_t158maletype_verdi_UpdateCommand()
		{
			string s_sql;

			try
			{
				// Ten placeholders: eight in the set clause, then maletype and rang again for the
				// where clause, so the composite key can itself be updated.
				s_sql = "Update t158maletype_verdi set maletype = ?, rang = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where maletype = ? and rang = ?";
				activeconn.NewUpdateCommand(s_sql);

				// Key columns in the set clause use NewParameterNew. The two NewParameterOld calls
				// at the end belong to the where clause and must follow the same
				// maletype-then-rang order.
				activeconn.NewParameterNew("Update", "maletype"      , "varchar2", 30);
				activeconn.NewParameterNew("Update", "rang"          , "int"     , 0);
				activeconn.NewParameter("Update"   , "beskrivelse_no", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_en", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_se", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_de", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_es", "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_fr", "varchar2", 255);
				activeconn.NewParameterOld("Update", "maletype"      , "varchar2", 30);
				activeconn.NewParameterOld("Update", "rang"          , "int"     , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion


        // DataSet
        #region t158maletype_verdi_DataSet
        public void t158maletype_verdi_DataSet(ref DataSet ds_object)
		{
			DataTable dbTable;

			try
			{
				// rang is Int32 here, matching its int parameter in the commands above.
				dbTable = new DataTable("t158maletype_verdi");
				dbTable.Columns.Add(new DataColumn("maletype"      , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rang"          , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
				ds_object.Tables.Add(dbTable);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // Select
        #region Select_t159tilstandsparam
        public string Select_t159tilstandsparam
		{
			get { return sel_t159tilstandsparam; }
		}
        #endregion




        // DeleteCommand
        #region Set_t159tilstandsparam_DeleteCommand
        public void Set_t159tilstandsparam_DeleteCommand()
		{
			string s_sql;

			try
			{
				// Deletes one condition parameter by its paramnr.
				s_sql = "Delete from  t159tilstandsparam where paramnr = ? ";
				activeconn.NewDeleteCommand(s_sql);

				activeconn.NewParameterOld("Delete", "paramnr" , "int" , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // InsertCommand
        #region Set_t159tilstandsparam_InsertCommand
        public void Set_t159tilstandsparam_InsertCommand()
		{
			string s_sql;

			try
			{
				// Twenty-five columns and twenty-five placeholders. Keep the NewParameter calls
				// below in exactly this order when adding or moving a column.
				s_sql = "Insert into t159tilstandsparam (paramnr, kategori, rk1, rk2, rk3, rk4, rk5, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, benevning, maletype, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, ovre_verdi, aksjon, jobbspes_k, def_verdi, aksjon_tekst_format) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_sql);

				activeconn.NewParameter("Insert", "paramnr"           , "int"     , 0);
				activeconn.NewParameter("Insert", "kategori"          , "varchar2", 10);
				activeconn.NewParameter("Insert", "rk1"               , "varchar2", 30);
				activeconn.NewParameter("Insert", "rk2"               , "varchar2", 10);
				activeconn.NewParameter("Insert", "rk3"               , "varchar2", 10);
				activeconn.NewParameter("Insert", "rk4"               , "varchar2", 10);
				activeconn.NewParameter("Insert", "rk5"               , "varchar2", 10);
				activeconn.NewParameter("Insert", "beskrivelse_no"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_en"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_se"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_de"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_es"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "beskrivelse_fr"    , "varchar2", 255);
				activeconn.NewParameter("Insert", "benevning"         , "varchar2", 40);
				activeconn.NewParameter("Insert", "maletype"          , "varchar2", 30);
				activeconn.NewParameter("Insert", "intervall"         , "int"     , 0);
				activeconn.NewParameter("Insert", "tidant_forf"       , "int"     , 0);
				activeconn.NewParameter("Insert", "hvatid_forf"       , "varchar2", 3);
				activeconn.NewParameter("Insert", "flytt_jn"          , "varchar2", 3);
				// nedre_verdi, ovre_verdi and def_verdi are the double-typed parameters. The save
				// methods fill them from the matching *_string columns of the grid table.
				activeconn.NewParameter("Insert", "nedre_verdi"       , "double"  , 0);
				activeconn.NewParameter("Insert", "ovre_verdi"        , "double"  , 0);
				activeconn.NewParameter("Insert", "aksjon"            , "varchar2", 10);
				activeconn.NewParameter("Insert", "jobbspes_k"        , "varchar2", 10);
				activeconn.NewParameter("Insert", "def_verdi"         , "double"  , 0);
				activeconn.NewParameter("Insert", "aksjon_tekst_format","varchar2", 10);
				
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // UpdateCommand
        #region Set_t159tilstandsparam_UpdateCommand
        public void Set_t159tilstandsparam_UpdateCommand()
		{
			string s_sql;

			try
			{
				// Twenty-six placeholders: twenty-five in the set clause plus paramnr in the where
				// clause. paramnr can be renumbered because it is written through the set clause
				// too.
				s_sql = "Update t159tilstandsparam set paramnr = ?, kategori = ?, rk1 = ?, rk2 = ?, rk3 = ?, rk4 = ?, rk5 = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, benevning = ?, maletype = ?, intervall = ?, tidant_forf = ?, hvatid_forf = ?, flytt_jn = ?, nedre_verdi = ?, ovre_verdi = ?, aksjon = ?, jobbspes_k = ?, def_verdi = ?, aksjon_tekst_format = ? where paramnr = ?";
				activeconn.NewUpdateCommand(s_sql);

				// paramnr is the only set-clause column registered with NewParameterNew. Its
				// where-clause copy is the last call in the list.
				activeconn.NewParameterNew("Update", "paramnr"           , "int"     , 0);
				activeconn.NewParameter("Update"   , "kategori"          , "varchar2", 10);
				activeconn.NewParameter("Update"   , "rk1"               , "varchar2", 30);
				activeconn.NewParameter("Update"   , "rk2"               , "varchar2", 10);
				activeconn.NewParameter("Update"   , "rk3"               , "varchar2", 10);
				activeconn.NewParameter("Update"   , "rk4"               , "varchar2", 10);
				activeconn.NewParameter("Update"   , "rk5"               , "varchar2", 10);
				activeconn.NewParameter("Update"   , "beskrivelse_no"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_en"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_se"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_de"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_es"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "beskrivelse_fr"    , "varchar2", 255);
				activeconn.NewParameter("Update"   , "benevning"         , "varchar2", 40);
				activeconn.NewParameter("Update"   , "maletype"          , "varchar2", 30);
				activeconn.NewParameter("Update"   , "intervall"         , "int"     , 0);
				activeconn.NewParameter("Update"   , "tidant_forf"       , "int"     , 0);
				activeconn.NewParameter("Update"   , "hvatid_forf"       , "varchar2", 3);
				activeconn.NewParameter("Update"   , "flytt_jn"          , "varchar2", 3);
				activeconn.NewParameter("Update"   , "nedre_verdi"       , "double"  , 0);
				activeconn.NewParameter("Update"   , "ovre_verdi"        , "double"  , 0);
				activeconn.NewParameter("Update"   , "aksjon"            , "varchar2", 10);
				activeconn.NewParameter("Update"   , "jobbspes_k"        , "varchar2", 10);
				activeconn.NewParameter("Update"   , "def_verdi"         , "double"  , 0);
				activeconn.NewParameter("Update"   , "aksjon_tekst_format", "varchar2", 10);
				activeconn.NewParameterOld("Update", "paramnr"           , "int"     , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion


        // DataSet
        #region t159tilstandsparam_DataSet
        public void t159tilstandsparam_DataSet(ref DataSet ds_object)
		{
			DataTable dbTable;

			try
			{
				// Built with the twenty-five database columns plus three *_string columns, so this
				// table has twenty-eight columns.
				dbTable = new DataTable("t159tilstandsparam");
				dbTable.Columns.Add(new DataColumn("paramnr"           , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("kategori"          , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rk1"               , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rk2"               , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rk3"               , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rk4"               , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("rk5"               , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_no"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_en"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_se"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_de"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_es"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("beskrivelse_fr"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("benevning"         , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("maletype"          , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("intervall"         , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("tidant_forf"       , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("hvatid_forf"       , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("flytt_jn"          , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("nedre_verdi"       , typeof(System.Double)));
				// The *_string columns appear in no SQL statement. They hold the text edited in
				// the grid for the three double values, and the save methods copy that text into
				// the numeric column before writing.
				dbTable.Columns.Add(new DataColumn("nedre_verdi_string", typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("ovre_verdi"        , typeof(System.Double)));
				dbTable.Columns.Add(new DataColumn("ovre_verdi_string" , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("aksjon"            , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("jobbspes_k"        , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("def_verdi"         , typeof(System.Double)));
				dbTable.Columns.Add(new DataColumn("def_verdi_string"  , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("aksjon_tekst_format",typeof(System.String)));
				
				ds_object.Tables.Add(dbTable);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion
        #region Get_new_param_nr
        /// <summary>
        /// Returns a suggested paramnr for a new condition parameter. KODE_TMS numbers count
        /// downward from the smallest one in use, KODE_TILS and KODE_KONSEPT count upward from the
        /// largest, and any other category gets 1 without a query.
        /// </summary>
        public int GetNextParamNr(string sobjcategory)
        {
            string s_status = "OK";
            // The starting value of 1 is what reaches the finally block when sobjcategory matches
            // neither branch, so such categories always return 1.
            int iparamnr = 1;
            
            try
            {
                // CAT = NULL eller '%' eller 'TMS%'
                if (sobjcategory == "KODE_TMS")
                {
                    // Reads the smallest paramnr stored. The finally block moves one step below
                    // it.
                    s_status = this.activeconn.GetInteger("select min(paramnr) from t159tilstandsparam", ref iparamnr);
                    if (s_status != "OK")
                    {
                        // A failed read becomes a DatabaseException so the catch below can show
                        // the message. The finally block still runs and a number is still
                        // returned.
                        throw new DatabaseException(s_status);
                    }
                }
                    // CAT = 'TILST'
                else if (sobjcategory == "KODE_TILS" || sobjcategory == "KODE_KONSEPT")
                {
                    // Reads the largest paramnr stored. The finally block moves one step above it.
                    s_status = this.activeconn.GetInteger("select max(paramnr) from t159tilstandsparam", ref iparamnr);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException databaseException)
            {
                // The error is shown to the user instead of being passed up, so callers such as
                // Save_t159tilstandsparam_insert carry on with whatever number the finally block
                // computes.
                cUserMessage.ShowMessage(databaseException.DatabaseMessage);
            }
            catch (Exception e)
            {
            }
            finally
            {
                // The adjustment sits in finally so a number is derived on both the success and
                // the failure path.
                if (sobjcategory == "KODE_TMS")			// CAT = NULL eller '%' eller 'TMS%'
                {
                    // Example: with a smallest paramnr of 5 this gives 4, which is above -4, so
                    // the result becomes -4. With a smallest of -10 it gives -11, which is kept.
                    iparamnr = iparamnr - 1;
                    if (iparamnr > -4)					// -1, -2, -3 er reserverte tilstandsparam.nr. for 'TEKST'
                    {									// del 1, del 2 og temaninfo
                        // Clamping to -4 also means KODE_TMS can never yield 0 or a positive
                        // number.
                        iparamnr = -4;
                    }
                }
                else if (sobjcategory == "KODE_TILS" || sobjcategory == "KODE_KONSEPT")	// CAT = 'TILST'
                {
                    // Example: with a largest paramnr of 41 the next number is 42.
                    iparamnr = iparamnr + 1;
                }
                // 0 is never returned. For example, with a largest paramnr of -1 the step above
                // gives 0, which is bumped to 1.
                if (iparamnr == 0)
                {
                    iparamnr++;
                }
            }

            return iparamnr;
        }
        #endregion
        #region Save_t159tilstandsparam_update
        /// <summary>
        /// Writes back the Modified rows of t159tilstandsparam. It first copies text edited in the
        /// *_string columns into the numeric columns, then updates the whole table through
        /// activeconn. Returns "OK" or the error text.
        /// </summary>
        public string Save_t159tilstandsparam_update(ref DataSet ds_object)
        {
            string s_status = "OK";

            try
            {
                DataTable tempGridTable = ds_object.Tables["t159tilstandsparam"];
                // If the DataSet has no t159tilstandsparam table, nothing is written and "OK" is
                // returned.
                if (tempGridTable != null)
                {
                    for (int i = 0; i < tempGridTable.Rows.Count; i++)
                    {
                        DataRow row = tempGridTable.Rows[i];
                        // Only Modified rows are touched here. They are the only ones that have
                        // the Original version read below, and Added rows are handled by
                        // Save_t159tilstandsparam_insert.
                        if (row.RowState == DataRowState.Modified)
                        {
                            // Nedre verdi
                            if (row["nedre_verdi_string"].ToString() != row["nedre_verdi_string", DataRowVersion.Original].ToString() && row["nedre_verdi_string"].ToString() != row["nedre_verdi"].ToString())
                            {
                                // The copy happens only when the text differs both from its
                                // original value and from the current number's text. Example: text
                                // "1.5" edited to "2" while nedre_verdi is 1.5 copies "2" into the
                                // column. Assigning text to the Double column converts it, and
                                // text that cannot be converted throws, which ends in the catch
                                // below with the rows already changed left as they are.
                                row["nedre_verdi"] = row["nedre_verdi_string"];			// endret via tekstEdit kontrollen
                            }
                            // Øvre verdi
                            if (row["ovre_verdi_string"].ToString() != row["ovre_verdi_string", DataRowVersion.Original].ToString() && row["ovre_verdi_string"].ToString() != row["ovre_verdi"].ToString())
                            {
                                // Same rule as above for the upper value.
                                row["ovre_verdi"] = row["ovre_verdi_string"];			// endret via tekstEdit kontrollen
                            }
                            // Def. verdi
                            if (row["def_verdi_string"].ToString() != row["def_verdi_string", DataRowVersion.Original].ToString() && row["def_verdi_string"].ToString() != row["def_verdi"].ToString())
                            {
                                // Same rule as above for the default value.
                                row["def_verdi"] = row["def_verdi_string"];			// endret via tekstEdit kontrollen
                            }

                            row.EndEdit();									// To avoid the exception message "Row not in table."
                                                                            // this error appears when you call EndEdit on a DataRow that 
                                                                            // has not been inserted into a table. 
                        }
                    }

                    // The update command is set right before UpdateTable so the parameters
                    // registered on activeconn match this table's columns.
                    this.Set_t159tilstandsparam_UpdateCommand();
                    // The whole table is passed in, not only the rows changed above. Any status
                    // other than "OK" is turned into an exception and then into the returned text.
                    s_status = this.activeconn.UpdateTable(tempGridTable);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException databaseException)
            {
                // Both catches turn the failure into the returned status, so the caller must check
                // for a value other than "OK".
                s_status = databaseException.DatabaseMessage;
            }
            catch (Exception updateException)
            {
                s_status = updateException.Message;
            }

            return s_status;
        }

        /// <summary>
        /// Fills in defaults for every Added row of t159tilstandsparam, numbers rows that have no
        /// paramnr, then inserts the table through activeconn. Returns "OK" or the error text.
        /// </summary>
        public string Save_t159tilstandsparam_insert(ref DataSet ds_object, string sobjcategory)
        {
            string s_status = "OK";

            try
            {
                DataTable tempGridTable = ds_object.Tables["t159tilstandsparam"];
                if (tempGridTable != null)
                {
                    // Get Min_param_nr
                    int iparam_nr = this.GetNextParamNr(sobjcategory);

                    // GetNextParamNr is called once, before the loop. Each later Added row takes
                    // the next number from that value (down for KODE_TMS, up for the others).
                    for (int i = 0; i < tempGridTable.Rows.Count; i++)
                    {
                        DataRow row = tempGridTable.Rows[i];
                        // Only Added rows get defaults and numbers. Other rows are left alone.
                        if (row.RowState == DataRowState.Added)
                        {
                            // Non-empty text is converted into the Double column. Empty text is
                            // skipped, so the numeric value already in the row is kept.
                            // Unconvertible text throws and the error message is returned.
                            if (row["nedre_verdi_string"].ToString().Length > 0)
                            {
                                row["nedre_verdi"] = row["nedre_verdi_string"];			// endret via tekstEdit kontrollen
                            }
                            if (row["ovre_verdi_string"].ToString().Length > 0)
                            {
                                row["ovre_verdi"] = row["ovre_verdi_string"];			// endret via tekstEdit kontrollen
                            }
                            if (row["def_verdi_string"].ToString().Length > 0)
                            {
                                row["def_verdi"] = row["def_verdi_string"];			// endret via tekstEdit kontrollen
                            }
                            // A null paramnr reads as an empty string here. The counter advances
                            // for every Added row, even one that already had a number. Example for
                            // KODE_TILS with a largest stored value of 41: rows without, with (50)
                            // and without a number get 42, keep 50, and get 44.
                            if (row["paramnr"].ToString().Length == 0)
                            {
                                row["paramnr"] = iparam_nr;
                            }
                            // Empty rk1 to rk5 values are replaced by "%".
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
                            // kategori is set only for KODE_TILS and KODE_KONSEPT. KODE_TMS and
                            // other categories keep whatever value the row already holds.
                            if (sobjcategory == "KODE_TILS")
                            {
                                row["kategori"] = "TILST";
                            }
                            else if (sobjcategory == "KODE_KONSEPT")
                            {
                                row["kategori"] = "KONSEPT";

                                // For KODE_KONSEPT an empty maletype is set to SJEKKLISTE.
                                if (row["maletype"].ToString().Length == 0)
                                {
                                    // default
                                    row["maletype"] = "SJEKKLISTE";
                                }
                            }

                            row.EndEdit();									// To avoid the exception message "Row not in table.";
                                                                            // this error appears when you call EndEdit on a DataRow that 
                                                                            // has not been inserted into a table. 

                            // KODE_TMS numbers count downward, the others upward.
                            if (sobjcategory == "KODE_TMS")
                                iparam_nr = iparam_nr - 1;
                            else
                                iparam_nr = iparam_nr + 1;
                        }
                    }

                    // The insert command is set right before InsertIntoTable so its parameters
                    // match this table's columns.
                    this.Set_t159tilstandsparam_InsertCommand();
                    // The whole table is passed in. Any status other than "OK" is turned into an
                    // exception and then into the returned text.
                    s_status = this.activeconn.InsertIntoTable(tempGridTable);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException databaseException)
            {
                // Failures are not thrown to the caller. The message is returned as the status
                // instead.
                s_status = databaseException.DatabaseMessage;
            }
            catch (Exception updateException)
            {
                s_status = updateException.Message;
            }

            return s_status;
        }
        #endregion


        // Fields
        #region Fields_t260vedlkonsepter
        public static string Fields_t260vedlkonsepter
		{
			get { return fields_t260vedlkonsepter; }
		}
        #endregion




        // Select
        #region Select_t260vedlkonsepter
        public string Select_t260vedlkonsepter
		{
			// Unlike Select_t160tilstander, the column list is written inline and does not use the
			// fields string.
			get { return "select " + " objectid, paramnr, aksjon_tekst_format, begrunnelse_tekst_format, sortering " + " from t260vedlkonsepter"; }
		}
        #endregion




        // DeleteCommand
        #region Set_t260vedlkonsepter_DeleteCommand
        public void Set_t260vedlkonsepter_DeleteCommand()
		{
			string s_sql;

			try
			{
				// The key is the pair objectid plus paramnr. The two NewParameterOld calls fill
				// the placeholders in that order.
				s_sql = "Delete from  t260vedlkonsepter where objectid = ? and paramnr = ? ";
				activeconn.NewDeleteCommand(s_sql);

				activeconn.NewParameterOld("Delete", "objectid", "int", 0);
				activeconn.NewParameterOld("Delete", "paramnr" , "int" , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // InsertCommand
        #region Set_t260vedlkonsepter_InsertCommand
        public void Set_t260vedlkonsepter_InsertCommand()
		{
			string s_sql;

			try
			{
				// Five placeholders, bound by position in the order of the NewParameter calls
				// below.
				s_sql = "Insert into t260vedlkonsepter (objectid, paramnr, aksjon_tekst_format, begrunnelse_tekst_format, sortering) values (?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_sql);

				activeconn.NewParameter("Insert", "objectid"               , "int"      , 0);
				activeconn.NewParameter("Insert", "paramnr"                , "int"      , 0);
				activeconn.NewParameter("Insert", "aksjon_tekst_format"    , "varchar2" , 10);
				activeconn.NewParameter("Insert", "begrunnelse_tekst_format","varchar2" , 10);
				activeconn.NewParameter("Insert", "sortering"              , "int"      , 0);
				
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion




        // UpdateCommand
        #region Set_t260vedlkonsepter_UpdateCommand
        public void Set_t260vedlkonsepter_UpdateCommand()
		{
			string s_sql;

			try
			{
				// Seven placeholders: five in the set clause, then objectid and paramnr again for
				// the where clause, so both key columns can be changed.
				s_sql = "Update t260vedlkonsepter set objectid = ?, paramnr = ?, aksjon_tekst_format = ?, begrunnelse_tekst_format = ?, sortering = ? where objectid = ? and paramnr = ?";
				activeconn.NewUpdateCommand(s_sql);

				// Set-clause key columns use NewParameterNew. Their where-clause copies come last,
				// in the same objectid-then-paramnr order as the SQL.
				activeconn.NewParameterNew("Update", "objectid"                , "int"     , 0);
				activeconn.NewParameterNew("Update", "paramnr"                 , "int"     , 0);
				activeconn.NewParameter("Update"   , "aksjon_tekst_format"     , "varchar2", 10);
				activeconn.NewParameter("Update"   , "begrunnelse_tekst_format", "varchar2", 10);
				activeconn.NewParameter("Update"   , "sortering"               , "int"     , 0);
				activeconn.NewParameterOld("Update", "objectid"                , "int"     , 0);
				activeconn.NewParameterOld("Update", "paramnr"                 , "int"     , 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion


        // DataSet
        #region t260vedlkonsepter_DataSet
        public void t260vedlkonsepter_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable dbTable;

			try
			{
				// The caller picks the table name, so the same schema can be added more than once
				// under different names. Save_t260vedlkonsepter_insert looks the table up by that
				// same name.
				dbTable = new DataTable(s_tablename);
				dbTable.Columns.Add(new DataColumn("objectid"               , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("paramnr"                , typeof(System.Int32)));
				dbTable.Columns.Add(new DataColumn("aksjon_tekst_format"    , typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("begrunnelse_tekst_format",typeof(System.String)));
				dbTable.Columns.Add(new DataColumn("sortering"              , typeof(System.Int32)));
				ds_object.Tables.Add(dbTable);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion



        #region Save_t260vedlkonsepter_insert
        /// <summary>
        /// Gives Added rows in the named table an objectid where they lack one, then inserts the
        /// whole table through activeconn. Returns "OK" or the error text.
        /// </summary>
        public string Save_t260vedlkonsepter_insert(ref DataSet ds_object,
                                                    string s_table,
                                                    string s_objid)
        {
            string s_status = "OK";

            try
            {
                DataRow row;
                // If no table has this name, dtemp is null and reading Rows throws. The general
                // catch then returns that exception's message.
                DataTable dtemp = ds_object.Tables[s_table];
                for (int i = 0; i < dtemp.Rows.Count; i++)
                {
                    row = dtemp.Rows[i];
                    
                    if (row.RowState == DataRowState.Added)
                    {
                        // An empty or "0" objectid is replaced by s_objid. The string is converted
                        // into the Int32 column, so "123" becomes 123, while text that is not a
                        // number throws and its message is returned.
                        if (row["objectid"].ToString().Length == 0 || row["objectid"].ToString() == "0")
                        {
                            row["objectid"] = s_objid;
                        }

                        row.EndEdit();									// To avoid the exception message "Row not in table.";
                                                                        // this error appears when you call EndEdit on a DataRow that 
                                                                        // has not been inserted into a table. 
                    }
                }

                // The insert command is set right before InsertIntoTable so its parameters match
                // the t260vedlkonsepter columns.
                this.Set_t260vedlkonsepter_InsertCommand();
                // Any status other than "OK" becomes a DatabaseException, and its message is
                // returned below.
                s_status = this.activeconn.InsertIntoTable(dtemp);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
            }
            catch (DatabaseException databaseException)
            {
                s_status = databaseException.DatabaseMessage;
            }
            catch (Exception updateException)
            {
                s_status = updateException.Message;
            }

            return s_status;
        }
        #endregion




        // Fields
        #region Fields_t160tilstander
        public static string Fields_t160tilstander
		{
			get { return fields_t160tilstander; }
		}
        #endregion




        // Select
        #region Select_t160tilstander
        public static string Select_t160tilstander
		{
			// Static and built from fields_t160tilstander, so the select always lists the same
			// columns that Fields_t160tilstander returns.
			get { return "select " + fields_t160tilstander + " from t160tilstander"; }
		}
        #endregion




        // DeleteCommand
        #region Set_t160tilstander_DeleteCommand
        public void Set_t160tilstander_DeleteCommand()
		{
			string s_sql;

			try
			{
				// Deletes by objectid only, so every row with that objectid matches the where
				// clause.
				s_sql = "Delete from  t160tilstander where objectid = ? ";
				activeconn.NewDeleteCommand(s_sql);

				// Fills the single where-clause placeholder.
				activeconn.NewParameterOld("Delete", "objectid", "int", 0);
			}
			catch(Exception Exc)
			{
			}
		}
        #endregion
    }
    #endregion  // cRelTables
}
