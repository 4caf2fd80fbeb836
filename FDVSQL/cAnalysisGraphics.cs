/*
 * Maps a set of decision-tree and risk-matrix tables to ADO.NET for a DatabaseHandler. For each
 * table there is a select string, a static method that registers delete, insert and update
 * commands with positional ? parameters on the handler, and a static method that adds an empty,
 * typed DataTable to a DataSet. The constructor stores the handler and builds the instance
 * DataSet, where analysis categories and decision-tree rows are linked by a relation on category
 * code. GetData and GetDecisionTree fill tables through the handler; a result of "OK" means
 * success, and any other string is raised as a DatabaseException and turned into a message.
 * NewObject and Save work on a t253skjema table: they draw ids from the MDSKJEMA sequence and
 * write modified, added and deleted rows together with related t254skjemaknapper rows through
 * cRelTables.
 */
using System;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
   /// <summary>
   /// Summary description for cAnalysisGraphics.
   /// </summary>
   public class cAnalysisGraphics : cObject
   {
      #region Reference to data row and original data row.
		/// <summary>
		/// Holds the last row created by NewObject. That same row object is added to t253skjema, so
		/// edits made through this field change the row inside ds_object.
		/// </summary>
		private DataRow schemarow;
      private DataRow originalRow;
      #endregion Reference to data row and original data row.


      #region Reference to database table.
		/// <summary>
		/// NewObject builds its rows with this table's NewRow and then adds them to ds_object's
		/// t253skjema table, so this field has to refer to that very table instance for the add to
		/// succeed.
		/// </summary>
		DataTable dtschema;
      #endregion Reference to database table.

      #region SQL Select strings.
      /// <summary>
      /// Its column list is the same 21 columns, in the same order, as the insert and update
      /// commands below, so rows read with it can be written back through them. GetData and
      /// GetDecisionTree repeat this list inline and add a where clause on kategori instead of
      /// using this constant.
      /// </summary>
      public  const string sel_t182rcm_besltre   = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre";
      /// <summary>
      /// Returns the unfiltered select for the decision-tree table, giving instance callers the
      /// same text as the constant.
      /// </summary>
      public string Select_t182rcm_besltre
      {
         get {return  sel_t182rcm_besltre;}
      }

      
      /// <summary>
      /// Select string for t271workflow_setup. It extends the decision-tree column list with
      /// eventtekst, farge1 to farge3, fargebetingelse, viderebetingelse, videreboxidsjekk,
      /// klikkhendelse, hjelpetekst and sqltekst, and uses those in place of farge.
      /// </summary>
      public  const string sel_t271workflow_setup              = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, eventtekst, ja_utgang, nei_utgang, oversikt, startboks, farge1, farge2, farge3, fargebetingelse, viderebetingelse, videreboxidsjekk, klikkhendelse, hjelpetekst, sqltekst from t271workflow_setup";
      /// <summary>
      /// GetData reads these four tables whole, with no where clause. t179, t180 and t181 are keyed
      /// by risikopar together with one or two code columns, as their delete commands show, while
      /// t178 is keyed by par_nr alone.
      /// </summary>
      public const string sel_t178rcm_risikokonf = "select par_nr, type, kategori, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k, k1, k2, k3 from t178rcm_risikokonf";
      public const string sel_t179rcm_konskonf   = "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t179rcm_konskonf";
      public const string sel_t180rcm_sannskonf  = "select risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr from t180rcm_sannskonf";
      public const string sel_t181rcm_risikokar  = "select risikopar, kons, sanns, karakter, redfaktor from t181rcm_risikokar";

      /// <summary>
      /// Each of these properties returns its matching constant unchanged. GetData passes the
      /// constants directly rather than going through the properties.
      /// </summary>
      public string Select_t178rcm_risikokonf
      {
         get {return  sel_t178rcm_risikokonf;}
      }
      public string Select_t179rcm_konskonf
      {
         get {return  sel_t179rcm_konskonf;}
      }
      public string Select_t180rcm_sannskonf
      {
         get {return  sel_t180rcm_sannskonf;}
      }
      public string Select_t181rcm_risikokar
      {
         get {return  sel_t181rcm_risikokar;}
      }
      #endregion SQL Select strings.

      #region Constructor
      /// <summary>
      /// activeconn has to be assigned before CreateDataSet runs, because CreateDataSet passes it
      /// on to cAnalysis. If building the DataSet fails, no exception reaches the caller; ds_object
      /// is simply left null.
      /// </summary>
      public cAnalysisGraphics(DatabaseHandler conn) : base()
		{
         activeconn = conn;
         CreateDataSet();
      }
      #endregion Constructor.

      #region Methods to manipulate the table data.
      #region Delete Insert Update strings.
      /// <summary>
      /// The where clause locates the row by the id it had when it was read, because the parameter
      /// refers to the original value. A row whose id was edited and then deleted is therefore
      /// still matched in the database by its stored id.
      /// </summary>
      public static void Set_t182rcm_besltre_DeleteCommand(DatabaseHandler activeconn)
      {
         // Every command builder in this class catches any exception and drops it, so the method
         // returns normally whether or not the command was registered.
         try
         {
            // Create SQL update string.
            string updatestring = "delete from t182rcm_besltre where id = ?";
            // Create the update command.
            activeconn.NewDeleteCommand(updatestring);
            // Create parameters with reference to Original values.
            activeconn.NewParameterOld("Delete","id","int",0);//key
         }
         catch (Exception)
         {
         }
      } // END : public void SetT182rcm_besltre_DeleteCommand()

      /// <summary>
      /// The 21 parameters are registered in the exact order of the column list, because ? markers
      /// are bound by position. Adding, removing or reordering a column means changing the string
      /// and the parameter calls together. If only one of them changes, each value lands in the
      /// wrong column.
      /// </summary>
      public static void Set_t182rcm_besltre_InsertCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "insert into t182rcm_besltre (id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            // Create the update command.
            activeconn.NewInsertCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameter("Insert","id","int",0);//key
            // kategori is also the child column of the BESLUTN_KATEGORI relation built in
            // CreateDataSet. In ds_object, a row's kategori therefore has to match an existing
            // t233analysekategori kode before that row can be added.
            activeconn.NewParameter("Insert","kategori","varchar2",10);//key
            activeconn.NewParameter("Insert","tekst_no","varchar2",255);
            activeconn.NewParameter("Insert","tekst_en","varchar2",255);
            activeconn.NewParameter("Insert","tekst_se","varchar2",255);
            activeconn.NewParameter("Insert","tekst_de","varchar2",255);
            activeconn.NewParameter("Insert","tekst_es","varchar2",255);
            activeconn.NewParameter("Insert","tekst_fr","varchar2",255);
            activeconn.NewParameter("Insert","obj_type","varchar2",4);
            activeconn.NewParameter("Insert","obj_verdikode","varchar2",10);
            activeconn.NewParameter("Insert","ja_id","int",0);
            activeconn.NewParameter("Insert","nei_id","int",0);
            activeconn.NewParameter("Insert","koord_x","int",0);
            activeconn.NewParameter("Insert","koord_y","int",0);
            activeconn.NewParameter("Insert","bredde","int",0);
            activeconn.NewParameter("Insert","hoyde","int",0);
            activeconn.NewParameter("Insert","ja_utgang","varchar2",1);
            activeconn.NewParameter("Insert","nei_utgang","varchar2",1);
            activeconn.NewParameter("Insert","oversikt","varchar2",30);
            activeconn.NewParameter("Insert","startboks","varchar2",1);
            activeconn.NewParameter("Insert","farge","varchar2",30);
         }
         catch (Exception)
         {
         }
      } // END : public void SetT182rcm_besltre_InsertCommand()

      /// <summary>
      /// The first parameter binds the current id and the last parameter binds the original one, so
      /// a key change is written through. For example, a row edited from id 5 to id 7 produces set
      /// id = 7, ... where id = 5.
      /// </summary>
      public static void Set_t182rcm_besltre_UpdateCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "Update t182rcm_besltre set id = ?, kategori = ?, tekst_no = ?, tekst_en = ?, tekst_se = ?, tekst_de = ?, tekst_es = ?, tekst_fr = ?, obj_type = ?, obj_verdikode = ?, ja_id = ?, nei_id = ?, koord_x = ?, koord_y = ?, bredde = ?, hoyde = ?, ja_utgang = ?, nei_utgang = ?, oversikt = ?, startboks = ?, farge = ? where id = ?";
            // Create the update command.
            activeconn.NewUpdateCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameterNew("Update","id","int",0);//key
            activeconn.NewParameter("Update","kategori","varchar2",10);//key
            activeconn.NewParameter("Update","tekst_no","varchar2",255);
            activeconn.NewParameter("Update","tekst_en","varchar2",255);
            activeconn.NewParameter("Update","tekst_se","varchar2",255);
            activeconn.NewParameter("Update","tekst_de","varchar2",255);
            activeconn.NewParameter("Update","tekst_es","varchar2",255);
            activeconn.NewParameter("Update","tekst_fr","varchar2",255);
            activeconn.NewParameter("Update","obj_type","varchar2",4);
            activeconn.NewParameter("Update","obj_verdikode","varchar2",10);
            activeconn.NewParameter("Update","ja_id","int",0);
            activeconn.NewParameter("Update","nei_id","int",0);
            activeconn.NewParameter("Update","koord_x","int",0);
            activeconn.NewParameter("Update","koord_y","int",0);
            activeconn.NewParameter("Update","bredde","int",0);
            activeconn.NewParameter("Update","hoyde","int",0);
            activeconn.NewParameter("Update","ja_utgang","varchar2",1);
            activeconn.NewParameter("Update","nei_utgang","varchar2",1);
            activeconn.NewParameter("Update","oversikt","varchar2",30);
            activeconn.NewParameter("Update","startboks","varchar2",1);
            activeconn.NewParameter("Update","farge","varchar2",30);
            // This parameter is added last because the where marker is the 22nd and final ?.
            // Moving it earlier would shift every value after it into the wrong column.
            activeconn.NewParameterOld("Update","id","int",0);//where
         }
         catch (Exception)
         {
         }
      } // END : public void SetT182rcm_besltre_UpdateCommand()
      #endregion Delete Insert Update strings.

      #region DataSet
      /// <summary>Create datasets from SQL strings.
      /// <para>Create a dataset from a result after sending an SQL string to the database.</para>
      /// </summary>
      public static void t182rcm_besltre_DataSet(ref DataSet ds_object , string s_tablename)
      {
         // Builds an empty table for the decision tree and adds it to ds_object. id, ja_id,
         // nei_id, koord_x, koord_y, hoyde and bredde are int; all other columns are string. If
         // ds_object already holds a table with this name, Tables.Add throws
         // DuplicateNameException, which is dropped, leaving the existing table in place. A null
         // ds_object fails the same way.
         try
         {
            // s_tablename becomes the table's name, which is the key CreateDataSet, GetData and
            // the relation use to find it in ds_object.Tables.
            DataTable dttemp = new DataTable(s_tablename);
            // Create columns
            dttemp.Columns.Add(new DataColumn("id", typeof(int)));
            dttemp.Columns.Add(new DataColumn("kategori", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_no", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_en", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_se", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_de", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_es", typeof(string)));
            dttemp.Columns.Add(new DataColumn("tekst_fr", typeof(string)));
            dttemp.Columns.Add(new DataColumn("obj_type", typeof(string)));
            dttemp.Columns.Add(new DataColumn("obj_verdikode", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ja_id", typeof(int)));
            dttemp.Columns.Add(new DataColumn("nei_id", typeof(int)));
            dttemp.Columns.Add(new DataColumn("koord_x", typeof(int)));
            dttemp.Columns.Add(new DataColumn("koord_y", typeof(int)));
            dttemp.Columns.Add(new DataColumn("hoyde", typeof(int)));
            dttemp.Columns.Add(new DataColumn("bredde", typeof(int)));
            dttemp.Columns.Add(new DataColumn("ja_utgang", typeof(string)));
            dttemp.Columns.Add(new DataColumn("nei_utgang", typeof(string)));
            dttemp.Columns.Add(new DataColumn("oversikt", typeof(string)));
            dttemp.Columns.Add(new DataColumn("startboks", typeof(string)));
            dttemp.Columns.Add(new DataColumn("farge", typeof(string)));
            // Add tables to the datasets
            ds_object.Tables.Add(dttemp);
         }
         catch(Exception)
         {
         }
      } // END : public void T182rcm_besltre_DataSet()
      #endregion DataSet

      #region Delete Insert Update strings.
      /// <summary>
      /// Same pattern as the decision-tree delete, for t178rcm_risikokonf. The single key par_nr is
      /// bound from its original value.
      /// </summary>
      public static void Set_t178rcm_risikokonf_DeleteCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "delete from t178rcm_risikokonf where par_nr = ?";
            // Create the update command.
            activeconn.NewDeleteCommand(updatestring);
            // Create parameters with reference to Original values.
            activeconn.NewParameterOld("Delete","par_nr","int",0);//key
         }
         catch (Exception)
         {
         }
      } // END : public void SetT178rcm_risikokonf_DeleteCommand()

      /// <summary>
      /// The column order here differs from sel_t178rcm_risikokonf: k1 to k3 come right after
      /// kategori instead of at the end. The 19 parameters follow this insert list, not the select,
      /// because binding is by position.
      /// </summary>
      public static void Set_t178rcm_risikokonf_InsertCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "insert into t178rcm_risikokonf (par_nr, type, kategori, k1, k2, k3, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, sikkerhet_k) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            // Create the update command.
            activeconn.NewInsertCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameter("Insert","par_nr","int",0);//key
            activeconn.NewParameter("Insert","type","varchar2",10);
            activeconn.NewParameter("Insert","kategori","varchar2",10);
            activeconn.NewParameter("Insert","k1","varchar2",10);
            activeconn.NewParameter("Insert","k2","varchar2",10);
            activeconn.NewParameter("Insert","k3","varchar2",10);
            activeconn.NewParameter("Insert","ledetekst_no","varchar2",255);
            activeconn.NewParameter("Insert","ledetekst_en","varchar2",255);
            activeconn.NewParameter("Insert","ledetekst_se","varchar2",255);
            activeconn.NewParameter("Insert","ledetekst_de","varchar2",255);
            activeconn.NewParameter("Insert","ledetekst_es","varchar2",255);
            activeconn.NewParameter("Insert","ledetekst_fr","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);
            activeconn.NewParameter("Insert","sikkerhet_k","varchar2",10);
         }
         catch (Exception)
         {
         }
      } // END : public void SetT178rcm_risikokonf_InsertCommand()

      /// <summary>
      /// This command has 20 markers: 19 in set and one in where. The where marker is bound to the
      /// original par_nr by the last parameter, so renumbering a row from par_nr 3 to 4 updates the
      /// stored row 3 instead of looking for row 4.
      /// </summary>
      public static void Set_t178rcm_risikokonf_UpdateCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "Update t178rcm_risikokonf set par_nr = ?, type = ?, kategori = ?, k1 = ?, k2 = ?, k3 = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, sikkerhet_k = ? where par_nr = ?";
            // Create the update command.
            activeconn.NewUpdateCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameterNew("Update","par_nr","int",0);//key
            activeconn.NewParameter("Update","type","varchar2",10);
            activeconn.NewParameter("Update","kategori","varchar2",10);
            activeconn.NewParameter("Update","k1","varchar2",10);
            activeconn.NewParameter("Update","k2","varchar2",10);
            activeconn.NewParameter("Update","k3","varchar2",10);
            activeconn.NewParameter("Update","ledetekst_no","varchar2",255);
            activeconn.NewParameter("Update","ledetekst_en","varchar2",255);
            activeconn.NewParameter("Update","ledetekst_se","varchar2",255);
            activeconn.NewParameter("Update","ledetekst_de","varchar2",255);
            activeconn.NewParameter("Update","ledetekst_es","varchar2",255);
            activeconn.NewParameter("Update","ledetekst_fr","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);
            activeconn.NewParameter("Update","sikkerhet_k","varchar2",10);
            activeconn.NewParameterOld("Update","par_nr","int",0);//where
         }
         catch (Exception)
         {
         }
      } // END : public void SetT178rcm_risikokonf_UpdateCommand()
      #endregion Delete Insert Update strings.

      #region DataSet
      /// <summary>Create datasets from SQL strings.
      /// <para>Create a dataset from a result after sending an SQL string to the database.</para>
      /// </summary>
      public static void t178rcm_risikokonf_DataSet(ref DataSet ds_object , string s_tablename)
      {
         // Every column except par_nr is a string, including k1 to k3 and sikkerhet_k, which
         // matches the varchar2 parameters declared for them in the commands.
         try
         {
            DataTable dttemp = new DataTable(s_tablename);
            // Create columns
            dttemp.Columns.Add(new DataColumn("par_nr", typeof(int)));
            dttemp.Columns.Add(new DataColumn("type", typeof(string)));
            dttemp.Columns.Add(new DataColumn("kategori", typeof(string)));
            dttemp.Columns.Add(new DataColumn("k1", typeof(string)));
            dttemp.Columns.Add(new DataColumn("k2", typeof(string)));
            dttemp.Columns.Add(new DataColumn("k3", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_no", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_en", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_se", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_de", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_es", typeof(string)));
            dttemp.Columns.Add(new DataColumn("ledetekst_fr", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
            dttemp.Columns.Add(new DataColumn("sikkerhet_k", typeof(string)));
            // Add tables to the datasets
            ds_object.Tables.Add(dttemp);
         }
         catch(Exception)
         {
         }
      } // END : public void T178rcm_risikokonf_DataSet()
      #endregion DataSet

      #region Delete Insert Update strings.
      /// <summary>
      /// The key is the pair risikopar and kode. Both original values are bound, in the same order
      /// as the two markers in the where clause.
      /// </summary>
      public static void Set_t179rcm_konskonf_DeleteCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "delete from t179rcm_konskonf where risikopar = ? and kode = ?";
            // Create the update command.
            activeconn.NewDeleteCommand(updatestring);
            // Create parameters with reference to Original values.
            activeconn.NewParameterOld("Delete","risikopar","int",0);//key
            activeconn.NewParameterOld("Delete","kode","varchar2",10);//key
         }
         catch (Exception)
         {
         }
      } // END : public void SetT179rcm_konskonf_DeleteCommand()

      /// <summary>
      /// Eight markers for eight parameters, with risikopar and kode first, as in the column list.
      /// </summary>
      public static void Set_t179rcm_konskonf_InsertCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "insert into t179rcm_konskonf (risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
            // Create the update command.
            activeconn.NewInsertCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameter("Insert","risikopar","int",0);//key
            activeconn.NewParameter("Insert","kode","varchar2",10);//key
            activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);
         }
         catch (Exception)
         {
         }
      } // END : public void SetT179rcm_konskonf_InsertCommand()

      /// <summary>
      /// Both key columns are written from new values and matched on old ones. For example,
      /// changing kode from A to B on risikopar 1 gives set risikopar = 1, kode = 'B', ... where
      /// risikopar = 1 and kode = 'A'.
      /// </summary>
      public static void Set_t179rcm_konskonf_UpdateCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "Update t179rcm_konskonf set risikopar = ?, kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where risikopar = ? and kode = ?";
            // Create the update command.
            activeconn.NewUpdateCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameterNew("Update","risikopar","int",0);//key
            activeconn.NewParameterNew("Update","kode","varchar2",10);//key
            activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);
            // The two where parameters come after the six beskrivelse columns because they bind
            // the ninth and tenth markers, in that order.
            activeconn.NewParameterOld("Update","risikopar","int",0);//where
            activeconn.NewParameterOld("Update","kode","varchar2",10);//where
         }
         catch (Exception)
         {
         }
      } // END : public void SetT179rcm_konskonf_UpdateCommand()
      #endregion Delete Insert Update strings.

      #region DataSet
      /// <summary>Create datasets from SQL strings.
      /// <para>Create a dataset from a result after sending an SQL string to the database.</para>
      /// </summary>
      public static void t179rcm_konskonf_DataSet(ref DataSet ds_object , string s_tablename)
      {
         // Builds an empty t179 table: risikopar is int, while kode and the six beskrivelse
         // columns are string. A name already present in ds_object makes Tables.Add throw, and the
         // exception is dropped.
         try
         {
            DataTable dttemp = new DataTable(s_tablename);
            // Create columns
            dttemp.Columns.Add(new DataColumn("risikopar", typeof(int)));
            dttemp.Columns.Add(new DataColumn("kode", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
            // Add tables to the datasets
            ds_object.Tables.Add(dttemp);
         }
         catch(Exception)
         {
         }
      } // END : public void T179rcm_konskonf_DataSet()
      #endregion DataSet

      #region Delete Insert Update strings.
      /// <summary>
      /// Same shape as the t179 delete, applied to t180rcm_sannskonf with the same risikopar and
      /// kode key.
      /// </summary>
      public static void Set_t180rcm_sannskonf_DeleteCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "delete from t180rcm_sannskonf where risikopar = ? and kode = ?";
            // Create the update command.
            activeconn.NewDeleteCommand(updatestring);
            // Create parameters with reference to Original values.
            activeconn.NewParameterOld("Delete","risikopar","int",0);//key
            activeconn.NewParameterOld("Delete","kode","varchar2",10);//key
         }
         catch (Exception)
         {
         }
      } // END : public void SetT180rcm_sannskonf_DeleteCommand()

      /// <summary>
      /// Eight parameters in column order, matching the eight ? markers. The key pair comes first.
      /// </summary>
      public static void Set_t180rcm_sannskonf_InsertCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "insert into t180rcm_sannskonf (risikopar, kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr) values (?, ?, ?, ?, ?, ?, ?, ?)";
            // Create the update command.
            activeconn.NewInsertCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameter("Insert","risikopar","int",0);//key
            activeconn.NewParameter("Insert","kode","varchar2",10);//key
            activeconn.NewParameter("Insert","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Insert","beskrivelse_fr","varchar2",255);
         }
         catch (Exception)
         {
         }
      } // END : public void SetT180rcm_sannskonf_InsertCommand()

      /// <summary>
      /// The key pair is written from new values in set and matched on original values in where,
      /// just as for t179, so a kode change is carried to the database row.
      /// </summary>
      public static void Set_t180rcm_sannskonf_UpdateCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "Update t180rcm_sannskonf set risikopar = ?, kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where risikopar = ? and kode = ?";
            // Create the update command.
            activeconn.NewUpdateCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameterNew("Update","risikopar","int",0);//key
            activeconn.NewParameterNew("Update","kode","varchar2",10);//key
            activeconn.NewParameter("Update","beskrivelse_no","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_en","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_se","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_de","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_es","varchar2",255);
            activeconn.NewParameter("Update","beskrivelse_fr","varchar2",255);
            activeconn.NewParameterOld("Update","risikopar","int",0);//where
            activeconn.NewParameterOld("Update","kode","varchar2",10);//where
         }
         catch (Exception)
         {
         }
      } // END : public void SetT180rcm_sannskonf_UpdateCommand()
      #endregion Delete Insert Update strings.

      #region DataSet
      /// <summary>Create datasets from SQL strings.
      /// <para>Create a dataset from a result after sending an SQL string to the database.</para>
      /// </summary>
      public static void t180rcm_sannskonf_DataSet(ref DataSet ds_object , string s_tablename)
      {
         // Builds the same eight-column layout as t179 under the given table name.
         try
         {
            DataTable dttemp = new DataTable(s_tablename);
            // Create columns
            dttemp.Columns.Add(new DataColumn("risikopar", typeof(int)));
            dttemp.Columns.Add(new DataColumn("kode", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
            dttemp.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
            // Add tables to the datasets
            ds_object.Tables.Add(dttemp);
         }
         catch(Exception)
         {
         }
      } // END : public void T180rcm_sannskonf_DataSet()
      #endregion DataSet

      #region Delete Insert Update strings.
      /// <summary>
      /// The key has three parts: risikopar, kons and sanns. All three are bound from original
      /// values, in the order of the where clause.
      /// </summary>
      public static void Set_t181rcm_risikokar_DeleteCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "delete from t181rcm_risikokar where risikopar = ? and kons = ? and sanns = ?";
            // Create the update command.
            activeconn.NewDeleteCommand(updatestring);
            // Create parameters with reference to Original values.
            activeconn.NewParameterOld("Delete","risikopar","int",0);//key
            activeconn.NewParameterOld("Delete","kons","varchar2",10);//key
            activeconn.NewParameterOld("Delete","sanns","varchar2",10);//key
         }
         catch (Exception)
         {
         }
      } // END : public void SetT181rcm_risikokar_DeleteCommand()

      /// <summary>
      /// Five markers: three key columns, then karakter, then redfaktor. redfaktor is the only
      /// parameter registered as double; all the others are int or varchar2.
      /// </summary>
      public static void Set_t181rcm_risikokar_InsertCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "insert into t181rcm_risikokar (risikopar, kons, sanns, karakter, redfaktor) values (?, ?, ?, ?, ?)";
            // Create the update command.
            activeconn.NewInsertCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameter("Insert","risikopar","int",0);//key
            activeconn.NewParameter("Insert","kons","varchar2",10);//key
            activeconn.NewParameter("Insert","sanns","varchar2",10);//key
            activeconn.NewParameter("Insert","karakter","varchar2",10);
            activeconn.NewParameter("Insert","redfaktor","double",0);
         }
         catch (Exception)
         {
         }
      } // END : public void SetT181rcm_risikokar_InsertCommand()

      /// <summary>
      /// The update has eight markers: five in set, then three in where. The three trailing
      /// original-value parameters fill the where markers, so changing sanns on a row still finds
      /// the row stored under its old sanns.
      /// </summary>
      public static void Set_t181rcm_risikokar_UpdateCommand(DatabaseHandler activeconn)
      {
         try
         {
            // Create SQL update string.
            string updatestring = "Update t181rcm_risikokar set risikopar = ?, kons = ?, sanns = ?, karakter = ?, redfaktor = ? where risikopar = ? and kons = ? and sanns = ? ";
            // Create the update command.
            activeconn.NewUpdateCommand(updatestring);
            // Create parameters with reference to NEW/NEW values.
            activeconn.NewParameterNew("Update","risikopar","int",0);//key
            activeconn.NewParameterNew("Update","kons","varchar2",10);//key
            activeconn.NewParameterNew("Update","sanns","varchar2",10);//key
            activeconn.NewParameter("Update","karakter","varchar2",10);
            activeconn.NewParameter("Update","redfaktor","double",0);
            activeconn.NewParameterOld("Update","risikopar","int",0);//where
            activeconn.NewParameterOld("Update","kons","varchar2",10);//where
            activeconn.NewParameterOld("Update","sanns","varchar2",10);//where
         }
         catch (Exception)
         {
         }
      } // END : public void SetT181rcm_risikokar_UpdateCommand()
      #endregion Delete Insert Update strings.

      #region DataSet
      /// <summary>Create datasets from SQL strings.
      /// <para>Create a dataset from a result after sending an SQL string to the database.</para>
      /// </summary>
      public static void t181rcm_risikokar_DataSet(ref DataSet ds_object , string s_tablename)
      {
         // risikopar is int; kons, sanns and karakter are string; redfaktor is stored in the
         // DataTable as float.
         try
         {
            DataTable dttemp = new DataTable(s_tablename);
            // Create columns
            dttemp.Columns.Add(new DataColumn("risikopar", typeof(int)));
            dttemp.Columns.Add(new DataColumn("kons", typeof(string)));
            dttemp.Columns.Add(new DataColumn("sanns", typeof(string)));
            dttemp.Columns.Add(new DataColumn("karakter", typeof(string)));
            dttemp.Columns.Add(new DataColumn("redfaktor", typeof(float)));
            // Add tables to the datasets
            ds_object.Tables.Add(dttemp);
         }
         catch(Exception)
         {
         }
      } // END : public void T181rcm_risikokar_DataSet()
      #endregion DataSet

      /// <summary>
      /// Create DataSet
      /// </summary>
      protected override void CreateDataSet()
      {
         // Builds a fresh DataSet holding only the analysis category table, whose columns are
         // defined by cAnalysis, and the decision-tree table, then links them. Adding the relation
         // also creates, by default, a unique constraint on t233analysekategori.kode and a
         // foreign-key constraint on t182rcm_besltre.kategori. Both columns must therefore share
         // one data type, and while constraints are enforced, every decision-tree row needs a
         // matching category row or a null kategori.
         try
         {
            cAnalysis oVirkning = new cAnalysis(activeconn);
            ds_object = new DataSet();
            // Both tables must exist before the relation is built. Tables indexed by a missing
            // name returns null, and the following Columns lookup then throws.
            cAnalysis.t233analysekategori_DataSet(ref ds_object, "t233analysekategori");
            t182rcm_besltre_DataSet(ref ds_object, "t182rcm_besltre");
            // ------ KEYS DataRelations ---------------
            DataColumn[] parentCol5 = new DataColumn[1] {ds_object.Tables["t233analysekategori"].Columns["kode"]};
            DataColumn[] childCol5 = new DataColumn[1]{ds_object.Tables["t182rcm_besltre"].Columns["kategori"]};
            DataRelation dr5 = new DataRelation("BESLUTN_KATEGORI", parentCol5, childCol5);
            ds_object.Relations.Add(dr5);
         }
         catch (Exception)
         {
            // Any failure leaves ds_object null. Later GetData, NewObject or Save calls then meet
            // a null DataSet, and their catch blocks turn the resulting exception into a message.
            ds_object = null;
         }
      } //END : private void CreateDataSet()

      /// <summary>
      /// Doubles single quotes so a value can be placed inside an SQL string literal.
      /// </summary>
      private static string QuoteSqlValue(string s_value)
      {
         // Null becomes an empty string; otherwise each ' is doubled. For example, a'b becomes
         // a''b, which stays a single literal inside the quotes of the where clauses built below.
         return s_value == null ? "" : s_value.Replace("'", "''");
      }

      /// <summary>
      /// Gets a decision tree (cRcm).
      /// </summary>
      /// <param name="ds_temp"></param>
      /// <param name="s_category"></param>
      /// <returns></returns>
      public string GetDecisionTree(ref DataSet ds_temp, string s_category)
      {
         // Fills the t182rcm_besltre table of the caller's ds_temp, not ds_object, with the
         // decision-tree rows of one category. It returns "OK", or the error text on failure.
         string infostring = "OK";
         try
         {
            // t182rcm_besltre
            infostring = activeconn.GetDataSet(ds_temp, "t182rcm_besltre"
                                               , "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre where kategori = '" + QuoteSqlValue(s_category) + "'");
            // A non-OK string from the handler is thrown as a DatabaseException, and the catch
            // below returns that exception's DatabaseMessage.
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
         }
         catch (DatabaseException dbExc)
         {
            infostring = dbExc.DatabaseMessage;
         }
         catch (Exception exc)
         {
            // Any other exception is returned as its Message text, so this method reports every
            // failure through its return value.
            infostring = exc.Message;
         }
         return infostring;

      }
      /// <summary>
      /// Gets the data for the CircStandard based on Hovedkat.Category
      /// </summary>
      /// <para>Results are put in the ds_object, DataSet.</para>
      /// <param name="s_nodecode">Analysis category code.</param>
      public override void GetData(string s_nodecode)
      {
         // Loads six tables into ds_object in order: the category row for s_nodecode, then its
         // decision-tree rows, then the four risk-matrix tables whole. The first non-OK result
         // stops the sequence; tables loaded before it stay filled and later ones are left
         // untouched.
         try
         {
            string infostring = "OK";
            // t233analysekategori
            infostring = activeconn.GetDataSet(ds_object, "t233analysekategori"
               , "select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo from t233analysekategori where kode = '" + QuoteSqlValue(s_nodecode) + "'");

            // This check repeats after every load, so each table is read only when all earlier
            // loads reported "OK".
            if (infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }

            //Besluningstreet
            infostring = activeconn.GetDataSet(ds_object, "t182rcm_besltre"
                                               , "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, startboks, farge from t182rcm_besltre where kategori = '" + QuoteSqlValue(s_nodecode) + "'");
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
            //Risikomatrisemodulen
            // t178rcm_risikokonf
            infostring = activeconn.GetDataSet(ds_object, "t178rcm_risikokonf", sel_t178rcm_risikokonf);
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
            // t179rcm_konskonf
            infostring = activeconn.GetDataSet(ds_object, "t179rcm_konskonf", sel_t179rcm_konskonf);
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
            // t180rcm_sannskonf
            infostring = activeconn.GetDataSet(ds_object, "t180rcm_sannskonf", sel_t180rcm_sannskonf);
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
            // t181rcm_risikokar
            infostring = activeconn.GetDataSet(ds_object, "t181rcm_risikokar", sel_t181rcm_risikokar);
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }

         }
         catch (DatabaseException e)
         {
            // The method returns void, so errors are only shown to the user through cUserMessage.
            // Callers cannot tell from the call itself whether loading succeeded.
            cUserMessage.ShowMessage(e.DatabaseMessage);
         }
         catch (Exception exc)
         {
            cUserMessage.ShowMessage(exc.Message);
         }
      } // END : GetData()
      #endregion Methods to manipulate the FDV data.

      /// <summary>
      /// Adds a new object to the data set.
      /// </summary>
      ///<param name="sParent">Node name of circuit standard node for eprom standards node</param>
      /// <param name="scat"> Hovedkat for the circuit. Not used U</param>"
      ///<param name="call_node"> Calling node type. Not used here U</param>"
      public override void NewObject(string sParent, string scat, cNodeType call_node)
      {
         // Draws the next value of the MDSKJEMA sequence, writes it to skjemaid of a new row, adds
         // the row to t253skjema and records the id as text in sobjectid. If the sequence call
         // does not return "OK", no row is created and sobjectid keeps its previous value.
         int i_skjema_id = 0;
         string infostring = "OK";
         try
         {
            infostring = activeconn.NextSequenceId(ref i_skjema_id, "MDSKJEMA");
            if(infostring != "OK")
            {
               throw new DatabaseException(infostring);
            }
            schemarow = dtschema.NewRow();
            schemarow["skjemaid"] = i_skjema_id;
            // DataRowCollection.Add accepts only a row made by the same table's NewRow. A row from
            // any other table makes Add throw ArgumentException, which is passed to
            // cUserMessage.ExceptionHandling.
            ds_object.Tables["t253skjema"].Rows.Add(schemarow);
            // sobjectid is set only after the row has been added, so a failed Add leaves it
            // unchanged.
            sobjectid = i_skjema_id.ToString();
         }
         catch (DatabaseException dbExc)
         {
            cUserMessage.ShowMessage(dbExc.DatabaseMessage);
         }
         catch (Exception exc)
         {
            cUserMessage.ExceptionHandling(exc);
         }
      } // END : NewObject()

      /// <summary>
      /// Saves the updates made in the FDV data set.
      /// </summary>
      /// <returns>Returns status code for save.</returns>
      public override string Save()
      {
         // Returns "OK" when every step succeeds, or the text of the first failure, in which case
         // the remaining steps are skipped. Each branch runs only when HasChanges finds rows in
         // that state, so a DataSet with no pending changes returns "OK" without calling the
         // database.
         string infostring = "OK";
         try
         {
            DataRow dataRow;
            DataTable dtblSchema;
            // Modified rows are saved first, then added rows, then deleted rows.
            if (ds_object.HasChanges(DataRowState.Modified))
            {
               // Modified schema rows are written through UpdateTable before cRelTables saves the
               // updated t254skjemaknapper rows from the same DataSet.
               dtblSchema = ds_object.Tables["t253skjema"];
               infostring = activeconn.UpdateTable(dtblSchema);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
               // Each branch creates its own cRelTables on the shared handler and passes ds_object
               // by ref.
               oRelTables = new cRelTables(activeconn);
               infostring = oRelTables.Save_t254skjemaknapper_update(ref ds_object);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
            }
            if(ds_object.HasChanges(DataRowState.Added))
            {
               dtblSchema = ds_object.Tables["t253skjema"];
               // Before inserting, every Added row without a skjemaid gets one. DBNull.ToString()
               // gives an empty string, so a row whose skjemaid is null has length 0 and receives
               // the next sequence value, say 42. A row already numbered by NewObject keeps its
               // id.
               for(int i=0; i < dtblSchema.Rows.Count; i++)
               {
                  dataRow = dtblSchema.Rows[i];
                  if(dataRow.RowState == DataRowState.Added)
                  {// If the schema id is not set a new one must be picked.
                     if(dataRow["skjemaid"].ToString().Length == 0)
                     {//important for masked data
                        int i_skjema_id = 0;
                        infostring = activeconn.NextSequenceId(ref i_skjema_id, "MDSKJEMA");
                        if(infostring != "OK")
                        {
                           throw new DatabaseException(infostring);
                        }
                        dataRow["skjemaid"] = i_skjema_id;
                     }
                     // EndEdit closes any edit still open on the row, so values changed inside a
                     // BeginEdit become current before InsertIntoTable reads the table.
                     dataRow.EndEdit();
                  }
               }
               // Schema rows are inserted before cRelTables inserts the t254skjemaknapper rows.
               infostring = activeconn.InsertIntoTable(dtblSchema);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
               oRelTables = new cRelTables(activeconn);
               infostring = oRelTables.Save_t254skjemaknapper_insert(ref ds_object);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
            }
            // For deletion the order is reversed: cRelTables removes t254skjemaknapper rows first,
            // and DeleteFromTable removes the t253skjema rows afterwards.
            if(ds_object.HasChanges(DataRowState.Deleted))
            {
               oRelTables = new cRelTables(activeconn);
               infostring = oRelTables.Save_t254skjemaknapper_delete(ref ds_object);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
               dtblSchema = ds_object.Tables["t253skjema"];
               infostring = activeconn.DeleteFromTable(dtblSchema);
               if(infostring != "OK")
               {
                  throw new DatabaseException(infostring);
               }
            }
         }
         catch (DatabaseException dbExc)
         {
            infostring = dbExc.DatabaseMessage;
         }
         catch (Exception exc)
         {
            infostring = exc.Message;
         }
         return infostring;
      }

      #region EndRowEdit
      /// <summary>
      /// Calls EndEdit on each row of dt whose RowState equals dr_state, the same step Save
      /// performs inline for Added rows. Rows in other states are left as they are, and dt itself
      /// is not reassigned.
      /// </summary>
      private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
      {
         for(int i=0; i < dt.Rows.Count; i++)
         {
            DataRow dataRow = dt.Rows[i];
            if(dataRow.RowState == dr_state)
            {
               dataRow.EndEdit();
            }
         }
      }
      #endregion EndRowEdit
   }
}
